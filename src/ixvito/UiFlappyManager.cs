/*
 * Connects the flappy round to the shared MiniGame lifecycle: each override calls the base
 * behaviour and then forwards to FlappyBubbleManager. Init and AfterHome also show and hide the
 * pointer. The score is read from the manager, and the reward is half of it.
 */
using UnityEngine;
using CustomTools;


namespace ixvito
{
    public class UiFlappyManager : MiniGame
    {
        [SerializeField] ScalePointer _pointer;
        [SerializeField] FlappyBubbleManager _main;

        public override int score
        {
            get
            {
                return _main.score;
            }
        }



        protected override void Init()
        {
            // The pointer shows before play and is hidden in AfterHome, when the first jump starts
            // the round.
            _pointer.gameObject.SetActive(true);

            base.Init();
            _main.InitGame();
        }

        public void DisplayGameOver()
        {
            // The round is stopped and its resources released before the good-job screen is
            // requested.
            _main.StopGame();
            MiniGameManager.instance.DisplayGoodJob();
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

        protected override void AfterHome()
        {
            _pointer.gameObject.SetActive(false);

            base.AfterHome();
            _main.AfterHome();
        }

        protected override void OnActualize(float deltaTime)
        {
            base.OnActualize(deltaTime);
            _main.Actualize(deltaTime);
        }

        protected override void OnFixedActualize(float deltaTime)
        {
            base.OnFixedActualize(deltaTime);
            _main.FixedActualize(deltaTime);
        }

        public override int GetReward()
        {
            // Integer division rounds down, so a score of 7 gives a reward of 3.
            return score / 2;
        }
    }
}
