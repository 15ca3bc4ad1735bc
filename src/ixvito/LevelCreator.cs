/*
 * Builds one candidate level per CreateLevel call from the current world. It rejects the level if
 * it is too sparse, has a redirect loop or cannot be solved, then stores the solution and can crop
 * the grid. SetWorld and Init must run first: Init seeds the random generator and lets the world
 * pick its mecanics, and the same generator then sets board size and bubble placement. The level
 * is loaded on the game board before the checks, because the loop test reads bubbles back through
 * the loaded GameLevel and the board's grid bounds.
 */
using System.Collections.Generic;
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class LevelCreator : MonoSingleton<LevelCreator>
    {
        /// <summary>
        /// Allowed width-to-height range, handed to the world specs when the board is sized.
        /// </summary>
        [SerializeField, Header("Board constraints"), MinMax(0,3)]
        private Vector2 _boardRatio;
        [SerializeField]
        private bool _cropGridAtTheEnd;

        [SerializeField, Header("World")]
        private WorldEntry _world;

        [SerializeField, Header("Random")]
        private bool _randomSeed;
        [SerializeField]
        private int _seed;
        private RandomGenerator _random;

        private GameLevel _level;

        /// <summary>
        /// Holds the last generated level and is replaced on every CreateLevel call, including
        /// rejected ones.
        /// </summary>
        private DLevel _dLevel = new DLevel();
        public DLevel dataLevel => _dLevel;

        /// <summary>
        /// Levels with fewer bubbles than this are rejected before the costlier loop and solver
        /// checks.
        /// </summary>
        [SerializeField]
        private int _minBubbleCount = 10;


        public void ForceRandomSeed()
        {
            _randomSeed = true;
        }

        public void SetWorld(WorldEntry entry)
        {
            _world = entry;
        }

        public void Init()
        {
            InitRand();
            _world.Init(_random);
        }
        /// <summary>
        /// Returns null for any rejected level. The random generator keeps advancing between calls,
        /// so each call produces a different candidate.
        /// </summary>
        public DLevel CreateLevel(GameLevel level)
        {
            MonoSingleton<GameSpecs>.instance.SetToInstantTime();
            _level = level;

            Vector2i boardSize = _world.specs.GetBoardSize(_boardRatio, _random);
            _dLevel = LevelGenerator.GetLevel(boardSize, _world, _random);

            //If the level is not good enough, it's useless to continue
            MonoSingleton<GameBoard>.instance.ComputeGrid(_dLevel.Width, _dLevel.Height);
            _level.LoadCustomLevel(new DLevel(_dLevel));
            if (_dLevel.Bubbles.Count < _minBubbleCount)
            {
                MonoSingleton<GenerationLogger>.instance.Log($"Not enough bubbles (bubbleCount = {_dLevel.Bubbles.Count})", LogFormat.Warning);
                return null;
            }

            // Runs before solving, so a level whose redirect bubbles send a move around forever
            // never reaches the solver.
            if(ContainsInfiniteLoop())
            {
                if(MonoSingleton<GenerationLogger>.instance != null)
                    MonoSingleton<GenerationLogger>.instance.Log("Infinite Loop detected", LogFormat.Warning);
                return null;
            }
            if (_dLevel.Bubbles.Count == 0)
            {
                return null;
            }
            

            // ResolveLevel takes the level by ref and may replace _dLevel. A null result means no
            // solution was found and the level is dropped.
            List<DTouch> solution = MonoSingleton<SolutionFinder>.instance.ResolveLevel(ref _dLevel);
            if (solution == null)
            {
                return null;
            }

            _dLevel.Solution = solution;
            // The solution length becomes the touch limit: a solution of 7 touches gives
            // MaxTouches 7.
            _dLevel.MaxTouches = solution.Count;

            // Cropping runs after solving so the stored touches can be shifted along with the
            // bubbles.
            if(_cropGridAtTheEnd)
            {
                CropGrid();
            }


            // Loads the final, possibly cropped level so the board shows the accepted version.
            _level.LoadCustomLevel(_dLevel);
            return _dLevel;
        }

        /// <summary>
        /// Shrinks the grid to the bounding box of the bubbles and shifts bubbles and solution
        /// touches by the same offset, so each touch still lands on its bubble. Example: bubbles
        /// spanning columns 2 to 4 and rows 1 to 3 give a 3 by 3 grid and are moved by (-2, -1).
        /// CreateLevel only calls this after rejecting empty levels, so at least one bubble always
        /// sets the bounds.
        /// </summary>
        private void CropGrid()
        {
            int minX = int.MaxValue;
            int minY = int.MaxValue;
            int maxX = int.MinValue;
            int maxY = int.MinValue;
            for (int i = 0; i < _dLevel.Bubbles.Count; ++i)
            {
                DBubble bubble = _dLevel.Bubbles[i];
                if (bubble.Col < minX)
                {
                    minX = bubble.Col;
                }
                if (bubble.Col > maxX)
                {
                    maxX = bubble.Col;
                }
                if (bubble.Row < minY)
                {
                    minY = bubble.Row;
                }
                if (bubble.Row > maxY)
                {
                    maxY = bubble.Row;
                }
            }
            _dLevel.Width = (maxX - minX) + 1;
            _dLevel.Height = (maxY - minY) + 1;

            //set smaller grid
            for (int i = 0; i < _dLevel.Bubbles.Count; ++i)
            {
                DBubble bubble = _dLevel.Bubbles[i];
                bubble.Col -= minX;
                bubble.Row -= minY;
            }
            for (int i = 0; i < _dLevel.Solution.Count; ++i)
            {
                DTouch touch = _dLevel.Solution[i];
                touch.Col -= minX;
                touch.Row -= minY;
            }
        }

        /// <summary>
        /// When _randomSeed is set, the seed comes from the current time; otherwise the serialized
        /// _seed is used as is.
        /// </summary>
        private void InitRand()
        {
            if (_randomSeed)
            {
                _seed = (int)System.DateTime.Now.Ticks & 0x0000FFFF;
                _seed = System.DateTime.Now.GetHashCode();
            }

            _random = new RandomGenerator(_seed);
        }


        /// <summary>
        /// Starts a walk from every redirect bubble and returns true as soon as one walk comes back
        /// to a redirect bubble it already passed.
        /// </summary>
        private bool ContainsInfiniteLoop()
        {
            List<DBubble> directionnals = new List<DBubble>();
            for (int i = 0; i < _dLevel.Bubbles.Count; ++i)
            {
                if (IsDirectionnalBubble(_dLevel.Bubbles[i].Type))
                {
                    directionnals.Add(_dLevel.Bubbles[i]);
                }
            }

            if (directionnals.Count == 0)
            {
                return false;
            }

            for (int i = 0; i < directionnals.Count; ++i)
            {
                if (DoCycle(new Vector2i(directionnals[i].Col, directionnals[i].Row)))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Moves one cell at a time in the start bubble's direction, turns at each redirect bubble
        /// and records its coord; other bubbles are passed through. Leaving the grid means no loop,
        /// and reaching a recorded coord means a loop. Example: R at (0,0) leads to T at (1,0), up
        /// to L at (1,1), left to B at (0,1), then down to the recorded (0,0), so the result is
        /// true.
        /// </summary>
        private bool DoCycle(Vector2i startCoord)
        {
            bool isCycling = true;

            Vector2i currentCoord = startCoord;
            Vector2i direction = GetDirectionFromBubble(_level.FindAtColRow(currentCoord.x, currentCoord.y).type);
            List<Vector2i> crossedCoord = new List<Vector2i>();
            crossedCoord.Add(startCoord);

            while (isCycling)
            {
                currentCoord += direction;
                if(!MonoSingleton<GameBoard>.instance.IsInGrid(currentCoord))
                {
                    return false;
                }

                for(int i = 0; i < crossedCoord.Count; ++i)
                {
                    if(crossedCoord[i] == currentCoord)
                    {
                        return true;
                    }
                }

                IBubble bubble = _level.FindAtColRow(currentCoord.x, currentCoord.y);
                if (bubble != null)
                {
                    if (IsDirectionnalBubble(bubble.type))
                    {
                        direction = GetDirectionFromBubble(bubble.type);
                        crossedCoord.Add(bubble.coord);
                    }
                }
            }

            return false;
        }

        private bool IsDirectionnalBubble(EBubbleType type)
        {
            switch (type)
            {
                case EBubbleType.BBreath:
                case EBubbleType.TBreath:
                case EBubbleType.LBreath:
                case EBubbleType.RBreath:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Maps each redirect type to a one-cell step: B lowers the row, T raises it, L lowers the
        /// column and R raises it. Any other type gets the diagonal (1,1).
        /// </summary>
        private Vector2i GetDirectionFromBubble(EBubbleType type)
        {
            switch (type)
            {
                case EBubbleType.BBreath:
                    return new Vector2i(0, -1);
                case EBubbleType.TBreath:
                    return new Vector2i(0, 1);
                case EBubbleType.LBreath:
                    return new Vector2i(-1, 0);
                case EBubbleType.RBreath:
                    return new Vector2i(1, 0);
                default:
                    return new Vector2i(1, 1);
            }
        }
    }
}
