/*
 * Base class for a mini-game: it handles the panel, the home screen and music, and exposes virtual
 * hooks that subclasses override. StartGame shows the in-game panel and home screen, sets up
 * shared coin pools and skin, and then calls Init. Actualize waits on the home screen until
 * HandleInputOnHome returns true, then calls HideHome and AfterHome, and passes later frames to
 * OnActualize. FixedActualize also runs only once home is dismissed.
 */
using UnityEngine;
using CustomTools;
using MyCollection;

namespace ixvito
{
    public class MiniGame : MonoBehaviour
    {
        [SerializeField]
        EMiniGame _miniGame;
        [SerializeField]
        Pan _inGame;
        [SerializeField]
        GameObject _title;
        [SerializeField]
        GameObject _introText;
        [SerializeField]
        GameObject _inGameInfo;
        /// <summary>
        /// True while the home screen is up. It blocks pausing and per-frame game updates.
        /// </summary>
        bool _isOnHome;

        public virtual int score
        {
            get
            {
                return 0;
            }
        }

        public string inGamePanName
        {
            get
            {
                return _inGame.name;
            }
        }

        public EMiniGame miniGame
        {
            get
            {
                return _miniGame;
            }
        }

        public bool canPause
        {
            get
            {
                return !_isOnHome;
            }
        }

        /// <summary>
        /// Init runs last, after the coin pools are ready and this game is registered as current.
        /// </summary>
        public void StartGame()
        {
            _inGame.gameObject.SetActive(true);
            ShowHome();
            MonoSingleton<MiniGameCoinManager>.instance.Init();
            MonoSingleton<SkinConfig>.instance.InitRandomSkin();
            MonoSingleton<MiniGameManager>.instance.SetCurrentMiniGames(this);
            MonoSingleton<HandleTracking>.instance.InGame();
            Init();
        }

        protected virtual void Init()
        {
        }

        public virtual void PauseGame()
        {
            // The Display calls in this class differ only in a few flag positions: pause sets the
            // third flag only; home adds the mini-game mode at the eighth; in-game adds the ninth.
            MonoSingleton<PlayerPanel>.instance.Display(false, false, true, false, false, false, false, false, false, false);
        }

        public virtual void QuitGame()
        {
            _inGame.gameObject.SetActive(false);
        }

        public void ShowHome()
        {
            _isOnHome = true;
            bool isOnMiniGame = MainManager.instance.mode == EGameMode.MiniGame;
            MonoSingleton<PlayerPanel>.instance.Display(false, false, true, false, false, false, false, isOnMiniGame, false, false);
            _title.SetActive(true);
            _inGameInfo.SetActive(false);
            MonoSingleton<MusicManager>.instance.StartUiMusic(0f);
        }

        public void HideHome()
        {
            _isOnHome = false;
            MonoSingleton<PlayerPanel>.instance.Display(false, false, true, false, false, false, false, false, true, false);
            _title.SetActive(false);
            _inGameInfo.SetActive(true);
        }

        /// <summary>
        /// Counts one more play in the stored preferences each time the home screen is dismissed.
        /// </summary>
        protected virtual void AfterHome()
        {
            MonoSingleton<PlayerPrefData>.instance.MiniGamePlayed.val++;
            StartAfterHomeMusic();
        }

        protected virtual void StartAfterHomeMusic()
        {
            MonoSingleton<MusicManager>.instance.StartAmbientSound(EAmbientSound.MiniGame, 0f);
        }

        public virtual void ResumeGame()
        {
            _inGame.gameObject.SetActive(true);
            MonoSingleton<PlayerPanel>.instance.Display(false, false, true, false, false, false, false, false, true, false);
        }

        /// <summary>
        /// Init runs before ShowHome, so a restart returns to the home screen and waits for a click
        /// again.
        /// </summary>
        public virtual void RestartGame()
        {
            Init();
            ShowHome();
            _inGame.gameObject.SetActive(true);
        }

        public void HideInGame()
        {
            _inGame.gameObject.SetActive(false);
        }

        /// <summary>
        /// OutGameActualize runs every frame, the home screen included; OnActualize runs only after
        /// home is dismissed.
        /// </summary>
        public void Actualize(float deltaTime)
        {
            OutGameActualize(deltaTime);
            if (_isOnHome)
            {
                if (HandleInputOnHome())
                {
                    HideHome();
                    AfterHome();
                }
                return;
            }

            OnActualize(deltaTime);
        }

        /// <summary>
        /// Home is dismissed by a mouse press that isn't over UI.
        /// </summary>
        protected virtual bool HandleInputOnHome()
        {
            return Input.GetMouseButtonDown(0) 
                && !MonoSingleton<InputManager>.instance.IsOnUi(Input.mousePosition);
        }

        protected virtual void OnActualize(float deltaTime)
        {

        }

        protected virtual void OutGameActualize(float deltaTime)
        {
        }

        public void FixedActualize(float deltaTime)
        {
            if (!_isOnHome)
            {
                OnFixedActualize(deltaTime);
            }
        }

        protected virtual void OnFixedActualize(float deltaTime)
        {

        }

        /// <summary>
        /// Default reward for games that don't override it.
        /// </summary>
        public virtual int GetReward()
        {
            return 5;
        }
    }
}
