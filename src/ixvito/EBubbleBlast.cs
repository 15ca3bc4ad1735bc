/*
 * A hitable bubble that loses life to tokens and touches, shrinking as it does. When its life runs
 * out it fires four Blast tokens from its center, one in each axis direction. Token hits deal the
 * token's damage, and a touch deals 1.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
	public class EBubbleBlast : EBubbleBase
    {

        public EBubbleBlast()
        {
        }

        public EBubbleBlast (DBubble data) 
		{
			Init(data);
		}

		public EBubbleBlast (IBubble bb) : base (bb)
		{
		}

		#region BUBBLE INTERFACE

		protected override bool __hitable { get { return true; } }

        	protected override bool __alive { get { return life > 0; } }

		protected override bool __isCollidable { get { return this.alive; } }

		protected override bool __obstacle { get { return false; } }

		protected override bool __destroyTokenOnCollision { get { return true; } }

		protected override bool __toRemove { get { return ! this.alive; } }

		public override EBubbleType type
		{
			get { return EBubbleType.Blast; }
		}

		/// <summary>
		/// Returns true only on the killing hit, and a dead bubble ignores hits. Example: life 2
		/// hit for 1 drops to 1, the bounds are resized and false is returned; the next hit drops
		/// it to 0, triggers Explode and returns true.
		/// </summary>
		public bool Pop (IBubble creator, int damage) 
		{
			if (!this.alive)
				return false;
			
			_life -= damage;

			if (_life > 0)
			{
				this.SetRectSize();
				return false;
			}

			Explode(creator);

			return true;
		}

        /// <summary>
        /// Each token gets damage 1, this bubble's token color and the given creator, and starts at
        /// the center with direction (0,1), (-1,0), (0,-1) or (1,0).
        /// </summary>
        private void Explode (IBubble creator)
        {
            int x = this.center.x;
            int y = this.center.y;

            Color c = MonoSingleton<BubbleLibrary>.instance.GetTokenColor(this.type);
            int damage = 1;

            IBubbleToken t = MonoSingleton<TokenArray>.instance.Allocate(ETokenType.Blast, false);

            if (t == null)
                return;
            
            t.SetCreator(creator);
            t.Init(c, damage, new Vector2i(0, 1));
            t.SetPosition(x, y);
            t.ReverseActualize();

            t = MonoSingleton<TokenArray>.instance.Allocate(ETokenType.Blast, false);

            t.SetCreator(creator);
            t.Init(c, damage, new Vector2i(-1, 0));
            t.SetPosition(x, y);
            t.ReverseActualize();

            t = MonoSingleton<TokenArray>.instance.Allocate(ETokenType.Blast, false);

            t.SetCreator(creator);
            t.Init(c, damage, new Vector2i(0, -1));
            t.SetPosition(x, y);
            t.ReverseActualize();

            t = MonoSingleton<TokenArray>.instance.Allocate(ETokenType.Blast, false);

            t.SetCreator(creator);
            t.Init(c, damage, new Vector2i(1, 0));
            t.SetPosition(x, y);
            t.ReverseActualize();
        }

		protected override bool __OnHitFromToken (IBubbleToken token)
		{
			// The bubble records itself as creator of the blast tokens.
			return Pop(this, token.damage);
		}

		protected override bool __OnHitFromTouch ()
		{
			return Pop(this, 1);
		}
        #endregion

    }
}
