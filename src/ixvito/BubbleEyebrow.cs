/*
 * Pooled eyebrow sprite: Init sets the renderer size, and the current texture can be read but not
 * set.
 */
using MemoryManagement;
using UnityEngine;

namespace ixvito
{
	public class BubbleEyebrow : UnityPoolObject
	{
		#region fields
		
		[SerializeField] private MyRenderer _renderer;

		#endregion
		
		#region properties
		
		public Texture2D texture
		{
			get { return _renderer.Texture; }
		}

		#endregion
		
		#region public
		
		public void Init(Vector2 size)
		{
			_renderer.Size = size;
		}

		#endregion
	}
}
