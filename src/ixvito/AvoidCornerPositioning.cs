/*
 * Weights a cell with _cornerRatio when it is one of the board's four corners and 1 elsewhere. A
 * ratio of 0 rules corners out, because the mecanic vetoes any cell weighted 0.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class AvoidCornerPositioning : PositioningEntry
    {
        [SerializeField, Range(0f,1f)]
        private float _cornerRatio;

        public override float GetWeightFromCoord(DLevel level, Vector2i coord)
        {
            int maxX = level.Width - 1;
            int maxY = level.Height - 1;
            if ((coord.x == 0 && coord.y == 0)
                || (coord.x == maxX && coord.y == 0)
                || (coord.x == maxX && coord.y == maxY)
                || (coord.x == 0 && coord.y == maxY))
            {
                return _cornerRatio;
            }

            return 1f;
        }
    }
}
