/*
 * A bubble that takes damage from tokens and touches and shrinks while it survives. It does not
 * ask for colliding tokens to be destroyed, and it stays collidable even after its life is gone.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class EBubbleGhost : EBubbleBase
    {
        public EBubbleGhost()
        {
        }

        public EBubbleGhost (DBubble data) 
        {
	        Init(data);
	    }

        public EBubbleGhost (IBubble bb) : base (bb)
		{
		}

		#region BUBBLE INTERFACE
		public override EBubbleType type
		{
			get { return EBubbleType.Ghost; }
		}

        protected override bool __hitable { get { return false; } }

        protected override bool __alive { get { return life > 0; } }

        protected override bool __isCollidable { get { return true; } }

        protected override bool __obstacle { get { return false; } }

        protected override bool __destroyTokenOnCollision { get { return false; } }

        protected override bool __toRemove { get { return ! this.alive; } }

        protected override bool __OnHitFromToken (IBubbleToken token)
		{
            // Token hits on a dead ghost are ignored.
            if (!this.alive)
				return false;

			return TakeDamage(token.damage);
		}
        /// <summary>
        /// Returns true once life is no longer positive, and resizes only while it is. Example:
        /// life 2 hit for 1 leaves 1, the bounds shrink and false is returned; another hit leaves 0
        /// and returns true.
        /// </summary>
        public bool TakeDamage (int damage)
        {
            _life -= damage;

            if (_life > 0)
            {
                this.SetRectSize();
            }

            return !this.alive;
        }

		protected override bool __OnHitFromTouch ()
		{
            return TakeDamage(1);
		}

		#endregion

	}
}
