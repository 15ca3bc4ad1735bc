/*
 * Holds the current pack and level data and a live LevelState of bubble objects, rebuilt from the
 * level data through ConstructBubble on every load or reload. Listeners on onLevel and onPack are
 * told about changes. In real-time mode bubbles are pooled Unity objects parented under this
 * component and released on clear or removal, and an intro chains their display animations.
 * Otherwise, plain bubbles are built and the Solver is given the level's solution. Lookups by grid
 * cell or position go through LevelState and GameBoard.
 */
using System;
using System.Collections.Generic;
using CustomTools;
using MyCollection;
using UnityEngine;

namespace ixvito
{
    /// <summary>
    /// Implementation of Level.
    /// Initialise the level and draw the bubbles.
    /// </summary>
	public class GameLevel : MonoBehaviour, ILevelListener 
	{
        /// <summary>
        /// Cache filled lazily by the instance getter.
        /// </summary>
        private static GameLevel _instance;


        #region IntroAnim
        [Header("Intro Anim")]
        [SerializeField] float _startDelay = 0.5f;
        /// <summary>
        /// Added to the first blast bubble's apparition time to form the delay of the last meca
        /// bubble in the chain.
        /// </summary>
        [SerializeField] float _delayBetweenMecaAndBlast = 0.5f;
        [SerializeField] [Range(0f, 1f)] float _voiceRate;
        /// <summary>
        /// Non-blast bubble types left out of the intro animation chain.
        /// </summary>
        [SerializeField] List<EBubbleType> _presentBeforeIntro = new List<EBubbleType>(); 
        #endregion

        /// <summary>
        /// Replaced wholesale by InitGame; the default empty instance lets Clear and the gizmo
        /// drawing run before any level is loaded.
        /// </summary>
        [SerializeField] [UnityReadOnly] LevelState _state = new LevelState();
        [SerializeField] [Header("Debug")] bool _debugGizmos;

        #region Current states
        [SerializeField] int _packCount;
        [UnityReadOnly]
        [SerializeField] DLevel _currentLevel;

        [SerializeField]
        [UnityReadOnly]
        DPack _currentPack;
        #endregion

        CallbackList<DLevel> _onLevel = new CallbackList<DLevel>();
        CallbackList<DPack> _onPack = new CallbackList<DPack>();







        #region ILevelListener Implementation
        public static ILevelListener instance
        {
            get
            {
                if(_instance == null)
                {
                    _instance = FindObjectOfType<GameLevel>();
                }
                return _instance;  
            }
        }

        /// <summary>
        /// Number of bubble meant to be pop to win.
        /// </summary>
        public int objectifCount { get { return _state.bubbles.objectifCount; } }

        /// <summary>
        /// Get the current in game level index.
        /// </summary>
        public int currentLevel
        {
            get
            {
                // Returns -1 when there is no pack, the pack index is below 1, or no level is
                // loaded.
                if (currentPack >= 1 && _currentLevel != null)
                {
                    return _currentLevel.LevelIndex;
                }
                return -1;
            }
        }

        /// <summary>
        /// Last level of the current pack.
        /// </summary>
        public int lastLevel
        {
            get
            {
                if(_currentPack == null)
                {
                    return -1;
                }
                // Returns -1 without a pack; a pack of 3 levels gives 2.
                return _currentPack.Levels.Count - 1;
            }
        }

        /// <summary>
        /// Get the current pack index.
        /// </summary>
        public int currentPack
        {
            get
            {
                if (_currentPack != null)
                {
                    return _currentPack.PackIndex;
                }
                return -1;
            }
        }

        /// <summary>
        /// Width of the game board.
        /// </summary>
        public int width
        {
            get
            {
                // Requires a loaded level, as does height.
                return _currentLevel.Width;
            }
        }

        /// <summary>
        /// Height of the game board.
        /// </summary>
        public int height
        {
            get
            {
                return _currentLevel.Height;
            }
        }

        /// <summary>
        /// List of bubbles in the game board.
        /// </summary>
        public ILevel state { get { return _state; } }

        public IPublicCallList<DLevel> onLevel
        {
            get
            {
                return _onLevel;
            }
        }

        public IPublicCallList<DPack> onPack
        {
            get
            {
                return _onPack;
            }
        }

        /// <summary>
        /// Get the current pack name.
        /// </summary>
        public string packName
        {
            get
            {
                return _currentPack.Name;
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Force the reload of the current level.
        /// </summary>
        public void Reload()
        {
            // Rebuilds from _currentLevel, so any change made to the live state since the load is
            // discarded; listeners are told after the bubbles exist.
            Clear();
            InitGame();
            _onLevel.Call(_currentLevel);
        }

        /// <summary>
        /// Get a copy of the current data level.
        /// </summary>
        /// <returns>The kopy of the data level.</returns>
        public DLevel GetDataLevelCopy()
        {
            // Copy made through the DLevel copy constructor, so callers can modify it apart from
            // the level in play.
            return new DLevel(_currentLevel);
        }

        /// <summary>
        /// Release all bubbles that need to be deleted.
        /// </summary>
        public void ReleaseDestroyedBubbles()
        {
            // Walks backwards because RemoveAt shifts later indices across the concatenated
            // sublists; going forwards would skip the bubble after each removal.
            int index = _state.bubbles.count - 1;
            int nBubblePatate = 0;
            for (int i = index; i >= 0; i--)
            {
                IBubble b = _state.bubbles[i];
                if (b.toRemove)
                {
                    if (MonoSingleton<GameSpecs>.instance.realTime)
                    {
                        b.Release();
                    }
                    nBubblePatate++;
                    _state.bubbles.RemoveAt(i);
                }
            }
            // The count of removed bubbles is added to the BubblePop statistic only in real-time
            // mode, as is the Release call.
            if(MonoSingleton<GameSpecs>.instance.realTime)
            {
                MonoSingleton<PlayerPrefData>.instance.BubblePop.val += nBubblePatate;
            }
        }

        /// <summary>
        /// Get a hitable bubble by index.
        /// </summary>
        /// <param name="index">Index of the bubble.</param>
        /// <returns>The bubble.</returns>
        public IBubble GetHitableBubble(int index)
        {
            // Index is into the hitable sublist only, not the combined list.
            return _state.bubbles.hitableBubbles[index];
        }

        /// <summary>
        /// Force the level to be load user custom level.
        /// </summary>
        /// <param name="level">The custom level.</param>
        public void LoadCustomLevel(DLevel level)
        {
            // Stores the given DLevel reference; listeners are told before InitGame builds the
            // bubbles, unlike LoadLevel.
            _currentLevel = level;
            _onLevel.Call(_currentLevel);
            InitGame();
        }
        
        /// <summary>
        /// Force the level to be load user custom level.
        /// </summary>
        /// <param name="level">The custom level.</param>
        public void LoadCustomLevel(ILevel level)
        {
            // Writes the given state into the existing _currentLevel, so a level must already be
            // loaded.
            _currentLevel.LoadCustom(level);
            _onLevel.Call(_currentLevel);
            InitGame();
        }

        /// <summary>
        /// Set the current pack.
        /// </summary>
        /// <param name="pack">The pack to use.</param>
        public void SetPack(DPack pack)
        {
            _currentPack = pack;
            _onPack.Call(pack);
        }

        /// <summary>
        /// Load a level.
        /// </summary>
        /// <param name="lvl">The level index.</param>
        public bool LoadLevel(int lvl)
        {
            // An index past the end returns false and leaves the current level untouched.
            if (lvl >= _currentPack.Levels.Count)
            {
                return false;
            }
            _currentLevel = _currentPack.Levels[lvl];
            InitGame();
            _onLevel.Call(_currentLevel);
            return true;
        }

        /// <summary>
        /// Trigger the game window compute in the gameBoard.
        /// Trigger the reload.
        /// </summary>
        public void ajustScreenSpace()
        {
            // Window and grid are recomputed before Reload, so the rebuilt bubbles use the new
            // layout.
            MonoSingleton<GameBoard>.instance.ComputeGameWindow();
            MonoSingleton<GameBoard>.instance.ComputeGrid(_currentLevel.Width, _currentLevel.Height);
            Reload();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Init a game by loading current level.
        /// </summary>
        void InitGame()
        {
            // Must run before _state is replaced, since it releases the bubbles of the old state.
            Clear();
            MonoSingleton<GameBoard>.instance.ComputeGrid(_currentLevel.Width, _currentLevel.Height);
            // Each DBubble becomes an IBubble through ConstructBubble and is filed into a sublist
            // by its flags.
            _state = new LevelState(_currentLevel, ConstructBubble);
        }

        void EndIntroAnim()
        {
            // Shows the global info and re-enables the input that PlayIntroAnim disabled.
            Action onEnd = () =>
            {
                MonoSingleton<GameInfo>.instance.DisplayGlobal();
                MonoSingleton<InputManager>.instance.Activate();
            };
            // With a hint active the pointer is shown and input returns at once; otherwise
            // InGameDoubleCoins decides when onEnd runs.
            if(MonoSingleton<Hint>.instance.isActive)
            {
                MonoSingleton<Hint>.instance.ShowPointer();
                onEnd();
            }
            else
            {
                MonoSingleton<InGameDoubleCoins>.instance.HandleDisplay(onEnd);
            }
        }

        /// <summary>
        /// Play the intro animation.
        /// </summary>
        /// <param name="fullAnim">Is the animation full.</param>
        public void PlayIntroAnim(bool fullAnim)
        {
            if (MonoSingleton<GameSpecs>.instance.realTime)
            {
                MonoSingleton<HandleTracking>.instance.InGame();
                MonoSingleton<InputManager>.instance.Desactivate();
                Action FinalAnim = () =>
                {
                    StartIntroBubbleAnim(EndIntroAnim);
                };
                // Every bubble is prepared for display before any animation starts.
                for (int count = _state.bubbles.count, i = 0; i < count; i++)
                {
                    _state.bubbles[i].InitDisplayAnim();
                }
                if (fullAnim && MonoSingleton<GameInfo>.instance != null)
                {
                    MonoSingleton<GameInfo>.instance.StartIntroAnim(FinalAnim);
                }
                else
                {
                    FinalAnim();
                }
            }
            else
            {
                if(MonoSingleton<Solver>.instance != null)
                {
                    MonoSingleton<Solver>.instance.Init(_currentLevel.Solution);
                }
            }
        }

        /// <summary>
        /// Plays the bubbles' appearance one after another: blast bubbles first, then the other
        /// types sorted by type, then the caller's onEnd.
        /// </summary>
        public void StartIntroBubbleAnim(Action onEnd)
        {
            List<IBubble> blast = new List<IBubble>();
            List<IBubble> mecas = new List<IBubble>();

            for (int count = _state.bubbles.count, i = 0; i < count; i++)
            {
                IBubble bubble = _state.bubbles[i];
                if (bubble.type == EBubbleType.Blast)
                {
                    blast.Add(bubble);
                }
                else if (!_presentBeforeIntro.Contains(bubble.type))
                {
                    mecas.Add(bubble);
                }

            }
            ShuffleHelper.Shuffle(blast);
            ShuffleHelper.Shuffle(mecas);
            MonoSingleton<BubbleLibrary>.instance.PlayBlastIntroSound(blast.Count);
            // Sorting by type after the shuffle keeps the types grouped while the order within a
            // type stays random.
            mecas.Sort((x, y) => x.type.CompareTo(y.type));
            Action action = null;
            // The chain is built backwards: each bubble's call gets the previously built action as
            // its onStart, so the last one built runs first. Example with mecas [A, B] and blast
            // [X, Y]: Y runs first, then X, B and A. A, built first, is the only one holding the
            // original onEnd. If both lists are empty, nothing runs and onEnd is never called.
            for (int i = 0; i < mecas.Count; i++)
            {
                // Copies into locals so each lambda captures its own index, delay and callbacks
                // instead of the loop's final values.
                int u = i;
                Action _onStart = action;
                Action _onEnd = onEnd;
                // Each delay is the next bubble's minimum apparition time; the last meca bubble
                // uses the first blast bubble's time plus _delayBetweenMecaAndBlast, or just the
                // latter when there are no blast bubbles.
                float delay = i >= mecas.Count - 1 ? (blast.Count > 0 ? blast[0].minApparitionDuration : 0f) + _delayBetweenMecaAndBlast : mecas[i + 1].minApparitionDuration;
                action = () =>
                {
                    mecas[u].StartDisplayAnim(delay, _onEnd, _onStart);
                };
                onEnd = null;
            }
            for (int i = 0; i < blast.Count; i++)
            {
                bool isLast = i >= blast.Count - 1;
                int u = i;
                Action _onStart = action;
                if (isLast)
                {
                    // The voice line is attached to the onStart of the last blast bubble, whose
                    // action is the one invoked first.
                    _onStart += () =>
                    {
                        MonoSingleton<BubbleVoiceManager>.instance.Play("information", 0.0f, null);
                    };
                }
                Action _onEnd = onEnd;
                float delay = isLast ? _startDelay : blast[i + 1].minApparitionDuration;
                action = () =>
                {
                    blast[u].StartDisplayAnim(delay, _onEnd, _onStart);
                };
                onEnd = null;
            }
            if (action != null)
            {
                action();
            }
        }

        
        
        /// <summary>
        /// Clear the game.
        /// </summary>
        public void Clear()
        {
            // In real-time mode each bubble is released back to its pool before the lists are
            // emptied; otherwise only the lists are cleared.
            if (MonoSingleton<GameSpecs>.instance.realTime)
            {
                for (int count = _state.bubbles.count, i = 0; i < count; i++)
                {
                    ((MemoryManagement.UnityPoolObject)_state.bubbles[i]).Release();
                }
            }
            _state.bubbles.Clear();
        }

        /// <summary>
        /// Load next level.
        /// </summary>
        public bool LoadNextLevel()
        {
            // Returns false past the last level of the pack, through LoadLevel's bounds check.
            return LoadLevel(_currentLevel.LevelIndex + 1);
        }

        /// <summary>
        /// Instantiate a Bubble from a SBubble.
        /// </summary>
        /// <param name="data">The SBubble.</param>
        IBubble ConstructBubble(DBubble data)
        {
            IBubble bubb = null;
            // Real-time bubbles are parented under this transform before Init; both paths
            // initialise the bubble from the same data.
            if (MonoSingleton<GameSpecs>.instance.realTime)
            {
                bubb = MonoSingleton<BubbleLibrary>.instance.ConstructBubble(data.Type, true);
                ((BubbleBase)bubb).transform.parent = transform;
                bubb.Init(data);
            }
            else
            {
                bubb = MonoSingleton<BubbleLibrary>.instance.ConstructBubble(data.Type, false);
                bubb.Init(data);
            }
            return bubb;
        }

        IBubble ConstructRealtimeBubble(DBubble data)
        {
            IBubble bubb = MonoSingleton<BubbleLibrary>.instance.ConstructBubble(data.Type, true);
            ((BubbleBase)bubb).transform.parent = transform;
            bubb.Init(data);
            return bubb;
        }


        /// <summary>
        /// Find a bubble by coordinate.
        /// Not taking into account the margin.
        /// </summary>
        /// <param name="x">X coordinate.</param>
        /// <param name="y">Y coordinate.</param>
        public IBubble FindAtColRow(int x, int y)
        {
            return _state.FindAtColRow(x, y);
        }


        /// <summary>
        /// Maps a position to the closest grid cell, takes the bubble in that cell and then checks
        /// that the point lies inside it; each failed step returns null.
        /// </summary>
        public IBubble FindAtXYWithBoundsCheck(float x, float y)
        {
            bool resultSuccess;
            Vector2i gridCoord = MonoSingleton<GameBoard>.instance.GetClosestCoordAt(new Vector2(x, y), out resultSuccess);

            if(!resultSuccess)
            {
                return null;
            }
            IBubble result = FindAtColRow(gridCoord.x, gridCoord.y);

            if(result == null)
            {
                return null;
            }

            bool isIn = result.IsIn(x, y);

            if(isIn)
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// Find a bubble by world position. World is the space before calcul.
        /// </summary>
        /// <param name="x">X coordinate.</param>
        /// <param name="y">Y coordinate.</param>
        public IBubble FindAtXY(int x, int y)
        {
            return _state.FindAtXY(x, y);
        }

        /// <summary>
        /// Find a bubble by world position. World is the space before calcul.
        /// </summary>
        /// <param name="pos">Position of the bubble in world coordinate.</param>
        public IBubble FindAtXY(Vector2i pos)
        {
            return FindAtXY(pos.x, pos.y);
        }

        public List<DTouch> GetSolution()
        {
            return _currentLevel.Solution;
        }

        /// <summary>
        /// Adds only when the bubble's cell is empty and returns false when it is occupied; the
        /// hash is recomputed only if asked.
        /// </summary>
        public bool AddBubbleDuringRuntime(IBubble b, bool recomputeHash)
        {
            IBubble bubblePlace = FindAtColRow(b.coord.x, b.coord.y);
            if (bubblePlace == null)
            {
                _state.AddBubble(b, recomputeHash);
                return true;
            }
            return false;
        }
        #endregion


        void OnDrawGizmos()
        {
            // Draws only bubbles with life above 0, as spheres whose radius is half the library
            // size for that type and life.
            if (_debugGizmos && _state != null)
            {
                for (int count = _state.bubbles.count, i = 0; i < count; i++)
                {
                    IBubble bub = _state.bubbles[i];
                    if (bub.life > 0)
                    {
                        Gizmos.color = MonoSingleton<BubbleLibrary>.instance.GetBubbleColor(bub.type, bub.life);
                        float size = MonoSingleton<BubbleLibrary>.instance.GetBubbleSize(bub.type, bub.life);
                        Gizmos.DrawSphere((Vector2)bub.center, 0.5f * size);
                    }
                }
            }
        }

        /// <summary>
        /// Explicit interface member returning this component's transform.
        /// </summary>
        Transform ILevelListener.transform
        {
            get
            {
                return transform;
            }
        }
    }
}
