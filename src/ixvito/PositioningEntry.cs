/*
 * Base positioning rule that weights every cell 1. Subclasses override GetWeightFromCoord, and
 * GetCoord draws a cell using this rule alone.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class PositioningEntry : ScriptableObject
    {
        public Vector2i GetCoord(DLevel level, RandomGenerator rand)
        {
            return rand.NextCase(coord => GetWeightFromCoord(level, coord));
        }

        public virtual float GetWeightFromCoord(DLevel level, Vector2i coord)
        {
            return 1f;
        }
    }
}
