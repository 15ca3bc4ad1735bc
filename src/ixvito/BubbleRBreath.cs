/*
 * Breath bubble variant that builds an EBubbleRBreath logic object and leaves its breath sprite at
 * 0 degrees.
 */
using UnityEngine;

namespace ixvito
{
	public class BubbleRBreath : BubbleBreath
	{
		#region protected override

		protected override EBubbleBase ConstructBubble()
		{
			return new EBubbleRBreath();
		}

		protected override float GetBreathAngle()
		{
			return 0f;
		}

		#endregion
	}
}
