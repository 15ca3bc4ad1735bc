/*
 * A bubble that loses life to tokens and touches and is removed when its life runs out, with no
 * explosion and no change of size.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
	public class EBubbleStone : EBubbleBase
	{

		public EBubbleStone()
        {
        }

        public EBubbleStone (DBubble data) 
		{
			Init(data);
		}

		public EBubbleStone (IBubble bb) : base (bb)
		{
		}
		
		#region BUBBLE INTERFACE
		
		public override EBubbleType type
		{
			get { return EBubbleType.Stone; }
		}

		protected override bool __hitable { get { return false; } }

        protected override bool __alive { get { return life > 0; } }

		protected override bool __isCollidable { get { return this.alive; } }

		protected override bool __obstacle { get { return false; } }

		protected override bool __destroyTokenOnCollision { get { return true; } }

		protected override bool __toRemove { get { return ! this.alive; } }
        


			protected override bool __OnHitFromToken (IBubbleToken token)
		{
			return TakeDamage(token.damage);
		}

		/// <summary>
		/// Returns true whenever life ends at zero or below. Example: life 2 takes 1 and returns
		/// false; another 1 returns true.
		/// </summary>
		public bool TakeDamage(int damage)
		{
			_life -= damage;

			return !this.alive;
		}

		protected override bool __OnHitFromTouch ()
		{
			return TakeDamage(1);
		}
		#endregion

	}
}
