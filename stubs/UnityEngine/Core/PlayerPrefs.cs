// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in PlayerPrefs.txt under
// Application.persistentDataPath (one "type<TAB>key<TAB>value" line each). The file is read when the
// folder is first used or has changed, and written by Save (and Application.Quit), as in Unity.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _values;
        private static string _loadedPath;

        private static Dictionary<string, object> values
        {
            get
            {
                // Unlike Unity, which keeps PlayerPrefs in a store of its own per platform (the
                // registry on Windows, for instance), this stub ties the values to
                // Application.persistentDataPath: when that path changes, values not yet saved are
                // dropped and the file under the new path is read instead.
                if (_values == null || _loadedPath != Application.persistentDataPath)
                {
                    Load();
                }
                return _values;
            }
        }

        private static string filePath
        {
            get { return Path.Combine(_loadedPath, "PlayerPrefs.txt"); }
        }

        private static void Load()
        {
            _loadedPath = Application.persistentDataPath;
            _values = new Dictionary<string, object>();
            if (!File.Exists(filePath))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(filePath, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Unescape(parts[1]);
                string value = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i": _values[key] = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "f": _values[key] = float.Parse(value, CultureInfo.InvariantCulture); break;
                    default: _values[key] = value; break;
                }
            }
        }

        public static void Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in values)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : pair.Value.ToString();
                text.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            Directory.CreateDirectory(_loadedPath);
            File.WriteAllText(filePath, text.ToString(), Encoding.UTF8);
        }

        internal static void Reset()
        {
            _values = null;
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                }
                result.Append(c);
            }
            return result.ToString();
        }

        private static T Get<T>(string key, T defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Get(key, defaultValue);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Get(key, defaultValue);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value ?? "";
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }
}
