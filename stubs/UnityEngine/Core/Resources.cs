// Stand-in for the Unity engine (UnityEngine): Resources, TextAsset and asynchronous loads. Text
// assets are the files under every folder named Resources below Application.dataPath, found by their
// path without extension; an asynchronous load is done at the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string[] _textExtensions = { ".txt", ".bytes", ".json", ".csv", ".xml", ".html", ".htm", ".yaml", ".fnt" };
        private static readonly Dictionary<string, TextAsset> _loaded = new Dictionary<string, TextAsset>();

        // Every text file under a Resources folder, as (path below Resources without extension, file).
        private static List<KeyValuePair<string, string>> Files()
        {
            List<KeyValuePair<string, string>> files = new List<KeyValuePair<string, string>>();
            if (!Directory.Exists(Application.dataPath))
            {
                return files;
            }
            foreach (string folder in Directory.GetDirectories(Application.dataPath, "Resources", SearchOption.AllDirectories))
            {
                foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                {
                    if (Array.IndexOf(_textExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
                    {
                        string relative = Path.GetRelativePath(folder, file).Replace('\\', '/');
                        files.Add(new KeyValuePair<string, string>(relative.Substring(0, relative.Length - Path.GetExtension(file).Length), file));
                    }
                }
            }
            files.Sort((a, b) => string.CompareOrdinal(a.Key, b.Key));
            return files;
        }

        private static TextAsset Get(string file)
        {
            TextAsset asset;
            if (!_loaded.TryGetValue(file, out asset))
            {
                asset = new TextAsset(File.ReadAllBytes(file));
                asset.name = Path.GetFileNameWithoutExtension(file);
                _loaded[file] = asset;
            }
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            // Only text files are ever found, and any T that a TextAsset can't be cast to gives
            // null, where Unity also loads textures, prefabs, audio and other assets kept under
            // Resources.
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (KeyValuePair<string, string> file in Files())
                {
                    if (string.Equals(file.Key, path, StringComparison.OrdinalIgnoreCase))
                    {
                        return (T)(Object)Get(file.Value);
                    }
                }
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> found = new List<T>();
            // In Unity a path that names a single asset makes LoadAll return that asset; this stub
            // matches only files below a folder of that name, so such a path gives an empty array.
            string prefix = path.TrimEnd('/') + "/";
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (KeyValuePair<string, string> file in Files())
                {
                    if (prefix == "/" || file.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                    {
                        found.Add((T)(Object)Get(file.Value));
                    }
                }
            }
            return found.ToArray();
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return new ResourceRequest(Load<T>(path));
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (KeyValuePair<string, TextAsset> pair in _loaded)
            {
                if (ReferenceEquals(pair.Value, assetToUnload))
                {
                    _loaded.Remove(pair.Key);
                    return;
                }
            }
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return EngineLoop.ToArray<T>(EngineLoop.FindAll(typeof(T), true, false));
        }

        internal static IEnumerable<Object> LoadedOfType(Type type)
        {
            foreach (TextAsset asset in _loaded.Values)
            {
                if (type.IsInstanceOfType(asset))
                {
                    yield return asset;
                }
            }
        }

        internal static void Reset()
        {
            _loaded.Clear();
            ResourceRequest.Reset();
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        /// <summary>
        /// Unity also gives TextAsset a public constructor taking a string; this stub has none, so
        /// a TextAsset can only come from a file found by Resources.
        /// </summary>
        internal TextAsset(byte[] bytes)
        {
            _bytes = bytes;
        }

        public byte[] bytes
        {
            get { return (byte[])_bytes.Clone(); }
        }

        public string text
        {
            get
            {
                using (StreamReader reader = new StreamReader(new MemoryStream(_bytes), Encoding.UTF8, true))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }

    /// <summary>
    /// Unity's AsyncOperation also has progress, priority and a completed event; this stub offers
    /// isDone alone, so code that waits on the completed event never hears back.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        private static readonly List<ResourceRequest> _pending = new List<ResourceRequest>();
        private readonly Object _asset;

        internal ResourceRequest(Object asset)
        {
            _asset = asset;
            _pending.Add(this);
        }

        public Object asset
        {
            get { return _asset; }
        }

        internal static void CompleteAll()
        {
            ResourceRequest[] done = _pending.ToArray();
            _pending.Clear();
            foreach (ResourceRequest request in done)
            {
                request.isDone = true;
            }
        }

        internal static void Reset()
        {
            _pending.Clear();
        }
    }
}
