/*
 * The interface texts in the system language, or in testSystemLanguage when it is set. init() reads
 * Resources/Texts/<language>.txt, one "key=text" a line, and falls back to English when the language
 * has no file; systemLanguage is the language read. A key without a text reads as the key itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextManager : MonoBehaviour
{
    const string Folder = "Texts/";

    static TextManager _translate;

    [SerializeField] SystemLanguage _testSystemLanguage = SystemLanguage.Unknown;

    Dictionary<string, string> _texts;
    SystemLanguage _systemLanguage;

    public static TextManager translate
    {
        get
        {
            if (_translate == null)
            {
                _translate = FindObjectOfType<TextManager>();
            }
            return _translate;
        }
    }

    public SystemLanguage testSystemLanguage
    {
        get { return _testSystemLanguage; }
        set { _testSystemLanguage = value; }
    }

    public SystemLanguage systemLanguage
    {
        get
        {
            if (_texts == null)
            {
                init();
            }
            return _systemLanguage;
        }
    }

    public string this[string key]
    {
        get
        {
            if (_texts == null)
            {
                init();
            }
            string text;
            return _texts.TryGetValue(key, out text) ? text : key;
        }
    }

    public void init()
    {
        _systemLanguage = _testSystemLanguage == SystemLanguage.Unknown ? Application.systemLanguage : _testSystemLanguage;
        TextAsset asset = Resources.Load<TextAsset>(Folder + _systemLanguage);
        if (asset == null)
        {
            _systemLanguage = SystemLanguage.English;
            asset = Resources.Load<TextAsset>(Folder + _systemLanguage);
        }
        _texts = new Dictionary<string, string>();
        foreach (string line in asset.text.Split('\n'))
        {
            int equal = line.IndexOf('=');
            if (equal > 0)
            {
                _texts[line.Substring(0, equal).Trim()] = line.Substring(equal + 1).Trim();
            }
        }
    }
}
