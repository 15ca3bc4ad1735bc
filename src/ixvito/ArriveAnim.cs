/*
 * Slides a RectTransform in from off screen and back out again. The first enable or first call
 * records the resting anchored position, and GetFrom offsets it by _fromDirection times the screen
 * size that MenuManager reports. StartAnim and Hide only set up a run. LateUpdate starts the clock
 * on the next frame, fires _onStart, then moves along the curve until EndAnim snaps to the target
 * and invokes the code callback before the inspector event.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace ixvito
{
    public class ArriveAnim : MonoBehaviour
    {
        [SerializeField] private UnityEvent _onStart;
        [SerializeField] private UnityEvent _onEnd;
        [SerializeField] private bool _autoInit = true;

        [SerializeField] private float _delay;
        [SerializeField] private float _duration = 0.5f;
        [SerializeField] private AnimationCurve _curve;
        [SerializeField] private Vector2 _fromDirection = Vector2.right;
        [SerializeField] private CanvasGroup _interactableGroup;
        [SerializeField] private RectTransform _rectTransform;

        /// <summary>
        /// Resting anchored position, taken only once. Every later run measures from it, so it must
        /// be read while the element sits at its layout position.
        /// </summary>
        private Vector2 _bufferRectTransform;
        private bool _rectTransformBuffered;

        private float _currentDelay;
        private float _startTime;
        private bool _started;
        private bool _init;

        private Vector2 _target;
        private Vector2 _from;

        private Action _onEndFromCode;

        private bool _shown;

        public RectTransform animatedTransform
        {
            get { return _rectTransform; }
        }

        public bool shown
        {
            get { return _shown; }
        }

        private void Buffer()
        {
            _rectTransformBuffered = true;
            _bufferRectTransform = _rectTransform.anchoredPosition;
        }

        private void OnEnable()
        {
            if(!_rectTransformBuffered)
                Buffer();
            // A callback passed to an earlier StartAnim or Hide is cleared on re-enable, so a run
            // that ends after this point only raises _onEnd.
            _onEndFromCode = null;
            if (!_autoInit)
                return;
            _rectTransform.anchoredPosition = GetFrom();
            _shown = false;
        }

        /// <summary>
        /// Example: a resting position of (0, 50), direction (1, 0) and a screen width of 1080 give
        /// (1080, 50), one screen width to the right.
        /// </summary>
        private Vector2 GetFrom()
        {
            Vector2 result = _bufferRectTransform;
            result.x += _fromDirection.x * MenuManager.instance.screenWidth;
            result.y += _fromDirection.y * MenuManager.instance.screenHeight;
            return result;
        }

        private void OnDisable()
        {
            if (!_autoInit)
                return;
            _rectTransform.anchoredPosition = GetFrom();
        }

        public void ClassicStartAnim()
        {
            StartAnim(null);
        }

        public void StartAnim(Action onEnd = null)
        {
            if(!_rectTransformBuffered)
                Buffer();
            _onEndFromCode = onEnd;
            _currentDelay = _delay;
            _started = true;
            // Clearing _init pushes the start time and _onStart to the next LateUpdate, so the
            // delay counts from that frame rather than from this call.
            _init = false;
            _from = GetFrom();
            _target = _bufferRectTransform;
            if (_interactableGroup != null)
                _interactableGroup.interactable = false;
            _shown = true;
        }

        public void ClassicHide()
        {
            Hide(null);
        }

        public void Hide(Action onEnd = null)
        {
            if(!_rectTransformBuffered)
                Buffer();
            _onEndFromCode = onEnd;
            // A hide starts from wherever the element currently is and has no delay, so a hide
            // during an arrive continues from the mid-slide position.
            _currentDelay = 0.0f;
            _started = true;
            _init = false;
            _from = _rectTransform.anchoredPosition;
            _target = GetFrom();
            if (_interactableGroup != null)
                _interactableGroup.interactable = false;
            _shown = false;
        }

        private void Init()
        {
            _init = true;
            _startTime = Time.time;
            _onStart.Invoke();
        }

        private void LateUpdate()
        {
            if (!_started)
                return;
            if (!_init)
                Init();
            ActualizeAnim();
        }

        private void ActualizeAnim()
        {
            // Progress is normalised after the delay. With a delay of 0.2 and a duration of 0.5,
            // 0.45 s after the start gives (0.45 - 0.2) / 0.5 = 0.5. LerpUnclamped lets curve
            // values outside 0..1 overshoot the endpoints.
            float time = Time.time - _startTime;
            if (time < _currentDelay)
                return;
            time -= _currentDelay;
            time /= _duration;
            if (time > 1.0f)
                EndAnim();
            else
            {
                float value = _curve.Evaluate(time);
                Vector2 anchoredPosition = Vector2.LerpUnclamped(_from, _target, value);
                _rectTransform.anchoredPosition = anchoredPosition;
            }
        }

        public void EndAnim()
        {
            // Interaction stays disabled for the whole run and is re-enabled here, after a Hide as
            // well. Because this method is public, calling it directly jumps straight to the
            // target and fires both callbacks.
            if (_interactableGroup != null)
                _interactableGroup.interactable = true;
            _rectTransform.anchoredPosition = _target;
            _started = false;
            if (_onEndFromCode != null)
                _onEndFromCode.Invoke();
            _onEnd.Invoke();
        }
    }
}
