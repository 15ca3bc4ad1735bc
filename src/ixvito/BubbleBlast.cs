/*
 * Standard bubble view. Its body renderer is tinted and textured by type and life, its eyes are
 * shared with an optional skin, and its body animation's clock drives the eyes. Besides board
 * Init, CustomInit builds a model from a life value or a skin name plus an explicit size, which
 * then replaces the cell size. Hits call the model's Pop. A surviving bubble refreshes its look,
 * while a popped one spawns a death animation carrying the eye texture, and a popping touch also
 * plays a voice line.
 */
using UnityEngine;
using CustomAnim;
using CustomTools;

namespace ixvito
{
	/// <summary>
	/// GameObject Bubble normal
	/// </summary>
	public class BubbleBlast : BubbleBase
	{
		/// <summary>
		/// When enabled, draws the model bounds in the scene view.
		/// </summary>
		[Header("Debug")]
		[SerializeField]
		private bool _drawGizmos;

		[Header("Graphics")]
		[SerializeField]
		private MyRenderer _bodyRenderer;
		[SerializeField]
		private BodyAnim _bodyAnim;
		[SerializeField]
		private SkinComponent _skinComponent;

		/// <summary>
		/// Set by CustomInit to replace the cell size with _size; OnPreUsing clears it.
		/// </summary>
		private bool _overrideSize;
		private Vector2 _size;
		/// <summary>
		/// Current skin; released before being replaced and on pool release.
		/// </summary>
		private Skin _skin;

		public BubbleBlast(): base()
		{
		}


		/// <summary>
		/// None when no skin is attached.
		/// </summary>
		public ESkinName skin {get{return _skin==null?ESkinName.None:_skin.skinName;}}
		protected override bool needEyebrow {get{return false;} }

		public AnimComponent2D bodyAnimComp {get{return _bodyAnim.animComp;}}
		public AnimComponent2D eyesAnimComp {get{return _bubbleEyes.animComp;}}

		#region implementation


		protected override EBubbleBase ConstructBubble()
		{
			return new EBubbleBlast();
		}

		protected override Vector2 GetBaseRendererSize()
		{
			if (_overrideSize)
			{	
				return _size;
			}
			return base.GetBaseRendererSize();
		}

		/// <summary>
		/// Builds the model without board data: no depth or position is set and the state is None.
		/// The given size replaces the cell size, so size (2,2) makes the body 2 by 2 whatever the
		/// board cell is.
		/// </summary>
		public void CustomInit(int life, Vector2 size)
		{
			_ebubble = ConstructBubble();
			_ebubble.CustomInit(life, EBubbleStateType.None);
			_overrideSize = true;
			_size = size;
			SetSpriteSize();
			ApplyLifeChange();
			InitStateEffect();
		}

		public void CustomInit(ESkinName skin, Vector2 size)
		{
			// The life-1 init already attaches the life-based skin through SetColor; AttachSkin
			// then releases it in favour of the named skin.
			CustomInit(1, size);
			AttachSkin(MonoSingleton<SkinLibrary>.instance.GetFromName(skin));
		}

		public override void StartAnims ()
		{
			if (_bodyAnim != null && AnimationManager.instance != null)
			{
				// The body animation returns its clock, and the eyes start at that clock so both
				// stay in phase.
				float clock = _bodyAnim.StartAnim();
				_bubbleEyes.StartAllAnims(clock);
			}
		}

		public override void StopAnims()
		{
			if (_bodyAnim != null)
			{
				_bodyAnim.StopAnim();
				_bubbleEyes.StopAnims();
			}
		}

		public void StartBlinkOnly()
		{
			_bubbleEyes.StartBlinkAnim();
		}

		protected override void OnInit()
		{
			_bodyAnim.transform.localScale = Vector3.one;
		}

		protected override void SetSpriteSize()
		{
			// Goes through GetBaseRendererSize, so a CustomInit size applies here.
			Vector2 cellSizeVec = GetBaseRendererSize();
			_bodyRenderer.Size = cellSizeVec;
		}

		protected override void SetColor()
		{
			// Runs on each life change: tint through the material's _tColor, then the optional
			// texture, then the skin for the new life.
			Color color = MonoSingleton<BubbleLibrary>.instance.GetBubbleColor(type, life);
			_bodyRenderer.material.SetColor("_tColor", color);

			SetTexture();
			
			AutoInitSkin();
		}

		public void SetTexture()
		{
			//custom texture
			Texture2D customTexture = MonoSingleton<BubbleLibrary>.instance.GetBubbleTexture(type, life);
			// A null texture from the library leaves the current texture in place.
			if (customTexture != null)
			{
				_bodyRenderer.Texture = customTexture;
			}
		}


		private void AutoInitSkin()
		{
			AttachSkin(MonoSingleton<SkinLibrary>.instance.GetFromLife(life));
		}

		/// <summary>
		/// The eyes are reset to the default texture before any skin is applied, so a null skin
		/// removes the skin look. Body depth is the renderer's z cast to int.
		/// </summary>
		private void AttachSkin(Skin skin)
		{
			

			//reset eyes skin
			_bubbleEyes.SetEyesTexture(MonoSingleton<BubbleLibrary>.instance.defaultEyes);

			//release previous skin
			if (_skin != null)
			{
				_skin.Release();
			}

			_skin = skin;
			if (_skin != null)
			{
				Vector2 baseRendererSize = GetBaseRendererSize();
				Color color = MonoSingleton<BubbleLibrary>.instance.GetBubbleColor(type, life);
				_skin.Init(baseRendererSize, _bodyRenderer, _bubbleEyes, color);
				int bodyDepth = (int)_bodyRenderer.transform.position.z;
				int eyeDepth = _bubbleEyes.depth;
				_skinComponent.InitSkin(_bubbleEyes.transform, _skin, bodyDepth, eyeDepth);
			}
		}

		/// <summary>
		/// Only a surviving bubble refreshes its look. A popped one gets a death object at its
		/// position with the eye texture, skipped when no AnimationManager exists.
		/// </summary>
		private bool Pop(int damage)
		{
			bool blast = ((EBubbleBlast)_ebubble).Pop(this, damage);
			if (!blast)
			{
				ApplyLifeChange();
			}
			else if (AnimationManager.instance != null)
			{
				BubbleBlastDeath deathAnim = MonoSingleton<BubbleLibrary>.instance.GetDeadBubble<BubbleBlastDeath>(type);
				deathAnim.StartDeath(_bubbleEyes.eyesTexture, transform.position);
			}
			return blast;
		}

		protected override bool __OnHitFromToken(IBubbleToken token)
		{
			return Pop(token.damage);
			
		}

		protected override bool __OnHitFromTouch()
		{
			bool blast = Pop(1);
			if (blast)
			{
				MonoSingleton<BubbleVoiceManager>.instance.Play("pop", 0f, null);
			}
			return blast;

		}
		#endregion	

		#region pooling
		protected internal override void OnPreUsing ()
		{
			// Clears the body scale and size override left over from the previous use.
			_bodyRenderer.transform.localScale = Vector3.one;
			_overrideSize = false;
			base.OnPreUsing ();
		}

		public override void OnRelease ()
		{
			// Animations stop before base release hands back the eyes they drive.
			StopAnims();

			//release skin information

			if (_skin != null)
			{
				_skin.Release();
				_skin = null;
			}

			base.OnRelease ();
		}
		#endregion

		private void OnDrawGizmos()
		{
			if (_drawGizmos && _ebubble != null)
			{
				Rect b = bounds;
				Gizmos.color = Color.green;
				Gizmos.DrawWireCube(b.center, b.size);
			}
		}
	}
}
