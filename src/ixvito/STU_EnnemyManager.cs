/*
 * Spawns enemies from pools in groups, moves them and detects a loss. Init creates the pools once,
 * resets the group state, clears leftovers and shows the end zone, whose y it hands to the player.
 * Each Actualize raises the fall speed used for new spawns and moves every enemy. It returns true
 * when one is below the end zone or touching the player, unless _noGameOver is set; otherwise it
 * spawns and restacks depths. Spawning alternates between a group phase, one enemy per reload
 * interval up to a random group size, and a random cooldown.
 */
using System.Collections.Generic;
using CustomTools;
using UnityEngine;
using MemoryManagement;

namespace ixvito
{
    public class STU_EnnemyManager : MonoBehaviour
    {
        #region Editor

        /// <summary>
        /// When set, crossings and collisions never end the game.
        /// </summary>
        [SerializeField] private bool _noGameOver;

        [SerializeField] private UnityPoolEntry _ennemyEntry;
        [SerializeField] private UnityPoolEntry _lifeBarEntry;

        [SerializeField] private float _ySpeed;
        [SerializeField] private float _acceleration;

        [SerializeField] private int _life;

        /// <summary>
        /// Bounds for the random group size; with ints, Random.Range excludes the upper bound, so
        /// (2,5) gives 2, 3 or 4.
        /// </summary>
        [SerializeField] private Vector2i _groupRange;
        [SerializeField] private float _spawnReloadInGroup;

        /// <summary>
        /// Minimum and maximum seconds of the pause between groups, drawn with the inclusive float
        /// Random.Range.
        /// </summary>
        [SerializeField] private Vector2 _cooldownBetweenGroups;

        [SerializeField] private STU_EndZone _endZone;
        [SerializeField] private InGameCanvas _inGameCanvas;

        [SerializeField] private int _startDepth;
        [SerializeField] private int _depthStep;

        #endregion

        #region Fields

        private List<STU_Ennemy> _ennemies = new List<STU_Ennemy>();

        private float _speed;
        private STU_Player _player;

        private UnityPool _ennemyPool;
        private UnityPool _lifebarPool;

        private int _targetGroupSize;
        private int _groupProgress;
        private float _lastSpawnTime;

        private bool _isInCooldown;
        private float _cooldown;
        private float _startCooldownTime;

        #endregion

        #region Getters / Setters

        public List<STU_Ennemy> ennemies { get { return _ennemies; } }

        #endregion

        #region API

        /// <summary>
        /// Clear hides the end zone, so it is shown again after the call. The pools are created on
        /// the first Init only and reused on restarts.
        /// </summary>
        public void Init(STU_Player player)
        {
            _inGameCanvas.Init(GameBoard.instance.gameWindow.center, GameBoard.instance.gameWindow.size, -10);

            _isInCooldown = false;
            PrepareNextGroup();

            _speed = _ySpeed;
            _player = player;

            if (_ennemyPool == null)
            {
                _ennemyPool = UnityPoolTable.instance.AddPoolFromEntry(_ennemyEntry);
                _lifebarPool = UnityPoolTable.instance.AddPoolFromEntry(_lifeBarEntry);
            }

            // -1 overrides the stamp PrepareNextGroup just set; the first Actualize replaces it
            // with the current time, so the first spawn waits one reload from when updates begin.
            _lastSpawnTime = -1;

            Clear();

            _endZone.gameObject.SetActive(true);
            _endZone.Init();

            player.SetEndZoneY(_endZone.yEnd);
        }

        private void PrepareNextGroup()
        {
            _targetGroupSize = Random.Range(_groupRange.x, _groupRange.y);
            _groupProgress = 0;
            _lastSpawnTime = Time.time;
        }

        private void PassInCooldown()
        {
            _isInCooldown = true;
            _cooldown = Random.Range(_cooldownBetweenGroups.x, _cooldownBetweenGroups.y);
            _startCooldownTime = Time.time;
        }

        /// <summary>
        /// Release returns each enemy to its pool, and the enemy's OnRelease also returns its life
        /// bar.
        /// </summary>
        public void Clear()
        {
            for (int e = 0; e < _ennemies.Count; ++e)
            {
                _ennemies[e].Release();
            }

            _ennemies.Clear();

            _endZone.gameObject.SetActive(false);
        }
        
        /// <summary>
        /// Speed grows linearly; with a base of 1 and an acceleration of 0.1, enemies spawned after
        /// 10 s fall at 2, while those already moving keep their own speed.
        /// </summary>
        public bool Actualize(float dt)
        {
            _speed += _acceleration * dt;

            if(_lastSpawnTime < 0)
            {
                _lastSpawnTime = Time.time;
            }

            for (int e = 0; e < _ennemies.Count; ++e)
            {
                _ennemies[e].Actualize(dt);
            }

            float lowerY = GameBoard.instance.gameWindow.min.y;

            for(int i = 0; i < _ennemies.Count; ++i)
            {
                if(_ennemies[i].transform.position.y < _endZone.yEnd || _ennemies[i].Collide(_player.transform.position, _player.radius))
                {
                    if (!_noGameOver)
                    {
                        return true;
                    }
                }

            }

            HandleSpawn(dt);
            SetEnnemyDepth();

            return false;
        }

        #endregion

        #region Make Happy

        public void MakeThemHappy()
        {
            for(int i = 0; i < _ennemies.Count; ++i)
            {
                _ennemies[i].MakeHimHappy();
            }
        }

        #endregion

        #region Spawn

        /// <summary>
        /// Adding a fixed step to _lastSpawnTime, instead of setting it to now, lets one long frame
        /// catch up: a reload of 0.5 and 1.2 s since the last spawn give two spawns. A finished
        /// group enters cooldown in the same frame.
        /// </summary>
        void HandleSpawn(float dt)
        {
            float time = Time.time;
            if (!_isInCooldown)
            {
                while (_groupProgress < _targetGroupSize && _lastSpawnTime + _spawnReloadInGroup < time)
                {
                    _lastSpawnTime += _spawnReloadInGroup;

                    Spawn();
                    _groupProgress++;
                }

                if (_groupProgress >= _targetGroupSize)
                {
                    PassInCooldown();
                }
            }
            else
            {
                if (time > _startCooldownTime + _cooldown)
                {
                    _isInCooldown = false;
                    PrepareNextGroup();
                }
            }
        }

        /// <summary>
        /// Depth falls with list position; 3 enemies, a start of 0 and a step of 10 give depths 20,
        /// 10 and 0, so the newest enemy gets the lowest value.
        /// </summary>
        void SetEnnemyDepth()
        {
            for(int i = 0; i < _ennemies.Count; ++i)
            {
                int depth = _startDepth + _depthStep * (_ennemies.Count - i - 1);
                _ennemies[i].SetDepth(depth);
            }
        }

        /// <summary>
        /// PreInitRender must run before placement because the spawn x range depends on the enemy's
        /// size; the direction is always straight down.
        /// </summary>
        void Spawn()
        {
            STU_Ennemy ennemy = (STU_Ennemy)_ennemyPool.GetFreeResource();
            STU_LifeBar lifeBar = (STU_LifeBar)_lifebarPool.GetFreeResource();

            ennemy.PreInitRender();

            ennemy.transform.position = GetSpawnPosition(ennemy.Size.x);
            ennemy.Init(_speed, new Vector2(0, -1), _life, lifeBar);

            _ennemies.Add(ennemy);
        }

        /// <summary>
        /// Starts from the window's top-right corner and subtracts a random offset; for a window
        /// from 0 to 10 and a size of 1, x falls in 1..9, and Init then lifts the enemy by half its
        /// height.
        /// </summary>
        Vector3 GetSpawnPosition(float xSize)
        {
            Vector3 pos = GameBoard.instance.gameWindow.max;
            pos.x -= Random.Range(xSize, GameBoard.instance.gameWindow.size.x - xSize);

            return pos;
        }

        #endregion
    }
}
