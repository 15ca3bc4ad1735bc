/*
 * Adapts the shooter minigame to the MiniGame lifecycle, forwarding each base hook to STU_Manager.
 * It shows the on-screen pointer on Init and hides it on quit and on returning home, and it clears
 * trails when leaving. The score comes from STU_Manager, and the reward is a fixed share of it.
 */
using UnityEngine;

using UnityEngine.UI;
using CustomAnim;
using CustomTools;

namespace ixvito
{
	public class UiShootThemUpManager : MiniGame
	{
        [SerializeField]
        STU_Manager _main;

        [SerializeField]
        private GameObject _pointer;

        public override int score
        {
            get { return _main.score; }
        }
        protected override void Init()
        {
            base.Init();
            _main.InitGame();
            _pointer.SetActive(true);
        }

        public void DisplayGameOver()
        {
            // Stops play before asking the minigame manager to show the end screen.
            _main.StopGame();

            MonoSingleton<MiniGameManager>.instance.DisplayGoodJob();
        }
        public override void QuitGame()
        {
            base.QuitGame();
            MonoSingleton<TrailManager>.instance.ClearAll();
            _pointer.SetActive(false);
            _main.StopGame();
        }
        public override void PauseGame()
        {
            base.PauseGame();
            _main.Pause();
        }
        public override void ResumeGame()
        {
            base.ResumeGame();
            _main.Resume();
        }

        protected override void AfterHome()
        {
            _pointer.SetActive(false);
            MonoSingleton<TrailManager>.instance.ClearAll();
            base.AfterHome();
            _main.AfterHome();
        }
        protected override void OnActualize(float deltaTime)
        {
            base.OnActualize(deltaTime);
            _main.Actualize(deltaTime);
        }
        public override int GetReward()
        {
            // Integer division: a score of 20 gives a reward of 2, and any score below 8 gives 0.
            return score / 8;
        }
	}
}
