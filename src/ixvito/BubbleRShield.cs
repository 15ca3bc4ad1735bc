/*
 * Gives BubbleShield an EBubbleRShield bubble and a shield angle of -90, the opposite sign of
 * BubbleLShield.
 */
namespace ixvito
{
    public class BubbleRShield : BubbleShield
    {
        protected override EBubbleBase ConstructBubble()
        {
            return new EBubbleRShield();
        }

        protected override float GetShieldAngle()
        {
            return -90f;
        }
    }
}
