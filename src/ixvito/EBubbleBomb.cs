/*
 * A bubble that loses life to tokens and touches and, on the hit that kills it, places one Bomb
 * token at its center with zero direction and damage 1. It is not hitable, and its bounds are not
 * resized when it survives a hit.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class EBubbleBomb : EBubbleBase
    {
        public EBubbleBomb()
        {
        }

        public EBubbleBomb (DBubble data) 
        {
	        Init(data);
	    }

        public EBubbleBomb (IBubble bb) : base (bb)
		{
		}

		#region BUBBLE INTERFACE

		protected override bool __hitable { get { return false; } }

        	protected override bool __alive { get { return life > 0; } }

		protected override bool __isCollidable { get { return this.alive; } }

		protected override bool __obstacle { get { return false; } }

		protected override bool __destroyTokenOnCollision { get { return true; } }

		protected override bool __toRemove { get { return ! this.alive; } }

		public override EBubbleType type
		{
			get { return EBubbleType.Bomb; }
		}

        /********** Bubble Methods ************/

        private void Explode(IBubble creator)
        {
            int x = center.x;
            int y = center.y;

            int damage = 1;

            Color color = MonoSingleton<BubbleLibrary>.instance.GetTokenColor(this.type);

            IBubbleToken t = MonoSingleton<TokenArray>.instance.Allocate(ETokenType.Bomb, false);

            if (t == null)
                return;

            t.SetCreator(creator);
            t.Init(color, damage, new Vector2i(0, 0));
            t.SetPosition(x, y);
        }

        /// <summary>
        /// Returns true only on the killing hit, and a hit on an already dead bomb is ignored.
        /// Example: life 1 hit for 1 reaches 0, alive turns false, Explode runs and true is
        /// returned.
        /// </summary>
        public bool TakeDamage(int damage, IBubble creator)
        {
            if (!this.alive)
                return false;

            _life -= damage;

            if (!this.alive)
            {
                Explode(creator);

                return true;
            }

            return false;

        }

        protected override bool __OnHitFromToken (IBubbleToken token)
		{
			// The bomb passes itself as creator of the token it spawns.
			return TakeDamage(token.damage, this);
		}

		protected override bool __OnHitFromTouch ()
		{
			return TakeDamage(1, this);
		}
        #endregion

    }
}
