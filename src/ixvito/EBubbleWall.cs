/*
 * An obstacle bubble that is always collidable and reports life 1. Only a Magma token hit removes
 * it, by clearing _alive, and every hit returns false.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
	public class EBubbleWall : EBubbleBase
	{
		/// <summary>
		/// Drives alive through __alive instead of through life, so hits never subtract damage.
		/// </summary>
		private bool _alive = true;


		public EBubbleWall()
		{
			
		}

		public EBubbleWall (DBubble data) 
		{
			Init (data);
			_alive = true;
			
		}

		public EBubbleWall (IBubble bb) : base (bb)
		{
		}

		
		#region BUBBLE INTERFACE

		protected override bool __hitable { get { return false; } }

        	protected override bool __alive { get { return _alive; } }

		protected override bool __isCollidable { get { return true; } }

		protected override bool __obstacle { get { return true; } }

		protected override bool __destroyTokenOnCollision { get { return true; } }

		protected override bool __toRemove { get { return ! this.alive; } }

		public override EBubbleType type
		{
			get { return EBubbleType.Wall; }
		}

		/// <summary>
		/// Fixed value handed to the state, so the state receives 1 rather than the loaded life.
		/// </summary>
		protected override int __life { get { return 1; } }
		
		#endregion

		protected override bool __OnHitFromToken (IBubbleToken token)
		{
            if (token.type == ETokenType.Magma)
                _alive = false;
				
			return false;
		}

		protected override bool __OnHitFromTouch ()
		{
			return false;
		}
	}
}
