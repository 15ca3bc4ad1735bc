using UnityEngine;
using System.Collections.Generic;
using System;
using CustomTools;

namespace ixvito
{
    /// <summary>
    /// List of IBubble object sorted by class types.
    /// We have 2 type of bubble, 'classic' bubble and obstacle bubble. 
    /// </summary>
	public class BubbleList
	{
	    int _hash;
		List<IBubble> _hitableBubbles = new List<IBubble>();
		List<IBubble> _notHitableBubbles = new List<IBubble>();
		List<IBubble> _obstacleBubbles = new List<IBubble>();

        /// <summary>
        /// Hash computed by ComputeHash.
        /// </summary>
        public int hash
        {
            get
            {
                return _hash;
            }
        }
		
        /// <summary>
        /// Number of bubble stored.
        /// </summary>
		public int count
		{
			get
			{
				return _hitableBubbles.Count + _notHitableBubbles.Count + _obstacleBubbles.Count;
			}
		}
		
        /// <summary>
        /// Number of bubble that need to be poped.
        /// </summary>
		public int objectifCount
		{
			get
			{
				return _hitableBubbles.Count + _notHitableBubbles.Count;
			}
		}
		
        /// <summary>
        /// Concatenation of hitableBubbles, notHitableBubbles and obstacleBubbles list.
        /// </summary>
        /// <param name="i">Index of bubble.</param>
		public IBubble this [int i]
		{
			get
			{
				if(i < _hitableBubbles.Count)
				{
					return _hitableBubbles[i];
				}
				i -= _hitableBubbles.Count;
				if(i < _notHitableBubbles.Count)
				{
					return _notHitableBubbles[i];
				}
				i -= _notHitableBubbles.Count;
				return _obstacleBubbles[i];
			}
		}
		
        /// <summary>
        /// List of pop able bubbles.
        /// </summary>
		public List<IBubble> hitableBubbles
		{
			get
			{
				return _hitableBubbles;		
			}
		}
		
        /// <summary>
        /// List of non pop able bubbles.
        /// </summary>
		public List<IBubble> notHitableBubbles
		{
			get
			{
				return _notHitableBubbles;		
			}
		}

        /// <summary>
        /// List of obstacle bubbles.
        /// </summary>
        public List<IBubble> obstacleBubbles
		{
			get
			{
				return _obstacleBubbles;		
			}
		}
		
        /// <summary>
        /// Add a bubble in the good list.
        /// </summary>
        /// <param name="b">The bubble.</param>
		public void AddBubble(IBubble b)
		{
			if(b.obstacle)
			{
				_obstacleBubbles.Add(b);
			}
			else if(b.hitable)
			{
				_hitableBubbles.Add(b);
			}
			else
			{
				_notHitableBubbles.Add(b);
			}
		}

        /// <summary>
        /// Remove all bubble stored.
        /// </summary>
		public void Clear()
		{
			_hitableBubbles.Clear();
			_notHitableBubbles.Clear();
			_obstacleBubbles.Clear();
		}

        /// <summary>
        /// Remove a bubble by index.
        /// </summary>
        /// <param name="index">Bubble index.</param>
		public void RemoveAt(int index)
		{
			if(index< _hitableBubbles.Count)
			{
				hitableBubbles.RemoveAt(index);
			}
			else
			{
				index -= _hitableBubbles.Count;
				if(index < _notHitableBubbles.Count)
				{
					_notHitableBubbles.RemoveAt(index);
				}
				else
				{
					index -= _notHitableBubbles.Count;
					_obstacleBubbles.RemoveAt(index);
				}			
			}
		}

        /// <summary>
        /// Copy a given bubble list.
        /// </summary>
        /// <param name="bl">The given bubble list.</param>
		public void Copy(BubbleList bl)
		{
			Clear();
			for(int i = 0; i < bl._hitableBubbles.Count; i ++)
			{
				_hitableBubbles.Add(bl._hitableBubbles[i]);
			}
			for(int i = 0; i < bl._notHitableBubbles.Count; i ++)
			{
			    _notHitableBubbles.Add(bl._notHitableBubbles[i]);
			}
			for(int i = 0; i < bl._obstacleBubbles.Count; i++)
			{
			    _obstacleBubbles.Add(bl._obstacleBubbles[i]);
			}
		}

        /// <summary>
        /// Sort bubble in each sublist.
        /// </summary>
        public void Sort()
        {
           _hitableBubbles.Sort(BubbleCompare);
           _notHitableBubbles.Sort(BubbleCompare);
           _obstacleBubbles.Sort(BubbleCompare);
        }

        int BubbleCompare(IBubble bb0, IBubble bb1)
        {

            if (bb0.coord.y != bb1.coord.y)
            {
                return bb1.coord.y.CompareTo(bb0.coord.y);
            }
            return bb0.coord.x.CompareTo(bb1.coord.x);
        }

        /// <summary>
        /// Combine the coordinate and life of each hitable and obstacle bubble.
        /// Store it at the hash property. Usefull for comparison of two level.
        /// </summary>
        public void ComputeHash()
        {
            
            _hash = 19;
            for(int i = 0; i < _hitableBubbles.Count; i ++)
            {
                _hash = _hash * (31 + (_hitableBubbles[i].coord.x.GetHashCode() + _hitableBubbles[i].coord.y.GetHashCode() + _hitableBubbles[i].life.GetHashCode()));
            }
            for (int i = 0; i < _obstacleBubbles.Count; i++)
            {
                _hash = _hash * (31 + (_obstacleBubbles[i].coord.x.GetHashCode() + _obstacleBubbles[i].coord.y.GetHashCode() + _obstacleBubbles[i].life.GetHashCode()));
            }
        }

        /// <summary>
        /// Compare to equality of self and a Bubble list. 
        /// </summary>
        /// <param name="obj">The patner bubble list.</param>
        public override bool Equals(object obj)
        {
            BubbleList bl = (BubbleList)obj;
           if(bl == null)
            {
                return false;
            }
            if(_hash != bl._hash)
            {
                return false;
            }
            if (_hitableBubbles.Count != bl._hitableBubbles.Count || _notHitableBubbles.Count != bl._notHitableBubbles.Count ||_obstacleBubbles.Count != bl._obstacleBubbles.Count)
            {
                return false;
            }
            for(int i = 0; i < _hitableBubbles.Count; i ++)
            {
                IBubble b1 = _hitableBubbles[i];
                IBubble b2 = bl._hitableBubbles[i];
                if (b1.coord != b2.coord || b1.life != b2.life)
                {
                    return false;
                }
            }
            for(int i = 0;  i < _notHitableBubbles.Count; i++)
            {
                IBubble b1 = _notHitableBubbles[i];
                IBubble b2 = bl._notHitableBubbles[i];
                if(b1.coord != b2.coord || b1.life != b2.life)
                {
                    return false;
                }
            }
            for(int i = 0; i < _obstacleBubbles.Count; i ++)
            {
                IBubble b1 = _obstacleBubbles[i];
                IBubble b2 = bl._obstacleBubbles[i];
                if(b1.coord != b2.coord || b1.life != b2.life)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// usefull for comparison.
        /// </summary>
        public override int GetHashCode()
        {
            return _hash;
        }   
	}
}
