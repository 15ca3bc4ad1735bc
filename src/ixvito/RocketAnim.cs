/*
 * Moves the rocket image for DiscoveryManager. Init places it on the ground or at the top of the
 * screen. Launch and return each run a vertical tween whose end calls StopLaunchX, while the
 * horizontal tween and the fire scale restart themselves in a loop until stopped. _isAnimated is
 * set when either sequence starts and cleared when it ends or StopAnims runs; the manager checks
 * it before starting the return.
 */
using CustomAnim;
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class RocketAnim : MonoBehaviour
    {
        [SerializeField, Header("Anim Launch")]
        float _launchDurationX;
        [SerializeField]
        float _launchDurationY;
        [SerializeField]
        float _xMoveRatio;
        [SerializeField]
        string _xLaunchCurve;
        [SerializeField]
        string _yLaunchCurve;

        [SerializeField, Header("Anim Return")]
        float _returnDurationY;
        [SerializeField]
        string _yReturnCurve;

        [SerializeField, Header("Linking")]
        RectTransform _rocketTransform;
        [SerializeField]
        AnimComponentUI _anim;

        [SerializeField]
        GameObject _fire;
        [SerializeField]
        SpriteAnim _fireAnim;
        [SerializeField]
        AnimComponent2D _fireScale;
        [SerializeField]
        AnimConfig _fireConfig;

        /// <summary>
        /// Exposed so the manager can start the return this many seconds before arrival.
        /// </summary>
        public float returnDuration { get { return _returnDurationY; } }

        bool _isAnimated;
        public bool isAnimated { get { return _isAnimated; } }

        public void Init(bool isLanded)
        {
            _fire.SetActive(false);

            if (isLanded)
            {
                _rocketTransform.anchoredPosition = Vector2.zero;
            }
            else
            {
                var height = MenuManager.instance.screenHeight;
                _rocketTransform.anchoredPosition = new Vector2(0, height);
            }
        }

        public void StartLaunchAnim()
        {
            _isAnimated = true;

            // Y climbs from 0 to the screen height; its completion callback ends the sideways
            // motion and the fire.
            _anim.anchoredPosition.y.StartAnimAt(0, MenuManager.instance.screenHeight, _launchDurationY, 0, StopLaunchX, null, _yLaunchCurve);
            StartLaunchX();
            StartFire();
        }

        void StartFire()
        {
            _fire.SetActive(true);
            _fireAnim.StartCycleAnim();
            ScaleFire();
        }

        void ScaleFire()
        {
            _fireScale.scale.StartAnimAt(_fireConfig, 0, ScaleFire, null);
        }

        void StartLaunchX()
        {
            var goal = _xMoveRatio * MenuManager.instance.screenWidth;
            // Passing StartLaunchX as its own completion callback repeats the sideways move until
            // StopLaunchX or StopAnims stops the x channel.
            _anim.anchoredPosition.x.StartAnimAt(0, goal, _launchDurationX, 0, StartLaunchX, null, _xLaunchCurve);
        }

        void StopLaunchX()
        {
            _isAnimated = false;
            _fireAnim.StopAnim(false);
            _fireScale.scale.Stop(false);
            _anim.anchoredPosition.x.Stop(false);
            _fireAnim.gameObject.SetActive(false);
        }

        public void StartReturnAnim(float startTime)
        {
            _isAnimated = true;

            // startTime offsets the tween from screen height down to 0, so a return started late
            // resumes partway through.
            _anim.anchoredPosition.y.StartAnimAtSpecificTime(MenuManager.instance.screenHeight, 0, startTime, _returnDurationY, 0, StopLaunchX, null, _yReturnCurve);
            StartLaunchX();
            StartFire();
        }

        public void StopAnims()
        {
            _isAnimated = false;
            _anim.anchoredPosition.x.Stop(false);
            _anim.anchoredPosition.y.Stop(false);

            _fireAnim.StopAnim(false);
            _fireScale.scale.Stop(false);
        }
    }
}
