/*
 * Ghost bubble view with a wandering animation, eyes on the body renderer, and body size set to
 * the cell size times the library's body scale. Every hit passes damage to the model's TakeDamage,
 * 1 for a touch, and then reapplies the life visuals. A token blast also places a pooled particle
 * at the bubble's x and y.
 */
using UnityEngine;

using CustomTools;
using CustomAnim;

namespace ixvito
{
	/// <summary>
	/// Game object Bubble ghost
	/// </summary>
	public class BubbleGhost : BubbleBase
	{
		[SerializeField]
		private WanderAnim _wanderAnim;
		[SerializeField]
		private MyRenderer _bodyRenderer;
		/// <summary>
		/// Name used to fetch the pooled particle on a token blast.
		/// </summary>
		[SerializeField]
		private string _particleName = "ghost";

		public BubbleGhost(): base()
		{
		}
		protected override EBubbleBase ConstructBubble()
		{
			return new EBubbleGhost();
		}
		protected override Transform eyesParent {get{return _bodyRenderer.transform;} }

		#region implementation

		public override void StartAnims ()
		{
			// Does nothing when no AnimationManager exists.
			if (_wanderAnim != null && AnimationManager.instance != null)
			{
				_bubbleEyes.StartBlinkAnim();
				_wanderAnim.StartAnim();
			}
		}

		public override void StopAnims()
		{
			if (_wanderAnim != null && AnimationManager.instance != null)
			{
				_wanderAnim.StopAnim();
				_bubbleEyes.StopAnims();
			}
		}

		protected override void OnInit()
		{
			//nothing to do, already positionned
		}

		private void SetPosition()
		{
			Vector2i pos = _ebubble.center;
			transform.position = new Vector3(center.x, center.y,-1); //higher in stack
		}

		private void SetScale()
		{
			float scale = MonoSingleton<BubbleLibrary>.instance.GetBubbleScale(type, life);
			transform.localScale = new Vector3(scale, scale, 1);
		}

		protected override void SetSpriteSize()
		{
			float cellSize = MonoSingleton<GameBoard>.instance.cellSize;
			Vector2 cellSizeVec = new Vector2(cellSize, cellSize);
			_bodyRenderer.Size = cellSizeVec * MonoSingleton<BubbleLibrary>.instance.bodyMechanicScale; //same scale as other bubble
		}

		protected override void SetColor()
		{
			_bodyRenderer.Color = MonoSingleton<BubbleLibrary>.instance.GetBubbleColor(type, life);
		}


		/// <summary>
		/// ApplyLifeChange also runs on a blast; with life at zero it changes nothing.
		/// </summary>
		protected override bool __OnHitFromToken(IBubbleToken token)
		{
			bool blast = ((EBubbleGhost)_ebubble).TakeDamage(token.damage);
			ApplyLifeChange();
			if (blast)
			{
				PlayParticle();
			}
			return blast;
			
		}

		/// <summary>
		/// A touch pop plays no particle.
		/// </summary>
		protected override bool __OnHitFromTouch()
		{

			bool blast = ((EBubbleGhost)_ebubble).TakeDamage(1);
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
