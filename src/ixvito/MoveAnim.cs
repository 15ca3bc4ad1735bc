/*
 * Moves a RectTransform from _start's position into _target. It is reparented under _target while
 * keeping its world position, then its anchored position is eased to zero along _curve. With _auto
 * set, each enable starts a run; otherwise StartAnim does. LateUpdate advances the run while
 * _started is set. ResetPosition puts the object back at the start under _start, and
 * SetAnimToTheEnd jumps to the final position.
 */
using UnityEngine;

namespace ixvito
{
    public class MoveAnim : MonoBehaviour
    {
        [SerializeField] private RectTransform _start;
        [SerializeField] private RectTransform _target;
        [SerializeField] private bool _auto = true;

        [SerializeField] private float _delay;
        [SerializeField] private float _duration = 0.5f;
        [SerializeField] private AnimationCurve _curve;

        private RectTransform _rectTransform;

        private float _startTime;
        private Vector2 _startingAnchoredPos;
        private bool _started;

        private void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
            if (!_started)
            {
                // Placing the object at the start on Awake means it first appears at _start rather
                // than at its layout position.
                InitPosition();
                _started = false;
            }
        }

        private void OnDisable()
        {
            _started = false;
        }

        private void OnEnable()
        {
            // OnDisable clears _started, so each re-enable with _auto restarts the move from
            // _start.
            if (_started || !_auto)
                return;
            // Passing true keeps the object visually at the start, so the anchored position
            // captured below is its offset from _target's anchor.
            if (_rectTransform.parent != _target)
                _rectTransform.SetParent(_target, true);
            InitPosition();
            _startTime = Time.time;
            _started = true;
            _startingAnchoredPos = _rectTransform.anchoredPosition;
        }

        public void StartAnim()
        {
            if (_rectTransform.parent != _target)
                _rectTransform.SetParent(_target, true);
            _startTime = Time.time;
            _started = true;
            _startingAnchoredPos = _rectTransform.anchoredPosition;
        }

        private void InitPosition()
        {
            if (_rectTransform == null)
                _rectTransform = GetComponent<RectTransform>();
            _rectTransform.position = _start.position;
        }

        public void ResetPosition()
        {
            InitPosition();
            _rectTransform.SetParent(_start, true);
        }

        private void LateUpdate()
        {
            if (_started)
                ActualizeAnim();
        }

        private void ActualizeAnim()
        {
            float time = Time.time - _startTime;
            if (time < _delay)
                return;
            time -= _delay;
            // Example: with a delay of 0.1 and a duration of 0.5, 0.35 s after the start gives t =
            // 0.5, and the curve value at 0.5 sets how far between the start offset and zero the
            // object sits.
            time /= _duration;
            if (time > 1.0f)
                EndAnim();
            else
            {
                float value = _curve.Evaluate(time);
                Vector2 anchoredPosition = Vector2.LerpUnclamped(
                    _startingAnchoredPos,
                    Vector2.zero, value);
                _rectTransform.anchoredPosition = anchoredPosition;
            }
        }

        public void SetAnimToTheEnd()
        {
            _started = true;
            // A start time of float.MaxValue makes the elapsed time hugely negative, below any
            // non-negative delay, so LateUpdate leaves the snapped position alone even though
            // _started stays set.
            _startTime = float.MaxValue;
            EndAnim();
        }

        private void EndAnim()
        {
            if (_rectTransform == null)
                _rectTransform = GetComponent<RectTransform>();
            // EndAnim only snaps to zero. _started stays set, so later frames keep calling this
            // while the elapsed time is past the end of the run.
            _rectTransform.anchoredPosition = Vector2.zero;
        }
    }
}
