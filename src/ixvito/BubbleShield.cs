/*
 * Shared view logic for shield bubbles. Each subclass supplies the model and a shield angle; those
 * shown use 0, 90, -90 and 180 degrees. SetSpriteSize sizes the body and the shield from the
 * board's cell size and rotates the shield about Z. Touches deal 1 damage through Pop. Token hits
 * go to EBubbleShield.OnPopFromToken, which decides the outcome. On either path, a death starts a
 * BubbleBlastDeath effect using the bubble's eye texture, as long as an AnimationManager exists.
 */
using UnityEngine;

namespace ixvito
{
    public abstract class BubbleShield : BubbleBase
    {
        [SerializeField]
        MyRenderer _bodyRenderer = null;
        [SerializeField]
        BodyAnim _bodyAnim = null;
        [SerializeField]
        MyRenderer _shield = null;

        [SerializeField]
        float _scaleShield = 1.0f;

        protected override void OnInit()
        {
        }

        /// <summary>
        /// Starts all anims of the bubble. Attention : some bubbles don't have any anims. Bubbles use 
        /// this function to check their anims.
        /// </summary>
        public override void StartAnims()
        {
            if (_bodyAnim != null
                && CustomTools.MonoSingleton<CustomAnim.AnimationManager>.instance != null)
            {
                float scale = _bodyAnim.StartAnim();
                _bubbleEyes.StartAllAnims(scale);
            }
        }

        public override void StopAnims()
        {
            if(_bodyAnim != null)
            {
                _bodyAnim.StopAnim();
            }
        }

        protected override void SetSpriteSize()
        {
            float cellSize = CustomTools.MonoSingleton<GameBoard>.instance.cellSize;
            Vector2 spriteSize = new Vector2(cellSize, cellSize);

            _bodyRenderer.Size = spriteSize * CustomTools.MonoSingleton<BubbleLibrary>.instance.bodyMechanicScale;
            _shield.Size = spriteSize * _scaleShield;
            
            float angle = GetShieldAngle();
            // Rotation is about Z only, and the angle comes from the subclass.
            _shield.transform.localRotation = Quaternion.Euler(0f, 0f, angle);
        }

        protected override void SetColor()
        {
            _bodyRenderer.Color = CustomTools.MonoSingleton<BubbleLibrary>.instance.GetBubbleColor(type, life);
        }

        bool Pop()
        {
            // A touch always deals exactly one damage to the model.
            bool dead = (_ebubble as EBubbleShield).TakeDamage(1, this);
            if(dead && CustomTools.MonoSingleton<CustomAnim.AnimationManager>.instance != null)
            {
                BubbleBlastDeath deathBubble = CustomTools.MonoSingleton<BubbleLibrary>.instance.GetDeadBubble<BubbleBlastDeath>(type);
                deathBubble.StartDeath(_bubbleEyes.eyesTexture, this.transform.position);
            }
            
            // Runs whether or not the bubble died.
            ApplyLifeChange();
            return dead;
        }

        protected override bool __OnHitFromToken(IBubbleToken token)
        {
            bool dead = (_ebubble as EBubbleShield).OnPopFromToken(token);
            if (dead && CustomTools.MonoSingleton<CustomAnim.AnimationManager>.instance != null)
            {
                BubbleBlastDeath deathBubble = CustomTools.MonoSingleton<BubbleLibrary>.instance.GetDeadBubble<BubbleBlastDeath>(type);
                deathBubble.StartDeath(_bubbleEyes.eyesTexture, this.transform.position);
            }
            else
                ApplyLifeChange();

            return dead;
        }

        protected override bool __OnHitFromTouch()
        {
            return Pop();
        }

        public override void OnRelease()
        {
            StopAnims();
            base.OnRelease();
        }

        protected abstract float GetShieldAngle();

    }

}
