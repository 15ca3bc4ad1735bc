// The host's part of a Unity player: sets the data folder, loads the scene (ixvito.GameScene),
// runs frames and turns typed commands, one a line, into input: tap X Y, drag X1 Y1 X2 Y2,
// click NAME, key Escape, wait SECONDS, dump, quit; it ends when the game quits. Positions are screen pixels. GAME_DATE
// (yyyy-mm-dd) stands for the device's date that the special events read.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
    const float FrameTime = 1f / 30f;

    static void Main(string[] args)
    {
        if (Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA") is string saved)
            Application.persistentDataPath = saved;
        Application.dataPath = args.Length > 0 ? args[0] : "Assets";
        ixvito.GameScene.Load();
        if (Environment.GetEnvironmentVariable("GAME_DATE") is string date)
            ixvito.SpecialEventManager.instance.Buffer(DateTime.Parse(date, CultureInfo.InvariantCulture));
        Run(1f);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#"))
                continue;
            Console.WriteLine("> " + line.Trim());
            switch (w[0])
            {
                case "tap":
                    Touch(P(w, 1), P(w, 1), 1);
                    break;
                case "drag":
                    Touch(P(w, 1), P(w, 3), 10);
                    break;
                case "click":
                    Click(line.Trim().Substring(6));
                    break;
                case "key":
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
                    Run(FrameTime);
                    break;
                case "wait":
                    Run(F(w[1]));
                    break;
                case "dump":
                    Dump();
                    break;
                case "quit":
                    Application.Quit();
                    return;
                default:
                    Console.WriteLine("unknown command: " + w[0]);
                    break;
            }
            if (Application.isQuitting)
                return;
        }
        Application.Quit();
    }

    static float F(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static Vector3 P(string[] w, int i)
    {
        return new Vector3(F(w[i]), F(w[i + 1]), 0f);
    }

    static void Run(float seconds)
    {
        for (float t = 0f; t < seconds - 0.0001f; t += FrameTime)
            EngineLoop.Step(FrameTime);
    }

    static void Touch(Vector3 from, Vector3 to, int steps)
    {
        Input.SetMousePosition(from);
        Input.SetMouseButton(0, true);
        Run(FrameTime);
        for (int i = 1; i <= steps; i++)
        {
            Input.SetMousePosition(Vector3.Lerp(from, to, (float)i / steps));
            Run(FrameTime);
        }
        Input.SetMouseButton(0, false);
        Run(FrameTime);
    }

    static void Click(string name)
    {
        foreach (Selectable s in UnityEngine.Object.FindObjectsOfType<Selectable>())
        {
            if (s.name != name || !s.IsInteractable())
                continue;
            PointerEventData e = new PointerEventData(null) { position = s.transform.position };
            ExecuteEvents.Execute(s.gameObject, e, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(s.gameObject, e, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.Execute(s.gameObject, e, ExecuteEvents.pointerClickHandler);
            Run(FrameTime);
            return;
        }
        Console.WriteLine("no active button named " + name);
    }

    static void Dump()
    {
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            StringBuilder path = new StringBuilder(go.name);
            for (Transform t = go.transform.parent; t != null; t = t.parent)
                path.Insert(0, t.name + "/");
            Text text = go.GetComponent<Text>();
            Console.WriteLine(text != null ? path + " \"" + text.text + "\"" : path.ToString());
        }
    }
}
