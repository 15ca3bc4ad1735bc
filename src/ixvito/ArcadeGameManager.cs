/*
 * Runs an endless arcade mode on top of InGameManager. On init it forces pack index 1, resets the
 * touch count and loads a level from ArcadeGenerator with third argument 0. Each later game asks
 * for a level one index higher and records it as the best score when larger. Touches come from
 * three sources: combo tiers grant one touch below an in-game cap, each level end grants a fixed
 * amount clamped to an end-game cap, and watching a video grants a fixed amount before resuming.
 * The combo callback is registered once in Start and only active between OnInit and OnExitMode.
 */
using UnityEngine;
using CustomTools;
using MyCollection;
using System.Collections.Generic;

namespace ixvito
{    
    public class ArcadeGameManager : InGameManager,IArcadeManager{

		//singleton implementation
		private static ArcadeGameManager _instance;
		
		/// <summary>
		/// Touch count applied by GenerateFirstLevel, so both a fresh init and a reload start from
		/// this value.
		/// </summary>
		[SerializeField] int _startTouches = 10;
        /// <summary>
        /// Upper bound used only by AddTouchAtLevelEnd; a count already above it is left as is, not
        /// reduced.
        /// </summary>
        [SerializeField] int _maxTouchesEndGame = 10;
        /// <summary>
        /// The combo bonus is granted only while touches are strictly below this value.
        /// </summary>
        [SerializeField] int _maxTouchesInGame = 14;
        [SerializeField] int _touchGainOnVideo = 5;
        [SerializeField] int _touchesByLevel = 2;

        [SerializeField]
        EBackgroundName _backgroundName;

        /// <summary>
        /// Amount actually granted by the last AddTouchAtLevelEnd call, exposed through
        /// touchGainAtTheEnd; it keeps that value until the next call.
        /// </summary>
        int _touchGainAtTheEnd;

        /// <summary>
        /// Combo values that grant a bonus touch, matched exactly with Contains: a combo of 4
        /// grants a touch only if 4 itself is listed.
        /// </summary>
        [SerializeField] List<int> _tierBonusTouch = new List<int>();

        /// <summary>
        /// Kept as a field so the same registered callback can be switched on and off rather than
        /// added again.
        /// </summary>
        Callback<int> _onComboCallback;
		
		/// <summary>
		/// Lazy lookup cached in _instance; if no ArcadeGameManager is in the scene it returns null
		/// and searches again on the next access.
		/// </summary>
		public static IArcadeManager instance{
			get{
				if(_instance == null){
					_instance = GameObject.FindObjectOfType<ArcadeGameManager>();
				}
				return _instance;
			}
		}

		#region implement interface

		[Header("Achievement")]
		[SerializeField] int _targetStageAchievement;
        [SerializeField, achievment] string _stageAchievement;

        public IPublicCallList<int> onInGameTouchGain { get { return _onInGameTouchGain; } }

        public int touchGainAtTheEnd { get { return _touchGainAtTheEnd; } }

        public int touchGainWithVideo { get { return _touchGainOnVideo; } }

        CallbackList<int> _onInGameTouchGain = new CallbackList<int>();

		#endregion

        private void Start()
        {
            // Registered once and deactivated immediately, so combos fired before OnInit activates
            // it grant nothing.
            _onComboCallback = new Callback<int>(OnCombo);
            MonoSingleton<ComboManager>.instance.onCombo.Add(_onComboCallback);
            _onComboCallback.Desactivate();
        }

        /// <summary>
        /// Adds the video reward without checking either touch cap, then shows the game again;
        /// Resume also reactivates input and restarts the token clock.
        /// </summary>
        public void RestartGameWithNewTouches()
        {
            //get new touches
            MonoSingleton<InputManager>.instance.Activate();
            MonoSingleton<InputManager>.instance.AddTouches(_touchGainOnVideo);

            
            //restart the game
            _inGame.gameObject.SetActive(true);
            Resume();
        }

        void OnCombo(int combo)
        {
           
            // Example: with the cap at 14, 13 touches and a listed combo, the count becomes 14; a
            // further listed combo at 14 touches grants nothing.
            if(MonoSingleton<InputManager>.instance.touches < _maxTouchesInGame && _tierBonusTouch.Contains(combo))
            {
                const int touchBonus = 1;
                MonoSingleton<InputManager>.instance.AddTouches(touchBonus);
                _onInGameTouchGain.Call(touchBonus);
            }
        }

        void GenerateFirstLevel()
        {
            MonoSingleton<InputManager>.instance.SetTouches(_startTouches);
            // Level requested with fixed arguments 5 and 6 and a third argument of 0; OnNextGame
            // passes the next level index in that position.
            DLevel level = MonoSingleton<ArcadeGenerator>.instance.GenerateLevel(5, 6, 0);
            _level.LoadCustomLevel(level);          
        }

		/// <summary>
		/// Example with _touchesByLevel 2 and cap 10: at 9 touches the sum is 11, so the gain is
		/// cut to 1; at 12 touches it is Max(0, -2) = 0.
		/// </summary>
		public void AddTouchAtLevelEnd(){
			int actualTouch = MonoSingleton<InputManager>.instance.touches;
			_touchGainAtTheEnd = _touchesByLevel;
            int nextTouch = actualTouch + _touchGainAtTheEnd;
			if(nextTouch > _maxTouchesEndGame)
			{
				_touchGainAtTheEnd = Mathf.Max(0, _maxTouchesEndGame - actualTouch);
			}

			MonoSingleton<InputManager>.instance.AddTouches(_touchGainAtTheEnd);
		}

        public override void OnExitMode()
        {
            _onComboCallback.Desactivate();
        }

        public override void SetHint(bool active)
        {
            
        }


        /// <summary>
        /// The requested pack is ignored: a new DPack with index 1 is set before base.OnInit,
        /// because GameLevel.currentLevel returns -1 unless the pack index is at least 1.
        /// </summary>
        protected override void OnInit(int pack, int level)
        {
            if (MonoSingleton<SkinConfig>.instance != null)
            {
                MonoSingleton<SkinConfig>.instance.InitRandomSkin();
            }
            DPack dPack = new DPack();
            dPack.PackIndex = 1;
            _level.SetPack(dPack);
            // Activated here and deactivated in OnExitMode, so combos count only while this mode
            // is running.
            _onComboCallback.Activate();
            base.OnInit(1, level);
            MonoSingleton<InputManager>.instance.SetAutoTouchSet(false);
            MonoSingleton<GameInfo>.instance.SetArcadeInfo();
            GenerateFirstLevel();
        }

        protected override bool HasMoreLevel()
        {
            // Always true, so BaseGameManager.Actualize never stops for lack of levels in this
            // mode.
            return true;
        }

        protected override void OnNextGame()
        {
            // Best score is stored as the index of the level about to be played, not the one just
            // finished.
            int nextLevel = _level.currentLevel + 1;
            if (MonoSingleton<PlayerPrefData>.instance.BestScoreArcade.val < nextLevel)
            {
                MonoSingleton<PlayerPrefData>.instance.BestScoreArcade.val = nextLevel;

            }
            DLevel newLevel = MonoSingleton<ArcadeGenerator>.instance.GenerateLevel(5, 6, nextLevel);
            _level.LoadCustomLevel(newLevel);

        }

        protected override void OnReload()
        {
            if(MonoSingleton<SkinConfig>.instance != null)
            {
                MonoSingleton<SkinConfig>.instance.InitRandomSkin();
            }
            GenerateFirstLevel();

        }

        public override EBackgroundName GetBackgroundName(bool useLevelSeed)
        {
            return _backgroundName;
        }

        protected override void OnGameOver()
        {
            base.OnGameOver();
        }

        protected override void OnJustBeforeDisplayGoodJob()
        {
            MonoSingleton<ArcadeReward>.instance.Win(_level.currentLevel);
            // Example: with a target of 10, the achievement is submitted on the win of level index
            // 9 and again on every later win, because the test uses >=.
            if(_level.currentLevel >= (_targetStageAchievement - 1))
            {
                PluginScript.Instance.submitAchievement(_stageAchievement);
            }
            base.OnJustBeforeDisplayGoodJob();
        }
    }
}
