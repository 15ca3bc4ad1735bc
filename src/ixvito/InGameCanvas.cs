/*
 * Holds the game's UI canvas and the ratio that UiParticleManager multiplies into each particle's
 * scale; Init places and sizes the canvas.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ixvito
{
	[RequireComponent(typeof(Canvas), typeof(CanvasScaler))]
	public class InGameCanvas : MonoBehaviour {
		private Canvas _canvas;
		private CanvasScaler _canvasScaler;
		private RectTransform _rectTransform;
		[SerializeField]
		private float _ratio = 50;

		public float ratio { get { return _ratio; } }

		private void Awake()
		{
			_canvas = GetComponent<Canvas>();
			_canvasScaler = GetComponent<CanvasScaler>();
			_rectTransform = GetComponent<RectTransform>();
		}

		public void Init(Vector2 center, Vector2 canvasSize, float depth)
		{
			_rectTransform.sizeDelta = canvasSize;
			_rectTransform.position = center;
			// Assigning a Vector2 to position sets z to 0, so z is restored to depth afterwards;
			// Init needs Awake to have cached _rectTransform.
			Vector3 p = _rectTransform.position;
			p.z =depth; 
			_rectTransform.position = p;
		}
	}
}
