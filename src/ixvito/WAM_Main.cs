/*
 * Runs a whack-a-mole mini-game: bubbles, bombs and coins pop up from a grid of holes at random
 * intervals, and the player taps them for points until time runs out or a bomb is hit. InitGame
 * rebuilds the board from pools and places one tutorial mole. While _waitHome is set, only
 * OutActualize handles touches; AfterHome then starts the timed phase driven by Actualize. Spawn
 * takes a free cell, and ReleaseMole, reached by a touch or by a mole's finished jump, gives it
 * back.
 */
using System.Collections.Generic;
using CustomAnim;
using CustomTools;
using MemoryManagement;
using UnityEngine;

namespace ixvito {
    public class WAM_Main : MonoBehaviour {

        [Header("Mode")]
        [SerializeField] private bool _noGameOver = false; 

        [SerializeField, Header("In Game Ui")] private CustomCount _scoreText;
        [SerializeField] private CustomCount _timeText = null;
        [SerializeField] private InGameBackground _background = null;
        [SerializeField] private EBackgroundName _backgroundName;
        [SerializeField] private WAM_UiManager _uiManager = null;

        /// <summary>
        /// The counter shows the integer part, so 29.7 seconds left displays 29.
        /// </summary>
        [SerializeField] private float _gameDurationInSec = 30;
        [Header("Rules")]
        [SerializeField] private Vector2i _gridSize;
        /// <summary>
        /// Random delay between spawns in seconds, drawn anew after each spawn.
        /// </summary>
        [SerializeField, MinMax(0, 3)] private Vector2 _reloadTimeRange;
        [SerializeField] private Color _moleColor;
        /// <summary>
        /// Bomb and coin chances share one draw: with 0.2 and 0.1, a draw below 0.2 is a bomb, from
        /// 0.2 to 0.3 a coin, and above that a plain bubble.
        /// </summary>
        [SerializeField, Range(0, 1)] private float _bombRatio = 0;
        [SerializeField, Range(0, 1)] private float _coinRatio = 0;
        /// <summary>
        /// Chance that each free spawn also brings a bomb.
        /// </summary>
        [SerializeField, Range(0f, 1f)] private float _freeSpawnBombRatio = 0;
        /// <summary>
        /// Seconds between hitting a bomb and the game-over screen.
        /// </summary>
        [SerializeField] private float _endTimeWait = 0;
        /// <summary>
        /// Spawn number that becomes a crystal; counting starts at 1, so 0 never matches.
        /// </summary>
        [SerializeField] private int _crystalIndex = 0;
        
        [Header("Entries")]
        [SerializeField] private UnityPoolEntry _moleEntry = null;
        [SerializeField] private UnityPoolEntry _bombEntry = null;
        [SerializeField] private UnityPoolEntry _holeEntry = null;
        [SerializeField] private UnityPoolEntry _miseryCacheEntry = null;

        [Header("Grid")]
        [SerializeField, Range(0, 1)] private float _botPaddingRatio = 0;
        [SerializeField, Range(0, 1)] private float _topPaddingRatio = 0;
        [SerializeField, Range(0f, 1f)] private float _sidePaddingRatio = 0;
        
        [Header("Sounds")]
        [SerializeField] private RefAudioClip _showUpSound;
        
        [Header("Home")]
        [SerializeField] private Vector2i _startCoord;
        
        private List<WAM_Mole> _moles = new List<WAM_Mole>();
        private WAM_Mole _tutoMole;
        
        private bool _start = false;
        private bool _waitHome = false;
        private bool _waitEnd = false;
        private float _timeEnd = 0;
        
        private int _score = 0;
        private int _spawned = 0;
        
        private float _timeLeft;
        private bool _touchDone = false;

        private UnityPool _molePool;
        private UnityPool _bombPool;
        private UnityPool _holePool;
        private UnityPool _miseryCachePool;

        /// <summary>
        /// Indexed [column][hole row]. Hole row r sits on board row r + 1 because board row 0 holds
        /// the misery caches.
        /// </summary>
        private WAM_Hole[][] _holes;
        private WAM_MiseryCache[] _miseryCaches;
        /// <summary>
        /// Coordinates of holes with no mole. A cell leaves this list when a mole spawns on it and
        /// returns when that mole is released, so two moles never share a hole.
        /// </summary>
        private List<Vector2i> _availableCases = new List<Vector2i>();

        public int score { get { return _score; } }
        
        public void InitGame() {
            _spawned = 0;
            
            MonoSingleton<TokenArray>.instance.DisableTokens();
            
            // Releases the previous round's objects before the new pools and grid are built.
            Clear();
            _start = false;
            _waitHome = true;
            _waitEnd = false;
            _score = 0;
            _touchDone = false;
            _freeSpawnCount = 0;
            ActualizeScore();
            // Pools must exist before InitGrid, which draws holes and caches from them.
            _molePool = MonoSingleton<UnityPoolTable>.instance.AddPoolFromEntry(_moleEntry);
            _bombPool = MonoSingleton<UnityPoolTable>.instance.AddPoolFromEntry(_bombEntry);
            _holePool = MonoSingleton<UnityPoolTable>.instance.AddPoolFromEntry(_holeEntry);
            _miseryCachePool = MonoSingleton<UnityPoolTable>.instance.AddPoolFromEntry(_miseryCacheEntry);
            InitGrid();
            _background.SetBackground(_backgroundName, MonoSingleton<GameBoard>.instance.gameWindowCenter, MonoSingleton<GameBoard>.instance.gameWindowSize);
            MonoSingleton<BubbleLibrary>.instance.Load(new[] { EBubbleType.Blast, EBubbleType.Bomb });
            MonoSingleton<BubbleStateLibrary>.instance.Load(new[] { EBubbleStateType.None });
            
            _timeLeft = _gameDurationInSec;
            _timeText.gameObject.SetActive(true);
            // A zero step just shows the full duration.
            ActualizeTime(0);
            
            _reloadTime = Random.Range(_reloadTimeRange.x, _reloadTimeRange.y);

            // Placed after InitGrid because it writes into _holes. It uses the home setup with no
            // jump, so it stays until touched.
            _tutoMole = _molePool.GetFreeResource() as WAM_Mole;
            _holes[_startCoord.x][_startCoord.y].Mole = _tutoMole;
            _tutoMole.transform.parent = transform;
            _tutoMole.InitForHome(_startCoord);
            _moles.Add(_tutoMole);
        }

        // Use in home
        public Vector2 GetMinTutoMolePos() {
            // Half a cell to the right of the tutorial mole; this is where the pointer gets
            // placed.
            var offset = new Vector3(MonoSingleton<GameBoard>.instance.cellSize / 2, 0, 0);
            return _tutoMole.transform.position + offset;
        }
        
        public void AfterHome() {
            _waitHome = false;
            _start = true;
        }
        
        private void ActualizeScore() {
            _scoreText.count = _score;
        }

        private void ActualizeTime(float deltaTime) {
            _timeLeft -= deltaTime;
            _timeText.count = (int)_timeLeft;
        }

        private void Clear() {
            for (int i = 0; i < _moles.Count; i++) {
                _moles[i].Release();
            }
            _moles.Clear();
            
            // Null on the first game, before any grid exists.
            if(_holes != null) {
                for (int i = 0; i < _holes.Length; i++) {
                    for (int j = 0; j < _holes[i].Length; j++) {
                        _holes[i][j].Release();
                    }
                }
                _holes = null;
            }
            
            if(_miseryCaches != null) {
                for (int i = 0; i < _miseryCaches.Length; i++) {
                    _miseryCaches[i].Release();
                }
                _miseryCaches = null;
            }
            
            MonoSingleton<ParticleCleaner>.instance.Clean();
        }

        private void InitGrid() {
            // Compute grid from given base size
            MonoSingleton<GameBoard>.instance.ComputeCustomGrid(_gridSize.x, _gridSize.y, _botPaddingRatio, _topPaddingRatio, _sidePaddingRatio); 

            // Example: _gridSize (4, 5) gives 4 columns of 4 holes, 16 free cells, plus 4 caches
            // on board row 0.
            _holes = new WAM_Hole[_gridSize.x][];
            _availableCases.Clear();
            for (int i = 0; i < _holes.Length; i++) {
                _holes[i] = new WAM_Hole[_gridSize.y - 1];
                for (int j = 0; j < _holes[i].Length; j++) {
                    var coord = new Vector2i(i, j);
                    _holes[i][j] = _holePool.GetFreeResource() as WAM_Hole;
                    _holes[i][j].transform.parent = transform;
                    _holes[i][j].Init(coord);
                    _availableCases.Add(coord);
                }
            }
            
            _miseryCaches = new WAM_MiseryCache[_gridSize.x];
            for (int i = 0; i < _miseryCaches.Length; i++) {
                _miseryCaches[i] = _miseryCachePool.GetFreeResource() as WAM_MiseryCache;
                _miseryCaches[i].transform.parent = transform;
                _miseryCaches[i].Init(new Vector2i(i, 0));
            }
        }
        
        public void OutActualize(float deltaTime) {
            // Before the timed phase only touches are handled, so the tutorial mole can be hit
            // while no timer runs and nothing spawns.
            if (_waitHome) {
                HandleInputs();
            }
        }

        public void Actualize(float deltaTime) {
            if(!_start) {
                return;
            }

            // After a bomb hit the clock and spawns stop, and the game ends once _endTimeWait
            // seconds have passed.
            if (_waitEnd) {
                if(_timeEnd + _endTimeWait < Time.time) {
                    StopGame();
                    _uiManager.DisplayGameOver();
                }
                return;
            }
            
            ActualizeTime(deltaTime);
            
            // The round ends only once the time drops below zero, not at exactly zero.
            if (_timeLeft < 0) {
                StopGame();
                _uiManager.DisplayGameOver();
                return;
            }

            HandleSpawn(deltaTime);
            HandleInputs();
        }
        
        private void HandleInputs() {
            if (Input.touchCount > 0) {
                // Only touches that began this frame count, so a held finger hits once.
                var worldPositions = new List<Vector3>();
                foreach (Touch touch in Input.touches) {
                    if (touch.phase == TouchPhase.Began) {
                        worldPositions.Add(Camera.main.ScreenToWorldPoint(touch.position));
                    }
                }
                
                for (int touchIndex = 0; touchIndex < worldPositions.Count; touchIndex++) {
                    bool isInside;
                    var coord = MonoSingleton<GameBoard>.instance.GetClosestCoordAt(worldPositions[touchIndex], out isInside);
                    // Board row 0 is the cache row and has no hole; board row y maps to hole row y
                    // - 1.
                    if(isInside && coord.y > 0) {
                        var mole = _holes[coord.x][coord.y - 1].Mole;
                        if(mole != null) {
                            _touchDone = true;
                            // OnTouch decides whether the mole is done; a bubble that survives the
                            // hit stays in its hole.
                            if (mole.OnTouch()) {
                                mole.StartDeathAnim();
                                // With _noGameOver set, a bomb falls to the next branch and scores
                                // a point like a bubble. Coins never score here.
                                if(mole.isBomb && !_noGameOver) {
                                    _waitEnd = true;
                                    _timeEnd = Time.time;
                                    SoundEventManager.I.Play(MonoSingleton<MiniGameManager>.instance.loseSound);
                                }
                                else if(!mole.isCoin) {
                                    _score++;
                                    ActualizeScore();
                                }
                                if(mole == _tutoMole) {
                                    // The tutorial mole has its own release, which also tells the
                                    // UI the home step is over.
                                    ReleaseTutoMole();
                                }
                                else {
                                    ReleaseMole(mole);
                                }
                            }
                        }
                    }
                }
            }
        }

        private int _freeSpawnCount = 0;
        private float _reloadTime = 0;
        private void HandleSpawn(float deltaTime) {
            // Example: with range (0.5, 1.5) and a drawn 0.8, the first spawn comes after 0.8
            // seconds of play, and then a new delay is drawn.
            _reloadTime -= deltaTime;
            if (_reloadTime < 0) {
                Spawn();
                _reloadTime = Random.Range(_reloadTimeRange.x, _reloadTimeRange.y);
            }

            // Each pending free spawn gives one forced non-bomb mole, plus an extra bomb with
            // chance _freeSpawnBombRatio.
            while (_freeSpawnCount > 0) {
                _freeSpawnCount--;
                Spawn(forceBubble: true);
                if(Random.value < _freeSpawnBombRatio) {
                    Spawn(forceBomb: true);
                }
            }
        }
        
        /// <summary>
        /// Reached both from a touch and as the callback when a mole's jump ends, so the cell
        /// returns to _availableCases either way.
        /// </summary>
        private void ReleaseMole(WAM_Mole mole) {
            var coord = mole.coord;
            _holes[coord.x][coord.y].Mole = null;
            _availableCases.Add(coord);
            mole.Release();
            _moles.Remove(mole);
        }

        private void ReleaseTutoMole() {
            // The start cell was never taken out of _availableCases, so it is not added back here.
            var coord = _tutoMole.coord;
            _holes[coord.x][coord.y].Mole = null;
            
            _tutoMole.Release();
            _moles.Remove(_tutoMole);
            _tutoMole = null;
            
            _uiManager.OnTutoMoleDead();
        }
        
        private void Spawn(bool forceBubble = false, bool forceBomb = false) {            
            // A full grid skips the spawn, and the skipped spawn doesn't count toward _spawned.
            if (_availableCases.Count == 0) return;
            _spawned++;
            
            int index = Random.Range(0, _availableCases.Count);
            Vector2i coord = _availableCases[index];
            _availableCases.RemoveAt(index);

            bool isBomb = false;
            bool isCoin = false;
            
            // forceBomb wins over forceBubble, and a forced bubble is never a coin.
            if (forceBomb) {
                isBomb = true;
            }
            else if (forceBubble) {
                isBomb = false;
            }
            else {
                var val = Random.value;
                if(val < _bombRatio) {
                    isBomb = true;
                }
                else if(val < _bombRatio + _coinRatio) {
                    isCoin = true;
                }
            }

            WAM_Mole wamMole = isBomb ? _bombPool.GetFreeResource() as WAM_Mole : _molePool.GetFreeResource() as WAM_Mole;
            _holes[coord.x][coord.y].Mole = wamMole;
            wamMole.transform.parent = transform;
            
            // A crystal is passed as a coin too, so the mole sets up money; a crystal never
            // replaces a bomb.
            bool isCrystal = !isBomb && _crystalIndex == _spawned;
            wamMole.Init(coord, ReleaseMole, _moleColor, isBomb, isCoin || isCrystal, isCrystal);
            _moles.Add(wamMole);
            SoundEventManager.I.PlayLocked(_showUpSound);
        }
        
        public void StopGame() {
            _start = false;
            MonoSingleton<GameSpecs>.instance.StopOverrideSplitMove();
            Clear();
        }
        
        public void Pause() {
            // Clearing _start makes Actualize return early, which freezes the timer and spawns.
            _start = false;
        }
        
        public void Resume() {
            _start = true;
        }
    }
}
