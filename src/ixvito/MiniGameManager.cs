/*
 * Keeps the list of active mini game data and drives the one mini game that is running. Awake
 * builds the list, sorted by pack and then by level. The running game is set from outside through
 * SetCurrentMiniGames, and it receives Update and FixedUpdate time only while the main mode is
 * BonusStage or MiniGame. The back, pause, resume, restart and good job methods turn the banner,
 * pause and good job panels on or off and call into that game. Best scores live in PlayerPrefData
 * at the game's position in the sorted list. Leaving fires one of two Inspector events, chosen by
 * whether the run came from a bonus stage or the mini game mode.
 */
using UnityEngine;
using System.Collections.Generic;
using CustomTools;
using MyCollection;
using System;
using UnityEngine.Events;

namespace ixvito
{
    public class MiniGameManager : MonoSingleton<MiniGameManager>
    {
        #region MiniGameDEBUG

        /// <summary>
        /// Inspector row that pairs a mini game's data with a switch; Awake copies only rows with
        /// Active set into the runtime list.
        /// </summary>
        [System.Serializable]
        class MiniGameDEBUG
        {
            public MiniGameData Data;
            public bool Active = true;
        }

        #endregion

        #region Editor

        [Header("Ui Logic")]
        [SerializeField] private Pan _goodJob;
        [SerializeField] private Pan _pause;
        [SerializeField] private Pan _bannerLayout;
        [Header("Events")]
        [SerializeField] private UnityEvent _menuFromBonusStage;
        [SerializeField] private UnityEvent _menuFromMiniGame;
        [Header("Sounds")]
        [SerializeField] private RefAudioClip _loseSound;
        [Header("Mini Games")]
        [SerializeField] private List<MiniGameDEBUG> _miniGameActivations = new List<MiniGameDEBUG>();

        #endregion

        #region Fields

        private MiniGame _current;

        /// <summary>
        /// Runtime list that Awake fills from the active rows, sorted by CompareMiniGame; Count,
        /// the indexer, GetIndex and the best score slots all use positions in this list.
        /// </summary>
        private List<MiniGameData> _miniGames = new List<MiniGameData>();

        #endregion

        #region Getters / Setters

        public int Count { get { return _miniGames.Count; } }
        public MiniGameData this[int index] { get { return _miniGames[index]; } }

        public MiniGame current { get { return _current; } }
        public RefAudioClip loseSound { get { return _loseSound; } }

        /// <summary>
        /// Gates both update loops: a game must be set and the main mode must be a bonus stage or
        /// mini game, so updates stop once MenuFromMiniGames clears the game or MenuFromBonusStage
        /// switches the mode to Challenge.
        /// </summary>
        private bool needActualization
        {
            get
            {
                return (
                        MainManager.instance.mode == EGameMode.BonusStage 
                     || MainManager.instance.mode == EGameMode.MiniGame
                       ) 
                    && _current != null;
            }
        }

        #endregion

        #region API

        /// <summary>
        /// Filters, then sorts once; active rows with pack/level (1,2), (0,5), (1,0) end up ordered
        /// (0,5), (1,0), (1,2).
        /// </summary>
        private void Awake()
        {
            for(int i = 0; i < _miniGameActivations.Count; ++i)
            {
                if(_miniGameActivations[i].Active)
                {
                    _miniGames.Add(_miniGameActivations[i].Data);
                }
            }

            _miniGames.Sort(CompareMiniGame);
        }

        public bool AtLeastOneIsUnlocked()
        {
            for(int i = 0; i < _miniGames.Count; ++i)
            {
                if(_miniGames[i].IsUnlocked()) return true;
            }

            return false;
        }

        public void SetCurrentMiniGames(MiniGame current)
        {
            _current = current;
        }

        /// <summary>
        /// A current game must be set first; reading miniGame through a null current throws a
        /// NullReferenceException.
        /// </summary>
        public MiniGameData GetCurrentData()
        {
            return GetDataByMode(current.miniGame);
        }

        /// <summary>
        /// The game must be among the active rows; otherwise GetIndex yields -1 and the list
        /// indexer throws.
        /// </summary>
        public MiniGameData GetDataByMode(EMiniGame miniGame)
        {
            int index = GetIndex(miniGame);
            return _miniGames[index];
        }

        #endregion

        #region MiniGame Management

        /// <summary>
        /// Linear search by enum value; the first match wins and -1 means absent.
        /// </summary>
        int GetIndex(EMiniGame miniGame)
        {
            for (int i = 0; i < _miniGames.Count; ++i)
            {
                if(_miniGames[i].MiniGame == miniGame)
                {
                    return i;
                }
            }

            return -1;
        }
        
        /// <summary>
        /// Orders by pack index first and uses the level index only to break ties within the same
        /// pack.
        /// </summary>
        int CompareMiniGame(MiniGameData a, MiniGameData b)
        {
            int result = a.PackIndex.CompareTo(b.PackIndex);

            if (result != 0) return result;

            return a.LevelIndex.CompareTo(b.LevelIndex);
        }

        #endregion

        #region Ui Manager

        /// <summary>
        /// Pausable games open the pause popup; otherwise the run ends and the menu event matching
        /// the main mode fires, and in any other mode nothing happens.
        /// </summary>
        public void OnBack()
        {
            if (current.canPause)
            {
                PauseGame();
                DisplayPause();

                MenuManager.instance.PlayShowPopupSound();
            }
            else
            {
                switch(MainManager.instance.mode)
                {
                    case EGameMode.MiniGame:
                        MenuFromMiniGames();
                        MenuManager.instance.PlayBackSound();
                        break;
                    case EGameMode.BonusStage:
                        MenuFromBonusStage();
                        MenuManager.instance.PlayBackSound();
                        break;
                }
            }
        }

        public void PauseGame()
        {
            _current.PauseGame();
        }

        /// <summary>
        /// Hides the in-game elements and shows the banner layout with the pause panel; ResumeGame
        /// undoes both before resuming.
        /// </summary>
        public void DisplayPause()
        {
            _current.HideInGame();
            _bannerLayout.gameObject.SetActive(true);
            _pause.gameObject.SetActive(true);
        }

        public void DisablePause()
        {
            _pause.gameObject.SetActive(false);
        }

        public void ResumeGame()
        {
            _bannerLayout.gameObject.SetActive(false);
            _pause.gameObject.SetActive(false);
            _current.ResumeGame();
        }

        /// <summary>
        /// Same precondition as GetDataByMode: a game missing from the active list gives index -1.
        /// </summary>
        public int GetBestScore(EMiniGame miniGame)
        {
            int index = GetIndex(miniGame);
            return PlayerPrefData.instance.BestScoreMiniGames[index];
        }
        
        /// <summary>
        /// Stores a new best only when the score is strictly higher, then credits the reward and
        /// hides the game behind the banner. In mini game mode the good job panel waits for the
        /// gift panel's callback; in a bonus stage it appears at once.
        /// </summary>
        public void DisplayGoodJob()
        {
            int index = GetIndex(_current.miniGame);

            int bestScore = PlayerPrefData.instance.BestScoreMiniGames[index];

            if (bestScore < _current.score)
            {
                PlayerPrefData.instance.BestScoreMiniGames[index] = _current.score;
            }

            int reward = _current.GetReward();
            Wallet.instance.EarnCoins(reward, false);
            Reward.instance.SetCurrentReward(reward);

            _current.HideInGame();
            _bannerLayout.gameObject.SetActive(true);
            _pause.gameObject.SetActive(false);

            Action display = () =>
            {
                _goodJob.gameObject.SetActive(true);
            };

            if (MainManager.instance.mode == EGameMode.MiniGame)
            {
                GiftPanel.instance.TryToDisplayMiniGameGiftAndThen(display, _current.miniGame, _current.score);
            }
            else display();
        }

        public void DisableGoodJob()
        {
            _bannerLayout.gameObject.SetActive(false);
            _goodJob.gameObject.SetActive(false);
        }

        public void RestartGame()
        {
            _bannerLayout.gameObject.SetActive(false);
            _pause.gameObject.SetActive(false);
            _goodJob.gameObject.SetActive(false);
            _current.StartGame();
        }

        /// <summary>
        /// The current game stays set here, but once the mode is Challenge, needActualization is
        /// false and updates stop.
        /// </summary>
        public void MenuFromBonusStage()
        {
            _current.QuitGame();
            MainManager.instance.SetMode(EGameMode.Challenge);
            _menuFromBonusStage.Invoke();
        }

        /// <summary>
        /// Clearing the current game also stops the update loops through needActualization.
        /// </summary>
        public void MenuFromMiniGames()
        {
            _current.QuitGame();
            _current = null;
            _menuFromMiniGame.Invoke();
        }

        #endregion

        #region Update

        /// <summary>
        /// Variable per-frame step; FixedUpdate below passes the fixed physics step instead.
        /// </summary>
        void Update()
        {
            if (needActualization)
            {
                _current.Actualize(Time.deltaTime);
            }
        }

        private void FixedUpdate()
        {
            if(needActualization)
            {
                _current.FixedActualize(Time.fixedDeltaTime);
            }
        }

        #endregion
    }
}
