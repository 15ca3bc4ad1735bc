/*
 * Bubble with a shield on one side, chosen by each subclass. A token travelling in the blocked
 * direction does nothing unless it has an instant effect; any other token hit, and every touch,
 * takes life away. When life reaches zero or below, the bubble bursts into four Blast tokens of
 * damage 1 sent outward from its center, then reports itself for removal. It is not hitable and
 * not an obstacle, but stays collidable while alive and destroys tokens that collide with it.
 */
using UnityEngine;
using CustomTools;

namespace ixvito
{
	public abstract class EBubbleShield : EBubbleBase
	{
		protected enum ShieldPosition
		{
			Left, Top, Right, Bottom
		}

		protected abstract ShieldPosition shieldPosition { get; }

		public EBubbleShield() : base()
		{
		}

		public EBubbleShield(DBubble data) : this()
		{
			Init(data);
		}

		public EBubbleShield(IBubble bb) : base(bb)
		{
		}

		protected override bool __hitable
		{
			get
			{
				return false;
			}
		}

		protected override bool __alive
		{
			get
			{
				return life > 0;
			}
		}

		protected override bool __isCollidable
		{
			get
			{
				return alive;
			}
		}

		protected override bool __obstacle
		{
			get
			{
				return false;
			}
		}

		protected override bool __destroyTokenOnCollision
		{
			get
			{
				return true;
			}
		}

		protected override bool __toRemove
		{
			get
			{
				return !alive;
			}
		}

		/// <summary>
		/// Maps the shielded side to the travel direction of tokens arriving on that side. Example:
		/// Left maps to (1,0), a token moving toward +x. Vector2i.zero is returned for any other
		/// value.
		/// </summary>
		private Vector2i GetBlockedDirection(ShieldPosition pos)
		{
			switch (pos)
			{
				case ShieldPosition.Left: return new Vector2i(1, 0);
				case ShieldPosition.Top: return new Vector2i(0, -1);
				case ShieldPosition.Right: return new Vector2i(-1, 0);
				case ShieldPosition.Bottom: return new Vector2i(0, 1);
			}
			return Vector2i.zero;
		}

		/// <summary>
		/// Allocates one Blast token per axis direction, each set to the bubble's color and placed
		/// at its center, with creator passed through to each.
		/// </summary>
		private void Explode(IBubble creator)
		{
			int x = center.x;
			int y = center.y;
			Color c = MonoSingleton<BubbleLibrary>.instance.GetTokenColor(type);
			int dmg = 1;

			IBubbleToken t = MonoSingleton<TokenArray>.instance.Allocate(ETokenType.Blast, false);
			t.SetCreator(creator);
			t.Init(c, dmg, new Vector2i(0, +1));
			t.SetPosition(x, y);
			t.ReverseActualize();

			t = MonoSingleton<TokenArray>.instance.Allocate(ETokenType.Blast, false);
			t.SetCreator(creator);
			t.Init(c, dmg, new Vector2i(-1, 0));
			t.SetPosition(x, y);
			t.ReverseActualize();

			t = MonoSingleton<TokenArray>.instance.Allocate(ETokenType.Blast, false);
			t.SetCreator(creator);
			t.Init(c, dmg, new Vector2i(0, -1));
			t.SetPosition(x, y);
			t.ReverseActualize();

			t = MonoSingleton<TokenArray>.instance.Allocate(ETokenType.Blast, false);
			t.SetCreator(creator);
			t.Init(c, dmg, new Vector2i(+1, 0));
			t.SetPosition(x, y);
			t.ReverseActualize();
		}

		/// <summary>
		/// Returns true only on the hit that kills the bubble. Once it is dead, further damage is
		/// ignored and returns false, so Explode runs at most once.
		/// </summary>
		public bool TakeDamage(int damage, IBubble creator)
		{
			if (!alive)
			{
				return false;
			}
			_life -= damage;
			if (!alive)
			{
				Explode(creator);
				return true;
			}
			return false;
		}

		public bool OnPopFromToken(IBubbleToken token)
		{
			if (!token.instantEffect)
			{
				Vector2i shield = GetBlockedDirection(shieldPosition);
				if (token.direction == shield)
				{
					return false;
				}
			}
			// The bubble passes itself as the creator, so its blast tokens are credited to this
			// bubble rather than to the incoming token's source.
			return TakeDamage(token.damage, this);
		}

		protected override bool __OnHitFromToken(IBubbleToken token)
		{
			return OnPopFromToken(token);
		}

		protected override bool __OnHitFromTouch()
		{
			return TakeDamage(1, this);
		}
	}
}
