/*
 * A breath bubble of type BBreath; tokens it meets get direction (0, -1).
 */
namespace ixvito
{
    public class EBubbleBBreath : EBubbleBreath
    {
        public override EBubbleType type
        {
            get { return EBubbleType.BBreath; }
        }

        protected override BreathDirection breathDirection
        {
            get { return BreathDirection.Bottom; }
        }
    }
}
