/*
 * Shield bubble variant with its shield at the bottom, reporting bubble type BShield.
 */
using CustomTools;

namespace ixvito
{

    public class EBubbleBShield : EBubbleShield
    {
        public EBubbleBShield()
        {
        }

        protected override ShieldPosition shieldPosition { get { return ShieldPosition.Bottom; } }

        public override EBubbleType type
		{
			get { return EBubbleType.BShield; }
		}
    }
}
