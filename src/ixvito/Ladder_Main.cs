/*
 * Runs the ladder game's frame loop under the mini-game UI: it gates updates on _start, scrolls
 * the background with the player's difficulty, and handles the end of a run. InitGame resets
 * everything with _start false, and AfterHome sets it true once the home screen is dismissed. When
 * the player reports falling out of the window, a timed wait begins; after it, the game stops and
 * the UI shows game over.
 */
using UnityEngine;
using CustomTools;

namespace ixvito
{
    public class Ladder_Main : MonoBehaviour
    {
        [SerializeField]
        Ladder_Player _player;
        [SerializeField]
        Ladder_UiManager _uiManager;
        [SerializeField]
        EBackgroundName _backgroundName;
        [SerializeField]
        InGameBackground _background;
        [SerializeField]
        float _cloudSpeed;
        [SerializeField]
        float _starSpeed;

        [SerializeField]
        float _coinSizeRatio;
        [SerializeField]
        float _endWaitTime;



        /// <summary>
        /// False until AfterHome or Resume, and set false again by Pause, StopGame and the end of a
        /// run. Actualize does nothing while it is false.
        /// </summary>
        bool _start = false;
        /// <summary>
        /// Set once the player has fallen out of the window; _timeEnd records when that happened.
        /// </summary>
        bool _waitEnd;
        float _timeEnd;

        public int score
        {
            get
            {
                return _player.score;
            }
        }



        public void InitGame()
        {
            MonoSingleton<TokenArray>.instance.DisableTokens();
            _waitEnd = false;
            _start = false;
            _background.SetBackground(_backgroundName, MonoSingleton<GameBoard>.instance.gameWindowCenter, MonoSingleton<GameBoard>.instance.gameWindowSize);

            _background.StopScrolling();
            _player.Init();
        }

        public void AfterHome()
        {
            _start = true;
        }

        public void Actualize(float deltaTime)
        {
            if (!_start)
            {
                return;
            }

            // The background scrolls only while the player is not falling, at a rate tied to the
            // player's difficulty.
            if (!_player.isFalling)
            {
                var dir = new Vector2(0f, 1f) * Time.deltaTime * _player.difficulty;
                _background.ManualScroll(dir * _cloudSpeed);
                _background.ManualScrollElements(dir * _starSpeed);
            }






            float dt = Time.deltaTime;

            // During the end wait the player keeps falling. After _endWaitTime seconds, the game
            // stops and game over is shown once, because _start goes false.
            if (_waitEnd)
            {
                _player.Fall(dt);
                if (_timeEnd + _endWaitTime < Time.time)
                {
                    _start = false;
                    StopGame();
                    _uiManager.DisplayGameOver();
                }
                return;
            }

            // Player.Actualize returns false once the player has dropped below the window, and
            // this starts the end wait.
            _waitEnd = !_player.Actualize(dt);
            if (_waitEnd)
            {
                _timeEnd = Time.time;
            }

            
        }

        public void StopGame()
        {
            _start = false;
            _player.Clear();
            _background.StopScrolling();
        }

        public void Pause()
        {
            _start = false;
        }

        public void Resume()
        {
            _start = true;
        }
    }

}
