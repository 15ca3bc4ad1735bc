/*
 * Bomb bubble view with a jumping body animation and eyes parented to the body renderer. Size is
 * the cell size times the library's body scale, and color comes from type and life. Token and
 * touch hits both feed damage to the model's TakeDamage, a touch counting as 1. A blast spawns a
 * death animation whose eye offset is derived from the cell size.
 */
using System;
using UnityEngine;

using CustomAnim;
using CustomTools;

namespace ixvito
{
	/// <summary>
	/// Game object Bubble bomb
	/// </summary>
	public class BubbleBomb : BubbleBase
	{
		/// <summary>
		/// Fraction of half a cell passed to the death animation: a ratio of 0.5 with a cell size
		/// of 100 gives 0.5*100/2 = 25.
		/// </summary>
		[SerializeField]
		[Range(0f, 1f)]
		private float _eyesOffsetRatio;
		[SerializeField]
		private JumpAnim _jumpAnim;
		[SerializeField]
		private MyRenderer _bodyRenderer;


		public BubbleBomb(): base()
		{
		}

		protected override Transform eyesParent {get{return _bodyRenderer.transform;} }

		protected override EBubbleBase ConstructBubble()
		{
			return new EBubbleBomb();
		}

		public override void StartAnims ()
		{
			if (_jumpAnim != null && AnimationManager.instance != null)
			{
				_jumpAnim.StartAnim();
			}
		}

		public override void StopAnims()
		{
			if (_jumpAnim != null)
			{
				_jumpAnim.StopAnim();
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

		/// <summary>
		/// No ApplyLifeChange runs after a hit that does not blast.
		/// </summary>
		private bool Pop(int damage)
		{
			bool blast = ((EBubbleBomb)_ebubble).TakeDamage(damage, this);
			if (blast &&  AnimationManager.instance != null)
			{
				BubbleBombDeath deathAnim = MonoSingleton<BubbleLibrary>.instance.GetDeadBubble<BubbleBombDeath>(type);
				deathAnim.StartDeath(
					transform.position,
					_eyesOffsetRatio*MonoSingleton<GameBoard>.instance.cellSize/2f
				);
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
		#region pooling


		public override void OnRelease ()
		{
			// Animations stop before base release hands the eyes back.
			StopAnims();
			base.OnRelease ();
		}
		#endregion

	}
}
