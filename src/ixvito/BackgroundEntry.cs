/*
 * Manages one background screen. Display fits the renderer to a fixed aspect ratio inside the
 * screen, centers it and sizes each element to match. Scrolling moves the renderer's UVs, either
 * each frame by a velocity or by explicit offsets. Display, StartScrolling and StopScrolling all
 * reset the UVs, while PauseScrolling keeps them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ixvito
{
	public class BackgroundEntry : MonoBehaviour
	{
		#region fields
		
		[SerializeField] private MyRenderer _renderer;
		[SerializeField] private List<BackgroundElement> _elements = new List<BackgroundElement>();
		private bool _isScrolling = false;
		private Vector2 _velocity;

		#endregion
		
		#region public
		
		public void Display(Vector2 center, Vector2 screenSize, Vector2 ratio)
		{
			gameObject.SetActive(true);
			StopScrolling();

			float ratioRes = ratio.x/ratio.y;
			float screenRes = screenSize.x/screenSize.y;
			Vector2 size = new Vector2();
			// A screen wider than the ratio fills the screen width and derives the height. For
			// example, 16:9 on a 2000x1000 screen gives 1.78 < 2, so the size is 2000x1125 and
			// overflows vertically.
			if (ratioRes < screenRes)
			{
				size.x = screenSize.x;
				size.y = screenSize.x*(ratio.y/ratio.x);
			}
			else
			{
				size.x = screenSize.y*(ratio.x/ratio.y);
				size.y = screenSize.y;
			}
			transform.position = new Vector3(center.x, center.y, transform.position.z);
			_renderer.Size = size;

			// Elements are initialized after the renderer is sized, so they use the final
			// background size.
			for (int i = 0; i < _elements.Count; i++)
			{
				_elements[i].Init(_renderer.Size);
			}
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void StartScrolling(Vector2 velocity)
		{
			_isScrolling = true;
			_velocity = velocity;
			_renderer.ResetUvs();
		}
		
		public void PauseScrolling()
		{
			// Leaves the UV offset where it is, unlike StopScrolling.
			_isScrolling = false;
		}
		
		public void StopScrolling()
		{
			_isScrolling = false;
			_renderer.ResetUvs();
		}
		
		void Update()
		{
			if (_isScrolling)
			{
				Scroll();
			}
		}

		void Scroll()
		{
			// The step is scaled by frame time, so _velocity is an amount per second, not per
			// frame.
			_renderer.Scroll(_velocity * Time.deltaTime);
		}

		public void ManualScroll(Vector2 move)
		{
			_renderer.Scroll(move);
		}

		/// <summary>
		/// Moves only the elements' renderers; the background renderer itself is left alone.
		/// </summary>
		public void ManualScrollElements(Vector2 move)
		{
			for (int i = 0; i < _elements.Count; i++)
			{
				_elements[i].renderer.Scroll(move);
			}
		}

		#endregion
	}
}
