/*
 * Plays a bubble's laser death effect. It moves to the bubble center, spawns two pooled laser
 * particle systems pointing opposite ways along a column or row, slides an eyes sprite and fades
 * it out. StartDeath runs these steps in that order, and OnRelease stops both animations.
 */
using UnityEngine;
using CustomAnim;

namespace ixvito
{
	public class BubbleLaserDeath : CustomParticle
	{
		[SerializeField]private ParticleSystem _deathPrefab;
		[SerializeField]private MyRenderer	_eyesRenderer;

		[SerializeField]private AnimConfig _eyesMoveConfigModel;
		/// <summary>
		/// This is fetched from AnimationManager the first time it is needed and refilled from the
		/// serialized model on each death, so scaling its target never changes the model.
		/// </summary>
		private AnimConfig _eyesMoveConfigInstance;
		[SerializeField]private AnimComponent2D _eyesAnim;

		[SerializeField]private AnimConfig _eyesFade;
		[SerializeField]private RendererFade _rendererFade;

		[SerializeField]private float _laserLengthScaleRatio = 5f;

		public void StartDeath(Vector3 bubbleCenter, bool isVertical)
		{
			transform.position = bubbleCenter;

			StartParticles(isVertical);
			StartMoveAnim();
			StartFadeAnim();
		}

		private void StartMoveAnim()
		{
			if (_eyesMoveConfigInstance == null)
			{
				_eyesMoveConfigInstance = CustomTools.MonoSingleton<AnimationManager>.instance.GetAnimConfig();
			}

			_eyesMoveConfigInstance.Copy(_eyesMoveConfigModel);
			// The first target is converted by the board cell size; for example, 2 with cellSize
			// 0.5 gives 1.
			_eyesMoveConfigInstance.target[0] *= CustomTools.MonoSingleton<GameBoard>.instance.cellSize;

			_eyesAnim.localPosition.value = Vector2.zero;
			// The eyes are reset to the origin and resized on every start, so a reused instance
			// begins from the same state.
			float size = CustomTools.MonoSingleton<BubbleLibrary>.instance.GetBubbleSize(EBubbleType.Bomb, 1);
			_eyesRenderer.Size = new Vector2(size, size);

			_eyesAnim.localPosition.y.StartAnimAt(_eyesMoveConfigInstance, 0f);
		}

		private void StartFadeAnim()
		{
			_rendererFade.fade.value = 1f;
			// The fade starts fully opaque at 1, and Clean is passed to the animation as its
			// callback.
			_rendererFade.fade.StartAnimAt(_eyesFade, 0f, Clean);
		}

		private void StartParticles(bool isVertical)
		{
			Quaternion q1, q2;
			float modifier;
			// A vertical laser is turned +90 and -90 degrees about X and lengthened by the board's
			// row count; a horizontal one is turned about Y and lengthened by the column count.
			if (isVertical)
			{
				q1 = Quaternion.Euler(90f, 0f, 0f);
				q2 = Quaternion.Euler(-90f, 0f, 0f);
				modifier = CustomTools.MonoSingleton<GameBoard>.instance.rows;
			}
			else
			{
				q1 = Quaternion.Euler(0f, 90f, 0f);
				q2 = Quaternion.Euler(0f, -90f, 0f);
				modifier = CustomTools.MonoSingleton<GameBoard>.instance.columns;
			}

			SetLaser(modifier, q1);
			SetLaser(modifier, q2);
		}

		private void SetLaser(float modifier, Quaternion rotation)
		{
			GameObject particle = CFX_SpawnSystem.GetNextObject(_deathPrefab.gameObject, true);
			particle.transform.localRotation = rotation;
			ParticleSystem ps =particle.GetComponent<ParticleSystem>();

			Vector3 mult = CustomTools.MonoSingleton<ParticleScaler>.instance.GetScaleForOneCase();
			ps.transform.localScale = mult * 15f;

			ParticleSystemRenderer psr = particle.GetComponent<ParticleSystemRenderer>();
			// The length is the board size in cells times the ratio; for example, 8 rows × 5 gives
			// 40.
			psr.lengthScale = modifier * _laserLengthScaleRatio;

			Vector3 particlePosition = transform.position;
			// x and y come from this object's position, which StartDeath has just set to the
			// bubble center; z is replaced by the shared particle depth.
			particlePosition.z = CustomTools.MonoSingleton<ParticleScaler>.instance.particleDepth;
			ps.transform.position = particlePosition;

			// GetComponentsInChildren also returns the root's own renderer, so the root gets the
			// same length again along with every child.
			ParticleSystemRenderer[] particles = particle.GetComponentsInChildren<ParticleSystemRenderer>();
			for (int i = 0; i < particles.Length; i++)
			{
				particles [i].lengthScale = modifier * _laserLengthScaleRatio;
			}
		}

		public override void OnRelease()
		{
			base.OnRelease ();

			// Both animations are stopped so neither keeps running on this instance after release.
			_eyesAnim.localPosition.y.Stop ();
			_rendererFade.fade.Stop ();
		}
	}
}
