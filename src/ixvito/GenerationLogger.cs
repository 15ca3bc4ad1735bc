/*
 * Keeps an on-screen log of the last _lines messages in a UI Text and mirrors each message to the
 * Unity console. _messages always has _lines entries, newest first. Each new message is wrapped in
 * a rich-text color tag chosen by its LogFormat, pushed to the front, and the oldest entry is
 * dropped before the text is redrawn.
 */
using System.Collections.Generic;
using CustomTools;
using UnityEngine;
using UnityEngine.UI;

namespace ixvito
{
  public class GenerationLogger : MonoSingleton<GenerationLogger>
  {
    [SerializeField]
    List<Color> _colorByFormat;

    [SerializeField]
    Text _output;

    [SerializeField]
    int _lines;

    List<string> _messages=new List<string>();

    void Awake ()
    {
      // Padding with empty strings lets AddMessage drop the last entry unconditionally. With
      // _lines at 0, a new message is inserted and removed again, so nothing is ever shown.
      for (int i = 0; i < _lines; i++)
        _messages.Add (string.Empty);

      RefreshConsole ();
    }

    public void Log (string s, LogFormat f = LogFormat.Default)
    {
      AddMessage (s, f);
      UnityLog (s, f);
    }

    void AddMessage (string s, LogFormat f = LogFormat.Default)
    {
      s = FormatMessage (s, f);

      _messages.Insert (0, s);
      _messages.RemoveAt (_messages.Count - 1);

      RefreshConsole ();
    }

    string FormatMessage (string s, LogFormat f)
    {
      string balise = "color";
      // _colorByFormat is indexed by the enum's integer value, so it needs one color per LogFormat
      // value, in enum order.
      Color color = _colorByFormat [(int) f];
      // Example: an opaque red color gives "FF0000FF", and AddBalise turns "msg" into
      // "<color=#FF0000FF>msg</color>".
      string baliseContent = "#" + ColorUtility.ToHtmlStringRGBA (color);
      return AddBalise (s, balise, baliseContent);
    }

    string AddBalise (string s, string balise, string baliseContent="")
    {
      return "<" + balise + "=" + baliseContent + ">" + s + "</" + balise + ">";
    }

    void RefreshConsole ()
    {
      string txt = string.Empty;
      for (int i = 0; i < _messages.Count; i++) {
        txt += _messages [i];
        if (i < _messages.Count - 1)
          txt += "\n";
      }
      _output.text = txt;

    }

    void UnityLog(string s, LogFormat f)
    {
      // Formats other than Default, Warning and Error are shown on screen but not written to the
      // Unity console.
      switch (f)
      {
        case LogFormat.Default:
          Debug.Log(s);
          break;
        case LogFormat.Warning:
          Debug.LogWarning(s);
          break;
        case LogFormat.Error:
          Debug.LogError(s);
          break;
      }
    }
  }
}
