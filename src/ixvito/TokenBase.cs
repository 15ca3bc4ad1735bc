/*
 * Base for pooled token views: the game logic lives in an ETokenBase created by each subclass, and
 * this class forwards the IBubbleToken members to it while keeping the transform in step. On each
 * pool use OnPreUsing creates the logic once and resets it; callers then set position, creator and
 * Init, and Actualize or ReverseActualize move the token, copying the new center to x and y while
 * z stays put.
 */
using CustomTools;
using UnityEngine;
using MemoryManagement;
using System.Collections.Generic;

namespace ixvito
{
	public abstract class TokenBase : UnityPoolObject, IBubbleToken
	{
		protected ETokenBase _etoken;

		Vector2i IBubbleToken.center
		{
			get { return _etoken.center; }
		}

		Vector2i IBubbleToken.direction
		{
			get { return _etoken.direction; }
		}

		IBubble IBubbleToken.creator
		{
			get { return _etoken.creator; }
		}

		int IBubbleToken.damage
		{
			get { return _etoken.damage; }
		}

		bool IBubbleToken.isIndestructible
		{
			get { return _etoken.isIndestructible; }
		}

		protected abstract ETokenBase ConstructEToken ();

		protected internal override void OnPreUsing ()
		{
			base.OnPreUsing ();
			if(_etoken == null)
				_etoken = ConstructEToken();
			_etoken.Reset();
		}

		public void SetCreator (IBubble creator)
		{
			_etoken.SetCreator (creator);
		}

		public void SetPosition (int x, int y)
		{
			_etoken.SetPosition (x, y);
			// z comes from DepthManager by token type, not from x and y, and replaces any depth a
			// subclass set in OnPreUsing.
			transform.position = new Vector3 (_etoken.center.x, _etoken.center.y, GetStartingDepth(x, y));
		}

		public void Init (Color c, int damage, Vector2i direction)
		{
			// The logic is initialized first because the scale, sprite size and direction steps
			// below read from it.
			_etoken.Init(c, damage, direction);
			SetScale();
			SetSpriteSize ();
			SetColor (c);
			SetDirection (direction);
		}

		private float GetStartingDepth(int x, int y)
		{
			return MonoSingleton<DepthManager>.instance.GetTokenDepth(type);
		}

		public virtual void SetDirection (Vector2i direction)
		{
			_etoken.SetDirection (direction);
		}

		private void SetScale()
		{
			transform.localScale = new Vector3 (_etoken.scale, _etoken.scale, 1);
		}

		/// <summary>
		/// Moves the logic one step and copies its new center to the transform; z keeps the depth
		/// chosen in SetPosition.
		/// </summary>
		public void Actualize ()
		{
			Vector2 c = _etoken.center;
			_etoken.Actualize();
			Vector2 offset = ((Vector2)_etoken.center - c) / MonoSingleton<GameBoard>.instance.cellSize;
			
			float z = transform.position.z;
			transform.position = new Vector3 (_etoken.center.x, _etoken.center.y, z);
		}
		
		protected abstract void SetColor (Color c);

		public void ReverseActualize ()
		{
			Vector2 c = _etoken.center;
			_etoken.ReverseActualize();
			Vector2 offset = ((Vector2)_etoken.center - c) / MonoSingleton<GameBoard>.instance.cellSize;
			
			float z = transform.position.z;
			transform.position = new Vector3 (_etoken.center.x, _etoken.center.y, z);
		}

		public bool Collide(IBubble bb)
		{
			return _etoken.Collide(bb);
		}

		protected abstract void SetSpriteSize ();

		public ETokenType type { get { return _etoken.type; } }
		public Rect bounds { get { return _etoken.bounds; } }
		public bool isAlive { get { return _etoken.IsAlive; } set { _etoken.IsAlive = value; } }
		public bool instantEffect { get { return _etoken.instantEffect; } }
		public List<Vector2i> colliderPoints { get { return _etoken.colliderPoints; } }
		protected virtual float offsetDepth { get { return 0; } }
	}
}
