/*
 * Drives one fruit-slicing round. InitGame resets the spawner and player, sizes the board grid,
 * background and gravity, then inits the spawner and the player with the tuto fruit as the blade's
 * only target. While the home screen is up, OutGameActualize lets the player slice that fruit, and
 * AfterHome starts play. Each Actualize updates the spawner, then the player. Unless game over is
 * disabled, it starts an end delay once lives reach zero or a bomb is cut, and after that delay
 * the UI manager shows game over.
 */
using UnityEngine;
using CustomTools;

namespace ixvito
{
    public class FruitMain : MonoBehaviour
    {
        #region Editor
        [SerializeField] private bool _noGameOver;
        [SerializeField] private Vector2i _targetGrid;
        [SerializeField] private float _gravityRatio;
        [SerializeField] private FruitSpawner _spawner;
        [SerializeField] private FruitSlicerPlayer _player;
        [SerializeField] private UiFruitManager _uiManager;
        [SerializeField] private InGameBackground _background;
        [SerializeField] private EBackgroundName _backgroundName;
        [SerializeField] private float _endWaitTime;
        #endregion

        private bool _start;
        private bool _waitHome;
        private bool _waitEnd;
        private float _timeEnd;

        #region Getters/Setters
        public int score {
            get { return _spawner.score; }
        }
        #endregion

        /// <summary>
        /// Inits game, on the background.
        /// </summary>
        public void InitGame(Fruit tutoFruit) {
            MonoSingleton<TokenArray>.instance.DisableTokens();
            _spawner.Clear();
            _player.Clear();
            _waitEnd = false;
            _waitHome = true;
            _start = false;
            // The grid must be computed first, because the background placement, the gravity and
            // the spawner and player inits below all read the board's cell size or game window.
            MonoSingleton<GameBoard>.instance.ComputeGrid(_targetGrid.x, _targetGrid.y);
            _background.SetBackground(_backgroundName, MonoSingleton<GameBoard>.instance.gameWindowCenter, MonoSingleton<GameBoard>.instance.gameWindowSize);
            SetGravity();
            _spawner.Init();
            _player.Init(tutoFruit);
        }
        public void AfterHome() {
            _start = true;
            _waitHome = false;
            _player.AfterHome();
        }
        /// <summary>
        /// Sets gravity,
        /// </summary>
        private void SetGravity() {
            // real gravity to game unit
            float gravity = -_gravityRatio * MonoSingleton<GameBoard>.instance.cellSize;
            // Gravity scales with cell size so fall speed matches the board; e.g. _gravityRatio
            // 9.8 and cellSize 0.5 give a gravity of (0, -4.9).
            Physics2D.gravity = new Vector2(0, gravity);
        }
        /// <summary>
        /// Update outside of the game.
        /// </summary>
        public void OutGameActualize(float dt) {
            // Only runs during the home phase, so the tuto fruit can be sliced before the round
            // starts.
            if (_waitHome) {
                _player.Actualize();
            }
        }
        /// <summary>
        /// Actualization.
        /// </summary>
        public void Actualize(float deltaTime) {
            if (!_start) return;
            if (_waitEnd) {
                // Waits _endWaitTime seconds after the losing frame, returning early meanwhile so
                // nothing spawns and nothing is cut.
                if (_timeEnd + _endWaitTime < Time.time) {
                    _start = false;
                    _uiManager.DisplayGameOver();
                }
                return;
            }
            _spawner.Actualize();
            _player.Actualize();
            if (!_noGameOver) {
                // handle so called loose
                if (_spawner.life <= 0
                    || _spawner.cutBomb) {
                    _timeEnd = Time.time;
                    _waitEnd = true;
                }
            }
        }
        /// <summary>
        /// Pauses.
        /// </summary>
        public void Pause() {
            _spawner.SetRigidbodies(false);
            _start = false;
        }
        /// <summary>
        /// Resumes game.
        /// </summary>
        public void Resume() {
            _spawner.SetRigidbodies(true);
            _start = true;
        }
        /// <summary>
        /// Stops.
        /// </summary>
        public void StopGame() {
            _start = false;
            MonoSingleton<ParticleCleaner>.instance.Clean();
            _spawner.Clear();
            _player.Clear();
        }
    }
}
