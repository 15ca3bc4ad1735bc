/*
 * Drops bombs from above the game window at random intervals. Each spawn takes a bomb and a
 * careful sign from pools, lines them up at one random x, and hands the sign a callback that
 * starts the bomb falling. Bombs are moved every frame and released once fully below the window,
 * while signs are kept until Clear.
 */
using System.Collections.Generic;
using UnityEngine;
using CustomTools;
using MemoryManagement;

namespace ixvito
{
    public class Jumper_BombSpawner : MonoBehaviour
    {
        #region Editor
        [SerializeField] private UnityPoolEntry _bombEntry;
        [SerializeField] private UnityPoolEntry _carefulSignEntry;
        [SerializeField] [MinMax(0, 10)] private Vector2 _spawnReloadRange;
        #endregion
        private float _spawnReload;
        private float _lastTimeSpawn;
        private UnityPool _bombPool;
        private UnityPool _carefulSignPool;
        private List<Jumper_Bomb> _bombs = new List<Jumper_Bomb>();
        private List<Jumper_CarefulSign> _carefulSigns = new List<Jumper_CarefulSign>();

        #region Getters/Setters
        public List<Jumper_Bomb> bombs {
            get { return _bombs; }
        }
        #endregion

        /// <summary>
        /// Inits.
        /// </summary>
        public void Init() {
            Clear();
            // A negative time marks that no reload has been rolled yet, so HandleSpawn's first
            // call only starts the timer.
            _lastTimeSpawn = -1;
            _bombPool = MonoSingleton<UnityPoolTable>.instance.AddPoolFromEntry(_bombEntry);
            _carefulSignPool = MonoSingleton<UnityPoolTable>.instance.AddPoolFromEntry(_carefulSignEntry);
        }
        /// <summary>
        /// Cleanups.
        /// </summary>
        public void Clear() {
            for (int i = 0; i < _bombs.Count; ++i) {
                _bombs[i].Release();
            }
            _bombs.Clear();

            for(int i = 0; i < _carefulSigns.Count; ++i) {
                _carefulSigns[i].Release();
            }
            _carefulSigns.Clear();
        }
        /// <summary>
        /// Actualizations.
        /// </summary>
        public void Actualize() {
            ActualizeBombs();
            HandleSpawn();
        }
        /// <summary>
        /// Handles spawn.
        /// </summary>
        private void HandleSpawn() {
            if (_lastTimeSpawn < 0) {
                _lastTimeSpawn = Time.time;
                // The first call never spawns; the first bomb comes one random reload later, e.g.
                // 2 to 5 seconds for range (2, 5).
                _spawnReload = Random.Range(_spawnReloadRange.x, _spawnReloadRange.y);
            }
            else if (_lastTimeSpawn + _spawnReload < Time.time) {
                Spawn();
            }
        }
        /// <summary>
        /// Spawns a bomb.
        /// </summary>
        private void Spawn() {
            _spawnReload = Random.Range(_spawnReloadRange.x, _spawnReloadRange.y);
            _lastTimeSpawn = Time.time;
            Jumper_Bomb newBomb = (Jumper_Bomb)_bombPool.GetFreeResource();
            _bombs.Add(newBomb);
            Vector2 newBombRendererSize = newBomb.rendererSize;
            float min = MonoSingleton<GameBoard>.instance.gameWindow.xMin + newBombRendererSize.x * 0.5f;
            float max = MonoSingleton<GameBoard>.instance.gameWindow.xMax - newBombRendererSize.x * 0.5f;
            // The x range is inset by half the bomb width so the whole bomb stays within the
            // window horizontally.
            float randomX = Random.Range(min, max);
            // Centered half its height above the top edge, so the bomb starts just out of view.
            float posY = MonoSingleton<GameBoard>.instance.gameWindow.yMax + newBombRendererSize.y * 0.5f;
            newBomb.transform.parent = transform;
            newBomb.transform.position = new Vector3(randomX, posY, newBomb.transform.position.z);
            newBomb.Init();

            Jumper_CarefulSign newSign = (Jumper_CarefulSign)_carefulSignPool.GetFreeResource();
            // The sign sits just inside the top edge at the bomb's x, marking the column the bomb
            // will come down.
            posY = MonoSingleton<GameBoard>.instance.gameWindow.yMax - newSign.rendererSize.y * 0.5f;
            newSign.transform.position = new Vector3(randomX, posY, newSign.transform.position.z);
            // The bomb moves only after the sign invokes this callback.
            newSign.Init( () => { newBomb.StartFalling(); });
            _carefulSigns.Add(newSign);
        }
        private void ActualizeBombs() {
            // All bombs move before the removal pass, so the exit test uses this frame's
            // positions.
            for (int i = 0; i < _bombs.Count; ++i) {
                _bombs[i].Actualize();
            }
            for (int i = 0; i < _bombs.Count; ++i) {
                // A bomb is released once its center is more than half its height below the
                // window, meaning it is fully out of view; the index steps back after RemoveAt.
                if (MonoSingleton<GameBoard>.instance.gameWindow.yMin - _bombs[i].rendererSize.y * 0.5f > _bombs[i].transform.position.y) {
                    _bombs[i].Release();
                    _bombs.RemoveAt(i);
                    --i;
                }
            }
        }
    }
}
