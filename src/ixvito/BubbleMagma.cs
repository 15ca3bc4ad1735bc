/*
 * Magma bubble view with a rolling animation and eyes on the body renderer. Body size is the cell
 * size times the library's body scale, with a type and life tint. A token hit goes to the model's
 * PopFromToken with the token and this view, a touch to TakeDamage(1). Both refresh the life
 * visuals afterwards.
 */
using UnityEngine;

using CustomTools;
using CustomAnim;

namespace ixvito
{
	/// <summary>
	/// Game object Bubble magma
	/// </summary>
	public class BubbleMagma : BubbleBase
	{
		[SerializeField]
		private MyRenderer _bodyRenderer;
		[SerializeField]
		private RollingAnim _rollAnim;

		public BubbleMagma(): base()
		{
		}
		protected override EBubbleBase ConstructBubble()
		{
			return new EBubbleMagma();
		}
		/// <summary>
		/// Eyes follow the body renderer's transform.
		/// </summary>
		protected override Transform eyesParent {get{return _bodyRenderer.transform;} }

		#region implementation

		public override void StartAnims ()
		{
			// Does nothing without a rolling animation or an AnimationManager.
			if (_rollAnim != null && AnimationManager.instance != null)
			{
				_rollAnim.StartAnim();
				_bubbleEyes.StartBlinkAnim();
			}
		}

		public override void StopAnims()
		{
			if (_rollAnim != null)
			{
				_rollAnim.StopAnim();
				_bubbleEyes.StopAnims();
			}
		}

		protected override void OnInit()
		{
			//nothing to do
		}

		protected override void SetSpriteSize()
		{
			float cellSize = MonoSingleton<GameBoard>.instance.cellSize;
			Vector2 cellSizeVec = new Vector2(cellSize, cellSize);
			_bodyRenderer.Size = cellSizeVec * MonoSingleton<BubbleLibrary>.instance.bodyMechanicScale;
		}

		protected override void SetColor()
		{
			_bodyRenderer.Color = MonoSingleton<BubbleLibrary>.instance.GetBubbleColor(type, life);
		}


		protected override bool __OnHitFromToken(IBubbleToken token)
		{
			// The model receives the whole token rather than just its damage value.
			bool blast = ((EBubbleMagma)_ebubble).PopFromToken(token, this);
			ApplyLifeChange();
			return blast;
			
		}

		protected override bool __OnHitFromTouch()
		{
			bool blast = ((EBubbleMagma)_ebubble).TakeDamage(1);
			ApplyLifeChange();
			return blast;
		}
		#endregion


		#region pooling

		public override void OnRelease ()
		{
			// Animations stop before base release returns the eyes.
			StopAnims();
			base.OnRelease ();
		}
		#endregion
	}
}
