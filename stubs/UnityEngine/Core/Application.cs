// Stand-in for the Unity engine (UnityEngine): Application. dataPath and persistentDataPath can be set
// by the host and by tests; calls that would leave the game are printed instead, and Quit marks
// isQuitting so that the host ends as a player would.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "UnityPersistentData");
        public static bool runInBackground;
        public static bool isQuitting;

        public static string version
        {
            get { return "1.0"; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("[Application] OpenURL " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("[Application] Quit");
            isQuitting = true;
            PlayerPrefs.Save();
        }

        public static void CaptureScreenshot(string filename, int superSize)
        {
            Console.WriteLine("[Application] CaptureScreenshot " + filename + " (nothing is rendered)");
        }
    }

    public enum SystemLanguage
    {
        Afrikaans,
        Arabic,
        Basque,
        Belarusian,
        Bulgarian,
        Catalan,
        Chinese,
        Czech,
        Danish,
        Dutch,
        English,
        Estonian,
        Faroese,
        Finnish,
        French,
        German,
        Greek,
        Hebrew,
        Hungarian,
        Icelandic,
        Indonesian,
        Italian,
        Japanese,
        Korean,
        Latvian,
        Lithuanian,
        Norwegian,
        Polish,
        Portuguese,
        Romanian,
        Russian,
        SerboCroatian,
        Slovak,
        Slovenian,
        Spanish,
        Swedish,
        Thai,
        Turkish,
        Ukrainian,
        Vietnamese,
        ChineseSimplified,
        ChineseTraditional,
        Unknown
    }
}
