/*
 * Weights a cell by its position on each enabled axis. Each axis blends a centre ratio with a
 * separate ratio for each side, and the enabled axes are averaged; with both axes off, every cell
 * gets 1.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class XYPositioning : PositioningEntry
    {
        [SerializeField, Header("coord x")]
        private bool _useX = true;
        [SerializeField, Range(0f,1f)]
        private float _xCenterRatio = 0.5f;
        [SerializeField, Range(0f, 1f)]
        private float _leftRatio = 0.5f;
        [SerializeField, Range(0f, 1f)]
        private float _rightRatio = 0.5f;

        [SerializeField, Header("coord y")]
        private bool _useY = true;
        [SerializeField, Range(0f, 1f)]
        private float _yCenterRatio = 0.5f;
        [SerializeField, Range(0f, 1f)]
        private float _botRatio = 0.5f;
        [SerializeField, Range(0f, 1f)]
        private float _topRatio = 0.5f;

        public override float GetWeightFromCoord(DLevel level, Vector2i coord)
        {
            float total = 0f;
            int axisCount = 0;
            if (_useX)
            {
                total += GetWeight(level.Width, coord.x, _leftRatio, _xCenterRatio, _rightRatio);
                axisCount += 1;
            }
            if (_useY)
            {
                total += GetWeight(level.Height, coord.y, _botRatio, _yCenterRatio, _topRatio);
                axisCount += 1;
            }

            if(axisCount == 0)
            {
                return 1f;
            }

            return total / axisCount;
        }

        /// <summary>
        /// The midpoint comes from integer division, and cells below it use minRatio while the
        /// others use maxRatio. Example: size 5 gives midpoint 2. Position 0 yields minRatio, 2
        /// yields centerRatio, 4 yields maxRatio, and 3 lies halfway between centerRatio and
        /// maxRatio.
        /// </summary>
        private float GetWeight(int size, int pos, float minRatio, float centerRatio, float maxRatio)
        {
            float medium = size / 2;
            float shift = pos - medium;
            bool isLeft = shift < 0;

            shift = Mathf.Abs(shift);
            float ratioToDestination = medium > 0f ? 1f - (shift / medium) : 1f;

            float borderRatio = isLeft ? minRatio : maxRatio;

            return ratioToDestination * centerRatio + (1 - ratioToDestination) * borderRatio;
        }
    }
}
