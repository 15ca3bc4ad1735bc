/*
 * Gives BubbleShield an EBubbleLShield bubble and a shield angle of 90.
 */
namespace ixvito
{
    public class BubbleLShield : BubbleShield
    {
        protected override EBubbleBase ConstructBubble()
        {
            return new EBubbleLShield();
        }

        protected override float GetShieldAngle()
        {
            return 90f;
        }
    }
}
