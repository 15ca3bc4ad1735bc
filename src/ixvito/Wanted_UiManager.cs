/*
 * Adapts the find-the-wanted game to the MiniGame lifecycle, forwarding init, quit, pause and
 * resume to Wanted_Main and reporting its level as the score. DisplayGameOver stops play before
 * asking the minigame manager to show its end screen.
 */
using UnityEngine;

using UnityEngine.UI;
using CustomAnim;
using CustomTools;

namespace ixvito
{
	public class Wanted_UiManager : MiniGame
	{
        [SerializeField]
        Wanted_Main _main;

        public override int score
        {
            get { return _main.score; }
        }
        protected override void Init()
        {
            base.Init();
            _main.InitGame();
        }

        public void DisplayGameOver()
        {
            _main.StopGame();

            MonoSingleton<MiniGameManager>.instance.DisplayGoodJob();
        }
        public override void QuitGame()
        {
            base.QuitGame();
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
	}
}
