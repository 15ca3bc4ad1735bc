/*
 * Base for breath bubbles, whose subclasses choose only the logic object and the sprite angle. It
 * has no shadow, eyes, color or animations. Its z uses the shadow depth for its coordinate, and
 * its sprite is a cell-sized square scaled by the library's body scale and rotated by
 * GetBreathAngle. Hits from tokens and touches go straight to the logic object.
 */
using UnityEngine;

namespace ixvito
{
	public abstract class BubbleBreath : BubbleBase
	{
		#region fields
		
		[SerializeField] private MyRenderer _breath;
		
		#endregion

		#region protected override

		protected override bool needShadow
		{
			get{ return false; }
		}

		protected override bool needEyes
		{
			get{ return false; }
		}

		protected override void OnInit()
		{
		}
		
		public override void StartAnims()
		{
		}
		
		public override void StopAnims()
		{
		}
		
		public override void InitDisplayAnim()
		{
		}

		protected override void SetDepth()
		{
			Vector3 pos = transform.position;
			pos.z = DepthManager.instance.GetShadowDepth(coord);
			transform.position = pos;
		}

		protected override void SetSpriteSize()
		{
			float cellSize = GameBoard.instance.cellSize;
			Vector2 size = new Vector2(cellSize, cellSize);
			// For example, a cell size of 1 and a body scale of 0.8 give a 0.8 x 0.8 sprite.
			_breath.Size = size * BubbleLibrary.instance.bodyMechanicScale;
			float angle = GetBreathAngle();
			// Only the breath child is rotated; the bubble's own transform keeps its rotation.
			_breath.transform.localRotation = Quaternion.Euler(0, 0, angle);
		}

		protected override void SetColor()
		{
		}

		protected override bool __OnHitFromToken(IBubbleToken token)
		{
			return _ebubble.OnHitFromToken(token);
		}
		
		protected override bool __OnHitFromTouch()
		{
			return _ebubble.OnHitFromTouch();
		}

		public override void OnRelease()
		{
        	// Stops animations before the base release; StopAnims is empty here but can be
        	// overridden.
        	StopAnims();
        	base.OnRelease();
		}

		#endregion
		
		#region abstract

		protected abstract float GetBreathAngle();

		#endregion
	}
}
