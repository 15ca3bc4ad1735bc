// Stand-in for the Unity engine (UnityEngine): RectTransform, a rectangle placed by anchors in its
// parent's rectangle. Its local position follows anchoredPosition as in Unity.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        private Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 _anchoredPosition;
        private Vector2 _sizeDelta = new Vector2(100f, 100f);
        private Vector2 _pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform()
        {
        }

        private Rect parentRect
        {
            get
            {
                RectTransform p = _parent as RectTransform;
                return p != null ? p.rect : Rect.zero;
            }
        }

        // The point of the parent's rectangle that anchoredPosition is measured from.
        private Vector2 anchorReference
        {
            get
            {
                Rect p = parentRect;
                Vector2 min = p.min + Vector2.Scale(_anchorMin, p.size);
                Vector2 max = p.min + Vector2.Scale(_anchorMax, p.size);
                return min + Vector2.Scale(max - min, _pivot);
            }
        }

        internal override Vector3 GetLocalPosition()
        {
            Vector2 p = anchorReference + _anchoredPosition;
            return new Vector3(p.x, p.y, _localPosition.z);
        }

        internal override void SetLocalPosition(Vector3 value)
        {
            _anchoredPosition = (Vector2)value - anchorReference;
            _localPosition.z = value.z;
        }

        internal override void CopyLocalFrom(Transform source)
        {
            base.CopyLocalFrom(source);
            RectTransform r = source as RectTransform;
            if (r == null)
            {
                SetLocalPosition(source._localPosition);
                return;
            }
            _anchorMin = r._anchorMin;
            _anchorMax = r._anchorMax;
            _anchoredPosition = r._anchoredPosition;
            _sizeDelta = r._sizeDelta;
            _pivot = r._pivot;
        }

        public Rect rect
        {
            get
            {
                Vector2 size = Vector2.Scale(parentRect.size, _anchorMax - _anchorMin) + _sizeDelta;
                return new Rect(-_pivot.x * size.x, -_pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 anchoredPosition
        {
            get { return _anchoredPosition; }
            set { _anchoredPosition = value; }
        }

        public Vector2 sizeDelta
        {
            get { return _sizeDelta; }
            set { ChangeRect(() => _sizeDelta = value); }
        }

        public Vector2 anchorMin
        {
            get { return _anchorMin; }
            set { ChangeRect(() => _anchorMin = value); }
        }

        public Vector2 anchorMax
        {
            get { return _anchorMax; }
            set { ChangeRect(() => _anchorMax = value); }
        }

        public Vector2 pivot
        {
            get { return _pivot; }
            set { ChangeRect(() => _pivot = value); }
        }

        // As in Unity, a change of this rectangle's size is announced to its own components.
        private void ChangeRect(System.Action change)
        {
            // Only this object's components hear of the change. A child whose stretched anchors
            // make its rectangle follow this one gets no message here, while in Unity the child's
            // own components are told of its new size too.
            Vector2 before = rect.size;
            change();
            if (rect.size != before && gameObject != null && gameObject.activeInHierarchy)
            {
                gameObject.SendMessage("OnRectTransformDimensionsChange", null, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
