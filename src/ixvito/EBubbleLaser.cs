/*
 * Base for laser bubbles. It loses life to tokens and touches and, on the killing hit, places one
 * laser token from ConstructLaser at its center with damage 1 and zero direction. Subclasses
 * choose the token kind and the bubble type.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public abstract class EBubbleLaser : EBubbleBase
    {
        public EBubbleLaser()
        {
        }

        public EBubbleLaser (DBubble data) 
        {
	        Init(data);
	    }

        public EBubbleLaser (IBubble bb) : base (bb)
		{
		}

		#region BUBBLE INTERFACE

		protected override bool __hitable { get { return false; } }

        	protected override bool __alive { get { return life > 0; } }

		protected override bool __isCollidable { get { return this.alive; } }

		protected override bool __obstacle { get { return false; } }

		protected override bool __destroyTokenOnCollision { get { return true; } }

		protected override bool __toRemove { get { return ! this.alive; } }

        /********** Bubble Methods ************/

        protected abstract ETokenLaser ConstructLaser();

        private void Explode(IBubble creator)
        {
            int x = center.x;
            int y = center.y;

            int damage = 1;

            Color color = MonoSingleton<BubbleLibrary>.instance.GetTokenColor(this.type);

            IBubbleToken t = ConstructLaser();

            t.SetCreator(creator);
            t.Init(color, damage, Vector2i.zero);
            t.SetPosition(x, y);
        }

        /// <summary>
        /// Returns true only on the killing hit; a dead laser ignores hits, and a surviving one
        /// keeps its size. Example: life 2 hit for 1 leaves 1 and returns false; the next hit
        /// explodes it and returns true.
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
			return TakeDamage(token.damage, this);
		}

		protected override bool __OnHitFromTouch ()
		{
			return TakeDamage(1, this);
		}
        #endregion

    }
}
