/*
 * Scene-level coordinator that picks the active in-game manager by game mode. It forwards start,
 * pause, resume, restart, next-game, hint and back-to-menu requests to that manager. Managers are
 * configured as mode and manager pairs, sorted by mode in Awake, then looked up by the mode's
 * integer value, so the list needs one entry per mode with no gaps. Each frame it advances the
 * active manager. On an application pause, it pauses the game only when that mode's in-game panel
 * is on top of the back-button stack.
 */
using System;
using System.Collections.Generic;
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class MainManager : MonoBehaviour, IMainManager
    {
        /// <summary>
        /// Filled on first access through FindObjectOfType, and searched for again on each access
        /// while it is still null.
        /// </summary>
        private static MainManager _instance;

        [SerializeField] private Pan _doubleCoinsPan;

        /// <summary>
        /// Shown read-only in the Inspector; only SetMode assigns it.
        /// </summary>
        [UnityReadOnly, SerializeField] private EGameMode _mode;
        [SerializeField] private float _waitTimeBeforeGoodJob = 1f;

        [SerializeField] private List<InGameManagerByMode> _managers = new List<InGameManagerByMode>();

        [Serializable]
        private class InGameManagerByMode
        {
            [SerializeField] public InGameManager Manager;
            [SerializeField] public EGameMode Mode;
        }

        private bool _isInGame;

        //================================================================
        public static IMainManager instance
        {
            get
            {
                if (_instance == null)
                    _instance = FindObjectOfType<MainManager>();

                return _instance;
            }
        }

        //================================================================

        public float waitTimeBeforeGoodJob
        {
            get
            {
                return _waitTimeBeforeGoodJob;
            }
        }

        public InGameManager manager
        {
            get
            {
                // Relies on Awake's sort and on entry i holding the mode whose value is i. For
                // example, with modes 0 to 3 configured, mode 2 reads _managers[2]. A missing mode
                // shifts every later index.
                return _managers[(int)_mode].Manager;
            }
        }

        public EGameMode mode
        {
            get
            {
                return _mode;
            }
        }

        //================================================================
        private void Awake()
        {
            // Sorting by mode lets manager index the list directly by the mode's integer value.
            _managers.Sort((x, y) => x.Mode.CompareTo(y.Mode));
        }

        protected virtual void OnApplicationPause(bool pause)
        {
            // Nothing is paused when the back-button stack is empty, since its top entry is read
            // below.
            if (BackButton.stack.Count == 0) return;

            //To prevent pause while game solving or in game over transition
            if (manager != null && !manager.canPause && _mode != EGameMode.BonusStage && _mode != EGameMode.MiniGame)
                return;

            // Name of the panel that must be on top for a pause. In bonus and mini-game modes it
            // is the current mini-game's panel, in challenge and arcade the manager's panel;
            // otherwise it stays empty.
            string inGamePanName = string.Empty;

            if (_mode == EGameMode.BonusStage || _mode == EGameMode.MiniGame)
            {
                if (MonoSingleton<MiniGameManager>.instance.current == null)
                    return;

                inGamePanName = MonoSingleton<MiniGameManager>.instance.current.inGamePanName;
            }
            else
            {
                if (manager != null && (_mode == EGameMode.Challenge || _mode == EGameMode.Arcade))
                {
                    inGamePanName = manager.inGamePanName;
                }
            }
            // Pauses only if the top of the stack is that panel and no video is playing.
            // Mini-games must also report canPause themselves, while challenge and arcade already
            // passed canPause above.
            bool inGamePanIsPauseable = BackButton.stack[BackButton.stack.Count - 1].name.Equals(inGamePanName);
            if (inGamePanIsPauseable && !MonoSingleton<MyCollection.VideoHandle>.instance.onVideo)
            {
                if (_mode == EGameMode.BonusStage || _mode == EGameMode.MiniGame)
                {
                    if (MonoSingleton<MiniGameManager>.instance.current.canPause)
                    {
                        MonoSingleton<ToastManager>.instance.Hide();
                        MonoSingleton<MiniGameManager>.instance.PauseGame();
                        MonoSingleton<MiniGameManager>.instance.DisplayPause();
                    }
                }
                else if (_mode == EGameMode.Challenge || _mode == EGameMode.Arcade)
                {
                    MonoSingleton<ToastManager>.instance.Hide();
                    Pause();
                    DisplayPause();
                }
            }
        }

        //================================================================
        public void SetMode(EGameMode mode)
        {
            // OnExitMode is called on the outgoing manager before the mode changes, and only when
            // the mode actually differs.
            if (_mode != mode && manager != null)
                manager.OnExitMode();

            _mode = mode;
        }

        private void Update()
        {
            // Only the active mode's manager is advanced each frame.
            if (manager != null)
                manager.Actualize();
        }

        public void DisableGoodJob()
        {
            manager.SetActiveGoodJob(false);
        }

        public void DisableGameOver()
        {
            manager.SetActiveGameOver(false);
        }

        public void DisablePause()
        {
            manager.SetActivePause(false);
        }

        public void DisableInGame()
        {
            manager.SetActiveInGame(false);
        }

        //================================================================
        public void StartGameFromZero()
        {
            _isInGame = true;

            StartGame(0, 0);
        }

        public void StartGame(int pack, int level)
        {
            _isInGame = true;

            manager.StartGame(pack, level);
        }

        public void Pause()
        {
            manager.Pause();
        }

        public void HandleInGameBack()
        {
            // A back press pauses only outside a win or loss transition and while the input
            // manager is active, then plays the popup sound.
            if (manager.canPause && MonoSingleton<InputManager>.instance.isActive)
            {
                Pause();
                DisplayPause();
                MonoSingleton<MenuManager>.instance.PlayShowPopupSound();
            }
        }

        public void DisplayPause()
        {
            // The double-coins panel is hidden before the manager shows its pause panel.
            _doubleCoinsPan.gameObject.SetActive(false);
            manager.DisplayPause();
        }

        public void Resume()
        {
            manager.Resume();
        }

        public void BackToMenu()
        {
            _isInGame = false;

            manager.BackToMenu();
        }

        public void QuitGame()
        {
            manager.QuitGame(true);
        }

        public void RestartGame()
        {
            _isInGame = true;

            manager.Restart();
        }

        public void StartNextGame()
        {
            _isInGame = true;

            manager.StartNextGame();
        }

        public void SetHint(bool active)
        {
            manager.SetHint(active);
        }
    }
}
