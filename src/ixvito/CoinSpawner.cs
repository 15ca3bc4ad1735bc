/*
 * Drops pooled coins, and one crystal, from just above the game window, then releases each one
 * once it falls fully below the window. Init must run first: it sets the size and x range,
 * releases earlier money and arms the spawn timer. After that, Actualize is called per frame. It
 * moves every coin, culls those that have left the window, and then spawns a new one whenever a
 * random reload delay, drawn from _spawnReloadRange, has passed.
 */
using UnityEngine;
using System.Collections.Generic;
using CustomTools;

namespace ixvito {
    public class CoinSpawner : MonoBehaviour {
        
        [SerializeField]
        [MinMax(0f, 10f)]
        private Vector2 _spawnReloadRange;

        [SerializeField]
        private float _ySpeedRatio;

        [SerializeField]
        private int _crystalIndex;

        private float _spawnReload;
        private float _lastTimeSpawn;

        private float _coinSize;

        /// <summary>
        /// Counts the spawns since Init. It is incremented before the check, so the first spawn is
        /// number 1.
        /// </summary>
        private int _spwaned;

        private Vector2 _minMaxPositionX;

        private List<MiniGameMoney> _money = new List<MiniGameMoney>();
        public  List<MiniGameMoney> money { get { return _money; } }

        public void Init(float coinSize, Vector2 minMaxPositionX) {
            _spwaned = 0;
            _coinSize = coinSize;
            _minMaxPositionX = minMaxPositionX;
            Clear();
            // The negative value is a sentinel. The next HandleSpawn only starts the timer and
            // does not spawn.
            _lastTimeSpawn = -1f;
        }

        public void Clear() {
            for (int i = 0; i < _money.Count; i++) {
                _money[i].Release();
            }
            _money.Clear();
        }

        public void Actualize() {
            ActualizeCoins();
            HandleSpawn();
        }

        private void HandleSpawn() {
            if (_lastTimeSpawn < 0f) {
                _lastTimeSpawn = Time.time;
                _spawnReload = Random.Range(_spawnReloadRange.x, _spawnReloadRange.y);
            } else if (_lastTimeSpawn + _spawnReload < Time.time) {
                Spawn();
            }
        }

        private void Spawn() {
            _spwaned++;

            _spawnReload = Random.Range(_spawnReloadRange.x, _spawnReloadRange.y);
            _lastTimeSpawn = Time.time;

            MiniGameMoney money;
            // Only the spawn whose number equals _crystalIndex takes a crystal. A value of zero or
            // less gives no crystal.
            if (_spwaned == _crystalIndex) {
                money = MonoSingleton<MiniGameCoinManager>.instance.GetFreeCrystal();
            } else {
                money = MonoSingleton<MiniGameCoinManager>.instance.GetFreeCoin();
            }
            _money.Add(money);
            money.Init(new Vector2(_coinSize, _coinSize));

            float x = Random.Range(_minMaxPositionX.x, _minMaxPositionX.y);
            // The money starts half a coin size above the window's top edge.
            float y = MonoSingleton<GameBoard>.instance.gameWindow.yMax + _coinSize * 0.5f;
            money.transform.parent = transform;
            money.transform.position = new Vector3(x, y, money.transform.position.z);
        }

        private void ActualizeCoins() {
            // The speed is scaled by coin size and frame time. Example: a ratio of -2, a size of
            // 0.5 and a deltaTime of 0.02 move a coin by -0.02 this frame.
            float ySpeed = _ySpeedRatio * _coinSize * Time.deltaTime;
            for (int i = 0; i < _money.Count; i++) {
                _money[i].Move(0f, ySpeed);
            }
            for (int i = 0; i < _money.Count; i++) {
                if (MonoSingleton<GameBoard>.instance.gameWindow.yMin > _money[i].bounds.yMax) {
                    _money[i].Release();
                    _money.RemoveAt(i);
                    // Steps back after RemoveAt so the element that shifted into slot i is still
                    // checked.
                    i--;
                }
            }
        }
    }
}
