// Stand-in for the Unity engine UI graphics (UnityEngine.UI): Graphic, MaskableGraphic, Text, Image
// and RawImage keep the values the game sets (text, colour, sprite, texture, fill); nothing is drawn.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Material _material;
        [SerializeField] private Color _color = Color.white;
        [SerializeField] private bool _raycastTarget = true;

        public virtual Color color
        {
            get { return _color; }
            set { _color = value; }
        }

        /// <summary>
        /// Unity returns the graphic's default material when none is set, but this stub returns
        /// null.
        /// </summary>
        public virtual Material material
        {
            get { return _material; }
            set { _material = value; }
        }

        public virtual bool raycastTarget
        {
            get { return _raycastTarget; }
            set { _raycastTarget = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        public Canvas canvas
        {
            get { return GetComponentInParent<Canvas>(); }
        }

        // Mesh building hooks that subclasses override; the stand-in builds no meshes.
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
        }

        protected virtual void OnPopulateMesh(Mesh m)
        {
        }

        protected virtual void OnFillVBO(List<UIVertex> vbo)
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private Font _font;
        [SerializeField] private string _text = "";

        public Font font
        {
            get { return _font; }
            set { _font = value; }
        }

        public virtual string text
        {
            get { return _text; }
            set { _text = value ?? ""; }
        }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite _sprite;
        [SerializeField] private float _fillAmount = 1f;

        public Sprite sprite
        {
            get { return _sprite; }
            set { _sprite = value; }
        }

        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = Mathf.Clamp01(value); }
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture _texture;

        public Texture texture
        {
            get { return _texture; }
            set { _texture = value; }
        }
    }
}
