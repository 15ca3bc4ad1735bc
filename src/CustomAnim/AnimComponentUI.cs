/*
 * Extends the 2D component with an animatable anchored position and size delta of the object's
 * RectTransform, which RequireComponent guarantees is present. The RectTransform is fetched once
 * on first need and cached. The two wrappers are created lazily like the inherited ones, with
 * per-axis setters that read the value, change one component and write it back.
 */
using System;
using UnityEngine;
using CustomTools;

namespace CustomAnim
{
    [RequireComponent(typeof(RectTransform))]
    public class AnimComponentUI : AnimComponent2D
    {
        [UnityReadOnly][SerializeField] AnimVector2 _anchoredPosition;
        [UnityReadOnly][SerializeField] AnimVector2 _sizeDelta;

        /// <summary>
        /// Filled by InitRectTransform the first time either wrapper is built.
        /// </summary>
        RectTransform _rectTransform;

        public AnimVector2 anchoredPosition
        {
            get
            {
                if (_anchoredPosition == null)
                    InitAnchoredPosition();
                return _anchoredPosition;
            }
        }

        public AnimVector2 sizeDelta
        {
            get
            {
                if (_sizeDelta == null)
                    InitSizeDelta();
                return _sizeDelta;
            }
        }

        void InitRectTransform()
        {
            _rectTransform = GetComponent<RectTransform>();
        }

        /// <summary>
        /// The guard runs first so the setter closures find the field populated; they read
        /// _rectTransform when called, not when created.
        /// </summary>
        void InitAnchoredPosition()
        {
            if (_rectTransform == null)
                InitRectTransform();
            Action<float> SetX = (x) =>
            {
                Vector2 pos = _rectTransform.anchoredPosition;
                pos.x = x;
                _rectTransform.anchoredPosition = pos;
            };
            Action<float> SetY = (y) =>
            {
                // The Vector2 widens to a Vector3 with z = 0 and narrows back on assignment, so
                // only x and y reach the RectTransform.
                Vector3 pos = _rectTransform.anchoredPosition;
                pos.y = y;
                _rectTransform.anchoredPosition = pos;
            };
            Func<Vector2> GetPos = () => _rectTransform.anchoredPosition;
            _anchoredPosition = new AnimVector2(GetPos, SetX, SetY);
        }

        void InitSizeDelta()
        {
            if (_rectTransform == null)
                InitRectTransform();
            Action<float> SetX = (x) =>
            {
                Vector2 size = _rectTransform.sizeDelta;
                size.x = x;
                _rectTransform.sizeDelta = size;
            };
            Action<float> SetY = (y) =>
            {
                Vector3 size = _rectTransform.sizeDelta;
                size.y = y;
                _rectTransform.sizeDelta = size;
            };
            Func<Vector2> GetSize = () => _rectTransform.sizeDelta;
            _sizeDelta = new AnimVector2(GetSize, SetX, SetY);
        }
    }
}
