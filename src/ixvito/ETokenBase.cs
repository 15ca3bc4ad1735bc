/*
 * Shared base for tokens. It holds damage, creator, a liveness flag and size, and leaves movement
 * and collision to subclasses. Init must run before bounds is read, because Init sets damage,
 * takes the size from the board's cell size, takes the scale for this token type from TokenArray,
 * and then calls the subclass SetDirection.
 */
using System.Collections.Generic;
using UnityEngine;
using CustomTools;

namespace ixvito
{
	public abstract class ETokenBase : IBubbleToken
	{
		/// <summary>
		/// The explicit isAlive interface property reads and writes this same field, and Reset sets
		/// it back to true.
		/// </summary>
		public bool IsAlive = true;

		private Vector2 _size;
		private float _scale;
		private IBubble _creator;
		private int _damage;

		protected ETokenBase()
		{
        }

		public abstract ETokenType type { get; }

		public abstract bool instantEffect { get; }
		public abstract List<Vector2i> colliderPoints { get; }
		public abstract Vector2i direction { get; }
		public abstract Vector2i center { get; }
		public abstract bool isIndestructible { get; }

		public abstract bool Collide(IBubble bb);
		public abstract void SetDirection(Vector2i direction);
		public abstract void Actualize();
        public abstract void ReverseActualize();
        public abstract void SetPosition(int x, int y);

        #region IBubbleToken
        bool IBubbleToken.isAlive { get { return IsAlive; } set { IsAlive = value; } } // in instantiator
		public IBubble creator { get { return _creator; } }
		public int damage { get { return _damage; } }
		public Rect bounds
		{
			get
			{
				Vector2 size = _size * _scale;
				// The rect is centered on the token. With cellSize 60 and scale 0.5 it is 30 by 30
				// and starts 15 units left of and below center.
				Vector2 pos = (Vector2)center - size * 0.5f;
				return new Rect(pos, size);
			}
		}

		public Vector2 unscaledSize
		{
			get { return _size; }
		}

		public float scale { get { return _scale; } }



        public void Release()
        {
            
        }

		public void Reset()
		{
			IsAlive = true;
		}

		public void SetCreator(IBubble bubble)
		{
			_creator = bubble;
		}

		public virtual void Init(Color c, int damage, Vector2i direction)
		{
			_damage = damage;
			_size = new Vector2(GameBoard.instance.cellSize, GameBoard.instance.cellSize);
			_scale = TokenArray.instance.GetScale(type);
			// SetDirection is dispatched to the subclass. Moving tokens compute their step here,
			// so GameBoard and GameSpecs must already be set up.
			SetDirection(direction);
		}
		#endregion
	}

}
