/*
 * A breath bubble of type RBreath; tokens it meets get direction (1, 0).
 */
namespace ixvito
{
    public class EBubbleRBreath : EBubbleBreath
    {
        public override EBubbleType type
        {
            get { return EBubbleType.RBreath; }
        }

        protected override BreathDirection breathDirection
        {
            get { return BreathDirection.Right; }
        }
    }
}
