/*
 * A vertically dragged background carrying WorldButtons. Init sizes the background to the window
 * width at _backgroundRatio, puts it at the window's bottom and computes its scroll limits. While
 * active, Update treats a press that starts on a button as a possible selection, and any other
 * press as a drag.
 */
using UnityEngine;
using System.Collections.Generic;
using CustomTools;

namespace ixvito {
    public class WorldSelector : MonoBehaviour {


        [SerializeField]
        [Header("Scrolling")]
        private float _scrollSpeed;

        [SerializeField]
        [Header("Linking")]
        private MyRenderer _background;

        [SerializeField]
        private Vector2 _backgroundRatio;

        [SerializeField]
        private List<WorldButton> _buttons;

        private bool _isActive;
        private WorldButton _selected;

        private float _originPressure;
        private float _backgroundPos;

        private float _minBackgroundPos;
        private float _maxBackgroundPos;

        public void Init() {
            _isActive = true;

            _background.gameObject.SetActive(true);

            // set background size and pos
            float width = MonoSingleton<GameBoard>.instance.gameWindow.width;
            // Example: a ratio of (9, 16) and a width of 9 give a height of 16.
            float height = width * _backgroundRatio.y / _backgroundRatio.x;
            _background.Size = new Vector2(width, height);

            Vector3 pos = _background.transform.position;
            pos.x = MonoSingleton<GameBoard>.instance.gameWindow.center.x;
            pos.y = MonoSingleton<GameBoard>.instance.gameWindow.min.y;
            _background.transform.position = pos;

            // Example: a window bottom of 0, a window height of 16 and a background height of 40
            // give a range of -24 to 0.
            _minBackgroundPos = pos.y - _background.Size.y + MonoSingleton<GameBoard>.instance.gameWindow.size.y;
            _maxBackgroundPos = pos.y;

            for (int i = 0; i < _buttons.Count; i++) {
                _buttons[i].Init(_background.Size);
            }
        }

        void Update() {
            if (_isActive) {
                // The release frame is included so that a tap can be resolved.
                if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)) {
                    HandleInputs();
                } else {
                    _selected = null;
                }
            }

            // Buttons are re-laid out every frame, even when inactive.
            for (int i = 0; i < _buttons.Count; i++) {
                _buttons[i].Init(_background.Size);
            }
        }

        private void HandleInputs() {
            Vector2 inputPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // On press, the first button under the point is selected, and the press y and
            // background y are recorded.
            if (Input.GetMouseButtonDown(0)) {
                for (int i = 0; i < _buttons.Count; i++) {
                    if (_buttons[i].Contains(inputPosition)) {
                        _selected = _buttons[i];
                        break;
                    }
                }
                _originPressure = inputPosition.y;

                _backgroundPos = _background.transform.position.y;

            }
            if (Input.GetMouseButtonUp(0)) {
                // Selection fires only if the release is still inside the button pressed.
                if (_selected != null && _selected.Contains(inputPosition)) {
                    _selected.OnSelection();
                }
                _selected = null;
            }

            if (_selected == null) {
                // The offset is measured from the press, not accumulated per frame. Example: a
                // press at y = 2 with the background at -5, dragged to y = 5, moves the background
                // to -2 before clamping.
                float frameScroll = inputPosition.y - _originPressure;
                Vector3 pos = _background.transform.position;
                pos.y = _backgroundPos + frameScroll;
                pos.y = Mathf.Clamp(pos.y, _minBackgroundPos, _maxBackgroundPos);
                _background.transform.position = pos;
            }
        }
    }
}
