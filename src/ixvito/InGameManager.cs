/*
 * Abstract base for the playable modes. It owns the in-game, pause, good-job, game-over, hint and
 * back-to-menu panels plus the background canvas, and maps the base manager's lifecycle hooks onto
 * showing and hiding them. A win or a loss sets a wait flag and locks UI input; one second later a
 * delayed action quits the game and shows the result. While either flag is set, further win or
 * loss calls are ignored and canPause is false. Subclasses supply hint handling, mode exit and
 * background choice.
 */
using System;
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public abstract class InGameManager : BaseGameManager
    {
        [SerializeField] private EGameMode _mode;

        [SerializeField] private Pan _goodJob;
        [SerializeField] private Pan _gameOver;
        [SerializeField] private Pan _pause;
        [SerializeField] private Pan _hint;
        [SerializeField] protected Pan _inGame;
        [SerializeField] private Pan _backMenu;

        [SerializeField] private InGameCanvas _canvas;
        [SerializeField] private InGameBackground _background;

        private bool _waitGameOver;
        private bool _waitGoodJob;

        /// <summary>
        /// One runner shared by win and loss; the wait flags keep both from being started for the
        /// same game.
        /// </summary>
        private CustomAnim.DelayedActionAnim _delayedAction = new CustomAnim.DelayedActionAnim();

        public EGameMode mode
        {
            get { return _mode; }
        }

        //================================================================
        public bool canPause
        {
            get
            {
                // False during the one-second win or loss transition. MainManager checks it before
                // pausing on a back press or an application pause.
                return !_waitGameOver
                    && !_waitGoodJob;
            }
        }

        public string inGamePanName
        {
            get { return _inGame.name; }
        }

        protected bool waitGameOver
        {
            get { return _waitGameOver; }
        }

        protected bool waitGoodJob
        {
            get { return _waitGoodJob; }
        }

        //================================================================
        public void SetActiveGoodJob(bool active)
        {
            _goodJob.gameObject.SetActive(active);
        }

        public void SetActiveGameOver(bool active)
        {
            _gameOver.gameObject.SetActive(active);
        }

        public void SetActivePause(bool active)
        {
            _pause.gameObject.SetActive(active);
        }

        public void SetActiveInGame(bool active)
        {
            _inGame.gameObject.SetActive(active);
        }

        //================================================================
        public abstract void OnExitMode();
        public abstract void SetHint(bool active);
        public abstract EBackgroundName GetBackgroundName(bool useLevelSeed);

        //================================================================
        public virtual void BackToMenu()
        {
            MonoSingleton<MusicManager>.instance.StartUiMusic(0f);

            QuitGame(true);
            MonoSingleton<Hint>.instance.Stop();

            _backMenu.gameObject.SetActive(true);

            MonoSingleton<Reward>.instance.SetCurrentReward(0);
        }

        public void SetBackgroundForMenu()
        {
            _canvas.Init(MonoSingleton<GameBoard>.instance.gameWindowCenter, MonoSingleton<GameBoard>.instance.gameWindowSize, -1f);
            // Differs from SetBackground only by passing false, so the menu background does not
            // depend on the current level.
            _background.SetBackground(GetBackgroundName(false), MonoSingleton<GameBoard>.instance.gameWindowCenter, MonoSingleton<GameBoard>.instance.gameWindowSize);
        }

        public void SetBackground()
        {
            _canvas.Init(MonoSingleton<GameBoard>.instance.gameWindowCenter, MonoSingleton<GameBoard>.instance.gameWindowSize, -1f);
            _background.SetBackground(GetBackgroundName(true), MonoSingleton<GameBoard>.instance.gameWindowCenter, MonoSingleton<GameBoard>.instance.gameWindowSize);
        }

        /// <summary>
        /// Replays the current level through Reload with the short intro, unlike the full intro
        /// used by StartGame and StartNextGame.
        /// </summary>
        public void Restart()
        {
            MonoSingleton<MenuManager>.instance.HideCloudBackground();
            _inGame.gameObject.SetActive(true);

            Reload();

            _level.PlayIntroAnim(fullAnim: false);
        }

        public void StartGame(int packIndex, int levelIndex)
        {
            MonoSingleton<MenuManager>.instance.HideCloudBackground();
            if (MonoSingleton<GameInfo>.instance != null)
            {
                MonoSingleton<GameInfo>.instance.PrepareAnim();
            }
            _inGame.gameObject.SetActive(true);

            Init(packIndex, levelIndex);

            _level.PlayIntroAnim(fullAnim: true);
        }

        /// <summary>
        /// Unlike StartGame, this switches to a different in-game track, resets the reward to 0 and
        /// re-rolls the skin when a skin config exists, before NextGame advances the level.
        /// </summary>
        public void StartNextGame()
        {
            MonoSingleton<MusicManager>.instance.StartDifferentInGameMusic(0f);

            MonoSingleton<MenuManager>.instance.HideCloudBackground();
            if (MonoSingleton<GameInfo>.instance != null)
            {
                MonoSingleton<GameInfo>.instance.PrepareAnim();
            }
            _inGame.gameObject.SetActive(true);
            MonoSingleton<Reward>.instance.SetCurrentReward(0);

            SetBackground();
            if (MonoSingleton<SkinConfig>.instance != null)
            {
                MonoSingleton<SkinConfig>.instance.InitRandomSkin();
            }

            NextGame();

            _level.PlayIntroAnim(fullAnim: true);
        }

        //================================================================
        protected override bool instantUpdate
        {
            // In-game modes never use instant update or the auto solver; the creation manager
            // overrides these to turn them on.
            get
            {
                return false;
            }
        }

        protected override bool AutoSolver(GameLevel level, out bool goNextLevel)
        {
            goNextLevel = false;
            return false;
        }

        protected override bool InstantAutoSolver(GameLevel level)
        {
            return false;
        }

        protected override void OnInit(int pack, int level)
        {
            MonoSingleton<MusicManager>.instance.StartDifferentInGameMusic(0f);
            SetBackground();
        }

        protected override void OnGameOver()
        {
            // Ignored while a win or loss transition is pending, so only the first result of a
            // game is acted on.
            if (_waitGameOver || _waitGoodJob)
                return;

            _waitGameOver = true;

            _pause.gameObject.SetActive(false);
            MonoSingleton<InputManager>.instance.SetUiInteractable(false);

            // The flag is cleared before the game-over panel shows, so pausing is allowed again. A
            // loss quits with false, where a win quits with true.
            Action action = () =>
            {
                _waitGameOver = false;

                MonoSingleton<InputManager>.instance.SetUiInteractable(true);
                _hint.gameObject.SetActive(false);

                QuitGame(false);
                _gameOver.gameObject.SetActive(true);
            };

            float waitTime = 1f;
            // The menu manager is told the UI animates for the same second the action waits.
            MonoSingleton<MenuManager>.instance.UiAnimatedFor(waitTime);

            _delayedAction.Start(waitTime, 0f, action);
        }

        protected override void OnGoodJob()
        {
            if (_waitGameOver || _waitGoodJob)
                return;

            _waitGoodJob = true;

            _pause.gameObject.SetActive(false);
            MonoSingleton<InputManager>.instance.SetUiInteractable(false);

            // After the delay, the steps chain through callbacks. The challenge gift is handled
            // from a copy of the level data, then the ask manager displays. The gift panel comes
            // next, and OnJustBeforeDisplayGoodJob runs last.
            Action action = () =>
            {
                _waitGoodJob = false;

                MonoSingleton<InputManager>.instance.SetUiInteractable(true);
                QuitGame(true);
                _hint.gameObject.SetActive(false);

                MonoSingleton<GiftManager>.instance.HandleChallengeGift(_level.GetDataLevelCopy());
                MonoSingleton<MyCollection.AskManager>.instance.DisplayThen(() =>
                {
                    MonoSingleton<GiftPanel>.instance.TryToDisplayChallengeGiftAndThen(OnJustBeforeDisplayGoodJob);
                });
            };

            float waitTime = 1f;
            MonoSingleton<MenuManager>.instance.UiAnimatedFor(waitTime);

            _delayedAction.Start(waitTime, 0f, action);
        }

        /// <summary>
        /// Final step of the win chain; ClassicGameManager overrides it to record progress before
        /// the panel appears.
        /// </summary>
        protected virtual void OnJustBeforeDisplayGoodJob()
        {
            _goodJob.gameObject.SetActive(true);
        }

        protected override void OnQuitGame()
        {
            _inGame.gameObject.SetActive(false);

            MonoSingleton<MenuManager>.instance.UiAnimatedFor(0.01f);
        }

        protected override void OnPause()
        {
            _inGame.gameObject.SetActive(false);
            _pause.gameObject.SetActive(true);
        }

        /// <summary>
        /// Public counterpart of OnPause, which MainManager calls right after Pause.
        /// </summary>
        public void DisplayPause()
        {
            _inGame.gameObject.SetActive(false);
            _pause.gameObject.SetActive(true);
        }

        protected override void OnResume()
        {
            // Resuming also hides the cloud background before the in-game panel returns.
            MonoSingleton<MenuManager>.instance.HideCloudBackground();
            _inGame.gameObject.SetActive(true);
            _pause.gameObject.SetActive(false);
        }
    }
}
