/*
 * Laser tokens: stationary tokens with an instant effect whose collider points form a full line of
 * cell centers across the board. ETokenLaser stores the placed center and, in SetPosition, asks
 * the subclass to build that line. ETokenHLaser keeps the placed y and takes the x of each
 * column's cell center, so it hits bubbles whose center lies on that row.
 */
using UnityEngine;
using System.Collections.Generic;
using CustomTools;

namespace ixvito
{
    public class ETokenHLaser : ETokenLaser
    {
        public override System.Collections.Generic.List<Vector2i> ConstructColliderPoints(Vector2i center)
        {
            List<Vector2i> newPoints = new List<Vector2i>();
            GameBoard board = GameBoard.instance;
            Rect gameWindow = board.gameWindow;
            
            // This makes one point per column; with 8 columns the list has 8 points, all sharing
            // center.y. Row 0 is passed only because a cell's x depends on its column alone.
            int numPoints = board.columns;
            int y = center.y;
            for (int i = 0; i < numPoints; i++)
            {
                int x = board.GetCellPosition(i, 0).x;
                newPoints.Add(new Vector2i(x,y));
            }

            return newPoints;
        }

        public override ETokenType type { get { return ETokenType.HLaser; } }
    }

	public abstract class ETokenLaser : ETokenBase
	{
		private Vector2i _center = new Vector2i();
		private List<Vector2i> _colliderPoints = new List<Vector2i>();

        protected ETokenLaser() : base()
		{
        }

        public abstract List<Vector2i> ConstructColliderPoints(Vector2i center); 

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
			// The list is replaced rather than refilled, and colliderPoints returns the new list
			// after this call.
			_colliderPoints = ConstructColliderPoints(new Vector2i(x, y));

		}

		/// <summary>
		/// A hit needs exact equality between the bubble center and one of the line's points.
		/// </summary>
		public override bool Collide(IBubble bb)
		{
			for (int i = 0; i < _colliderPoints.Count; i++)
				if (bb.center == _colliderPoints[i])
					return true;

			return false;
		}
	}
}
