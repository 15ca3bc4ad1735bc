/*
 * Runs callbacks after a delay through AnimationManager. Each Start stops the previous run without
 * its end callback and starts a new one on a fresh handle, so only the latest run is live.
 * toRemove reports whether that handle has finished.
 */
using System;

using CustomTools;

namespace CustomAnim {
    [Serializable]
    public class DelayedActionAnim {
        [UnityEngine.SerializeField]
        private ActionConfig _config;

        [UnityEngine.SerializeField]
        private AnimHandle _handle;

        public DelayedActionAnim() {
            _config = new ActionConfig();
            _handle = new AnimHandle();
        }

        public bool toRemove {
            get {
                return _handle.isFinished;
            }
        }

        /// <summary>
        /// The single config object is reused and overwritten on each Start; StartDelayedAction
        /// reads its values at once, so earlier runs are not affected.
        /// </summary>
        public void Start(float duration, float delay, Action onEnd, Action onStart = null) {
            _handle.Stop(false);
            _handle = new AnimHandle();

            _config.Set(duration, delay, onEnd, onStart);

            AnimationManager.instance.StartDelayedAction(_config, _handle);
        }

        /// <summary>
        /// Acts only on the latest run's handle.
        /// </summary>
        public void Stop(bool doOnEnd = false) {
            _handle.Stop(doOnEnd);
        }
    }
}
