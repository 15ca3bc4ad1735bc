/*
 * Animates only the alpha of the MyRenderer colour through an AnimFloat, leaving red, green and
 * blue as they are. The renderer is found once on first access and cached.
 */
using System;
using UnityEngine;
using ixvito;
using CustomTools;

namespace CustomAnim
{
    [RequireComponent(typeof(MyRenderer))]
    public class RendererFade : MonoBehaviour
    {
        AnimFloat _fade;

        MyRenderer _renderer;

        public AnimFloat fade
        {
            get
            {
                if (_fade == null)
                    InitFade();
                return _fade;
            }
        }

        void InitRenderer()
        {
            _renderer = GetComponent<MyRenderer>();
        }

        void InitFade()
        {
            if (_renderer == null)
                InitRenderer();
            Action<float> SetX = (x) =>
            {
                // Read-modify-write keeps the other channels, since Color is a struct copy.
                Color c = _renderer.Color;
                c.a = x;
                _renderer.Color = c;
            };
            Func<float> GetFade = () => _renderer.Color.a;
            _fade = new AnimFloat(GetFade, SetX);
        }
    }
}
