/*
 * Tracks elapsed time for one animation: a delay phase, then an active phase of a set duration.
 * Actualize advances the clock, fires start callbacks once when the delay passes, and reports
 * whether the active phase is still running. animTime and GetNormalizeTime give the position
 * inside the active phase for interpolation. End callbacks only fire when a caller invokes
 * DoOnEnd.
 */
using System;
using UnityEngine;

namespace CustomAnim
{
    public class TimerAnim : MemoryManagement.Resource<TimerAnim>
    {
        [CustomTools.UnityReadOnly]
        [SerializeField] 
        private float _time;

        [SerializeField]
        private float _duration;
        [SerializeField]
        private float _delay;

        [SerializeField] 
        private ActionAnim _actions;

        private bool _startDone;
        private bool _endDone;
        
        /// <summary>
        /// Time since the delay ended. It is negative during the delay: with delay 0.5 and a clock
        /// of 0.2 it is -0.3.
        /// </summary>
        public float animTime
        {
            get { return _time - _delay; }
        }

        public float duration
        {
            get { return _duration; }
        }

        public void Init(ActionAnim actions)
        {
            _actions = actions;
            _endDone = false;
            _startDone = false;
        }
        
        /// <summary>
        /// Picks a clock value anywhere across the delay plus the duration and returns it, so
        /// repeated animations can start out of step.
        /// </summary>
        public float RandomStart()
        {
            _time = UnityEngine.Random.Range(0f, _delay + duration);
            return _time;
        }
        
        public void Init(float startTime, float duration, float delay, ActionAnim actions)
        {
            _actions = actions;
            _time = startTime;
            _duration = duration;
            _delay = delay;

            _endDone = false;
            _startDone = false;
        }

        public void OverrideStartTime(float startTime)
        {
            _time = startTime;
        }
        
        /// <summary>
        /// Unlike the Init overloads, this keeps the existing ActionAnim and only swaps its
        /// callbacks. The start and end flags are reset so the new run can fire again.
        /// </summary>
        public void Set(float startTime, float duration, float delay, Action onEnd, Action onStart)
        {
            _actions.Set(onStart, onEnd);
            _time = startTime;
            _duration = duration;
            _delay = delay;

            _endDone = false;
            _startDone = false;
        }

        public bool Actualize(float dt, System.Action onStart = null)
        {
            _time += dt;

            // _startDone makes the start callbacks fire once per run, on the first step where the
            // clock passes the delay.
            if (_time > _delay && !_startDone)
            {
                _startDone = true;
                _actions.OnStart();

                if (onStart != null)
                {
                    onStart.Invoke();
                }
            }

            // The run is over once animTime exceeds duration. With delay 0.5 and duration 1, a
            // clock of 1.6 gives animTime 1.1, and the method returns false. Equality still counts
            // as running.
            if (animTime > duration)
            {
                return false;
            }

            return true;
        }

        public void DoOnEnd()
        {
            _actions.OnEnd();
        }
        
        /// <summary>
        /// Gives 0 at the end of the delay and 1 at the end of the duration. Callers must avoid the
        /// delay phase and a zero duration.
        /// </summary>
        public float GetNormalizeTime()
        {
            return animTime / duration;
        }

        /// <summary>
        /// Also releases the ActionAnim it holds.
        /// </summary>
        protected override void OnRelease()
        {
            base.OnRelease();
            _actions.Release();
        }
    }
}
