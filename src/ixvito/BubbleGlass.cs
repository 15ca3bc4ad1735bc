/*
 * Glass bubble view with separate body, eye and glass renderers, all sized to one cell. It runs
 * its own body, eye and blink animations on its own eye renderer, alongside the eyes the base
 * creates. Each time colors are applied, the glass renderer is shown or hidden from the model's
 * glassOn flag. Hits go through the model's Pop, a touch counting as 1 damage, and only a
 * surviving bubble refreshes its look.
 */
using CustomAnim;
using CustomTools;
using UnityEngine;

namespace ixvito
{
	/// <summary>
	/// Game object Bubble glass
	/// </summary>
	public class BubbleGlass : BubbleBase
	{
		[SerializeField]
		private BodyAnim _bodyAnim;
		[SerializeField]
		private EyeAnim _eyeAnim;
		[SerializeField]
		private BlinkEyeAnim _blinkEyeAnim;
		[SerializeField]
		private MyRenderer _bodyRenderer;
		[SerializeField]
		private MyRenderer _eyeRenderer;
		[SerializeField]
		private MyRenderer _glassRenderer;

		public BubbleGlass(): base()
		{
		}

		protected override EBubbleBase ConstructBubble()
		{
			return new EBubbleGlass();
		}

		#region implementation

		public override void StartAnims ()
		{
			if (_bodyAnim != null && AnimationManager.instance != null)
			{
				// The eye animation starts at the body animation's clock so both stay in phase.
				float clock = _bodyAnim.StartAnim();
				_eyeAnim.StartAnimAtSpecificTime(clock);
				_blinkEyeAnim.StartAnim();
			}
		}

		public override void StopAnims()
		{
			if (_bodyAnim != null)
			{
				_bodyAnim.StopAnim();
			}
			if (_eyeAnim != null)
			{
				_eyeAnim.StopAnim();
			}
			// Uses Unity's object truth test instead of a null comparison.
			if (_blinkEyeAnim)
			{
				_blinkEyeAnim.StopAnim();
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
			_bodyRenderer.Size = cellSizeVec;
			_eyeRenderer.Size = cellSizeVec;
			_glassRenderer.Size = cellSizeVec;
		}

		protected override void SetColor()
		{
			_bodyRenderer.Color = MonoSingleton<BubbleLibrary>.instance.GetBubbleColor(type, life);
			// Glass visibility follows the model, so it updates whenever life visuals are
			// reapplied.
			_glassRenderer.gameObject.SetActive(((EBubbleGlass)_ebubble).glassOn);
		}

		#region force result

		private bool Pop(int damage)
		{
			// A popped bubble skips ApplyLifeChange.
			bool blast = ((EBubbleGlass)_ebubble).Pop(this, damage);
			if (!blast)
			{
				ApplyLifeChange();
			}
			return blast;
		}

		protected override bool __OnHitFromToken(IBubbleToken token)
		{
			return Pop(token.damage);
			
		}

		protected override bool __OnHitFromTouch()
		{
			return Pop(1);

		}
		#endregion	
		#endregion	

		#region pooling

		public override void OnRelease ()
		{
			// Animations stop before the base releases pooled parts.
			StopAnims();
			base.OnRelease ();
		}
		#endregion
	}
}
