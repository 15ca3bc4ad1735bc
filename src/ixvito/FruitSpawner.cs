/*
 * Runs the fruit wave loop. It spawns groups of fruits, bombs and coins at random spawn points,
 * then waits a random cooldown before the next group, and group size grows with play time. Each
 * frame it scores cut fruits, flags a cut bomb, and removes fruits that leave the game window
 * after having entered it, taking a life for each missed one. It then restacks fruit depths by
 * list order. The owner reads life, cutBomb and score to decide when the round ends; Init must run
 * before Actualize, and Clear destroys every live fruit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CustomTools;
using Random = UnityEngine.Random;

namespace ixvito
{
    public class FruitSpawner : MonoBehaviour
    {
        #region Editor
        [SerializeField] private Sprite _lifeSprite;
        [SerializeField] private Sprite _voidSprite;
        [Header("UI")] [SerializeField] private List<LifeImage> _lifeImages = new List<LifeImage>();

        [SerializeField] private CustomCount _scoreText;
        [SerializeField] private List<FruitSpawnPoint> _spawns = new List<FruitSpawnPoint>();
        [Range(0, 1)] [Header("Generation specs")] [SerializeField] private float _bombRatio=0.15f;
        [Range(0, 1)] [SerializeField] private float _coinRatio=0.15f;
        [Header("Game Specs")] [SerializeField] private int _startLife;
        [SerializeField] private float _groupAcceleration;
        [SerializeField] private int _startDepth;
        [SerializeField] private int _depthStep;
        [SerializeField] private int _crystalIndex;
        [Header("Refs")] [SerializeField] private Fruit _fruit;
        [SerializeField] private Fruit _bomb;
        [SerializeField] private Fruit _coin;
        [SerializeField] private Fruit _crystal;

        [SerializeField] private float _spawnReloadInGroup;
        [SerializeField] private Vector2i _groupRange;
        [SerializeField] private Vector2 _cooldownBetweenGroups;
        [Header("Sounds")] [SerializeField] private RefAudioClip _onLifeLostSound;
        #endregion

        private int _life;
        private int _previousLife;
        private float _lastSpawnTime = float.MinValue;
        private List<Fruit> _fruits = new List<Fruit>();
        private int _score;
        private bool _cutBomb;
        private float _groupOffset;
        private int _targetGroupSize;
        private int _groupProgress;
        private bool _isInCooldown;
        private float _cooldown;
        private float _startCooldownTime;

        /// <summary>
        /// Counts spawns that took the coin branch since Init, so the crystal replaces just the
        /// coin numbered _crystalIndex.
        /// </summary>
        private int _spawned;

        #region Getters/Setters
        public List<Fruit> fruits {
            get { return _fruits; }
        }
        public int life {
            get { return _life; }
        }
        public int score {
            get { return _score; }
        }
        public bool cutBomb {
            get { return _cutBomb; }
        }
        #endregion

        /// <summary>
        /// Inits.
        /// </summary>
        public void Init() {
            _spawned = 0;
            MonoSingleton<BubbleLibrary>.instance.Load(new EBubbleType[] { EBubbleType.Blast, EBubbleType.Bomb });
            InitLife();
            _groupOffset = 1;
            _cutBomb = false;
            // Life
            _life = _startLife;
            _previousLife = _startLife;
            ActualizeLife();
            // score
            _score = 0;
            ActualizeScore();
            PrepareNextGroup();
            for(int i = 0; i < _spawns.Count; ++i) {
                // Spawn points are placed using a fresh radius of the fruit prefab, so they sit
                // just below the game window.
                _spawns[i].Init(_fruit.ComputeRadiusFromScratch());
            }
        }
        /// <summary>
        /// Set rigidbodies.
        /// </summary>
        public void SetRigidbodies(bool active) {
            for(int i = 0; i < _fruits.Count; ++i) {
                if (active) {
                    _fruits[i].EnableRigidbody();
                }
                else {
                    _fruits[i].DisableRigidbody();
                }
            }
        }
        /// <summary>
        /// Prepares next group.
        /// </summary>
        private void PrepareNextGroup() {
            int lower = _groupRange.x + (int)_groupOffset;
            int upper = _groupRange.y + (int)_groupOffset;
            // Integer Random.Range excludes its upper bound; e.g. _groupRange (2, 5) with
            // _groupOffset 1.7, truncated to 1, gives a size from 3 to 5.
            _targetGroupSize = Random.Range(lower, upper);
            _groupProgress = 0;
            // Starts the in-group reload from now, so the group's first fruit appears after
            // _spawnReloadInGroup seconds.
            _lastSpawnTime = Time.time;
        }
        private void PassInCooldown() {
            _isInCooldown = true;
            _cooldown = Random.Range(_cooldownBetweenGroups.x, _cooldownBetweenGroups.y);
            _startCooldownTime = Time.time;
        }
        /// <summary>
        /// Clears.
        /// </summary>
        public void Clear() {
            for (int i = 0; i < _fruits.Count; ++i) {
                // Release runs before Destroy on each fruit, the same order used when fruits are
                // removed in ActualizeFruits.
                _fruits[i].Release();
                Destroy(_fruits[i].gameObject);
            }
            _fruits.Clear();
        }
        /// <summary>
        /// Inits life.
        /// </summary>
        private void InitLife() {
            _life = _startLife;
            _previousLife = _startLife;
            for (int i = 0; i < _lifeImages.Count; ++i) {
                _lifeImages[i].Image.sprite = _lifeSprite;
            }
        }
        /// <summary>
        /// Applies life changes.
        /// </summary>
        private void ActualizeLife() {
            // Empties one life image per life lost since the last call, from the highest index
            // down; e.g. previous 3 and life 2 empties image 2. _lifeImages needs at least
            // _startLife entries.
            for(int i = _previousLife; i > _life; --i) {
                int imageInd = i - 1;
                _lifeImages[imageInd].Image.sprite = _voidSprite;
                _lifeImages[imageInd].Shaker.Shake();
                SoundEventManager.I.PlayLocked(_onLifeLostSound);
            }
            _previousLife = _life;
        }
        /// <summary>
        /// Applies score changes.
        /// </summary>
        private void ActualizeScore() {
            _scoreText.count = _score;
        }
        #region Actualization
        public void Actualize() {
            ActualizeGroupSize();
            ActualizeSpawn();
            ActualizeFruits();
            SetFruitDepth();
        }
        private void ActualizeGroupSize() {
            // The offset grows linearly with play time and is truncated when used, so group sizes
            // rise by one every 1/_groupAcceleration seconds.
            _groupOffset += Time.deltaTime * _groupAcceleration;
        }
        private void ActualizeFruits() {
            for (int i = 0; i < _fruits.Count; ++i) {
                var fruit = _fruits[i];
                // A cut bomb ends the round through cutBomb, a cut coin scores nothing here, and
                // every other cut fruit adds one point.
                if (fruit.isCut) {
                    if (fruit.isBomb) {
                        _cutBomb = true;
                    }
                    else if (!fruit.isCoin) {
                        _score++;
                        ActualizeScore();
                    }
                    _fruits[i].Release();
                    Destroy(_fruits[i].gameObject);
                    _fruits.RemoveAt(i);
                    // Stepping back keeps the next fruit, which RemoveAt shifted into this slot,
                    // from being skipped.
                    --i;
                }
                else {
                    bool inGame = MonoSingleton<GameBoard>.instance.IsInGameWindow(fruit.bounds);
                    // lose a life
                    // check first pass of fruit
                    if (fruit.isInGame && !inGame) {
                        if (!fruit.isBomb && !fruit.isCoin && _life > 0) {
                            _life--;
                            ActualizeLife();
                        }
                        _fruits[i].Release();
                        Destroy(_fruits[i].gameObject);
                        _fruits.RemoveAt(i);
                        --i;
                    }
                    else if (!fruit.isInGame && inGame) {
                        fruit.SetInGame();
                    }
                }
            }
        }
        /// <summary>
        /// Sets fruit's depth.
        /// </summary>
        private void SetFruitDepth() {
            for (int i = 0; i < _fruits.Count; ++i) {
                // computes depth of fruit
                int depth = _startDepth + i * _depthStep;
                // set this depth
                Vector3 fruitPos = _fruits[i].transform.localPosition;
                fruitPos.z = depth;
                _fruits[i].transform.localPosition = fruitPos;
            }
        }
        /// <summary>
        /// Spawn actualization.
        /// </summary>
        private void ActualizeSpawn() {
            if (!_isInCooldown) {
                // Spawn resets _lastSpawnTime to the current time, so with a non-negative reload
                // this loop spawns at most one fruit per call.
                while (_groupProgress < _targetGroupSize && _lastSpawnTime + _spawnReloadInGroup < Time.time) {
                    _lastSpawnTime += _spawnReloadInGroup;
                    Spawn();
                    _groupProgress++;
                }
                // A finished group switches to cooldown, and the next group's size is rolled only
                // after that cooldown ends.
                if (_groupProgress >= _targetGroupSize) {
                    PassInCooldown();
                }
            }
            else {
                if (Time.time > _startCooldownTime + _cooldown) {
                    _isInCooldown = false;
                    PrepareNextGroup();
                }
            }
        }
        /// <summary>
        /// Spawn routine.
        /// </summary>
        private void Spawn() {
            _lastSpawnTime = Time.time;
            Fruit fruit = ConstructFruit();
            // Uses an integer range, so any spawn point from 0 to Count - 1 can be picked.
            int index = Random.Range(0, _spawns.Count);
            _spawns[index].InitFruit(fruit);
            _fruits.Add(fruit);
        }
        /// <summary>
        /// Generates a fruit or bomb.
        /// </summary>
        private Fruit ConstructFruit() {
            float ran = Random.value;
            // One roll picks the type; e.g. with ratios 0.15 and 0.15, a roll under 0.15 gives a
            // bomb, 0.15 to 0.3 a coin, and anything higher a fruit.
            if (ran < _bombRatio) {
                return Instantiate(_bomb);
            }
            else if (ran < _bombRatio + _coinRatio) {
                _spawned++;
                if (_spawned == _crystalIndex) {
                    return Instantiate(_crystal);
                }
                return Instantiate(_coin);
            }
            else {
                return Instantiate(_fruit);
            }
        }

        /// <summary>
        /// Pairs a life image with the shaker played when that life is lost.
        /// </summary>
        [Serializable]private class LifeImage
        {
            public Image Image;
            public Shaker Shaker;
        }
        #endregion
    }
}
