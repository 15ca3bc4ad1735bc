/*
 * Pooled eyes for a bubble. One renderer shows the eye texture and a second shows a tinted anim
 * layer, while child components run the eye motion and the blinking. OnHit swaps in the library's
 * hit texture for the library's hit duration and then restores the texture shown before the hit.
 * SetEyesTexture cancels that pending restore. The blink object being active is what lets eyes
 * react to hits.
 */
using UnityEngine;
using MemoryManagement;
using CustomTools;
using CustomAnim;

namespace ixvito
{
	public class BubbleEyes : UnityPoolObject
    {
		#region fields
		[SerializeField] private MyRenderer _eyesRenderer;
		[SerializeField] private MyRenderer _animRenderer;
		[SerializeField] private EyeAnim _eyesAnim;
		[SerializeField] private BlinkEyeAnim _blinkAnim;
		
		private bool _blinkOn = false;
		private DelayedActionAnim _onHitAnim = new DelayedActionAnim();
		private Texture2D _eyesBeforeHit;
        #endregion

		#region properties
		public int depth
		{
			// Truncates the world z position to an int.
			get { return (int)transform.position.z; }
		}

        public AnimComponent2D animComp
        {
            get { return _eyesAnim.animComp;  }
        }

        public Texture2D eyesTexture
        {
            get { return _eyesRenderer.Texture;  }
        }
		#endregion

		#region public
		
		public void InitRenderer(Vector2 size, Color color)
		{
			SetBlinkOn(true);
			SetSize(size);
			SetColor(color);
		}

		public void SetSize(Vector2 size)
		{
			_eyesRenderer.Size = size;
            _animRenderer.Size = size;
		}
		
		public void SetColor(Color color)
		{
            // The tint goes to the anim renderer's material property _tColor, not to the eye
            // renderer.
            _animRenderer.material.SetColor("_tColor", color);
        }

		public void StartAllAnims(float startTime)
		{
			_eyesAnim.StartAnimAtSpecificTime(startTime);
			_blinkAnim.StartAnim();
		}

		public void StartBlinkAnim()
		{
			_blinkAnim.StartAnim();
		}

		public void StopBlinkAnim()
		{
			_blinkAnim.StopAnim();
		}

		public void SetBlinkOn(bool blinkOn)
		{
			_blinkAnim.gameObject.SetActive(blinkOn);
		}

		public void StopAnims()
		{
			_eyesAnim.StopAnim();
			_blinkAnim.StopAnim();
		}

		public void OnHit()
		{
			// Eyes whose blink object is inactive ignore hits.
			if(!_blinkAnim.gameObject.activeSelf) return;
			// Only a non-hit texture is remembered. A second hit during the first therefore still
			// restores the original eyes, not the hit texture.
			if(_eyesRenderer.Texture != BubbleLibrary.instance.hitEyes) _eyesBeforeHit = _eyesRenderer.Texture;
			// Copied into a local so the closure restores this value even if _eyesBeforeHit
			// changes by the time it runs.
			Texture2D previous = _eyesBeforeHit;
			float duration = BubbleLibrary.instance.hitAnimDuration;
			System.Action onEnd = () =>
			{
				_eyesRenderer.Texture = previous;
			};
			_onHitAnim.Start(duration, 0, onEnd);

			_eyesRenderer.Texture = BubbleLibrary.instance.hitEyes;
		}

		public void SetEyesTexture(Texture2D texture)
		{
			// Cancels the pending hit restore first; otherwise it would overwrite this texture
			// when the hit time ends.
			_onHitAnim.Stop();
			_eyesRenderer.Texture = texture;
		}

        #region override

        protected internal override void OnPreUsing()
        {
			_blinkOn = true;
            // Puts the blink back on its first frame before the base class readies the object for
            // reuse.
            _blinkAnim.SetAtStart();
            base.OnPreUsing();
        }

        public override void OnRelease()
        {
        	// Halts eye motion and blinking before the object goes back to the pool.
        	StopAnims();
        	base.OnRelease();
        }

        #endregion
		#endregion
	}
}
