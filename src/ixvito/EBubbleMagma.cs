/*
 * A bubble that only tokens can damage: touches return false, as do tokens with an instant effect.
 * When a token hit kills it, it fires one Magma token from its center that keeps the incoming
 * token's direction. EBubbleWall is removed only by Magma tokens.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class EBubbleMagma : EBubbleBase
    {
        public EBubbleMagma()
        {
        }

        public EBubbleMagma (DBubble data) 
        {
	        Init(data);
	    }

        public EBubbleMagma (IBubble bb) : base (bb)
		{
		}

		#region BUBBLE INTERFACE
		public override EBubbleType type
		{
			get { return EBubbleType.Magma; }
		}

        protected override bool __hitable { get { return false; } }

        protected override bool __alive { get { return life > 0; } }

        protected override bool __isCollidable { get { return alive; } }

        protected override bool __obstacle { get { return false; } }

        protected override bool __destroyTokenOnCollision { get { return true; } }

        protected override bool __toRemove { get { return !this.alive; } }

        /// <summary>
        /// Returns true only on the killing hit and resizes the bounds when the bubble survives; a
        /// dead bubble returns false. Example: life 2 hit for 1 leaves 1 and returns false; a
        /// second hit reaches 0 and returns true.
        /// </summary>
        public bool TakeDamage(int damage)
        {
            if (!this.alive)
			{
				return false;
			}

			_life -= damage;

			if (_life > 0)
                        {
                            this.SetRectSize();
                            return false;
			}

			return true;
        }

        private void Explode(IBubbleToken t, IBubble creator)
        {
            int x = this.center.x;
            int y = this.center.y;

            Color c = MonoSingleton<BubbleLibrary>.instance.GetTokenColor(this.type);
			IBubbleToken newT;

            Vector2i direction = t.direction;

            newT = MonoSingleton<TokenArray>.instance.Allocate(ETokenType.Magma, false);

			if (newT == null)
				return;
			
			newT.SetCreator(creator);
			// The color comes from BubbleLibrary for the Magma type, and the creator passed in is
			// the magma bubble itself.
			newT.Init(c, 10000, direction);
			newT.SetPosition(x, y);
			newT.ReverseActualize();
        }
        #endregion

        protected override bool __OnHitFromToken (IBubbleToken token)
		{
			return PopFromToken(token, this);
		}
        public bool PopFromToken(IBubbleToken t, IBubble creator)
        {
            if (t.instantEffect)
                return false;

            if (TakeDamage(t.damage))
            {
                Explode(t, this);
            }

            // Reports death from the final life, so a hit on an already dead bubble still returns
            // true.
            return !this.alive;
        }

		protected override bool __OnHitFromTouch ()
		{
			return false;
		}


    }
}
