/*
 * A bubble wrapped in a glass layer that absorbs the first token hit without damage. Once the
 * layer is gone it shrinks with damage and, when it dies, fires four Blast tokens. While the glass
 * is on it is not hitable and touches do nothing, so only a token can break the layer.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class EBubbleGlass : EBubbleBase
    {
        /// <summary>
        /// Set true by Init. The parameterless and copy constructors leave it false, so those
        /// bubbles start without glass unless Init is called.
        /// </summary>
        private bool _glassOn;

        public EBubbleGlass()
        {
        }

        public EBubbleGlass (DBubble data) 
        {
	        Init(data);
	    }

        public EBubbleGlass (IBubble bb) : base (bb)
		{
		}

		#region BUBBLE INTERFACE
		public override EBubbleType type
		{
			get { return EBubbleType.Glass; }
		}

        protected override bool __hitable { get { return !_glassOn; } }

        protected override bool __alive { get { return life > 0; } }

        protected override bool __isCollidable { get { return true; } }

        protected override bool __obstacle { get { return false; } }

        protected override bool __destroyTokenOnCollision { get { return true; } }

        protected override bool __toRemove { get { return !this.alive; } }
        #endregion

        public bool glassOn { get { return _glassOn; } }

        public override void Init(DBubble data)
        {
            _glassOn = true;

            base.Init(data);
        }

        protected override bool __OnHitFromToken (IBubbleToken token)
		{
			if (!this.alive)
				return false;
			
			return Pop(this, token.damage);
		}

        /// <summary>
        /// Example with life 2 and glass on: the first token hit only clears the glass and returns
        /// false; a hit for 1 then leaves life 1 and resizes; the next hit reaches 0, explodes and
        /// returns true.
        /// </summary>
        public bool Pop(IBubble creator, int damage)
        {
            if (_glassOn)
            {
                _glassOn = false;
                return false;
            }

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
        /// Fires Blast tokens from the center with damage 1 and this bubble's token color, in
        /// directions (0,1), (-1,0), (0,-1) and (1,0).
        /// </summary>
        private void Explode(IBubble creator)
        {
            int x = this.center.x;
            int y = this.center.y;

            Color c = MonoSingleton<BubbleLibrary>.instance.GetTokenColor(this.type);
            int damage = 1;

            IBubbleToken t = MonoSingleton<TokenArray>.instance.Allocate(ETokenType.Blast, false);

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

		protected override bool __OnHitFromTouch ()
		{
            if (_glassOn)
            {
                return false;
            }
            return Pop(this, 1);
		}
    }
}
