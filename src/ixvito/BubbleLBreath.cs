/*
 * Breath bubble variant that builds an EBubbleLBreath logic object and turns its breath sprite by
 * 180 degrees.
 */
using UnityEngine;
using CustomTools;

namespace ixvito
{
	public class BubbleLBreath : BubbleBreath
	{
		#region protected override
		
		protected override EBubbleBase ConstructBubble()
		{
			return new EBubbleLBreath();
		}
		
		protected override float GetBreathAngle()
		{
			return 180f;
		}

		#endregion
	}
}
