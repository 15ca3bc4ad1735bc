/*
 * Spawns spikes from a pool at random intervals, just above the top of the window, against either
 * the left or the right edge. Each frame it scrolls them and releases any that have passed below
 * the bottom. Init must run first to build the pool and reset the spawn timer. Jumper_Player reads
 * the spikes list for collisions.
 */
using System.Collections.Generic;
using UnityEngine;
using MemoryManagement;
using CustomTools;

namespace ixvito {
    public class Jumper_SpikeSpawner : MonoBehaviour {
        [SerializeField]
        private UnityPoolEntry _spikeEntry;

        /// <summary>
        /// Delay between spawns in seconds, drawn between x and y.
        /// </summary>
        [MinMax(0, 10)]
        [SerializeField]
        private Vector2 _spawnReloadRange;

        /// <summary>
        /// Scroll speed in cells per second. Spikes start above the top and are released only below
        /// the bottom, so its sign decides whether they ever leave.
        /// </summary>
        [SerializeField]
        private float _scrollingSpeedRatio;

        float _spawnReload;
        float _lastTimeSpawn;

        List<Jumper_Spike> _spikes = new List<Jumper_Spike>();

        UnityPool _pool;


        public List<Jumper_Spike> spikes {
            get {
                return _spikes;
            }
        }

        public float scrollingSpeed {
            get {
                return _scrollingSpeedRatio * GameBoard.instance.cellSize;
            }
        }


        public void Init() {
            Clear();

            // -1 marks the first frame: the first Actualize starts the timer instead of spawning
            // at once.
            _lastTimeSpawn = -1;
            _pool = UnityPoolTable.instance.AddPoolFromEntry(_spikeEntry);
        }

        public void Clear() {
            for (int i = 0; i < _spikes.Count; i++) {
                _spikes[i].Release();
            }
            _spikes.Clear();
        }

        public void Actualize(float dt) {
            ActualizeSpikes(dt);
            HandleSpawn();
        }

        /// <summary>
        /// With a range of (1, 3) and a draw of 2, the first spike appears about 2 seconds after
        /// the first update. Every Spawn then draws the next delay.
        /// </summary>
        void HandleSpawn() {
            if (_lastTimeSpawn < 0) {
                _lastTimeSpawn = Time.time;
                _spawnReload = Random.Range(_spawnReloadRange.x, _spawnReloadRange.y);
            }
            else if (_lastTimeSpawn + _spawnReload < Time.time) {
                Spawn();
            }
        }

        void Spawn() {
            _spawnReload = Random.Range(_spawnReloadRange.x, _spawnReloadRange.y);
            _lastTimeSpawn = Time.time;

            Jumper_Spike spike = (Jumper_Spike)_pool.GetFreeResource();
            _spikes.Add(spike);

            Vector2 rendererSize = spike.rendererSize;

            // The horizontal positions keep the whole spike inside the window. The left edge keeps
            // the spike unrotated, while the right edge turns it 180 degrees.
            float gauche = GameBoard.instance.gameWindow.xMin + rendererSize.x * 0.5f;
            float droite = GameBoard.instance.gameWindow.xMax - rendererSize.x * 0.5f;

            bool sens = Random.value > 0.5f;

            float xPos = sens ? gauche : droite;
            float angle = sens ? 0 : 180;

            // Half a height above the top edge, so the spike starts just out of view.
            float yPos = GameBoard.instance.gameWindow.yMax + rendererSize.y * 0.5f;

            spike.transform.parent = transform;
            spike.transform.position = new Vector3(xPos, yPos, spike.transform.position.z);
            spike.transform.localRotation = Quaternion.Euler(0, 0, angle);

            spike.Init();
        }

        /// <summary>
        /// All spikes are moved before any are removed. The removal loop steps the index back after
        /// RemoveAt so no spike is skipped.
        /// </summary>
        void ActualizeSpikes(float dt) {
            for (int i = 0; i < _spikes.Count; i++) {
                Vector3 pos = _spikes[i].transform.position;
                pos.y += scrollingSpeed * dt;
                _spikes[i].transform.position = pos;
            }

            for (int i = 0; i < _spikes.Count; i++) {
                // Released once its top edge is below the window bottom, which is when its center
                // drops under yMin minus half its height.
                if (GameBoard.instance.gameWindow.yMin - _spikes[i].rendererSize.y * 0.5f > _spikes[i].transform.position.y) {
                    _spikes[i].Release();
                    _spikes.RemoveAt(i);
                    i--;
                }
            }
        }
    }
}
