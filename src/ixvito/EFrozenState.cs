/*
 * Frozen bubble state. Tokens that collide with it are always destroyed, and neither a token hit
 * nor a touch calls the caller's hit callback; both return false. A token with positive damage, or
 * any touch, sets the next state to None, while a token with zero damage keeps the bubble Frozen.
 */
using System;
using CustomTools;

namespace ixvito
{
	public class EFrozenState : EBaseState
	{
		public EFrozenState() : base()
		{
		}

		public override EBubbleStateType type { get { return EBubbleStateType.Frozen; } }

		public override bool DestroyTokenOnCollision(bool destroyTokenOnCollision)
		{
			return true;
		}

		public override bool OnHitFromToken(out EBubbleStateType newStateAfter, IBubbleToken token, Func<bool> onHitFromToken)
		{
			newStateAfter = token.damage > 0 ? EBubbleStateType.None : EBubbleStateType.Frozen;
			return false; // We dont want to go beyond the state
		}

		public override bool OnHitFromTouch(out EBubbleStateType newStateAfter, Func<bool> onHitFromTouch)
		{
			newStateAfter = EBubbleStateType.None;
			return false;
		}

		public override void Init()
		{
		}
	}
}
