/*
 * Loads the world level packs through Loader when the scene starts. It keeps only the levels whose
 * special bubbles are placed so they can affect other bubbles, and can save the result back. Init
 * runs once from Start. It replaces each pack's level list with the levels that pass FilterLevel.
 * FilterLevel chains five checks, for bombs, lasers, magmas, walls and shields. Each check scans
 * the whole bubble list again for every special bubble, so the cost grows with the number of
 * specials times the number of bubbles. Walls and breath bubbles never count as neighbours in any
 * check. Save writes only packs that still hold at least one level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ixvito
{
    public class FilterPacks : CustomTools.MonoSingleton<FilterPacks>
    {
        /// <summary>
        /// When set, logs the total level count before and after filtering, so the number dropped
        /// can be compared.
        /// </summary>
        [SerializeField]
        private bool _debug;

        /// <summary>
        /// Each bomb needs at least this many counted bubbles within Manhattan distance 2.
        /// </summary>
        [SerializeField] private int _minBubbleAtRangeForBomb = 3;
        /// <summary>
        /// Each laser needs at least this many counted bubbles on its row (horizontal) or column
        /// (vertical).
        /// </summary>
        [SerializeField] private int _minBubbleAtRangeForLaser = 3;

        /// <summary>
        /// Filled by Init. It is read-only in the inspector, so the filter result can be seen but
        /// not edited.
        /// </summary>
        [SerializeField, CustomTools.UnityReadOnly]
        private List<DPack> _packs = new List<DPack>();

        private void Start()
        {
            Init();
        }

        /// <summary>
        /// The Loader calls run in order: load every pack, switch to the world packs, then take the
        /// copy that gets filtered. Filtering works on the list returned by the last call.
        /// </summary>
        private void Init()
        {
            CustomTools.MonoSingleton<Loader>.instance.LoadAllPacks();
            CustomTools.MonoSingleton<Loader>.instance.SetToWorldPacks();
            _packs = CustomTools.MonoSingleton<Loader>.instance.GetWorldPacksCopy();

            if (_debug)
            {
                int totalLevels = 0;
                for (int i = 0; i < _packs.Count; i++)
                {
                    totalLevels += _packs[i].Levels.Count;
                }
                
                Debug.Log(totalLevels + " loaded levels");
            }

            // A fresh list is built per pack and then assigned. This keeps the kept levels in
            // their original order and avoids removing items from a list while indexing through
            // it.
            for (int i = 0; i < _packs.Count; i++)
            {
                List<DLevel> levelsCopy = new List<DLevel>();

                for (int j = 0; j < _packs[i].Levels.Count; j++)
                {
                    DLevel level = _packs[i].Levels[j];
                    if (FilterLevel(level))
                    {
                        levelsCopy.Add(level);
                    }
                }

                _packs[i].Levels = levelsCopy;
            }

            if (_debug)
            {
                int totalLevels = 0;
                for (int i = 0; i < _packs.Count; i++)
                {
                    totalLevels += _packs[i].Levels.Count;
                }
                
                Debug.Log(totalLevels + " levels after filter");
            }
        }

        /// <summary>
        /// Packs left empty are skipped, so a pack whose levels all failed is not written.
        /// </summary>
        public void Save()
        {
            for (int i = 0; i < _packs.Count; i++)
            {
                if (_packs[i].Levels.Count > 0)
                {
                    CustomTools.MonoSingleton<Loader>.instance.SavePack(_packs[i]);
                }
            }
        }
        
        /// <summary>
        /// A level is kept only if every check passes. The first failing check ends the test. A
        /// level with no special bubbles passes them all.
        /// </summary>
        private bool FilterLevel(DLevel level)
        {
            if (!FitlerBombs(level))
            {
                return false;
            }

            if (!FilterLasers(level))
            {
                return false;
            }

            if (!FilterMagmas(level))
            {
                return false;
            }

            if (!FilterWalls(level))
            {
                return false;
            }

            if (!FilterShields(level))
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Walls and the four breath types are excluded from every neighbour count or side search.
        /// All other types count, including other bombs, lasers and shields.
        /// </summary>
        private bool IsValidBubble(DBubble bb)
        {
            return bb.Type != EBubbleType.Wall && 
                   bb.Type != EBubbleType.BBreath && 
                   bb.Type != EBubbleType.LBreath && 
                   bb.Type != EBubbleType.RBreath && 
                   bb.Type != EBubbleType.TBreath;
        }
        
        /// <summary>
        /// For each bomb, counts the other counted bubbles within Manhattan distance 2. One bomb
        /// below the minimum fails the level. Bomb at col 3, row 3: a bubble at (3, 5) is at
        /// distance 2 and counts; one at (4, 5) is at distance 3 and does not.
        /// </summary>
        private bool FitlerBombs(DLevel level)
        {
            List<DBubble> bombs = new List<DBubble>();
            
            for (int i = 0; i < level.Bubbles.Count; i++)
            {
                DBubble bb = level.Bubbles[i];
                if (bb.Type == EBubbleType.Bomb)
                {
                    bombs.Add(bb);
                }
            }

            for (int i = 0; i < bombs.Count; i++)
            {
                DBubble bomb = bombs[i];
                // Cells are built as (Col, Row), so x is the column and y the row.
                CustomTools.Vector2i cellOrigin = new CustomTools.Vector2i(bomb.Col, bomb.Row);
                int bubblesAtRange = 0;
                
                for (int j = 0; j < level.Bubbles.Count; j++)
                {
                    DBubble target = level.Bubbles[j];
                    CustomTools.Vector2i cellTarget = new CustomTools.Vector2i(target.Col, target.Row);

                    // Skips the bomb itself and any excluded type.
                    if (target == bomb || !IsValidBubble(target))
                    {
                        continue;
                    }

                    int distance = CustomTools.Vector2i.ManhattanDistance(cellOrigin, cellTarget);

                    if (distance <= 2)
                    {
                        bubblesAtRange++;
                    }
                }
                
                if (bubblesAtRange < _minBubbleAtRangeForBomb)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A horizontal laser counts the counted bubbles on its row, and a vertical laser those in
        /// its column, at any distance. One laser below the minimum fails the level.
        /// </summary>
        private bool FilterLasers(DLevel level)
        {
            List<DBubble> hLasers = new List<DBubble>();
            List<DBubble> vLasers = new List<DBubble>();
            
            for (int i = 0; i < level.Bubbles.Count; i++)
            {
                DBubble bb = level.Bubbles[i];
                if (bb.Type == EBubbleType.HLaser)
                {
                    hLasers.Add(bb);
                }
                else if (bb.Type == EBubbleType.VLaser)
                {
                    vLasers.Add(bb);
                }
            }

            for (int i = 0; i < hLasers.Count; i++)
            {
                DBubble laser = hLasers[i];

                int bubblesAtRange = 0;

                for (int j = 0; j < level.Bubbles.Count; j++)
                {
                    DBubble target = level.Bubbles[j];
                    if (target == laser || !IsValidBubble(target))
                    {
                        continue;
                    }

                    // Row equality alone decides it, with no distance limit.
                    if (target.Row == laser.Row)
                    {
                        bubblesAtRange++;
                    }
                }

                if (bubblesAtRange < _minBubbleAtRangeForLaser)
                {
                    return false;
                }
            }
            
            for (int i = 0; i < vLasers.Count; i++)
            {
                DBubble laser = vLasers[i];

                int bubblesAtRange = 0;

                for (int j = 0; j < level.Bubbles.Count; j++)
                {
                    DBubble target = level.Bubbles[j];
                    if (target == laser || !IsValidBubble(target))
                    {
                        continue;
                    }

                    // Column equality alone decides it, with no distance limit.
                    if (target.Col == laser.Col)
                    {
                        bubblesAtRange++;
                    }
                }

                if (bubblesAtRange < _minBubbleAtRangeForLaser)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Each magma must have counted bubbles on both sides along its row, or both above and
        /// below in its column. Magma at col 2, row 4 passes with bubbles at cols 0 and 5 on row 4.
        /// It fails with one at col 0 on row 4 and one at row 1 in col 2, which covers only one
        /// side on each axis.
        /// </summary>
        private bool FilterMagmas(DLevel level)
        {
            List<DBubble> magmas = new List<DBubble>();

            for (int i = 0; i < level.Bubbles.Count; i++)
            {
                DBubble bb = level.Bubbles[i];
                if (bb.Type == EBubbleType.Magma)
                {
                    magmas.Add(bb);
                }
            }

            for (int i = 0; i < magmas.Count; i++)
            {
                DBubble magma = magmas[i];

                bool left = false, bottom = false, right = false, top = false;

                for (int j = 0; j < level.Bubbles.Count; j++)
                {
                    DBubble target = level.Bubbles[j];

                    if (target == magma || !IsValidBubble(target))
                    {
                        continue;
                    }

                    // A smaller row sets top and any other row in the column sets bottom. Bubbles
                    // off both the row and the column are ignored.
                    if (target.Col == magma.Col)
                    {
                        if (target.Row < magma.Row)
                        {
                            top = true;
                        }
                        else
                        {
                            bottom = true;
                        }
                    }
                    else if (target.Row == magma.Row)
                    {
                        if (target.Col < magma.Col)
                        {
                            left = true;
                        }
                        else
                        {
                            right = true;
                        }
                    }
                }

                // A single pair of opposite sides is enough. Distance does not matter.
                if (!((left && right) || (top && bottom)))
                {
                    return false;
                }
            }

            return true;
        }
        
        /// <summary>
        /// Uses the same opposite-sides rule as magmas, applied to each wall. Walls themselves are
        /// excluded, so another wall never satisfies a side.
        /// </summary>
        private bool FilterWalls(DLevel level)
        {
            List<DBubble> walls = new List<DBubble>();

            for (int i = 0; i < level.Bubbles.Count; i++)
            {
                DBubble bb = level.Bubbles[i];
                if (bb.Type == EBubbleType.Wall)
                {
                    walls.Add(bb);
                }
            }

            for (int i = 0; i < walls.Count; i++)
            {
                DBubble wall = walls[i];

                bool left = false, bottom = false, right = false, top = false;

                for (int j = 0; j < level.Bubbles.Count; j++)
                {
                    DBubble target = level.Bubbles[j];

                    if (target == wall || !IsValidBubble(target))
                    {
                        continue;
                    }

                    if (target.Col == wall.Col)
                    {
                        if (target.Row < wall.Row)
                        {
                            top = true;
                        }
                        else
                        {
                            bottom = true;
                        }
                    }
                    else if (target.Row == wall.Row)
                    {
                        if (target.Col < wall.Col)
                        {
                            left = true;
                        }
                        else
                        {
                            right = true;
                        }
                    }
                }
                
                if (!((left && right) || (top && bottom)))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Sorts shields by facing, then requires each to have at least one counted bubble in a
        /// given direction. The first failing group fails the level.
        /// </summary>
        private bool FilterShields(DLevel level)
        {
            List<DBubble> bottom = new List<DBubble>();
            List<DBubble> left = new List<DBubble>();
            List<DBubble> top = new List<DBubble>();
            List<DBubble> right = new List<DBubble>();

            for (int i = 0; i < level.Bubbles.Count; i++)
            {
                DBubble bb = level.Bubbles[i];
                switch (bb.Type)
                {
                    case EBubbleType.BShield:
                        bottom.Add(bb);
                        break;
                    case EBubbleType.LShield:
                        left.Add(bb);
                        break;
                    case EBubbleType.TShield:
                        top.Add(bb);
                        break;
                    case EBubbleType.RShield:
                        right.Add(bb);
                        break;
                }
            }

            // Bottom shield: a bubble in the same column with a smaller row. The lambda takes the
            // candidate first, then the shield.
            Func<DBubble, DBubble, bool> bbShield = (bb, bs) => bb.Col == bs.Col && bb.Row < bs.Row;
            bool compare = CompareShield(bottom, level, bbShield);
            if (!compare)
            {
                return false;
            }

            // Left shield: a bubble in the same row with a smaller column.
            Func<DBubble, DBubble, bool> lsShield = (bb, ls) => bb.Row == ls.Row && bb.Col < ls.Col;
            compare = CompareShield(left, level, lsShield);
            if (!compare)
            {
                return false;
            }
            
            // Top shield: a bubble in the same column with a larger row.
            Func<DBubble, DBubble, bool> tsShield = (bb, ts) => bb.Col == ts.Col && bb.Row > ts.Row;
            compare = CompareShield(top, level, tsShield);
            if (!compare)
            {
                return false;
            }

            // Right shield: a bubble in the same row with a larger column.
            Func<DBubble, DBubble, bool> rsShield = (bb, rs) => bb.Row == rs.Row && bb.Col > rs.Col;
            compare = CompareShield(right, level, rsShield);
            if (!compare)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true only if every shield in the list has at least one counted bubble matching
        /// the predicate. An empty list passes.
        /// </summary>
        private bool CompareShield(List<DBubble> shields, DLevel level, Func<DBubble, DBubble, bool> CompareBubbleToShield)
        {
            for (int i = 0; i < shields.Count; i++)
            {
                DBubble shield = shields[i];
                bool bubbleFind = false;
                
                for (int j = 0; j < level.Bubbles.Count; j++)
                {
                    DBubble target = level.Bubbles[j];

                    if (target == shield || !IsValidBubble(target))
                    {
                        continue;
                    }

                    if (CompareBubbleToShield(target, shield))
                    {
                        bubbleFind = true;
                        // One match is enough, so the scan stops at the first.
                        break;
                    }
                }

                // Any shield with no match fails the whole group at once.
                if (!bubbleFind)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
