/*
 * Token view for ESuperBlastToken logic; like the other tokens it sizes and tints its MyRenderer
 * from the logic object during TokenBase.Init.
 */
using UnityEngine;

namespace ixvito
{
	public class SuperBlastToken : TokenBase
	{
		[SerializeField]
		private MyRenderer _renderer;

		protected override ETokenBase ConstructEToken ()
		{
			return new ESuperBlastToken();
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
}
