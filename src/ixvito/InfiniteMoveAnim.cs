/*
 * Loops an object between two transforms along curved paths. x goes from start to end and back on
 * _curveX, while y uses one named curve on the first half and another on the second, each half
 * taking _duration / 2. The x animation's end callback alternates StartBot and StartTop, so x
 * drives the loop. _delay and onStart apply only to the very first half.
 */
using System;
using UnityEngine;
using CustomAnim;

namespace ixvito
{
    public class InfiniteMoveAnim : MonoBehaviour
    {
        [SerializeField] private Transform _start;
        [SerializeField] private Transform _end;
        [SerializeField] private float _duration;
        [SerializeField] private float _delay;
        [SerializeField] private string _topCurveNameY;
        [SerializeField] private string _botCurveNameY;
        [SerializeField] private string _curveX;

        [SerializeField] private AnimComponentUI _anim;

        public void SetAtStart()
        {
            transform.position = _start.position;
        }

        public void StartAnim(Action onStart)
        {
            StartTop(onStart);
        }

        private void StartTop(Action onStart)
        {
            // Example: a _duration of 4 makes each half 2 seconds, so one full loop takes 4.
            float duration = _duration / 2.0f;
            _anim.position.x.StartAnimAt(_start.position.x, _end.position.x,
                                         duration, _delay, StartBot, onStart, _curveX);
            _anim.position.y.StartAnimAt(_start.position.y, _end.position.y,
                                         duration, _delay, null, null, _topCurveNameY);
        }

        /// <summary>
        /// This parameterless overload exists so it can be passed as the x end callback.
        /// </summary>
        private void StartTop()
        {
            StartTop(null);
        }

        private void StartBot()
        {
            float duration = _duration / 2.0f;
            _anim.position.x.StartAnimAt(_end.position.x, _start.position.x,
                                         duration, 0.0f, StartTop, null, _curveX);
            _anim.position.y.StartAnimAt(_start.position.y, _end.position.y,
                                         duration, 0.0f, null, null, _botCurveNameY);
        }

        public void StopAnim()
        {
            _anim.position.x.Stop();
        }
    }
}
