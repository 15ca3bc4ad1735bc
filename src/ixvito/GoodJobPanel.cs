/*
 * Sets up and plays the end-of-round results panel. Init reads the current game mode and calls one
 * of four setup methods. Each one toggles buttons, score texts, logo, background and layout, and
 * stores what the back action should do. StartAnim then chains the entry animations: title, score,
 * optional reward, optional double coins, optional arcade touches, and last the buttons. The
 * button handlers (next, retry, leaderboard, back) hand control back to the game managers.
 */
using UnityEngine;
using CustomTools;
using UnityEngine.UI;
using CustomAnim;
using MyCollection;

namespace ixvito
{
    public class GoodJobPanel : MonoBehaviour
    {
        [SerializeField]
        DoubleCoinsOnGoodJob _doubleCoins = null;

        [SerializeField]
        GameObject _goodJobPan = null;

        [SerializeField]
        GameObject _reward = null;

		[SerializeField]
		AdvancedButton _nextLevel = null;

		[SerializeField]
		AdvancedButton _nextBonusStage = null;

		[SerializeField]
		AdvancedButton _retry = null;

		[SerializeField]
		AdvancedButton _levelSelector = null;

		[SerializeField]
		AdvancedButton _leaderboard = null;

		[SerializeField]
		CustomText _classicScore = null;

		[SerializeField]
		CustomCount _miniGameScore = null;

        [SerializeField]
        CustomText _miniGameBestScore = null;

        [SerializeField]
        TranslatedString _bestScoreTemplate = null;

        [SerializeField]
        AppearanceAnim _miniGameNew = null;

        [SerializeField]
        Text _packText = null;

        [SerializeField]
        Text _levelText = null;

        [SerializeField]
        Image _logoMiniGames = null;

        [SerializeField]
        Image _titleGoodJob = null;

        [SerializeField]
        GameObject _touchPanel = null;

        [SerializeField]
        CustomCount _touchCount = null;

        [SerializeField]
        CustomText _stagePanel = null;

        [SerializeField]
        RectTransform _arcadeRewardPosition = null;

        [Header("Background")]
        [SerializeField]
        Sprite _backgroundClassic = null;

        [SerializeField]
        Sprite _haloClassic = null;

        [SerializeField]
        Sprite _backgroundMiniGames = null;

        [SerializeField]
        Sprite _haloMiniGames = null;

        [SerializeField]
        Image _background = null;

        [SerializeField]
        Image _halo = null;

        [SerializeField]
        [Header("Animation")]
        AnimConfig _titleConfig = null;

        [SerializeField]
        AnimConfig _scoreConfig = null;

        [SerializeField]
        AnimConfig _rewardConfig = null;

        [SerializeField]
        AnimConfig _buttonConfig = null;

        [SerializeField]
        AnimComponentUI _titleAnim = null;

        [SerializeField]
        AnimComponentUI _scoreAnim = null;

        [SerializeField]
        AnimComponentUI _rewardAnim = null;

        [SerializeField]
        ArcadeTouchesAnim _arcadeTouchesAnim = null;

        [SerializeField]
        AnimComponentUI _buttonAnim = null;

        [SerializeField]
        MultipleParent _rewardParent = null;

        [SerializeField]
        MultipleParent _buttonParent = null;

		System.Action _onBack = null;

        public void Init()
        {
            // Double coins is disabled first on every visit. A mode outside the four cases gets no
            // setup but still animates. StartAnim must come after setup, because it reads the mode
            // again and SetBonusStage changes it.
            _doubleCoins.Disable();

            switch(MainManager.instance.mode)
            {
                case EGameMode.Challenge:
                    SetChallenge();
                    RefreshPack(true);
                    break;

                case EGameMode.Arcade:
                    SetArcade();
                    RefreshPack(false);
                    break;

                case EGameMode.BonusStage:
                    SetBonusStage();
                    RefreshPack(false);
                    break;

                case EGameMode.MiniGame:
                    SetMiniGame();
                    RefreshPack(false);
                    break;
            }
            StartAnim();
        }
        /// <summary>
        /// Sets the title, score, reward and button scales to zero before the chain in StartAnim
        /// starts any of them.
        /// </summary>
        void PrepareAnim()
        {
            _buttonAnim.scale.value = Vector3.zero;
            _rewardAnim.scale.value = Vector3.zero;
            _scoreAnim.scale.value = Vector3.zero;
            _titleAnim.scale.value = Vector3.zero;

            _arcadeTouchesAnim.Prepare();
        }
        /// <summary>
        /// The pack and level labels copy GameInfo's current text only when shown. Hidden labels
        /// keep whatever text they already had.
        /// </summary>
        void RefreshPack(bool active)
        {
            _packText.gameObject.SetActive(active);
            _levelText.gameObject.SetActive(active);

            if(active)
            {
                _packText.text = GameInfo.instance.pack.text;
                _levelText.text = GameInfo.instance.level.text;
            }
        }
        /// <summary>
        /// The chain is built from the end back to the start, because each step needs its
        /// successor. When a step's flag is false, that step becomes a direct call to the next one,
        /// and the title animation starts the whole chain.
        /// </summary>
        void StartAnim()
        {
            bool reward = Reward.instance.reward > 0;
            // Because of the && order, _doubleCoins.Try() is called only in Challenge mode with a
            // positive reward. Init runs SetBonusStage first, and that sets the mode to Challenge,
            // so a bonus stage with a reward also reaches Try().
            bool doubleCoins = MainManager.instance.mode == EGameMode.Challenge && reward && _doubleCoins.Try();
            bool arcadeTouches = MainManager.instance.mode == EGameMode.Arcade;

            // The reward object is hidden when the reward is 0 or less, and its animation step is
            // then skipped.
            _rewardAnim.gameObject.SetActive(reward);

            PrepareAnim();

            System.Action doButton = () =>
            {
                _buttonAnim.scale.StartAnimAt(_buttonConfig, 0, null, null);
            };

            System.Action doArcadeTouches = arcadeTouches ? () =>
            {
                _arcadeTouchesAnim.StartAnim(doButton);
            } :
            () =>
            {
                doButton();
            };

            System.Action dox2 = doubleCoins ?
            () =>
            {
                _doubleCoins.StartAnim(doArcadeTouches);
            } :
            () =>
            {
                doArcadeTouches();
            };

            System.Action doReward = reward ?
            () =>
            {
                _rewardAnim.scale.StartAnimAt(_rewardConfig, 0, dox2, null);
            } :
            () =>
            {
                dox2();
            };

            System.Action doScore = () =>
            {
                _scoreAnim.scale.StartAnimAt(_scoreConfig, 0, null, doReward);
            };

            // Title and score pass their successor as the fourth argument of StartAnimAt, and
            // reward passes it as the third. The button step passes none, so the chain ends there.
            _titleAnim.scale.StartAnimAt(_titleConfig, 0, null, doScore);
        }
        void SetMiniGameBackground()
        {
            _background.sprite = _backgroundMiniGames;
            _halo.sprite = _haloMiniGames;
        }
        void SetClassicBackground()
        {
            _background.sprite = _backgroundClassic;
            _halo.sprite = _haloClassic;
        }
        /// <summary>
        /// Challenge shows the classic score and the level selector. If BonusStageManager reports a
        /// bonus stage for this pack and level, Next Bonus Stage replaces Next Level.
        /// </summary>
        void SetChallenge()
        {
            SetClassicBackground();

            MonoSingleton<PlayerPanel>.instance.DisplayHome();

            _retry.gameObject.SetActive(false);
			_leaderboard.gameObject.SetActive(false);
            _miniGameBestScore.gameObject.SetActive(false);
            _levelSelector.gameObject.SetActive(true);
            _miniGameNew.gameObject.SetActive(false);

            int miniGameIndex;

            int packIndex = GameInfo.instance.pack.index;
            int levelIndex = GameInfo.instance.level.index;

            // The onNext closure below captures miniGameIndex, so the mini game started later is
            // the one chosen here.
            bool haveBonusStage = BonusStageManager.instance.HandleBonusStage(out miniGameIndex, packIndex, levelIndex);

            if (haveBonusStage)
            {
                _nextLevel.gameObject.SetActive(false);
                _nextBonusStage.gameObject.SetActive(true);

                // Listeners are cleared first so repeated visits don't stack older closures on the
                // button.
                _nextBonusStage.onClick.RemoveAllListeners();

                System.Action onNext = () =>
                {
                    StartMiniGame(miniGameIndex);

                    HandleTracking.instance.GoodJob_Custom("BonusStage");
                };

				// Back does the same as the Next Bonus Stage button, tracking included.
				_onBack = onNext;

                _nextBonusStage.onClick.AddListener(() =>
                {
                    onNext();
                });
            }
            else
            {
                _nextLevel.gameObject.SetActive(true);
                _nextBonusStage.gameObject.SetActive(false);

				_onBack = OnClassicNext;
            }
            _classicScore.gameObject.SetActive(true);
			_miniGameScore.gameObject.SetActive(false);
			_stagePanel.gameObject.SetActive(false);

            _classicScore.text = GameInfo.instance.score.text;

            _titleGoodJob.gameObject.SetActive(true);
            _logoMiniGames.gameObject.SetActive(false);

            _touchPanel.SetActive(false);

            _rewardParent.Set("default", true);
            _buttonParent.Set("default", true);
        }
        /// <summary>
        /// Shown after a bonus stage, with the mini-game score and logo, the classic background and
        /// default layout, and Next Level, which goes through OnClassicNext.
        /// </summary>
        void SetBonusStage()
        {
            SetClassicBackground();

            MonoSingleton<PlayerPanel>.instance.DisplayHome();

            _classicScore.gameObject.SetActive(false);
            _miniGameScore.gameObject.SetActive(true);
            _miniGameBestScore.gameObject.SetActive(false);
			_stagePanel.gameObject.SetActive(false);
            _miniGameNew.gameObject.SetActive(false);

            _miniGameScore.count = MiniGameManager.instance.current.score;

            _retry.gameObject.SetActive(false);
			_leaderboard.gameObject.SetActive(false);
			_levelSelector.gameObject.SetActive(true);

            _nextLevel.gameObject.SetActive(true);
            _nextBonusStage.gameObject.SetActive(false);

            // The global mode is set back to Challenge here, before StartAnim and before any
            // next-game call reads it.
            MainManager.instance.SetMode(EGameMode.Challenge);

            _titleGoodJob.gameObject.SetActive(false);

            _logoMiniGames.sprite = MiniGameManager.instance.GetCurrentData().TitleImage;
            _logoMiniGames.gameObject.SetActive(true);

            _onBack = OnClassicNext;

            _touchPanel.SetActive(false);

            _rewardParent.Set("default", true);
            _buttonParent.Set("default", true);
        }
        /// <summary>
        /// The current game is quit and the panel disabled before the mode becomes BonusStage and
        /// the chosen mini game starts.
        /// </summary>
        void StartMiniGame(int index)
        {
            MainManager.instance.QuitGame();
            MainManager.instance.DisableGoodJob();

            MainManager.instance.SetMode(EGameMode.BonusStage);

            MiniGameManager.instance[index].Main.StartGame();
        }
        /// <summary>
        /// Arcade shows the stage and touch texts copied from GameInfo, turns on the touch panel,
        /// and switches both layout parents to their "arcade" entry.
        /// </summary>
        void SetArcade()
        {
            SetClassicBackground();

            MonoSingleton<PlayerPanel>.instance.DisplayHome();

            _retry.gameObject.SetActive(false);
            _leaderboard.gameObject.SetActive(false);
            _levelSelector.gameObject.SetActive(true);

            _nextLevel.gameObject.SetActive(true);
            _nextBonusStage.gameObject.SetActive(false);

            _classicScore.gameObject.SetActive(false);
            _miniGameScore.gameObject.SetActive(false);
            _miniGameBestScore.gameObject.SetActive(false);
            _miniGameNew.gameObject.SetActive(false);
			_stagePanel.gameObject.SetActive(true);

            _stagePanel.text = GameInfo.instance.stage.text;

            _onBack = OnClassicNext;

            _titleGoodJob.gameObject.SetActive(true);
            _logoMiniGames.gameObject.SetActive(false);

            // Init has already disabled _doubleCoins, and StartAnim never tries it in Arcade mode.
            // Here it is only told to place its buttons.
            _doubleCoins.PlaceButtonsOnly();

            _touchPanel.SetActive(true);

            _touchCount.text = GameInfo.instance.touch.touchText;

            _rewardParent.Set("arcade", true);
            _buttonParent.Set("arcade", true);
        }
        /// <summary>
        /// A finished mini game offers Retry and Leaderboard instead of level navigation, shows the
        /// current and best scores, and routes back to OnRetry.
        /// </summary>
        void SetMiniGame()
        {
            SetMiniGameBackground();

            MonoSingleton<PlayerPanel>.instance.DisplaySelector(false);

            _levelSelector.gameObject.SetActive(false);
            _nextLevel.gameObject.SetActive(false);
            _nextBonusStage.gameObject.SetActive(false);

            _retry.gameObject.SetActive(true);
			_leaderboard.gameObject.SetActive(true);

            _classicScore.gameObject.SetActive(false);
            _miniGameScore.gameObject.SetActive(true);
            _miniGameBestScore.gameObject.SetActive(true);
			_stagePanel.gameObject.SetActive(false);

            _miniGameScore.count = MiniGameManager.instance.current.score;

            var miniGame = MiniGameManager.instance.GetCurrentData().MiniGame;

            int best = MiniGameManager.instance.GetBestScore(miniGame);

            // Built as template + " : " + best, then uppercased. For example, a template "Best"
            // with best 120 shows "BEST : 120".
            var bestScoreString = _bestScoreTemplate.str + " : " + best;

            _miniGameBestScore.text = bestScoreString.ToUpper();

            // The new badge shows only when the displayed score equals the best score read just
            // above.
            _miniGameNew.gameObject.SetActive(_miniGameScore.count == best);

            _onBack = OnRetry;

            _titleGoodJob.gameObject.SetActive(false);

            _logoMiniGames.sprite = MiniGameManager.instance.GetCurrentData().TitleImage;
            _logoMiniGames.gameObject.SetActive(true);

            _touchPanel.SetActive(false);

            _rewardParent.Set("default", true);
        }
        /// <summary>
        /// Disables the panel, starts the next game, then calls the menu's UiAnimatedFor with 1.
        /// </summary>
        public void OnClassicNext()
        {
            MainManager.instance.DisableGoodJob();
            MainManager.instance.StartNextGame();

            MenuManager.instance.UiAnimatedFor(1);
        }
        public void OnRetry()
        {
            MiniGameManager.instance.DisableGoodJob();
            MiniGameManager.instance.RestartGame();
        }
        public void OnLeaderboard()
        {
            // If not signed in, login is started first. The current mini game's leaderboard is
            // requested in either case.
            if(!PluginScript.Instance.isSignedIn())
            {
                PluginUtils.shared.PlayServicesLogin();
            }

            PluginUtils.shared.LoadLeaderboard(MiniGameManager.instance.GetCurrentData().Leaderboard);
        }
		public void OnBack()
		{
			// _onBack is set by each setup method. Before any setup it is null, and back then does
			// nothing.
			if(_onBack != null)
				_onBack();
        }
    } 
}
