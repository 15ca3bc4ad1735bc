/*
 * Shield bubble that builds an EBubbleBShield model and turns its shield sprite 180 degrees.
 */
namespace ixvito
{
    public class BubbleBShield : BubbleShield
    {
        protected override EBubbleBase ConstructBubble()
        {
            return new EBubbleBShield();
        }

        protected override float GetShieldAngle()
        {
            return 180f;
        }
    }
}
