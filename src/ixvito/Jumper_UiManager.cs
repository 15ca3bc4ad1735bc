/*
 * Connects the minigame framework's lifecycle to Jumper_Main. Init sets the round up, AfterHome
 * starts play, pause and resume toggle updates, quitting stops the round, and each frame forwards
 * the delta time. The score comes from the game, and the reward is a quarter of it.
 */
using UnityEngine;
using CustomTools;

namespace ixvito {
    public class Jumper_UiManager : MiniGame {
        [SerializeField]
        private GameObject _pointer;

        [SerializeField]
        private Jumper_Main _main;


        public override int score {
            get {
                return _main.score;
            }
        }


        /// <summary>
        /// The pointer is shown and the round is built here, but play only begins in AfterHome.
        /// </summary>
        protected override void Init() {
            _pointer.SetActive(true);
            base.Init();

            _main.InitGame();
        }

        /// <summary>
        /// The round is stopped before the framework's good-job screen is shown.
        /// </summary>
        public void DisplayGameOver() {
            _main.StopGame();
            MiniGameManager.instance.DisplayGoodJob();
        }

        public override void QuitGame() {
            _pointer.SetActive(false);
            TrailManager.instance.ClearAll();

            base.QuitGame();

            _main.StopGame();
        }

        public override void PauseGame() {
            base.PauseGame();
            _main.Pause();
        }

        public override void ResumeGame() {
            base.ResumeGame();
            _main.Resume();
        }

        /// <summary>
        /// The pointer is hidden and trails are cleared before play is enabled.
        /// </summary>
        protected override void AfterHome() {
            _pointer.SetActive(false);
            TrailManager.instance.ClearAll();

            base.AfterHome();

            _main.AfterHome();
        }

        protected override void OnActualize(float deltaTime) {
            base.OnActualize(deltaTime);
            _main.Actualize(deltaTime);
        }

        /// <summary>
        /// The cast truncates: a score of 10 gives 2, and a score of 3 gives 0.
        /// </summary>
        public override int GetReward() {
            return (int)(score / 4.0f);
        }
    }
}
