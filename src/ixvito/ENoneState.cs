/*
 * Plain bubble state that keeps every default behaviour inherited from EBaseState.
 */
using UnityEngine;
using CustomTools;

namespace ixvito
{
	public class ENoneState : EBaseState
	{
		public ENoneState() : base()
		{
		}

		public override EBubbleStateType type { get { return EBubbleStateType.None; } }

		public override void Init()
		{

		}
	}
}
