/*
 * Makes the colour of the object's MyRenderer animatable channel by channel. Four setters each
 * read the whole Color, replace one of red, green, blue or alpha and write it back, so channels
 * driven separately don't overwrite one another. The renderer is looked up once and cached on
 * first use of color.
 */
using System;
using UnityEngine;
using ixvito;
using CustomTools;

namespace CustomAnim
{
    [RequireComponent(typeof(MyRenderer))]
    public class RendererColorAnim : MonoBehaviour
    {
        AnimColor _color;

        MyRenderer _renderer;

        public AnimColor color
        {
            get
            {
                if (_color == null)
                    InitColor();
                return _color;
            }
        }

        void InitRenderer()
        {
            _renderer = GetComponent<MyRenderer>();
        }

        void InitColor()
        {
            if (_renderer == null)
                InitRenderer();
            // Color is a struct, so the change is made on a copy and assigned back.
            Action<float> SetR = (r) =>
            {
                Color c = _renderer.Color;
                c.r = r;
                _renderer.Color = c;
            };
            Action<float> SetG = (g) =>
            {
                Color c = _renderer.Color;
                c.g = g;
                _renderer.Color = c;
            };
            Action<float> SetB = (b) =>
            {
                Color c = _renderer.Color;
                c.b = b;
                _renderer.Color = c;
            };
            Action<float> SetA = (a) =>
            {
                Color c = _renderer.Color;
                c.a = a;
                _renderer.Color = c;
            };
            // The getter returns the whole Color, read at call time.
            Func<Color> GetColor = () => _renderer.Color;
            _color = new AnimColor(GetColor, SetR, SetG, SetB, SetA);
        }
    }
}
