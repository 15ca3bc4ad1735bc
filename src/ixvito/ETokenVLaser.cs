/*
 * Vertical laser. It keeps the placed x and takes the y of each row's cell center, one point per
 * row, so it hits bubbles whose center lies in that column.
 */
using UnityEngine;
using CustomTools;
using System.Collections.Generic;

namespace ixvito
{
    public class ETokenVLaser : ETokenLaser
    {
        public override List<Vector2i> ConstructColliderPoints(Vector2i center)
        {
            List<Vector2i> newPoints = new List<Vector2i>();
            GameBoard board = GameBoard.instance;
            Rect gameWindow = board.gameWindow;

            int numPoints = board.rows;
            int x = center.x;
            for (int i = 0; i < numPoints; i++)
            {
                // Column 0 is passed only because a cell's y depends on its row alone.
                int y = board.GetCellPosition(0, i).y;
                newPoints.Add(new Vector2i(x, y));
            }

            return newPoints;
        }

        public override ETokenType type { get { return ETokenType.VLaser; } }
    }
}
