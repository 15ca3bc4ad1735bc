/*
 * Shows a popup by fading its alpha in and out. Display activates the object, initialises it on
 * first use and fades up to _showAlpha. Unless _isInfinite is set, a delayed action then calls
 * Hide. Hide fades back to zero and ends in Stop, which deactivates the object. When _autoHide is
 * on, holding the left mouse button while the popup is shown runs the optional hide callback and
 * hides it. Init must run before Show or Hide have any effect, because it creates the delayed
 * action and fetches the FadeAnim.
 */
using System;
using CustomAnim;
using CustomTools;
using UnityEngine;
using FadeAnim = CustomAnim.FadeAnim;

namespace MyCollection
{
    [RequireComponent(typeof(CustomAnim.FadeAnim))]
    public class Popup : MonoBehaviour
    {
        [SerializeField] [Range(0f, 1f)] private float _showAlpha = 1f;

        [SerializeField] private bool _isInfinite;
        [SerializeField] private float _displayDuration;
        [SerializeField] private float _animDuration;
        
        [SerializeField] private bool _autoHide = true;

        [SerializeField] private string _animationCurveKey = string.Empty;

        private FadeAnim _fadeAnim;
        private DelayedActionAnim _delayedAction;
        private bool _isInit;

        private bool _isShown;
        
        private Action _onHideClick;

        public bool isShown
        {
            get { return _isShown; }
        }

        private void Update()
        {
            if (_isInit && _autoHide && _isShown)
            {
                // GetMouseButton is true on every frame the button is held, but Hide clears
                // _isShown, so the callback and Hide run only once per press.
                if (Input.GetMouseButton(0))
                {
                    if (_onHideClick != null)
                    {
                        _onHideClick();
                    }
                    
                    Hide();
                }
            }
        }

        public void Display()
        {
            gameObject.SetActive(true);
            if (!_isInit)
            {
                Init();
            }
            Show();
        }

        public void Init(Action onHideClick = null)
        {
            this._onHideClick = onHideClick;
            _isInit = true;
            _delayedAction = new DelayedActionAnim();
            _fadeAnim = GetComponent<FadeAnim>();
            // Starts fully transparent so the first Show fades in from zero.
            _fadeAnim.fade.value = 0;
            _isShown = false;
        }

        public void Stop()
        {
            if (!_isInit)
            {
                Init();
            }

            _fadeAnim.fade.Stop();
            gameObject.SetActive(false);
            _isShown = false;
        }

        private void Show()
        {
            // Cancels any pending hide timer and running fade, so calling Display again restarts
            // the cycle.
            _delayedAction.Stop();
            _fadeAnim.fade.Stop();

            Action callback = null;

			_isShown = true;
            if (!_isInfinite)
            {
                callback = () =>
                {
                    // The wait adds both durations, so a display of 2 and an animation of 0.5
                    // waits 2.5 seconds before fading out.
                    _delayedAction.Start(_displayDuration + _animDuration, 0, Hide);
                };
            }

            _fadeAnim.fade.StartAnim(_showAlpha, _animDuration, 0, callback, null, _animationCurveKey);
        }

        public void Hide()
        {
			_isShown = false;
            // A popup that was never initialised has nothing to fade; it is only marked hidden.
            if (_delayedAction == null)
            {
                return;
            }

            _delayedAction.Stop();
            _fadeAnim.fade.Stop();
            _fadeAnim.fade.StartAnim(0, _animDuration, 0, Stop, null, _animationCurveKey);
        }
    }
}
