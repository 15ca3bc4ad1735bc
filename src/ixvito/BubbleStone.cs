/*
 * Stone bubble view with jump and blink animations; its body texture shows the remaining life.
 * Touches deal 1 damage and token hits deal token.damage. Both go through Pop, where the
 * EBubbleStone model decides whether the bubble died. Only a surviving stone refreshes its
 * display, and no death effect is spawned here.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ixvito
{
    public class BubbleStone : BubbleBase
    {
        [SerializeField]
        JumpAnim _jumpAnim = null;
        [SerializeField]
        BlinkEyeAnim _blinkAnim = null;

        [SerializeField]
        MyRenderer _bodyRenderer = null;
        [SerializeField]
        MyRenderer _eyeRenderer = null;
        /// <summary>
        /// One texture per life value, picked in SetColor by index life - 1.
        /// </summary>
        [SerializeField]
        List<Texture2D> _textures = new List<UnityEngine.Texture2D>();

        protected override EBubbleBase ConstructBubble()
        {
            return new EBubbleStone();
        }
        public override void StartAnims()
        {
            // Only _jumpAnim is checked, yet _blinkAnim is started too, so both must be assigned
            // together.
            if (_jumpAnim != null
                && CustomTools.MonoSingleton<CustomAnim.AnimationManager>.instance != null)
            {
                _jumpAnim.StartAnim();
                _blinkAnim.StartAnim();
            }
        }

        public override void StopAnims()
        {
            if (_jumpAnim != null
                && CustomTools.MonoSingleton<CustomAnim.AnimationManager>.instance != null)
            {
                _jumpAnim.StopAnim();
                _blinkAnim.StopAnim();
            }
        }

        protected override void OnInit()
        {

        }

        protected override void SetSpriteSize()
        {
            float cellSize = CustomTools.MonoSingleton<GameBoard>.instance.cellSize;
            Vector2 spriteSize = new Vector2(cellSize, cellSize);

            _bodyRenderer.Size = spriteSize * CustomTools.MonoSingleton<BubbleLibrary>.instance.bodyMechanicScale;
            _eyeRenderer.Size = spriteSize;
        }

        protected override void SetColor()
        {
            _bodyRenderer.Color = CustomTools.MonoSingleton<BubbleLibrary>.instance.GetBubbleColor(type, life);
            // Life 1 uses _textures[0] and life 3 uses _textures[2]. The list needs at least life
            // entries, and a life of 0 would index -1 and throw.
            _bodyRenderer.Texture = _textures[life - 1];
        }

        bool Pop(int damage)
        {
            bool dead = (_ebubble as EBubbleStone).TakeDamage(damage);
            // The display is refreshed only when the stone survived.
            if(!dead)
                ApplyLifeChange();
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
            StopAnims();
            base.OnRelease();
        }
    }
}
