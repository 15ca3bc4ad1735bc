/*
 * Breath bubble variant that builds an EBubbleBBreath logic object and turns its breath sprite by
 * -90 degrees.
 */
using UnityEngine;

namespace ixvito
{
    public class BubbleBBreath : BubbleBreath
	{
		#region protected override

		protected override EBubbleBase ConstructBubble()
		{
			return new EBubbleBBreath();
		}
		
		protected override float GetBreathAngle()
		{
			return -90f;
		}

		#endregion
	}
}
