/*
 * Pooled bubble accessory that holds its placement specs, optional replacement textures for the
 * bubble's body and eyes, and payment data. Init applies it to one bubble. It sizes the accessory
 * and swaps the body and eye textures only when overrides are set. It also sets eye blinking and
 * tints the accessory's material.
 */
namespace ixvito
{
	using UnityEngine;
	using MemoryManagement;

	public class Skin : UnityPoolObject 
	{
		[SerializeField]
		[Header("Skin Specs")]
		ESkinName			_skinName;

		[SerializeField]
		ESkinAnchor			_anchor;

		[SerializeField]
		ESkinDepth			_depth;

		[SerializeField]
		[Header("Override Bubble")]
		Texture2D			_overrideBody;

		[SerializeField]
		Texture2D			_overrideEyes;

		[SerializeField]
		bool				_disableBlinkAnim;

		[SerializeField]
		[Header("Payment")]
		SkinPayment			_payment;

		[SerializeField]
		[Header("Linking")]
		MyRenderer			_renderer;

		[SerializeField]
		float				_scaleRatio = 1f;

		public ESkinName skinName
		{
			get { return _skinName; }
		}

		public ESkinAnchor anchor
		{
			get { return _anchor; }
		}

		public ESkinDepth depth
		{
			get { return _depth; }
		}

		public float scaleRatio
		{
			get { return _scaleRatio; }
		}

		public Texture2D texture
		{
			get { return _renderer.Texture; }
		}

		public Texture2D overrideBodyTexture
		{
			get { return _overrideBody; }
		}
		
		public Texture2D overrideEyesTexture
		{
			get { return _overrideEyes; }
		}

		public SkinPayment payment
		{
			get { return _payment; }
		}

		public bool disableBlinkAnim
		{
			get { return _disableBlinkAnim; }
		}

		public void Init(Vector2 size, MyRenderer body, BubbleEyes eyes, Color color)
		{
			_renderer.Size = size;
		
			if(_overrideBody != null)
			{
				body.Texture = _overrideBody;
			}

			if(_overrideEyes != null)
			{
				eyes.SetEyesTexture(_overrideEyes);
			}

			// Blinking is set on every call, while unset texture overrides leave the bubble's own
			// textures in place.
			eyes.SetBlinkOn(! _disableBlinkAnim);

			// The tint goes through the shader property "_tColor".
			_renderer.material.SetColor("_tColor", color);
		}
	}
}
