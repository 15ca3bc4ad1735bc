/*
 * Ties an AnimConfig to a start time and to optional start and end callbacks. Init attaches a
 * config and callbacks. FullSet, SetContinue and Set update the time and callbacks, and FullSet
 * also updates the config's timing.
 */
using UnityEngine;
using MemoryManagement;
using System;

namespace CustomAnim
{
    [System.Serializable]
    public class AnimData : Resource<AnimData>
    {
        [SerializeField] AnimConfig _config;

        float _startTime;
        Action _onEnd;

        Action _onStart;

        public AnimConfig config { get { return _config; } }
        public float startTime { get { return _startTime; } }
        /// <summary>
        /// Time left from startTime to the end of delay plus duration; e.g. delay 0.5, duration 2
        /// and startTime 1 give 1.5. Needs a config.
        /// </summary>
        public float totalTime { get { return _config.delay + _config.duration - startTime; } }

        public Action onStart { get { return _onStart; } }
        public Action onEnd { get { return _onEnd; } }

        public void Init(AnimConfig config)
        {
            Init(config, null, null);
        }

        public void Init(AnimConfig config, Action onStart, Action onEnd)
        {
            _config = config;
            _onStart = onStart;
            _onEnd = onEnd;
        }

        public void SetConfig(AnimConfig config)
        {
            _config = config;
        }

        public void FullSet(float startTime, float duration, float delay, Action onEnd, Action onStart, CurveAnim curve)
        {
            _onEnd = onEnd;
            _onStart = onStart;
            _startTime = startTime;
            // This writes into the config object itself, so any other holder of the same config
            // sees the new timing.
            _config.Set(duration, delay, curve);
        }

        public void SetContinue(AnimConfig config, float startTime, Action onEnd, Action onStart)
        {
            _config = config;
            _startTime = startTime;
            _onEnd = onEnd;
            _onStart = onStart;
        }

        public void Set(float startTime, Action onEnd, Action onStart)
        {
            _startTime = startTime;
            _onEnd = onEnd;
            _onStart = onStart;
        }
    }
}
