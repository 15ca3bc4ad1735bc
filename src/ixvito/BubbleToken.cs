/*
 * Defines token views that pair a pooled TokenBase with a MyRenderer: each concrete class picks
 * its ETokenBase logic type, and TokenBase.Init pushes the logic's size and color to the renderer.
 * FakeToken instead stands in as an IBubbleToken that carries only a damage value.
 */
using System.Collections.Generic;
using System;
using CustomTools;
using UnityEngine;

namespace ixvito
{
	/// <summary>
	/// Bubble token whose logic comes from EBubbleToken and which MyRenderer draws.
	/// </summary>
	public class BubbleToken : TokenBase
	{
		[SerializeField]
		private MyRenderer _renderer;
		
		protected override ETokenBase ConstructEToken ()
		{
			return new EBubbleToken();
		}

		/// <summary>
		/// base.OnPreUsing constructs the logic object on first use and resets it, so _etoken is
		/// never null when Reset runs here.
		/// </summary>
		protected internal override void OnPreUsing ()
		{
			base.OnPreUsing ();
			_etoken.Reset();
		}

		/// <summary>
		/// Uses the unscaled size because TokenBase.SetScale, called just before this in Init,
		/// already puts the scale on the transform.
		/// </summary>
		protected override void SetSpriteSize ()
		{
			_renderer.Size = _etoken.unscaledSize;
		}
		
		/// <summary>
		/// MyRenderer only schedules a mesh rebuild when the color actually differs from its
		/// current one.
		/// </summary>
		protected override void SetColor (Color c)
		{
			_renderer.Color = c;
		}
	}
	
	/// <summary>
	/// Same wiring as BubbleToken, but backed by ETokenBomb logic.
	/// </summary>
	public class BubbleTokenBomb : TokenBase
	{
		[SerializeField]
		private MyRenderer _renderer;
		
		protected override ETokenBase ConstructEToken ()
		{
			return new ETokenBomb();
		}
		
		protected internal override void OnPreUsing ()
		{
			base.OnPreUsing ();
			_etoken.Reset();
		}
		
		protected override void SetSpriteSize ()
		{
			_renderer.Size = _etoken.unscaledSize;
		}
		
		protected override void SetColor (Color c)
		{
			_renderer.Color = c;
		}
	}
	
	/// <summary>
	/// IBubbleToken that holds only a damage value fixed at construction and reports itself as
	/// never indestructible.
	/// </summary>
	public class FakeToken : IBubbleToken
	{
		private int _damage;

		public FakeToken(int damage)
		{
			_damage = damage;
		}
		
		bool IBubbleToken.isAlive
		{
			get
			{
				throw new NotImplementedException();
			}
			set
			{
				throw new NotImplementedException();
			}
		}
		
		public Rect bounds
		{
			get
			{
				throw new NotImplementedException();
			}
		}
		
		public Vector2i center
		{
			get
			{
				throw new NotImplementedException();
			}
		}
		
		public List<Vector2i> colliderPoints
		{
			get
			{
				throw new NotImplementedException();
			}
		}
		
		public IBubble creator
		{
			get
			{
				throw new NotImplementedException();
			}
		}
		
		public int damage
		{
			get
			{
				return _damage;
			}
		}
		
		public Vector2i direction
		{
			get
			{
				throw new NotImplementedException();
			}
		}
		
		public bool instantEffect
		{
			get
			{
				throw new NotImplementedException();
			}
		}
		
		public bool isAlive
		{
			get
			{
				throw new NotImplementedException();
			}
		}
		
		public ETokenType type
		{
			get
			{
				throw new NotImplementedException();
			}
		}
		
		public bool isIndestructible
		{
			get { return false; }
		}
		
		public void Actualize ()
		{
			throw new NotImplementedException();
		}
		
		public bool Collide (IBubble bb)
		{
			throw new NotImplementedException();
		}
		
		public void Init (Color c, int damage, Vector2i direction)
		{
			throw new NotImplementedException();
		}
		
		public void Release ()
		{
			throw new NotImplementedException();
		}
		
		public void ReverseActualize ()
		{
			throw new NotImplementedException();
		}
		
		public void SetCreator (IBubble bubble)
		{
			throw new NotImplementedException();
		}
		
		public void SetDirection (Vector2i direction)
		{
			throw new NotImplementedException();
		}
		
		public void SetPosition (int x, int y)
		{
			throw new NotImplementedException();
		}
	}
}
