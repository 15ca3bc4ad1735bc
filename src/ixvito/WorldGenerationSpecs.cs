/*
 * Holds a world's board size ranges and bubble density, and turns them into a random board size
 * and a bubble count for that board.
 */
using UnityEngine;
using CustomTools;

namespace ixvito
{
    public class WorldGenerationSpecs : ScriptableObject
    {
        [SerializeField, Header("Board constraints"), MinMax(1, 12)]
        private Vector2 _xRangeBoard;
        [SerializeField, MinMax(1, 12)]
        private Vector2 _yRangeBoard;
        [SerializeField, Header("Global Count"), MinMax(0f,1f)]
        private Vector2 _bubbleCountRatioRange;
        [SerializeField]
        private AnimationCurve _bubbleDistribution;

        /// <summary>
        /// Example: a 4 by 5 board with range (0.3, 0.8) gives min 6 and max (int)(0.8 × 19) = 15,
        /// drawn along _bubbleDistribution.
        /// </summary>
        public int GetBubbleCount(Vector2i boardSize, RandomGenerator rand)
        {
            int gridSurface = boardSize.x * boardSize.y;
            int min = (int)(_bubbleCountRatioRange.x * gridSurface);
            int max = (int)(_bubbleCountRatioRange.y * (gridSurface - 1)); //-1 to leave at least 1 free space
            return rand.NextDistributedInt(min, max, _bubbleDistribution);
        }

        /// <summary>
        /// One axis is drawn from its range and the other is bounded by the ratio. Unswapped,
        /// height comes first and width stays between height × ratio.x and height × ratio.y.
        /// Swapped, width comes first and the inverted ratio keeps height between width / ratio.y
        /// and width / ratio.x, so both branches keep the same width-to-height range.
        /// </summary>
        public Vector2i GetBoardSize(Vector2 boardRatio, RandomGenerator rand)
        {
            bool invertCoord = rand.NextBool(); //to induce a little randomness

            int width;
            int height;
            if (invertCoord)
            {
                Vector2 ratio = new Vector2(1f / boardRatio.y, 1f / boardRatio.x);
                GetRandomBoardValue(out width, _xRangeBoard, out height, _yRangeBoard, ratio, rand);
            }
            else
            {
                GetRandomBoardValue(out height, _yRangeBoard, out width, _xRangeBoard, boardRatio, rand);
            }


            return new Vector2i(width, height);
        }


        private void GetRandomBoardValue(out int first, Vector2 firstRange, out int second, Vector2 secondRange, Vector2 ratioConstraint, RandomGenerator rand)
        {
            first = rand.Next((int)firstRange.x, (int)firstRange.y);
            int wantedMin = (int)(first * ratioConstraint.x);
            int wantedMax = (int)(first * ratioConstraint.y);

            int realMin = Mathf.Max((int)secondRange.x, wantedMin);
            int realMax = Mathf.Min((int)secondRange.y, wantedMax);

            // Keeps realMin below realMax when the ratio bounds and the range do not overlap.
            // Example: first 4, ratio (0.5, 1.5) and range (3, 12) give wanted 2 to 6 and real 3
            // to 6.
            realMin = Mathf.Min(realMin, realMax - 1);

            second = rand.Next(realMin, realMax);
        }
    }
}
