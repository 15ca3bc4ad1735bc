/*
 * Runs the jumper round. InitGame sets up the grid, background, player, spawners, borders and the
 * horizontal range for coins. Actualize does nothing until AfterHome or Resume sets _start, then
 * advances the spawners, the borders and the player. When the player first reports failure, a lose
 * sound plays, and after _endWaitTime seconds the round stops and the game-over screen is shown.
 * Pause only clears the flag, so the whole update is skipped.
 */
using UnityEngine;
using CustomTools;

namespace ixvito {
    public class Jumper_Main : MonoBehaviour {
        [SerializeField]
        private Vector2i _gridSize;

        [SerializeField]
        private Jumper_Player _player;

        [SerializeField]
        private Jumper_BombSpawner _bombSpawner;

        [SerializeField]
        private Jumper_SpikeSpawner _spikeSpawner;

        [SerializeField]
        private CoinSpawner _coinSpawner;

        [SerializeField]
        private Jumper_UiManager _uiManager;

        [SerializeField]
        private Jumper_Borders _borders;

        [SerializeField]
        private EBackgroundName _backgroundName;

        [SerializeField]
        private InGameBackground _background;

        [SerializeField]
        private float _backgroundsSpeed;

        [SerializeField]
        private float _coinSizeRatio;

        [SerializeField]
        private float _endWaitTime;


        /// <summary>
        /// Gates Actualize. It is set by AfterHome and Resume, and cleared by Pause, StopGame and
        /// the end of the round.
        /// </summary>
        bool _start;

        /// <summary>
        /// Set on the first failed frame so the timestamp and the lose sound happen only once.
        /// </summary>
        bool _waitEnd;
        float _timeEnd;


        public int score {
            get {
                return _player.score;
            }
        }


        public void InitGame() {
            TokenArray.instance.DisableTokens();

            _waitEnd = false;
            _start = false;

            // Must run first: everything initialized below reads cellSize or the game window from
            // GameBoard.
            GameBoard.instance.ComputeGrid(_gridSize.x, _gridSize.y);
            _background.SetBackground(_backgroundName, GameBoard.instance.gameWindowCenter, GameBoard.instance.gameWindowSize);
            _background.StopScrolling();

            _player.Init();
            _bombSpawner.Init();
            _spikeSpawner.Init();
            _borders.Init();

            // Coins are kept fully inside the play area, inset by half their width plus the border
            // collider. A window xMin of -300, a coin width of 40 and a border width of 10 give
            // xMin -270.
            float width = GameBoard.instance.cellSize * _coinSizeRatio;

            float xMin = GameBoard.instance.gameWindow.xMin + width * 0.5f + _borders.colliderWidth;
            float xMax = GameBoard.instance.gameWindow.xMax - width * 0.5f - _borders.colliderWidth;

            _coinSpawner.Init(width, new Vector2(xMin, xMax));
        }

        public void AfterHome() {
            _start = true;
        }

        public void Actualize(float deltaTime) {
            if (!_start) {
                return;
            }

            _bombSpawner.Actualize();
            _spikeSpawner.Actualize(deltaTime);
            _coinSpawner.Actualize();
            _borders.Actualize(deltaTime);

            // The player is still updated every frame while waiting for the end. The condition
            // only catches its first failure.
            if (!_player.Actualize() && !_waitEnd) {
                _timeEnd = Time.time;
                _waitEnd = true;
                SoundEventManager.I.Play(MiniGameManager.instance.loseSound, 0);
            }

            if (_waitEnd) {
                // Once the delay has passed, _start is cleared so this block runs once. The UI
                // manager's DisplayGameOver then calls StopGame again.
                if (_timeEnd + _endWaitTime < Time.time) {
                    _start = false;
                    StopGame();
                    _uiManager.DisplayGameOver();
                }
                return;
            }
        }

        /// <summary>
        /// Stops updates and releases every spawned object, the player visuals and the borders.
        /// </summary>
        public void StopGame() {
            _start = false;
            _bombSpawner.Clear();
            _spikeSpawner.Clear();
            _coinSpawner.Clear();
            _player.Clear();
            _borders.Clear();
        }

        public void Pause() {
            _start = false;
        }

        public void Resume() {
            _start = true;
        }
    }
}
