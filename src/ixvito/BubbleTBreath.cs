/*
 * Breath bubble variant that builds an EBubbleTBreath logic object and turns its breath sprite by
 * 90 degrees.
 */
using UnityEngine;

namespace ixvito
{
	public class BubbleTBreath : BubbleBreath
	{
		#region protected override

		protected override EBubbleBase ConstructBubble()
		{
			return new EBubbleTBreath();
		}

		protected override float GetBreathAngle()
		{
			return 90f;
		}

		#endregion
	}
}
