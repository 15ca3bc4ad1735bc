/*
 * Connects the fruit game to the shared mini-game flow. On init it starts a round and shows the
 * tuto fruit and pointer on the home screen, reports the home input as done once that fruit is
 * cut, and then hides both and starts play. Pause, resume, quit and per-frame updates are passed
 * on to FruitMain. The reward is half the score, rounded down by integer division, e.g. 7 gives 3.
 */
using UnityEngine;
using CustomTools;

namespace ixvito
{
    // <para> UI container </para>
    public class UiFruitManager : MiniGame
    {
        #region Editor
        [SerializeField] private Fruit _tutoFruit;
        [SerializeField] private Vector2 _viewportPosition;
        [SerializeField] private float _depth;
        [SerializeField] private FruitMain _main;
        [SerializeField] private MovePointer _pointer;
        #endregion

        #region Getters/Setters
        public override int score {
            get { return _main.score; }
        }
        #endregion

        protected override void Init() {
            base.Init();
            _main.InitGame(_tutoFruit);
            _tutoFruit.gameObject.SetActive(true);
            _tutoFruit.Release();
            _tutoFruit.InitHomeBubble();
            // place it
            Vector3 worldPos = Camera.main.ViewportToWorldPoint(_viewportPosition);
            worldPos.z = _depth;
            _tutoFruit.transform.position = worldPos;
            _pointer.gameObject.SetActive(true);
        }
        /// <summary>
        /// Displays game over.
        /// </summary>
        public void DisplayGameOver() {
            _main.StopGame();
            // Stops the round first, which clears fruits, particles and the blade trail, before
            // the shared good-job screen.
            MonoSingleton<MiniGameManager>.instance.DisplayGoodJob();
        }
        public override void QuitGame() {
            base.QuitGame();
            MonoSingleton<TrailManager>.instance.ClearAll();
            _pointer.gameObject.SetActive(false);
            _tutoFruit.gameObject.SetActive(false);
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
        protected override void AfterHome() {
            MonoSingleton<TrailManager>.instance.ClearAll();
            _pointer.gameObject.SetActive(false);
            // The tuto fruit is cut and released here before FruitMain.AfterHome switches the
            // blade to the spawner's fruits.
            _tutoFruit.Cut();
            _tutoFruit.Release();
            _tutoFruit.gameObject.SetActive(false);
            base.AfterHome();
            _main.AfterHome();
        }
        protected override void OnActualize(float deltaTime) {
            base.OnActualize(deltaTime);
            _main.Actualize(deltaTime);
        }
        protected override void OutGameActualize(float deltaTime) {
            base.OutGameActualize(deltaTime);
            _main.OutGameActualize(deltaTime);
        }
        protected override bool HandleInputOnHome() {
            return _tutoFruit.isCut;
        }
        public override int GetReward() {
            return score/2;
        }
    }
}
