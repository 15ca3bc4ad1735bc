/*
 * Gives BubbleShield an EBubbleTShield bubble and a shield angle of 0, between the 90 and -90 of
 * the other shields.
 */
using UnityEngine;

namespace ixvito
{
    public class BubbleTShield : BubbleShield
    {
        protected override EBubbleBase ConstructBubble()
        {
            return new EBubbleTShield();
        }

        protected override float GetShieldAngle()
        {
            return 0f;
        }
    }
}
