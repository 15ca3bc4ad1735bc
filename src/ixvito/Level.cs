/*
 * LevelState holds the board size and a BubbleList and serves as the ILevel that GameLevel
 * exposes. It is built either from level data through a bubble factory, or as a snapshot of
 * another ILevel. A snapshot is sorted and hashed so two snapshots can be compared with Equals and
 * GetHashCode. Lookups by cell scan every bubble in turn.
 */
using UnityEngine;
using System;

namespace ixvito
{
    [Serializable]
    public class LevelState : ILevel
    {
        BubbleList _bubbles = new BubbleList();

        int _width;

        int _height;

        public LevelState()
        {

        }

        /// <summary>
        /// Bubbles are filed by AddBubble, but no hash is computed here, so it stays 0 until
        /// ComputeHash runs.
        /// </summary>
        public LevelState(DLevel data, Func<DBubble, IBubble> constructor)
        {
            _width = data.Width;
            _height = data.Height;
            for(int i = 0; i < data.Count; i ++)
            {
                IBubble b = constructor(data.Bubbles[i]);
                _bubbles.AddBubble(b);
            }
        }

        /// <summary>
        /// Copies sizes and bubble references, then sorts each sublist by y descending and x
        /// ascending before hashing, so position-wise comparison in Equals lines up.
        /// </summary>
        public LevelState(ILevel level)
        {
            Save(level);
            _bubbles.Sort();
            _bubbles.ComputeHash();
        }

        public BubbleList bubbles { get { return _bubbles; } }
        public int width { get { return _width; } }
        public int height { get { return _height; }}


        public void AddBubble(IBubble bubble, bool recomputeHash)
        {
            _bubbles.AddBubble(bubble);
            // Without recomputing, the stored hash no longer reflects the added bubble.
            if (recomputeHash)
            {
                _bubbles.ComputeHash();
            }
        }

        public void Save(ILevel level)
        {
            _width = level.width;
            _height = level.height;
            _bubbles.Copy(level.bubbles);
        }

        public IBubble FindAtColRow(int x, int y)
		{
			// Linear scan in combined order (hitable, not-hitable, obstacle); the first bubble
			// whose IsAt matches is returned.
			for(int count = _bubbles.count,  i = 0; i < count; i ++)
			{
				IBubble bubb = _bubbles[i];
				if(bubb.IsAt(x, y))
				{
					return bubb;
				}
			}
			return null;
		}

		public IBubble FindAtXY(int x, int y)
		{
			bool isValidCoord;
			// GameBoard converts the position to a grid cell; an invalid cell gives null.
			CustomTools.Vector2i gridCoord = CustomTools.MonoSingleton<GameBoard>.instance.GetCoordAt(new CustomTools.Vector2i(x, y), out isValidCoord);
			if(!isValidCoord)
			{
				return null;
			}
			return FindAtColRow(gridCoord.x, gridCoord.y);
		}

        public IBubble FindAtXY(CustomTools.Vector2i pos)
        {
            return FindAtXY(pos.x, pos.y);
        }

        public override bool Equals(object obj)
        {
            LevelState ls = (LevelState)obj;
            if(ls == null)
            {
                return false;
            }
            // Sizes are compared first, then BubbleList.Equals checks the hash, the counts and
            // each bubble's coord and life.
            if(_height != ls._height || _width != ls.width)
            {
                return false;
            }
            return _bubbles.Equals(ls._bubbles);
        }

        public override int GetHashCode()
        {
            // Uses the bubble hash, which Equals also compares, so equal states report the same
            // hash when both have been hashed.
            return _bubbles.hash;
        }
    }
}
