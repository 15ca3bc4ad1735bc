// Stand-in for the Unity engine (UnityEngine): shaders and materials. Nothing is drawn; a material
// keeps the values set on it so they read back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// This stub always returns a new shader with the asked name; Unity returns null for a name
        /// it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> _colors;
        readonly Dictionary<string, Texture> _textures;

        public Material(Shader shader)
        {
            this.shader = shader;
            _colors = new Dictionary<string, Color>();
            _textures = new Dictionary<string, Texture>();
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            _colors = new Dictionary<string, Color>(source._colors);
            _textures = new Dictionary<string, Texture>(source._textures);
        }

        public Shader shader { get; private set; }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetTexture(string name, Texture value)
        {
            _textures[name] = value;
        }

        public Texture GetTexture(string name)
        {
            Texture value;
            return _textures.TryGetValue(name, out value) ? value : null;
        }

        public void SetColor(string name, Color value)
        {
            _colors[name] = value;
        }

        public Color GetColor(string name)
        {
            Color value;
            return _colors.TryGetValue(name, out value) ? value : default(Color);
        }
    }
}
