/*
 * Shield bubble whose shield is on the top side, reporting itself as the TShield type.
 */
using UnityEngine;

namespace ixvito
{
	public class EBubbleTShield : EBubbleShield
	{
		public EBubbleTShield() : base()
		{
		}

		protected override ShieldPosition shieldPosition
		{
			get
			{
				return ShieldPosition.Top;
			}
		}

		public override EBubbleType type
		{
			get
			{
				return EBubbleType.TShield;
			}
		}
	}
}
