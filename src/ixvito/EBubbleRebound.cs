/*
 * An always-collidable bubble that sends tokens back. Each non-instant token hit spawns a token of
 * the same type and damage that moves the opposite way from its center, and the bubble also loses
 * life equal to the token's damage. Touches deal 1 damage and spawn nothing.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class EBubbleRebound : EBubbleBase
    {
        public EBubbleRebound()
        {
        }

        public EBubbleRebound (DBubble data) 
        {
	        Init(data);
	    }

        public EBubbleRebound (IBubble bb) : base (bb)
		{
		}

		#region BUBBLE INTERFACE
		public override EBubbleType type
		{
			get { return EBubbleType.Rebound; }
		}

        protected override bool __hitable { get { return false; } }

        protected override bool __alive { get { return life > 0; } }

        protected override bool __isCollidable { get { return true; } }

        protected override bool __obstacle { get { return false; } }

        protected override bool __destroyTokenOnCollision { get { return true; } }

        protected override bool __toRemove { get { return !this.alive; } }
        #endregion

        public bool TakeDamage(int damage)
        {
            _life -= damage;

            if (_life > 0)

            {
                this.SetRectSize();
            }

            return !this.alive;
        }

        protected override bool __OnHitFromToken (IBubbleToken token)
		{
			return PopFromToken(token, this);
		}

		protected override bool __OnHitFromTouch ()
		{
			return TakeDamage(1);
		}

        /// <summary>
        /// Damage is applied before the bounce, and the bounce happens even when the hit kills the
        /// bubble. The result reports whether the bubble is now dead.
        /// </summary>
        public bool PopFromToken(IBubbleToken t, IBubble creator)
        {
            TakeDamage(t.damage);
            Rebound(t, creator);

            return !this.alive;
        }

        private void Rebound(IBubbleToken t, IBubble creator)
        {
            if (t.instantEffect)
                return;

            int x = this.center.x;
            int y = this.center.y;

            Color c = MonoSingleton<BubbleLibrary>.instance.GetBubbleColor(this.type, 1);
            IBubbleToken newT;

            // Example: a token moving (1,0) with damage 2 yields a new token moving (-1,0) with
            // damage 2, colored with the color BubbleLibrary returns for the Rebound type and
            // argument 1.
            Vector2i direction = -t.direction;

            newT = MonoSingleton<TokenArray>.instance.Allocate(t.type, false);

            if (newT == null)
                return;

            newT.SetCreator(creator);
            newT.Init(c, t.damage, direction);
            newT.SetPosition(x, y);
            newT.ReverseActualize();
        }
    }
}
