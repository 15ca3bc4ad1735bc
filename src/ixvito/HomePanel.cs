/*
 * Runs the home screen. On Start each bubble animation starts once. Play hides home and continues
 * into the classic event, sometimes after a one-time seasonal popup. Settings opens the settings
 * pan behind a transition.
 */
using UnityEngine;
using CustomAnim;
using CustomTools;
using MyCollection;

namespace ixvito
{
    public class HomePanel : MonoBehaviour
    {
        [SerializeField]
        HalloweenEventPopup _halloweenPopup = null;

        [SerializeField]
        GlobalModeUi _modeUi = null;

        [SerializeField]
        HomeLever _lever = null;

        [SerializeField]
        HomeArrow _arrow = null;

        [SerializeField]
        Pan _home = null;

        [SerializeField]
        Pan _settings = null;

        [SerializeField]
        HomeTitle _homeTitle = null;

        [SerializeField]
        [Header("Lever Config")]
        TargetLever _classic = null;

        [SerializeField]
        TargetLever _story = null;

        [SerializeField]
        TargetLever _arcade = null;

        [SerializeField]
        TargetLever _miniGames = null;

        [SerializeField]
        [Header("Events")]
        UnityEngine.Events.UnityEvent _onClassic = null;

        [SerializeField]
        UnityEngine.Events.UnityEvent _onStory = null;

        [SerializeField]
        UnityEngine.Events.UnityEvent _onArcade = null;

        [SerializeField]
        UnityEngine.Events.UnityEvent _onMiniGames = null;

        [SerializeField]
        [Header("Anim Bubbles")]
        System.Collections.Generic.List<BubbleHomeAnim> _bubbles = new System.Collections.Generic.List<BubbleHomeAnim>();

        public void Start()
        {
            for (int i = 0; i < _bubbles.Count; i++)
            {
                _bubbles[i].StartAnim();
            }
        }
        /// <summary>
        /// Sets all four mode options to their disabled text style. TargetLever calls this before
        /// it re-enables its own style.
        /// </summary>
        public void DeselectAll()
        {
            _classic.Deselected();
            _arcade.Deselected();
            _miniGames.Deselected();
            _story.Deselected();
        }
        public void OnPlay()
        {
            // Home is hidden and the play tracked first. During the Halloween event, if the popup
            // hasn't been seen, the popup receives _onClassic.Invoke to call later; otherwise it
            // is invoked at once.
            _home.gameObject.SetActive(false);

            HandleTracking.instance.Home_Play();

            if(SpecialEventManager.instance.GetCurrent() == EEventName.Halloween && !_halloweenPopup.HaveSeenHalloweenEvent())
            {
                _halloweenPopup.Display(_onClassic.Invoke);
            }
            else
            {
                _onClassic.Invoke();
            }
        }
        void DisplayGameMode()
        {
            _onClassic.Invoke();
        }
        public void OnSettings()
        {
            // Settings become active only inside the transition callback, while the tracking call
            // is sent right away.
            System.Action onSettings = () =>
            {
                _settings.gameObject.SetActive(true);
            };

            BlackDissolve.instance.DoTransition(onSettings);

            HandleTracking.instance.Home_Custom("Settings");
        }
    }
}
