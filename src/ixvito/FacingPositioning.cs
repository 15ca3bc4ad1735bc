/*
 * Weights a cell by whether a bubble of a listed type already sits in the same row or column. It
 * returns _facingRatio on the first match and _notFacingRatio otherwise. Only bubbles placed
 * before the current one count, so target types have an effect only if they are placed earlier.
 */
using System.Collections.Generic;
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class FacingPositioning : PositioningEntry
    {
        [SerializeField, Range(0f,1f)]
        private float _notFacingRatio;
        [SerializeField,Range(0f, 1f)]
        private float _facingRatio = 1;

        [SerializeField]
        private List<EBubbleType> _toFace = new List<EBubbleType>();


        public override float GetWeightFromCoord(DLevel level, Vector2i coord)
        {
            for (int i = 0; i < level.Bubbles.Count; ++i)
            {
                DBubble bubble = level.Bubbles[i];
                // Cells in between are not checked, so a match at any distance along the row or
                // column counts.
                if (bubble.Col == coord.x || bubble.Row == coord.y)
                {
                    if (IsFacingType(bubble.Type))
                    {
                        return _facingRatio;
                    }
                }
            }
            return _notFacingRatio;
        }

        private bool IsFacingType(EBubbleType type)
        {
            for(int i = 0; i < _toFace.Count; ++i)
            {
                if(_toFace[i] == type)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
