/*
 * Plays a pointer move animation with its trail off, handing StartTrail to the move so the trail
 * is turned back on. Enabling the object starts this, and disabling it stops both the move and any
 * delayed restart.
 */
using UnityEngine;
using CustomTools;
using CustomAnim;

namespace ixvito
{
    public class InfinitePointer : MonoBehaviour
    {
        #region Editor
        [SerializeField] private InfiniteMoveAnim _move;
        [SerializeField] private TrailComponent _trail;
        [SerializeField] private float _pauseTime;
        [SerializeField] private DelayedActionAnim _delayed = new DelayedActionAnim();
        #endregion

        /// <summary>
        /// Starts anim.
        /// </summary>
        public void StartAnim() {
            _trail.Listen(false);
            RepeatAnim();
        }
        /// <summary>
        /// Repeat anim after pausing.
        /// </summary>
        private void RepeatAnim() {
            // Reset to the start so each repeat replays the same path.
            _move.SetAtStart();
            _move.StartAnim(StartTrail);
        }
        /// <summary>
        /// Pauses before dreapeting.
        /// </summary>
        private void Delay() {
            // The trail stops listening before the pause, and RepeatAnim runs after _pauseTime
            // seconds.
            _trail.Listen(false);
            _delayed.Start(_pauseTime, 0, RepeatAnim, null);
        }
        /// <summary>
        /// Starts trail.
        /// </summary>
        private void StartTrail() {
            _trail.Listen(true);
        }
        private void OnEnable() {
            StartAnim();
        }
        private void OnDisable() {
            Stop();
            _delayed.Stop();
        }
        /// <summary>
        /// Stops calls.
        /// </summary>
        public void Stop() {
            _move.StopAnim();
        }
    }
}
