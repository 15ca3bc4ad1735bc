/*
 * Wall bubble view with no shadow, eyes or animations; only its color and size are set. Token hits
 * are forwarded to the EBubbleWall model, which decides the result. Touches always return false.
 */
using UnityEngine;

namespace ixvito
{
    public class BubbleWall : BubbleBase
    {
        /// <summary>
        /// Both flags are overridden to false for walls.
        /// </summary>
        protected override bool needShadow { get { return false; } }
        protected override bool needEyes { get { return false; } }

        [SerializeField]
        MyRenderer _bodyRenderer = null;

        protected override EBubbleBase ConstructBubble()
        {
            return new EBubbleWall();
        }

        /// <summary>
        /// Left empty so walls show no display animation.
        /// </summary>
        public override void InitDisplayAnim()
        {

        }

        public override void StartAnims()
        {

        }

        public override void StopAnims()
        {

        }

        protected override void OnInit()
        {

        }

        protected override void SetColor()
        {
            _bodyRenderer.Color = CustomTools.MonoSingleton<BubbleLibrary>.instance.GetBubbleColor(type, life);
        }

        protected override void SetSpriteSize()
        {
            var cellSize = CustomTools.MonoSingleton<GameBoard>.instance.cellSize;
            Vector2 spriteSize = new Vector2(cellSize, cellSize);
            _bodyRenderer.Size = spriteSize * CustomTools.MonoSingleton<BubbleLibrary>.instance.bodyMechanicScale;
        }

        protected override bool __OnHitFromToken(IBubbleToken token)
        {
            // The model alone decides whether a token hit destroys the wall.
            return _ebubble.OnHitFromToken(token);
        }

        protected override bool __OnHitFromTouch()
        {
            // A touch never destroys a wall.
            return false;
        }
    }
}
