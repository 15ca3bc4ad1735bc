/*
 * Weights a cell by how close it is to the board centre on each axis, blending the centre and
 * border ratios linearly. The two axes are averaged, unless either axis gives 0, which makes the
 * whole weight 0.
 */
using UnityEngine;
using CustomTools;

namespace ixvito
{
    public class CenterPositioning : PositioningEntry
    {
        [SerializeField, Header("coord x"),Range(0f,1f)]
        private float _xCenterRatio = 0.5f;
        [SerializeField, Range(0f, 1f)]
        private float _xBorderRatio = 0.5f;

        [SerializeField, Header("coord y"), Range(0f, 1f)]
        private float _yCenterRatio = 0.5f;
        [SerializeField, Range(0f, 1f)]
        private float _yBorderRatio = 0.5f;

        public override float GetWeightFromCoord(DLevel level, Vector2i coord)
        {
            float wx = GetWeight(level.Width, coord.x, _xCenterRatio, _xBorderRatio);
            float wy = GetWeight(level.Height, coord.y, _yCenterRatio, _yBorderRatio);

            if (wx == 0f || wy == 0f)
                return 0;

            return (wx + wy) / 2f;
        }

        /// <summary>
        /// Example: size 5 gives a midpoint of 2. Position 2 yields centerRatio, 0 or 4 yield
        /// borderRatio, and 1 yields their average.
        /// </summary>
        private float GetWeight(int size, int pos, float centerRatio, float borderRatio)
        {
            float medium = (size - 1) / 2f;
            float shift = Mathf.Abs(pos - medium);
            float ratioToDestination = medium > 0f ? 1f - shift / medium : 1f;
            return ratioToDestination * centerRatio + (1 - ratioToDestination) * borderRatio;
        }
    }
}
