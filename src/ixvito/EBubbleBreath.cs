/*
 * Base for breath bubbles, which alter tokens instead of being popped. They block and collide
 * while their life is above 0, cannot be hit, do not consume tokens, and are removed once dead. On
 * a token hit the token's direction is set from the subclass's breathDirection. Touch hits have no
 * effect.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public abstract class EBubbleBreath : EBubbleBase
    {
        protected enum BreathDirection
        {
            Left,
            Top,
            Right,
            Bottom
        }

        protected abstract BreathDirection breathDirection { get; }
        
        public EBubbleBreath()
        {
        }

        /// <summary>
        /// Builds the bubble from level data through Init.
        /// </summary>
        public EBubbleBreath(DBubble data)
        {
            Init(data);
        }

        /// <summary>
        /// Builds the bubble by passing an IBubble to the base constructor.
        /// </summary>
        public EBubbleBreath(IBubble bb) : base(bb)
        {
        }

        override protected bool __hitable
        {
            get { return false; }
        }
        
        override protected bool __alive
        {
            get { return life > 0; }
        }

        override protected bool __isCollidable
        {
            get { return alive; }
        }
        
        override protected bool __obstacle
        {
            get { return true; }
        }

        override protected bool __destroyTokenOnCollision
        {
            get { return false; }
        }

        override protected bool __toRemove
        {
            get { return !alive; }
        }

        public override bool enableState
        {
            get { return false; }
        }

        /// <summary>
        /// Dead breaths and tokens with an instant effect are left unchanged.
        /// </summary>
        public void AffectToken(IBubbleToken token)
        {
            if (!alive || token.instantEffect)
            {
                return;
            }

            Vector2i tokenDirection = GetTokenDirection();

            token.SetDirection(tokenDirection);
        }

        /// <summary>
        /// Top maps to positive y and Bottom to negative y. Any other value gives zero.
        /// </summary>
        private Vector2i GetTokenDirection()
        {
            switch (breathDirection)
            {
                case BreathDirection.Left:
                    return new Vector2i(-1, 0);
                case BreathDirection.Top:
                    return new Vector2i(0, 1);
                case BreathDirection.Right:
                    return new Vector2i(1, 0);
                case BreathDirection.Bottom:
                    return new Vector2i(0, -1);
                default:
                    return Vector2i.zero;
            }
        }


        /// <summary>
        /// Redirects the token and returns false for the hit.
        /// </summary>
        protected override bool __OnHitFromToken(IBubbleToken token)
        {
            AffectToken(token);
            return false;
        }

        protected override bool __OnHitFromTouch()
        {
            return false;
        }
    }
}
