/*
 * Pointer sprite for the current hint step. Init sizes it to one board cell, SetPosition places it
 * on a cell and keeps its z, and StartAnim runs a scale animation until it is stopped or the
 * object is disabled.
 */
namespace ixvito
{
	using CustomTools;
	using CustomAnim;
	using UnityEngine;

	[RequireComponent(typeof(MyRenderer), typeof(AnimComponent2D))]
	public class HintPointer : MonoBehaviour 
	{
		[SerializeField]
		AnimConfig			_config;

		MyRenderer			_renderer;
		AnimComponent2D		_anim;

		void Awake()
		{
			_renderer 	= GetComponent<MyRenderer>();
			_anim		= GetComponent<AnimComponent2D>();
		}

		public void Init()
		{
			int cellSize = MonoSingleton<GameBoard>.instance.cellSize;
			_renderer.Size 	= new Vector2(cellSize, cellSize);
		}

		public void SetPosition(DTouch touch)
		{
			Vector2 p 		= MonoSingleton<GameBoard>.instance.GetCellPosition(touch.Col, touch.Row);
			transform.position = new Vector3(p.x, p.y, transform.position.z);
		}

		public void StartAnim()
		{
			// StartAnim passes itself as a callback, so the animation starts again whenever that
			// callback fires.
			_anim.scale.StartAnimAt(_config, 0, StartAnim, null);
		}

		public void	StopAnim()
		{
			if(_anim != null)
			{
				_anim.scale.Stop(false);
			}
		}

		void OnDisable()
		{
			StopAnim();
		}
	}
}
