/*
 * Magma token view: a RotateAnim spins it from OnPreUsing until OnRelease, and its spin follows
 * the token's direction.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
	public class TokenMagma : TokenBase
	{
		[SerializeField]
		private MyRenderer _renderer;
		[SerializeField]
		private RotateAnim _rotate;
		[SerializeField]
		private float _depth;

		protected override float offsetDepth { get { return -0.01f; } }

		protected override ETokenBase ConstructEToken ()
		{
			return new ETokenMagma();
		}

		protected internal override void OnPreUsing ()
		{
			base.OnPreUsing ();
			_etoken.Reset();
			_rotate.SetStart(true);
			Vector3 p = transform.position;
			// This z lasts only until TokenBase.SetPosition replaces it with DepthManager's depth.
			p.z = _depth;
			transform.position = p;
		}

		protected override void SetSpriteSize ()
		{
			_renderer.Size = _etoken.unscaledSize;
		}
		
		protected override void SetColor (Color c)
		{
			_renderer.Color = c;
		}

		public override void SetDirection (Vector2i direction)
		{
			base.SetDirection (direction);

			// Sums the axes, so (1,0) gives rotation direction -1, (0,-1) gives 1, and (0,0) gives
			// 0.
			int dir = direction.x + direction.y;
			_rotate.SetDirection(-dir);
		}

		public override void OnRelease ()
		{
			_rotate.SetStart(false);
			base.OnRelease ();
		}
	}
}
