/*
 * Overrides nothing, so it keeps all of BubbleWall's behaviour.
 */
using UnityEngine;

namespace ixvito
{
    public class BubbleTreasure : BubbleWall
    {
        
    }
}
