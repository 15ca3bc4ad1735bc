/*
 * Default bubble state behaviour. Every query hook returns the value passed in unchanged, so a
 * subclass overrides only what its state changes. On a token hit it reports Frozen as the next
 * state for a Snow token and keeps the current state for any other token, then returns whatever
 * the caller's callback returns.
 */
using UnityEngine;
using System;
using CustomTools;

namespace ixvito
{
    public abstract class EBaseState : IBubbleState
    {
        protected EBaseState()
        {
        }

		public virtual void Release()
		{
			
		}

		#region IBubbleState

		public abstract EBubbleStateType type { get; }

		public abstract void Init();

		public virtual bool Alive(bool alive)
		{
			return alive;
		}

		public virtual bool DestroyTokenOnCollision(bool destroyTokenOnCollision)
		{
			return destroyTokenOnCollision;
		}

		public virtual bool IsCollidable(bool collidable)
		{
			return collidable;
		}

		public virtual int Life(int life)
		{
			return life;
		}

		public virtual bool OnHitFromToken(out EBubbleStateType newStateAfter, IBubbleToken token, Func<bool> onHitFromToken)
		{
			

			// Starts at the current state, so only the token types listed in the switch change the
			// bubble's state.
			newStateAfter = type;
			switch (token.type)
			{
				case ETokenType.Snow:
					newStateAfter = EBubbleStateType.Frozen;
					break;
				default:
					break;
			}

			return onHitFromToken();
		}

		public virtual bool OnHitFromTouch(out EBubbleStateType newStateAfter, Func<bool> onHitFromTouch)
		{
			
			newStateAfter = type;
			return onHitFromTouch();
		}

		#endregion
   }

}
