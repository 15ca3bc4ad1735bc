/*
 * Drives a set of float interpolations from one timer and one easing curve. Set loads an AnimData
 * into the timer, the curve and each lerp. Actualize then advances the timer and pushes eased
 * values into every lerp until the timer runs out, which sets isEnd. LerpAnim and LerpAnimList own
 * one of these and call SetAtEnd and OnRemove to snap and release it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CustomAnim
{
    public class InternalLerpAnim : MemoryManagement.Resource<InternalLerpAnim>
    {
        [SerializeField] 
        private TimerAnim _timer;

        [SerializeField] 
        private CurveAnim _curve;

        [SerializeField] 
        private List<LerpAnimF> _lerps;
        
        private bool _isEnd;

        public bool isEnd
        {
            get { return _isEnd; }
        }

        public void Init(TimerAnim timer,  List<LerpAnimF> lerps)
        {
            _timer = timer;
            _lerps = lerps;
            _isEnd = false;
        }

        /// <summary>
        /// Jumps the timer to the given time without changing duration or delay, and clears isEnd
        /// so updates resume.
        /// </summary>
        public void StartAtSpecificTime(float time)
        {
            _timer.OverrideStartTime(time);
            
            _isEnd = false;
        }

        public float RandomStart()
        {
            return _timer.RandomStart();
        }

        /// <summary>
        /// The config's start and target arrays are indexed by lerp position. They need at least as
        /// many entries as there are lerps.
        /// </summary>
        public void Set(AnimData data)
        {
            _isEnd = false;
            _timer.Set(data.startTime, data.config.duration, data.config.delay, data.onEnd, data.onStart);
            _curve = data.config.curve;

            for (int i = 0; i < _lerps.Count; i++)
            {
                _lerps[i].Set(data.config.start[i], data.config.target[i]);
            }
        }

        public void Actualize(float dt, System.Action onStart = null)
        {
            if (_timer.Actualize(dt, onStart))
            {
                // The guard skips the delay phase, where animTime is zero or negative. It also
                // keeps a zero duration from dividing by zero, because Actualize then returns true
                // only while animTime is at most 0.
                if(_timer.animTime > 0f){
                    float normalize = _timer.GetNormalizeTime();
                    float curveT = _curve.Evaluate(normalize);
                    for (int i = 0; i < _lerps.Count; i++)
                    {
                        _lerps[i].LerpUnclamped(curveT);
                    }
                }
            }
            else
            {
                _isEnd = true;
            }
        }

        /// <summary>
        /// Applies the curve's value at time 1 to every lerp, so the final value follows the
        /// curve's end point rather than the raw target.
        /// </summary>
        public void SetAtEnd()
        {
            float curveT = _curve.Evaluate(1f);

            for (int i = 0; i < _lerps.Count; i++)
            {
                _lerps[i].LerpUnclamped(curveT);
            }
        }

        /// <summary>
        /// Releases this object, its timer, curve and lerps. After that it fires the timer's end
        /// callbacks when doOnEnd is true.
        /// </summary>
        public void OnRemove(bool doOnEnd)
        {
            Release();
            _timer.Release();
            _curve.Release();

            for (int i = 0; i < _lerps.Count; i++)
            {
                _lerps[i].Release();
            }

            if (doOnEnd)
            {
                _timer.DoOnEnd();
            }
        }
    }
}
