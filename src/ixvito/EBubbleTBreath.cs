/*
 * A breath bubble of type TBreath; tokens it meets get direction (0, 1).
 */
namespace ixvito
{
    public class EBubbleTBreath : EBubbleBreath
    {
        public override EBubbleType type
        {
            get { return EBubbleType.TBreath; }
        }

        protected override BreathDirection breathDirection
        {
            get { return BreathDirection.Top; }
        }
    }
}
