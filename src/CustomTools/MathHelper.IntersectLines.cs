/*
 * The line half of MathHelper: where two infinite lines, each given by two points, cross.
 */
using UnityEngine;
namespace CustomTools
{
    public static partial class MathHelper
    {
        /// <summary>
        /// Solves a1 + t*(a2-a1) = b1 + u*(b2-b1) with no bound on t. Parallel or degenerate lines
        /// (a zero cross product) give false and (0,0). Example: (0,0)-(1,0) against (3,-1)-(3,1)
        /// gives (3,0).
        /// </summary>
        public static bool IntersectLines(out Vector2 intersection, Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2)
        {
            Vector2 da = a2 - a1;
            Vector2 db = b2 - b1;
            float kross = Cross2D(da, db);
            if (kross == 0f)
            {
                intersection = Vector2.zero;
                return false;
            }
            intersection = a1 + da * (Cross2D(b1 - a1, db) / kross);
            return true;
        }
    }
}
