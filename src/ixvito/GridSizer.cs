/*
 * Places columns × lines items in a grid inside a content RectTransform. In vertical mode, cell
 * size is derived from the content width and the content grows in height; in horizontal mode, cell
 * size comes from the height and the content grows in width. Init records the grid size and a
 * pending build action and defers ResizeContent by _waitingTime. ResizeContent stores cell size,
 * gaps and the centering offset, then defers OnResize, which runs the build once and clears it.
 * Construct positions each item by index from those stored values, and later resizes leave items
 * that are already built untouched.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace ixvito
{
    public class GridSizer : MonoBehaviour
    {
        [SerializeField] bool _isVertical = true;
        [SerializeField] float _objectAspect = 1f;
        [SerializeField] float _sizeRatio = 0.3f;
        [SerializeField] float _spaceRatio = 0.1f;
        [SerializeField] float _waitingTime = 0.01f;

        [SerializeField] bool _enable;

        [SerializeField] bool _center;

        [SerializeField] RectTransform _content;
        
        int _columns;
        int _lines;

        float _spaceColumn;
        float _spaceLine;

        float _objectWidth;
        float _objectHeight;

        Vector2 _offsetStart;

        bool _isInit;

        Action _onResize;

        RectTransform _contentParent;

        /// <summary>
        /// _content must have a parent with a RectTransform, because its size drives centering.
        /// When the grid is disabled, onEnd is never called.
        /// </summary>
        public void Init<T>(int columns, int lines, Func<int, T> constructorByIndex, Action<List<T>> onEnd) where T : MonoBehaviour {
            if (!_enable)
                return;

            _contentParent = _content.parent.GetComponent<RectTransform>();
            _isInit = true;
			_columns = columns;
            _lines = lines;
            _onResize = () => ConstructAll(constructorByIndex, onEnd);
			Invoke("ResizeContent", _waitingTime);
		}

        void ConstructAll<T>(Func<int, T> constructorByIndex, Action<List<T>> onEnd) where T : MonoBehaviour {
            if (!_enable)
                return;

            List<T> result = new List<T>();

            // Indices run row by row across the columns. A null from the constructor ends the
            // loop, so onEnd can receive fewer items than there are cells.
            int number = _columns * _lines;
            for (int i = 0; i < number; i++)
            {
                T item = Construct(constructorByIndex, i);
                if (item == null)
                    break;
                result.Add(item);
            }

            onEnd(result);
        }

        void OnRectTransformDimensionsChange()
        {
            if (!_enable || !_isInit)
                return;
            // This is deferred like Init, so each dimension change schedules another resize after
            // _waitingTime.
            Invoke("ResizeContent",_waitingTime);
        }
        
        void ResizeContent()
        {
            if (!_enable)
                return;

            // The offset is reset on every resize, so only the axis used by the current layout
            // carries a centering offset.
            _offsetStart = Vector2.zero;

            Vector2 size = _content.sizeDelta;
            if(_isVertical)
            {
                float w = _content.rect.width;
                _objectHeight = _sizeRatio * w;
                _objectWidth = _objectHeight * _objectAspect;

                // Example: width 300, _sizeRatio 0.3, aspect 1 and 3 columns give cells of 90×90
                // and a gap of (300 - 270) / 4 = 7.5.
                _spaceColumn = (w - _objectWidth * _columns) / (_columns + 1);

                // With 4 columns, the gap would be (300 - 360) / 5 = -12. Instead, the cells are
                // scaled by 300/360 to 75, so four cells exactly fill the width with no gap.
                if(_spaceColumn < 0)
                {
                    float sizeWithoutSpace = _objectWidth * _columns;
                    float ratio = w / sizeWithoutSpace;
                    _objectWidth *= ratio;
                    _objectHeight *= ratio;
                    _spaceColumn = 0;
                }


                // Row gaps copy the column gap so that spacing is equal in both directions.
                _spaceLine = _spaceColumn;

                size.x = 0;
                // Continuing the 3-column example with 2 lines: 2*90 + 7.5*3 = 202.5.
                size.y = _objectHeight * _lines + _spaceLine * (_lines + 1);

                if(_center)
                {
                    // Centering grows the content by the parent's height minus one cell height and
                    // shifts every item down by half that difference.
                    float diff = _contentParent.rect.height - _objectHeight;
                    size.y += diff;
                    _offsetStart.y = diff / 2;
                }
            }
            else
            {
                float h = _content.rect.height;
                _objectWidth = _sizeRatio * h;
                // This mirrors the vertical case: width comes from the content height, and height
                // is width divided by the aspect.
                _objectHeight = _objectWidth / _objectAspect;

                _spaceLine = (h - _objectHeight * _lines) / (_lines + 1);

                if (_spaceLine < 0)
                {
                    float sizeWithoutSpace = _objectHeight * _lines;
                    float ratio = h / sizeWithoutSpace;
                    _objectWidth *= ratio;
                    _objectHeight *= ratio;
                    _spaceLine = 0;
                }

                _spaceColumn = _spaceLine;

                size.x = _objectWidth * _columns + _spaceColumn * (_columns + 1);
                size.y = 0;

                if(_center)
                {
                    float diff = _contentParent.rect.width - _objectWidth;
                    size.x += diff;
                    _offsetStart.x = diff / 2;
                }
            }
           
            _content.sizeDelta = size;
            _content.anchoredPosition = Vector2.zero;

            // Construction runs another _waitingTime later, so two delays separate Init from the
            // first built item.
            Invoke("OnResize",_waitingTime);
        }

        void OnResize()
        {
            if (!_enable)
                return;

            if(_onResize != null)
            {
                _onResize();
                _onResize = null;
            }
        }

        T Construct<T>(Func<int, T> constructorByIndex, int index) where T : MonoBehaviour {
            T item = constructorByIndex(index);

            if (item == null)
                return null;

            RectTransform rectTransform = item.GetComponent<RectTransform>();
            rectTransform.SetParent(_content.transform);

            // A top-left anchor and pivot make anchoredPosition measure from the content's
            // top-left corner, which matches the positive x and negative y offsets below.
            rectTransform.anchorMin = new Vector2(0, 1);
            rectTransform.anchorMax = new Vector2(0, 1);
            rectTransform.pivot = new Vector2(0, 1);

            rectTransform.localScale = Vector3.one;

            Vector2 size = rectTransform.sizeDelta;
            size.x = _objectWidth;
            size.y = _objectHeight;
            rectTransform.sizeDelta = size;

            int line = index / _columns;
            int column = index - line * _columns;

            Vector2 position = rectTransform.anchoredPosition;
            position.x = _objectWidth * column + _spaceColumn * (column + 1);
            position.y = -(_objectHeight * line + _spaceLine * (line + 1));

            // The centering offset is added on x but subtracted on y, because rows go downward as
            // y becomes more negative.
            position.x += _offsetStart.x;
            position.y -= _offsetStart.y;

            rectTransform.anchoredPosition = position;
            return item;
        }
    }
}
