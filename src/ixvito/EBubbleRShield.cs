/*
 * Shield bubble variant with its shield on the right side, reporting bubble type RShield.
 */
using CustomTools;

namespace ixvito
{


	public class EBubbleRShield : EBubbleShield
	{
		
		public EBubbleRShield()
        {
        }

        protected override ShieldPosition shieldPosition { get { return ShieldPosition.Right; } }

        public override EBubbleType type
		{
			get { return EBubbleType.RShield; }
		}
	}
}
