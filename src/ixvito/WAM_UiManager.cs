/*
 * Connects the mini-game base flow to WAM_Main. It forwards start, pause, resume, quit and
 * per-frame updates, and holds the home step open until the tutorial mole is hit. Init builds the
 * game before placing the pointer, because the pointer follows the tutorial mole's screen
 * position.
 */
using CustomTools;
using UnityEngine;

namespace ixvito {
    public class WAM_UiManager : MiniGame {
        [SerializeField] private GameObject _pointer;
        [SerializeField] private WAM_Main _main;
        private bool _finishHome = false;
        
        protected override void Init() {
            _finishHome = false;
            _pointer.SetActive(true);
            
            base.Init();
            
            _main.InitGame();
            
            Vector2 pos = _main.GetMinTutoMolePos();
            // Converts the world position to screen space; the pointer keeps its own z.
            var screenPos = (Vector2)Camera.main.WorldToScreenPoint(pos);
            var pointerPos = _pointer.transform.position;
            _pointer.transform.position = new Vector3(screenPos.x, screenPos.y, pointerPos.z);
        }

        public void OnTutoMoleDead() {
            _finishHome = true;
        }
        
        public void DisplayGameOver() {
            _main.StopGame();
            MonoSingleton<MiniGameManager>.instance.DisplayGoodJob();
        }

        public override void QuitGame() {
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

        protected override void AfterHome() {
            base.AfterHome();
            _pointer.SetActive(false);
            // Reset so the flag starts false the next time home is entered.
            _finishHome = false;
            _main.AfterHome();
        }

        protected override void OnActualize(float deltaTime) {
            base.OnActualize(deltaTime);
            _main.Actualize(deltaTime);
        }

        protected override void OutGameActualize(float deltaTime) {
            base.OutGameActualize(deltaTime);
            _main.OutActualize(deltaTime);
        }

        protected override bool HandleInputOnHome() {
            // Becomes true only after OnTutoMoleDead, once the tutorial mole has been destroyed.
            return _finishHome;
        }

        public override int score { get { return _main.score; } }
        
        public override int GetReward() {
            // Integer division: a score of 10 earns 2, and scores under 4 earn nothing.
            return score/4;
        }
    } 
}
