/*
 * Two self-looping pointer animations that start in OnEnable and stop in OnDisable. MovePointer
 * snaps its move animation to the start, hands it Delay and StartTrail as callbacks, and restarts
 * after _pauseTime with its trail switched off in between. ScalePointer passes its own StartAnim
 * as the end callback, so the scale animation repeats until it is stopped.
 */
using CustomAnim;
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class MovePointer : MonoBehaviour
    {
        #region Editor

        [SerializeField] private ManualMoveAnim _move;
        [SerializeField] private TrailComponent _trail;
        [SerializeField] private float _pauseTime;

        [SerializeField] private DelayedActionAnim _delayed = new DelayedActionAnim();

        #endregion

        #region Anim

        public void StartAnim()
        {
            _trail.Listen(false);

            RepeatAnim();
        }

        /// <summary>
        /// Snapping back to the start makes every cycle begin from the same point.
        /// </summary>
        private void RepeatAnim()
        {
            _move.SetAtStart();

            _move.StartAnim(Delay, StartTrail);
        }

        /// <summary>
        /// Turns the trail off before the pause so nothing is drawn while idle; after _pauseTime,
        /// RepeatAnim runs again.
        /// </summary>
        private void Delay()
        {
            _trail.Listen(false);

            _delayed.Start(_pauseTime, 0, RepeatAnim, null);
        }

        private void StartTrail()
        {
            _trail.Listen(true);
        }

        #endregion

        #region MonoBehaviour

        private void OnEnable()
        {
            StartAnim();
        }

        /// <summary>
        /// Stopping the delayed action as well keeps RepeatAnim from firing while the object is
        /// disabled.
        /// </summary>
        private void OnDisable()
        {
            Stop();

            _delayed.Stop(false);
        }

        #endregion

        #region Stop

        public void Stop()
        {
            _move.StopAnim();
        }

        #endregion
    }

    public class ScalePointer : MonoBehaviour
    {
        #region Editor

        [SerializeField] AnimConfig _config;

        [SerializeField] AnimComponent2D _anim;

        #endregion

        #region Anim

        public void StartAnim()
        {
            _anim.scale.StartAnimAt(_config, 0, StartAnim);
        }

        /// <summary>
        /// The null check lets OnDisable run when no anim component is assigned.
        /// </summary>
        public void StopAnim()
        {
            if(_anim != null)
            {
                _anim.scale.Stop(false);
            }
        }

        #endregion

        #region MonoBehaviour

        private void OnEnable()
        {
            StartAnim();
        }

        private void OnDisable()
        {
            StopAnim();
        }

        #endregion
    }
}
