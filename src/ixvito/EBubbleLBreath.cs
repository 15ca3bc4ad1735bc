/*
 * A breath bubble of type LBreath; tokens it meets get direction (-1, 0).
 */
namespace ixvito
{
    public class EBubbleLBreath : EBubbleBreath
    {
        public override EBubbleType type
        {
            get { return EBubbleType.LBreath; }
        }

        protected override BreathDirection breathDirection
        {
            get { return BreathDirection.Left; }
        }
    }
}
