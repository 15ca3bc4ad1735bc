/*
 * Laser tokens share one abstract base that sizes and tints a MyRenderer from the logic object;
 * the horizontal and vertical subclasses differ only in which ETokenBase they construct.
 */
using UnityEngine;

namespace ixvito
{
	public class BubbleTokenHLaser : BubbleTokenLaser
	{
		protected override ETokenBase ConstructEToken ()
		{
			return new ETokenHLaser();
		}
	}

	public abstract class BubbleTokenLaser : TokenBase
	{
		[SerializeField]
		private MyRenderer _renderer;
		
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

	public class BubbleTokenVLaser : BubbleTokenLaser
	{
		protected override ETokenBase ConstructEToken ()
		{
			return new ETokenVLaser();
		}
	}
}
