/*
 * Runs the find-the-wanted game loop. InitGame resets the level, timer and board, shows the
 * shadow, and schedules StartGame after _startingDelay. StartGame hides the shadow and sets
 * _start, which gates Update. While started, Update ticks the timer and handles clicks, and once
 * time reaches zero it stops play and reports game over to the UI. NextGame, called on a correct
 * pick, raises the level, adds time and rebuilds the board with the same delay. The level doubles
 * as the score.
 */
using UnityEngine;
using MyCollection;
using MemoryManagement;

using CustomAnim;
using CustomTools;

namespace ixvito
{
	public class Wanted_Main : MonoBehaviour
	{
        [SerializeField]
        private Wanted_CharacterManager _characterManager;
        [SerializeField]
        private Wanted_Timer            _timer;
        [SerializeField]
        private Wanted_UiManager        _uiManager;
        [SerializeField]
        private CustomCount             _levelDisplay;
        [SerializeField]
        private Wanted_Shadow           _shadow;

        [SerializeField]
        private float       _startingDelay;

        private CustomAnim.DelayedActionAnim _delayedAction = new CustomAnim.DelayedActionAnim();
        private int _level;
        private bool _start;

        public int score
        {
            get
            {
                return _level;
            }
        }
        public void InitGame()
        {
            _start = false;
            _level = 0;
            _levelDisplay.count = _level;

            MonoSingleton<BubbleLibrary>.instance.Init();
            MonoSingleton<BubbleLibrary>.instance.Load(new EBubbleType[1]);

            _timer.Init();
            _characterManager.Init(_level);
            _shadow.Display();
            _delayedAction.Start(_startingDelay, 0, StartGame);
        }
        public void NextGame()
        {
            _level++;
            _levelDisplay.count = _level;
            _timer.OnWin();
            _characterManager.Init(_level);

            _start = false;
            _shadow.Display();
            _delayedAction.Start(_startingDelay, 0, StartGame);

        }
        void StartGame()
        {
            _shadow.Hide();
            _start = true;
        }
        private void Update()
        {
            if (_start)
            {
                _timer.Actualize();
                _characterManager.Actualize();
                // Checked after click handling, so a correct pick on this frame adds its time
                // before the test.
                if (_timer.currentTime <= 0)
                {
                    StopGame();
                    _uiManager.DisplayGameOver();
                }
            }
        }
        public void StopGame()
        {
            _start = false;
            _characterManager.Clear();
        }
        public void Pause()
        {
            // Pause only clears the flag; Update then skips the timer and input until Resume sets
            // it again.
            _start = false;
        }
        public void Resume()
        {
            _start = true;
        }
    }
}
