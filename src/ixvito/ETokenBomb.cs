/*
 * Stationary Bomb token with an instant effect that hits a diamond of cells around where it is
 * placed. SetPosition rebuilds the collider points, and Collide reports a hit when a bubble's
 * center equals any of them. The direction is always zero and the movement methods do nothing.
 */
using UnityEngine;
using CustomTools;
using System.Collections.Generic;

namespace ixvito
{
	public class ETokenBomb : ETokenBase
	{
		private Vector2i _center = new Vector2i();
		private List<Vector2i> _colliderPoints = new List<Vector2i>();

		public ETokenBomb() : base()
		{
            
		}

		public override ETokenType type { get { return ETokenType.Bomb; } }

		public override bool instantEffect { get { return true; } }

		public override List<Vector2i> colliderPoints { get { return _colliderPoints; } }

		public override Vector2i direction { get { return Vector2i.zero; } }

		public override Vector2i center { get { return _center; } }

		public override bool isIndestructible { get { return false; } }

		public override void SetDirection(Vector2i direction)
		{
            
		}

		public override void Actualize()
		{
		}

        public override void ReverseActualize()
        {
            
        }

		public override void SetPosition(int x, int y)
		{
			_center = new Vector2i(x, y);
			// The list is cleared first so that placing the bomb again does not keep points from
			// an earlier position.
			_colliderPoints.Clear();
			int cellSize = GameBoard.instance.cellSize;
			int numberOfCell = 2;
			for (int i = -numberOfCell; i <= numberOfCell; i++)
			{
				// For numberOfCell 2, the half-widths for i = -2..2 are 0,1,2,1,0. That gives
				// 1+3+5+3+1 = 13 points, every cell within Manhattan distance 2 of the center.
				int max = Mathf.Abs(Mathf.Abs(i) - numberOfCell);
				for (int j = -max; j <= max; j++)
				{
					Vector2i offset = new Vector2i(i, j) * cellSize;
					Vector2i point = center + offset;
					_colliderPoints.Add(point);
				}
			}
		}

		public override bool Collide(IBubble bb)
		{
			for (int i = 0; i < _colliderPoints.Count; i++)
				if (bb.center == _colliderPoints[i])
					return true;

			return false;
		}
	}
}
