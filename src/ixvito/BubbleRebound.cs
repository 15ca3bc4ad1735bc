/*
 * Rebound bubble view combining a wandering global animation with a body animation that carries
 * the eyes. Token hits go to the model's PopFromToken and touches to TakeDamage(1). Both refresh
 * the life visuals, and a token blast spawns a pooled particle when an AnimationManager exists.
 */
using UnityEngine;

using CustomAnim;
using CustomTools;

namespace ixvito
{
	/// <summary>
	/// Game object Bubble rebound
	/// </summary>
	public class BubbleRebound : BubbleBase
	{
		[SerializeField]
		private MyRenderer _bodyRenderer;
		[SerializeField]
		private WanderAnim _globalAnim;
		[SerializeField]
		private BodyAnim _bodyAnim;

		/// <summary>
		/// Name used to fetch the pooled particle on a token blast.
		/// </summary>
		[SerializeField]
		private string _particleName = "balloon";

		public BubbleRebound(): base()
		{
		}
		/// <summary>
		/// Eyes are parented to the body animation, so they move with it.
		/// </summary>
		protected override Transform eyesParent {get{return _bodyAnim.transform;} }
		protected override EBubbleBase ConstructBubble()
		{
			return new EBubbleRebound();
		}

		#region implementation

		public override void StartAnims ()
		{
			// All three animations start only when the body animation and the AnimationManager
			// exist.
			if (_bodyAnim != null && AnimationManager.instance != null)
			{
				_bodyAnim.StartAnim();

				_bubbleEyes.StartBlinkAnim();

				_globalAnim.StartAnim();
			}
		}

		public override void StopAnims()
		{
			if (_bodyAnim != null && AnimationManager.instance != null)
			{
				_bodyAnim.StopAnim();
				_globalAnim.StopAnim();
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
			bool blast = ((EBubbleRebound)_ebubble).PopFromToken(token, this);
			ApplyLifeChange();
			// The particle is skipped when no AnimationManager exists.
			if (blast && AnimationManager.instance != null)
			{
				PlayParticle();
			}
			return blast;
			
		}

		protected override bool __OnHitFromTouch()
		{
			bool blast = ((EBubbleRebound)_ebubble).TakeDamage(1);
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
		
		private void PlayParticle()
		{
			ParticleBox particle = MonoSingleton<ParticleManager>.instance.GetFreeParticle(_particleName);

			Vector3 bubblePos = transform.position;
			// The particle's z comes from ParticleScaler, not from the bubble.
			particle.transform.position = new Vector3(bubblePos.x, bubblePos.y, MonoSingleton<ParticleScaler>.instance.particleDepth);

		}
	}
}
