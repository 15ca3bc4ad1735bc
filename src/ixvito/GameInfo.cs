/*
 * Acts as the scene-wide hub for the in-game info displays. On Start it binds the pack, level,
 * stage, touch, touch-gain and score displays to their game event sources. It exposes some of them
 * for other panels to read, and it switches which ones show for challenge or arcade play. It also
 * runs the touch intro: PrepareAnim resets it, StartIntroAnim plays a first scale, then a move
 * whose second callback plays a sound and a closing scale, and finally the caller's callback.
 */
using UnityEngine;
using CustomAnim;
using CustomTools;

namespace ixvito
{
    public class GameInfo : MonoSingleton<GameInfo>
    {
        [SerializeField]
        PackInfoAnim _packAnim = null;

        [SerializeField]
        LevelInfoAnim _levelAnim = null;

        [SerializeField]
        StageInfoAnim _stageAnim = null;

        [SerializeField]
        TouchInfoAnim _touchAnim = null;

        [SerializeField]
        TouchGainAnim _touchGainAnim = null;

        [SerializeField]
        ComboInfoAnim _comboAnim = null;

        [SerializeField]
        ScoreInfoAnim _scoreAnim = null;

        [SerializeField]
        InGameHintButton _hint = null;

        [SerializeField]
        [Header("Intro Anim")]
        FadeAnim _globalAnim = null;

        [SerializeField]
        AnimConfig _globalConfig = null;

        [SerializeField]
        GenericScale _startTouchScale = null;

        [SerializeField]
        GenericScale _endTouchScale = null;

        [SerializeField]
        ManualMoveAnim _moveTouch = null;

        [Header("Intro Sounds")]
        [SerializeField]
        RefAudioClip _onTouchScaleSound = null;

        [SerializeField]
        RefAudioClip _onTouchMoveSound = null;

        public PackInfoAnim pack
        {
            get { return _packAnim; }
        }
        public StageInfoAnim stage
        {
            get { return _stageAnim; }
        }
        public LevelInfoAnim level
        {
            get { return _levelAnim; }
        }
        public TouchInfoAnim touch
        {
            get { return _touchAnim; }
        }
        public string comboString
        {
            get{ return _comboAnim.textCombo; }
        }
        public ScoreInfoAnim score
        {
            get { return _scoreAnim; }
        }
        /// <summary>
        /// Call before StartIntroAnim. It resets the move animation to its start, sets the moved
        /// object's x and y scale to 0 with z kept at 1, and sets the global fade value to 0.
        /// </summary>
        public void PrepareAnim()
        {
            _moveTouch.SetAtStart();
            _globalAnim.fade.value = 0;

            _moveTouch.transform.localScale = new Vector3(0, 0, 1);
        }
        /// <summary>
        /// The scale sound plays at once. OnEndTouchScale runs only when the first scale animation
        /// reports its end, and onEnd is only passed along here.
        /// </summary>
        public void StartIntroAnim(System.Action onEnd)
        {
            SoundEventManager.I.PlayLocked(_onTouchScaleSound);

            _startTouchScale.StartAnim(() =>
                {
                    OnEndTouchScale(onEnd);
                });
        }
        public void DisplayGlobal()
        {
            _globalAnim.fade.StartAnim(_globalConfig);
        }
        void OnStartScale()
        {

        }
        void OnEndTouchScale(System.Action onEnd)
        {
            // Calls the empty OnStartScale hook, then onEnd only if it is not null, so callers may
            // pass null.
            System.Action doEnd = () =>
            {
                OnStartScale();
                if (onEnd != null)
                    onEnd();
            };

            _moveTouch.StartAnim(doEnd, OnStartMove);
        }
        /// <summary>
        /// Passed to the move animation as its second callback, next to doEnd. It plays the move
        /// sound and starts the closing scale.
        /// </summary>
        void OnStartMove()
        { 
            SoundEventManager.I.PlayLocked(_onTouchMoveSound);

            _endTouchScale.StartAnim();
        }
        void Start()
        {
            Register();
        }
        /// <summary>
        /// Stage and level both listen to GameLevel's onLevel event, and the touch display takes
        /// two InputManager events. These singletons must exist by the time this object's Start
        /// runs.
        /// </summary>
        void Register()
        {
            _packAnim.Init(GameLevel.instance.onPack);
            _levelAnim.Init(GameLevel.instance.onLevel);
            _stageAnim.Init(GameLevel.instance.onLevel);
            _touchAnim.Init(InputManager.instance.onTouch, InputManager.instance.onMaxTouch);
            _touchGainAnim.Init(ArcadeGameManager.instance.onInGameTouchGain);
            _scoreAnim.Init(ScoreManager.instance.onScore);
        }
        /// <summary>
        /// The challenge and arcade layouts mirror each other: hint and score show only in
        /// challenge, stage and touch gain only in arcade.
        /// </summary>
        public void SetChallengeInfo()
        {
            _hint.SetVisible(true);
            _scoreAnim.Display(true);
            _stageAnim.Display(false);
            _touchGainAnim.Display(false);
        }
        public void SetArcadeInfo()
        {
            _hint.SetVisible(false);
            _scoreAnim.Display(false);
            _stageAnim.Display(true);
            _touchGainAnim.Display(true);
        }
        public void SetHintVisible(bool isVisible)
        {
            _hint.SetVisible(isVisible);
        }
    }
}
