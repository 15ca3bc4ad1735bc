/*
 * Holds the timing and callbacks for one delayed action. Duration and delay are serialized so they
 * can be set in the inspector. The two callbacks can only be assigned through Set.
 * DelayedActionAnim fills it with Set and passes it to AnimationManager.StartDelayedAction, which
 * reads all four getters at that call.
 */
using System;

using CustomTools;

namespace CustomAnim {
    [Serializable]
    public class ActionConfig {
        [UnityEngine.SerializeField]
        private float _duration;

        [UnityEngine.SerializeField]
        private float _delay;

        private Action _onEnd;
        private Action _onStart;

        public ActionConfig() {
            _duration = 0;
            _delay = 0;
            _onEnd = null;
            _onStart = null;
        }

        public float duration {
            get {
                return _duration;
            }
        }

        public float delay {
            get {
                return _delay;
            }
        }

        public Action onStart {
            get {
                return _onStart;
            }
        }

        public Action onEnd {
            get {
                return _onEnd;
            }
        }

        /// <summary>
        /// Argument order is onEnd before onStart, the reverse of the ActionAnim.Set calls in
        /// AnimationManager.
        /// </summary>
        public void Set(float duration, float delay, Action onEnd, Action onStart) {
            _duration = duration;
            _delay = delay;
            _onEnd = onEnd;
            _onStart = onStart;
        }
    }
}
