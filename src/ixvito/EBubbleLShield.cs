/*
 * Shield bubble variant with its shield on the left side, reporting bubble type LShield.
 */
using CustomTools;

namespace ixvito
{

	public class EBubbleLShield : EBubbleShield
	{
		public EBubbleLShield()
        {
        }

        protected override ShieldPosition shieldPosition { get { return ShieldPosition.Left; } }

        public override EBubbleType type
		{
			get { return EBubbleType.LShield; }
		}
	}
}
