/*
 * Shared view logic for laser bubbles; subclasses only pick the model. Touches deal 1 damage and
 * token hits deal token.damage. Both go through Pop, which asks the EBubbleLaser model whether the
 * bubble died. On death it starts a BubbleLaserDeath effect, flagged vertical when the type is
 * VLaser.
 */
using UnityEngine;

namespace ixvito
{
    public abstract class BubbleLaser : BubbleBase
    {

        [SerializeField]
        MyRenderer _bodyRenderer = null;
        [SerializeField]
        BodyAnim _bodyAnim = null;
        [SerializeField]
        MyRenderer _laserGun = null;

        protected override void OnInit()
        {
        }

        /// <summary>
        /// Does nothing without a body anim or an AnimationManager. The value returned by the body
        /// animation is passed on to the eyes' StartAllAnims.
        /// </summary>
        public override void StartAnims()
        {
            if (_bodyAnim != null
                && CustomTools.MonoSingleton<CustomAnim.AnimationManager>.instance != null)
            {
                float clock = _bodyAnim.StartAnim();
                _bubbleEyes.StartAllAnims(clock);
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
            // The body shrinks by the library's bodyMechanicScale, while the laser gun fills a
            // whole cell.
            _bodyRenderer.Size = spriteSize * CustomTools.MonoSingleton<BubbleLibrary>.instance.bodyMechanicScale;
            _laserGun.Size = spriteSize;
        }

        protected override void SetColor()
        {
            _bodyRenderer.Color = CustomTools.MonoSingleton<BubbleLibrary>.instance.GetBubbleColor(type, life);
        }

        bool Pop(int damage)
        {
            bool dead = (_ebubble as EBubbleLaser).TakeDamage(damage, this);

            // The death effect needs an AnimationManager, but the dead result is returned either
            // way.
            if(dead && CustomTools.MonoSingleton<CustomAnim.AnimationManager>.instance != null)
            {
                BubbleLaserDeath deathBubble = CustomTools.MonoSingleton<BubbleLibrary>.instance.GetDeadBubble<BubbleLaserDeath>(type);
                deathBubble.StartDeath(transform.position, type == EBubbleType.VLaser);
            }

            return dead;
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
            // Animations are stopped before the base release runs.
            StopAnims();
            base.OnRelease();
        }
    }
}
