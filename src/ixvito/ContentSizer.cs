/*
 * Lays out a vertical list of items inside a content RectTransform, with row height and gaps taken
 * as ratios of the content's width. Init stores the item count and a pending build action, then
 * defers ResizeContent. ResizeContent sets the content height and runs the pending build once.
 * Later dimension changes resize the content again, but because the build action is cleared after
 * its first run, items already built keep their old size and position.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace ixvito
{
    public class ContentSizer : MonoBehaviour
    {
        [SerializeField] bool _enable;

        [SerializeField] float _heightRatio;
        [SerializeField] float _spaceRatio;
        [SerializeField] RectTransform _content;

        int _size;
        float _space;
        float _objectHeight;

        bool _isInit;

        Action _onResize;

        /// <summary>
        /// When _enable is false this returns at once, so onEnd is never called. The short Invoke
        /// defers the first ResizeContent, which is what computes _objectHeight and then builds the
        /// items.
        /// </summary>
        public void Init<T>(int size, Func<int, T> constructorByIndex, Action<List<T>> onEnd) where T : MonoBehaviour {
            if (!_enable)
                return;

            _isInit = true;
			_size = size;
            _onResize = () => ConstructAll(constructorByIndex, onEnd);
			Invoke("ResizeContent", 0.01f);
		}

        void ConstructAll<T>(Func<int, T> constructorByIndex, Action<List<T>> onEnd) where T : MonoBehaviour {
            if (!_enable)
                return;

            List<T> result = new List<T>();

            for (int i = 0; i < _size; i++)
            {
                result.Add(Construct(constructorByIndex, i));
            }

            onEnd(result);
        }

        void OnRectTransformDimensionsChange()
        {
            if (!_enable || !_isInit)
                return;

            // This resizes at once, unlike Init, which defers its first resize.
            ResizeContent();
        }
        
        void ResizeContent()
        {
            if (!_enable)
                return;

            Vector2 size = _content.sizeDelta;

            float w = _content.rect.width;
            _objectHeight = _heightRatio * w;
            _space = _objectHeight * _spaceRatio;

            size.x = 0;
            // Gaps sit above the first row, between rows and below the last. For example, width
            // 100, _heightRatio 0.2, _spaceRatio 0.5 and 3 items give row height 20 and gap 10, so
            // the height is 3*20 + 10*4 = 100.
            size.y = _objectHeight * _size + _space * (_size + 1);
            _content.sizeDelta = size;
            _content.anchoredPosition = Vector2.zero;

            OnResize();
        }

        void OnResize()
        {
            if (!_enable)
                return;

            if (_onResize != null)
            {
                _onResize();
                _onResize = null;
            }
        }

        /// <summary>
        /// This reads _objectHeight and _space, so it only gives correct results after
        /// ResizeContent has set them. The item is parented under _content, and its width delta is
        /// zeroed.
        /// </summary>
        T Construct<T>(Func<int, T> constructorByIndex, int index) where T : MonoBehaviour {
            T item = constructorByIndex(index);
            RectTransform rect = item.GetComponent<RectTransform>();
            rect.SetParent(_content.transform);
            rect.localScale = Vector3.one;

            Vector2 size = rect.sizeDelta;
            size.x = 0;
            size.y = _objectHeight;
            rect.sizeDelta = size;

            Vector2 position = rect.anchoredPosition;
            position.x = 0;
            // Item i's top sits at -(i*height + (i+1)*space); with the numbers above, item 0 is at
            // -10 and item 1 at -40.
            position.y = -_objectHeight * index - _space * (index + 1);
            rect.anchoredPosition = position;
            return item;
        }

    }
}
