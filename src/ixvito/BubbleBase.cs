/*
 * Abstract pooled view for one board bubble. It wraps a model object that the subclass builds, and
 * it keeps the sprites, eyes, eyebrow, shadow and state effect in step with that model. Init
 * builds the model from DBubble data, then sets depth, size, position, life-dependent visuals and
 * the state effect before the subclass OnInit runs. ajustScreenSpace repeats that layout without
 * touching the model or depth. A token or touch hit goes first through the model's current state,
 * which may call the subclass handler. The state effect is then swapped if the state changed, and
 * pop or touch feedback plays. OnRelease hands the state effect, shadow, eyes and eyebrow back
 * before the base pool release.
 */
using System;
using UnityEngine;
using CustomTools;

namespace ixvito
{

	/// <summary>
	/// Most public properties forward to _ebubble, so they can only be read after Init or
	/// CustomInit has set it.
	/// </summary>
	public abstract class BubbleBase : MemoryManagement.UnityPoolObject, IBubble
	{
		[Header("Base")]
		[SerializeField]
		protected StartBubbleAnim _startBubbleAnim;


		//Sub components
		protected EBubbleBase 	  _ebubble;
		/// <summary>
		/// Effect for the current state; replaced by InitStateEffect and null when the state has
		/// none.
		/// </summary>
		protected StateEffect     _stateEffect;
		/// <summary>
		/// Fetched on first need in ApplyLifeChange when needShadow holds; DisableShadow sets it
		/// back to null.
		/// </summary>
		protected ShadowBubble    _shadowBubble;
		/// <summary>
		/// Fetched only when needEyes holds and life is above zero, then reused on later life
		/// changes.
		/// </summary>
		protected BubbleEyes	  _bubbleEyes;
		/// <summary>
		/// Parented to the eyes, so it exists only once the eyes do.
		/// </summary>
		protected BubbleEyebrow   _bubbleEyebrow;

		//specific sub type force result
		protected abstract bool __OnHitFromToken(IBubbleToken token);
		/// <summary>
		/// The subclass hit handlers return true when the hit pops the bubble. The base either
		/// passes them to the state object or calls them directly.
		/// </summary>
		protected abstract bool __OnHitFromTouch();

		//Object constructor & init
		protected abstract EBubbleBase ConstructBubble();
		/// <summary>
		/// Called last in Init, after layout and the state effect are in place.
		/// </summary>
		protected abstract void OnInit();

		//sprite / color attibution
		protected abstract void SetSpriteSize();
		/// <summary>
		/// Called from ApplyLifeChange only while life is above zero, right after SetScale.
		/// </summary>
		protected abstract void SetColor();

		//specific behaviour on animations
		public abstract void StartAnims();
		/// <summary>
		/// InitStateEffect calls StartAnims or StopAnims depending on whether the new state effect
		/// stops the regular animation.
		/// </summary>
		public abstract void StopAnims();

		//public properties

		public EBubbleType type {get{return _ebubble.type;}}
		public IBubbleState state {get{return _ebubble.state;}}
		public bool hitable {get{return _ebubble.hitable;}}
		public bool alive {get{return _ebubble.alive;}}
		public bool isCollidable {get{return _ebubble.isCollidable;}}
		public bool obstacle {get{return _ebubble.obstacle;}}
		public bool destroyTokenOnCollision {get{return _ebubble.destroyTokenOnCollision;}}
		/// <summary>
		/// By default the bubble is removed once the model reports it is not alive.
		/// </summary>
		public virtual bool toRemove {get{return !alive;}}
		public int life {get{return _ebubble.life;}}
		public Rect bounds {get{return _ebubble.bounds;}}
		public Vector2i coord {get{return _ebubble.coord;}}
		public Vector2i center {get{return _ebubble.center;}}

		//protected virtual flags
		protected virtual bool needShadow {get{return true;}}
		protected virtual bool needEyes {get{return true;}}
		protected virtual bool needEyebrow {get{return true;}}
		/// <summary>
		/// Transform the eyes are parented to; the default is the start animation's root.
		/// </summary>
		protected virtual Transform eyesParent {get{return _startBubbleAnim.rootAnim;} }

		public virtual float minApparitionDuration {get { return _startBubbleAnim.nextDelay;} }
		public BubbleEyes eyes {get{return _bubbleEyes;} }


		#region init

		/// <summary>
		/// Re-runs size, position, life visuals and state effect against the current cell size;
		/// depth and the model are left as they were.
		/// </summary>
		public void ajustScreenSpace()
		{
			SetSpriteSize();
			SetPosition();
			ApplyLifeChange();
			InitStateEffect();
		}

		/// <summary>
		/// Order matters here. The model must exist before any property is read. Depth is written
		/// before SetPosition, which keeps the z it finds. InitStateEffect comes after
		/// ApplyLifeChange so StartAnims already has eyes to drive.
		/// </summary>
		public void Init(DBubble data)
		{
			_ebubble = ConstructBubble();
			_ebubble.Init(data);
			SetDepth();
			SetSpriteSize();
			SetPosition();
			ApplyLifeChange();
			InitStateEffect();

			OnInit();
		}

		public virtual void InitDisplayAnim()
		{
			_startBubbleAnim.Init();
			// The shadow is optional because needShadow can be false or DisableShadow may have
			// cleared it.
			if (_shadowBubble != null)
			{
				_shadowBubble.InitAnim();
			}
		}

		public virtual void StartDisplayAnim(float delay, Action onEnd, Action onStart)
		{
			// The same delay goes to the body, the shadow and the intro sound, so all three start
			// together.
			_startBubbleAnim.StartAnim(delay, onEnd, onStart);
			if (_shadowBubble != null)
			{
				_shadowBubble.StartAnim(delay);
			}

			MonoSingleton<BubbleLibrary>.instance.PlayIntroSound(type, delay);
		}

		#endregion

		#region class defaults implementations

		protected virtual void SetDepth()
		{
			// Only z is changed here; x and y come from SetPosition.
			Vector3 pos = transform.position;
			pos.z = MonoSingleton<DepthManager>.instance.GetBaseDepth(coord);
			transform.position = pos;
		}

		void SetPosition()
		{
			Vector2i pos = _ebubble.center;
			// Keeps the current z so the depth from SetDepth survives.
			transform.position = new Vector3(center.x, center.y, transform.position.z);
		}

		protected virtual Vector2 GetBaseRendererSize()
		{
			// Default sprite size is one square board cell.
			float cellSize = MonoSingleton<GameBoard>.instance.cellSize;
			return new Vector2(cellSize, cellSize);
		}

		/// <summary>
		/// Rebuilds the look that depends on life. With life at zero or below nothing is touched,
		/// so a dead bubble keeps its last look. Eyes, eyebrow and shadow are fetched from the
		/// library once and then reused, while color, size, scale and shadow depth are refreshed on
		/// every call.
		/// </summary>
		protected void ApplyLifeChange()
		{
			if (life > 0)
			{
				//compute eyes
				if (needEyes)
				{
					if (_bubbleEyes == null)
					{
						_bubbleEyes = MonoSingleton<BubbleLibrary>.instance.GetEyes();
						// With worldPositionStays false the local values are kept; x and y are
						// then zeroed to centre the eyes on the parent, while z is left as it was.
						_bubbleEyes.transform.SetParent(eyesParent, false);
						Vector3 tmpPos = _bubbleEyes.transform.localPosition;
						tmpPos.x = 0;
						tmpPos.y = 0;
						_bubbleEyes.transform.localPosition = tmpPos;
					}

					// The eye color uses the same type and life lookup as the body, so it follows
					// life changes.
					Color color = MonoSingleton<BubbleLibrary>.instance.GetBubbleColor(type, life);
					Vector2 baseRendererSize = GetBaseRendererSize();
					_bubbleEyes.InitRenderer(baseRendererSize, color);
					_bubbleEyes.StartBlinkAnim();
					// The rotation is reset so the eyes stay upright whatever rotation they
					// carried.
					_bubbleEyes.transform.localRotation = Quaternion.identity;
					if (needEyebrow)
					{
						//create eyebrow
						if (_bubbleEyebrow == null)
						{
							_bubbleEyebrow = MonoSingleton<BubbleLibrary>.instance.GetEyebrow();
							_bubbleEyebrow.transform.SetParent(_bubbleEyes.transform, false);
							Vector3 tmpPos = _bubbleEyebrow.transform.localPosition;
							tmpPos.x = 0;
							tmpPos.y = 0;
							_bubbleEyebrow.transform.localPosition = tmpPos;
						}
						
						_bubbleEyebrow.Init(baseRendererSize);
					}
				}

				// Scale and color both depend on the current life, so they are redone on each
				// call.
				SetScale();

				SetColor();

				if (needShadow)
				{
					if (_shadowBubble == null)
					{
						_shadowBubble = MonoSingleton<BubbleLibrary>.instance.GetShadow();
					}

					// The shadow is placed from the model's center and bounds size, then given its
					// own z from DepthManager.
					_shadowBubble.InitRenderer(center, bounds.size);
					float depth = MonoSingleton<DepthManager>.instance.GetShadowDepth(coord);
					Vector3 tmpPos = _shadowBubble.transform.position;
					tmpPos.z = depth;
					_shadowBubble.transform.position = tmpPos;
				}
			}

		}

		public void DisableShadow()
		{
			if (_shadowBubble != null)
			{
				// Returns the shadow to the library; a later ApplyLifeChange with needShadow true
				// fetches a new one.
				_shadowBubble.Release();
				_shadowBubble = null;
			}
		}


		protected void SetScale()
		{
			// z scale stays 1 so only the on-screen size follows life.
			float scale = MonoSingleton<BubbleLibrary>.instance.GetBubbleScale(type, life);
			transform.localScale = new Vector3(scale, scale, 1);
		}


		#endregion

		#region public

		//implementation of local bubble
		public bool IsAt(int col, int row)
		{
			return _ebubble.IsAt(col, row);
		}
		
		public bool IsIn(float x, float y)
		{
			// Hit test answered by the model.
			return _ebubble.IsIn(x, y);	
		}

		//what append when a bomb touch us ?
		public bool OnHitFromToken(IBubbleToken token)
		{
			// Type and life are captured first so HandleViewEffect can tell whether the hit did
			// damage. When states are enabled, the state object decides the result and may call
			// the subclass handler through the lambda. If it does not call it, life stays the same
			// and the touch counts as blocked.
			bool blast;
			EBubbleStateType beforeState = _ebubble.state.type;
			int beforeLife = life;
			if (_ebubble.enableState)
			{
				EBubbleStateType afterState;
				blast = _ebubble.state.OnHitFromToken(out afterState, token, () => {return __OnHitFromToken(token);});
				
				//if state change, apply otherwise nothing todo
				if (_ebubble.HandleStateChange(afterState))
				{
					// The effect is rebuilt only on a real state change, so repeated hits in one
					// state do not replay its sound.
					InitStateEffect();
				}

			}
			else
			{
				blast = __OnHitFromToken(token);
			}

			// blocked is true when life did not move, for example life 3 before and still 3 after
			// the hit.
			HandleViewEffect(blast, beforeState, life == beforeLife);
			return blast;
		}

		public bool OnHitFromTouch()
		{
			// Same flow as OnHitFromToken, with the touch handler passed as a method group.
			bool blast;
			EBubbleStateType beforeState = _ebubble.state.type;
			int beforeLife = life;
			if (_ebubble.enableState)
			{
				EBubbleStateType afterState;
				blast = _ebubble.state.OnHitFromTouch(out afterState, __OnHitFromTouch);

				//if state change, apply otherwise nothing todo
				if (_ebubble.HandleStateChange(afterState))
				{
					InitStateEffect();
				}

			}
			else
			{
				blast = __OnHitFromTouch();
			}

			HandleViewEffect(blast, beforeState, life == beforeLife);
			return blast;
		}
		#endregion

		/// <summary>
		/// A pop plays the pop sound for the state the bubble was in before the hit. Otherwise the
		/// touch sound plays, and the eyes react only if life actually dropped.
		/// </summary>
		private void HandleViewEffect(bool blast, EBubbleStateType beforeState, bool blocked)
		{
			if (blast)
			{
				MonoSingleton<BubbleLibrary>.instance.PlayOnPopSound(type, beforeState);
			}
			else
			{
				MonoSingleton<BubbleLibrary>.instance.PlayOnTouchSound(type, beforeState, blocked);

				if (!blocked)
				{
					if(_bubbleEyes != null)
					{
						_bubbleEyes.OnHit();
					}
				}
			}
		}



		protected void InitStateEffect()
		{
			//release previous sate
			if (_stateEffect != null)
			{
				// Any previous effect is released before the field is overwritten.
				_stateEffect.Release();
			}

			//create a new state if not StateType.none
			_stateEffect = MonoSingleton<BubbleStateLibrary>.instance.GetStateEffect(_ebubble.state.type);

			//no state, nothing to do
			if (_stateEffect == null)
			{
				StartAnims();	//revert to the complete bubble animation (it was override by freeze)
				return;
			}

			//we have a state
			_stateEffect.transform.parent = transform;
			// Parented and reset to unit scale at the bubble's origin, so the effect follows and
			// scales with the bubble.
			_stateEffect.transform.localScale = Vector3.one;
			_stateEffect.transform.localPosition = Vector3.zero;

			Vector2 baseRendererSize = GetBaseRendererSize();
			_stateEffect.Init((Vector2i)baseRendererSize);
			_stateEffect.PlaySound();

			//check if we should stop the regular animation
			if (_stateEffect.stopAnim)
			{
				StopAnims();
			}
			else
			{
				//revert to the complete bubble animation (it was override by freeze)
				StartAnims();
			}
		}

		#region pooling

		protected internal override void OnPreUsing()
		{
			// SetScale leaves the last life's scale on the transform, so it is reset before reuse.
			transform.localScale = Vector3.one;

			base.OnPreUsing();
		}

		public override void OnRelease()
		{

			// Pooled parts are released and their fields nulled so the next Init fetches fresh
			// ones; the start animation is a serialized part of this object and is only stopped.
			if (_stateEffect != null)
			{
				_stateEffect.Release();
				_stateEffect = null;
			}

			DisableShadow();
			
			if (_bubbleEyes != null)
			{
				_bubbleEyes.Release();
				_bubbleEyes = null;
			}

			if (_bubbleEyebrow != null)
			{
				_bubbleEyebrow.Release();
				_bubbleEyebrow = null;
			}

			if (_startBubbleAnim != null)
			{
				_startBubbleAnim.StopAnim();
			}
			
			base.OnRelease();
		}

		#endregion





	}

}
