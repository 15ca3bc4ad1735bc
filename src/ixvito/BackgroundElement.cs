/*
 * Sizes and places one decorative element inside a background. Its width is a fraction of the
 * background width and its height is that width times an aspect value. Its position is given as
 * fractions of the background, measured from the background's center.
 */
using UnityEngine;
using System;

namespace ixvito
{
	public class BackgroundElement : MonoBehaviour
	{
		#region fields
		
		[Range(0, 1)][SerializeField] private float _positionRatioX = 0;
		[SerializeField][Range(0, 1)] private float _positionRatioY = 0;
		[SerializeField][Range(0, 1)] private float _sizeRatio;
		[SerializeField] private float _aspectRatio;
		[SerializeField] private MyRenderer _renderer;

		#endregion
		
		#region properties
		
		public MyRenderer renderer
		{
			get { return _renderer; }
		}

		#endregion

		#region public

		public void Init(Vector2 backgroundSize)
		{
			float width = backgroundSize.x * _sizeRatio;
			float height = width * _aspectRatio;
			_renderer.Size = new Vector2(width, height);

			// Ratio 0 maps to the left or bottom edge and 1 to the right or top edge. With a width
			// of 10 and a ratio of 0.25, posX = 2.5 - 5 = -2.5; z is left unchanged.
			float posX = _positionRatioX * backgroundSize.x - backgroundSize.x / 2.0f;
			float posY = _positionRatioY * backgroundSize.y - backgroundSize.y / 2.0f;
			transform.localPosition = new Vector3(posX, posY, transform.localPosition.z);
		}

		#endregion
	}
}
