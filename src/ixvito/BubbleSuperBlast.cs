/*
 * Super blast bubble view. It sizes and colors its body and runs the body and eye animations when
 * an AnimationManager exists. Touches deal 1 damage and token hits deal token.damage. Both go
 * through Pop, where the EBubleSuperBlast model decides the outcome. A survivor refreshes its life
 * display. A dead bubble starts a BubbleBlastDeath effect with its eye texture.
 */
using UnityEngine;

namespace ixvito
{
    public class BubbleSuperBlast : BubbleBase
    {
        [SerializeField]
        MyRenderer _bodyRenderer = null;
        [SerializeField]
        BodyAnim _bodyAnim = null;

        protected override EBubbleBase ConstructBubble()
        {
            return new EBubleSuperBlast();
        }

        protected override void OnInit()
        {
            // Puts the body back to unit scale on each init, whatever scale the body animation
            // last left.
            _bodyAnim.transform.localScale = Vector3.one;
        }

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
            if (_bodyAnim != null)
            {
                _bodyAnim.StopAnim();
                _bubbleEyes.StopAnims();
            }
        }

        protected override void SetSpriteSize()
        {
            float cellSize = CustomTools.MonoSingleton<GameBoard>.instance.cellSize;
            Vector2 spriteSize = new Vector2(cellSize, cellSize);
            _bodyRenderer.Size = spriteSize * CustomTools.MonoSingleton<BubbleLibrary>.instance.bodyMechanicScale;
        }

        protected override void SetColor()
        {
            _bodyRenderer.Color = CustomTools.MonoSingleton<BubbleLibrary>.instance.GetBubbleColor(type, life);
        }

        bool Pop(int damage)
        {
            // The model receives this view and the damage, and reports whether the bubble died.
            bool dead = (_ebubble as EBubleSuperBlast).Pop(this, damage);
            // A survivor updates its display and returns false without any effect.
            if (!dead)
            {
                ApplyLifeChange();
                return false;
            }

            // The effect needs an AnimationManager; true is returned regardless.
            if (CustomTools.MonoSingleton<CustomAnim.AnimationManager>.instance != null)
            {
                BubbleBlastDeath deathBubble = CustomTools.MonoSingleton<BubbleLibrary>.instance.GetDeadBubble<BubbleBlastDeath>(type);
                deathBubble.StartDeath(_bubbleEyes.eyesTexture, this.transform.position);
            }

            return true;
        }

        protected override bool __OnHitFromToken(IBubbleToken token)
        {
            return Pop(token.damage);
        }

        protected override bool __OnHitFromTouch()
        {
            return Pop(1);
        }

        public override void OnRelease()
        {
            StopAnims();
            base.OnRelease();
        }
    }
}
