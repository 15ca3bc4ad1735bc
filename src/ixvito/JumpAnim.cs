/*
 * Makes an object hop by looping an animation list on the y local-position channel. Awake rebinds
 * that channel so its values are fractions of the object's own renderer height. StartAnim loads
 * the data once, starts at a random point and returns the float that start gives. NextAnim replays
 * the list at each end until StopAnim.
 */
using UnityEngine;
using CustomTools;
using CustomAnim;

namespace ixvito
{
	[RequireComponent(typeof(AnimComponent2D), typeof(MyRenderer))]
	public class JumpAnim : MonoBehaviour
	{
		#region fields
		
		[SerializeField] private AnimListConfig _animListConfig;
		
		private AnimListData _data;
		private MyRenderer _renderer;
		private AnimComponent2D _anim;

		#endregion
		
		#region unity API
		void Awake ()
		{
			_renderer = GetComponent<MyRenderer>();
			_anim = GetComponent<AnimComponent2D>();
			_anim.localPosition.y.OverwriteBinding((y) => SetY(y));
		}

		#endregion
		
		#region private
		
		void SetY(float y)
		{
			Vector3 pos = transform.localPosition;
			// For example, a renderer height of 1.5 and an animated y of 0.2 give local y 0.3; x
			// and z are kept.
			pos.y = y * _renderer.Size.y;
			transform.localPosition = pos;
		}

		#endregion
		
		#region public
		
		public float StartAnim()
		{
			if (_data == null)
			{
				_data = AnimationManager.instance.GetAnimListData(_animListConfig);
			}
			return _anim.localPosition.y.RandomStartAnimList(_data, NextAnim);
		}

		public void NextAnim()
		{
			_anim.localPosition.y.StartAnimList(_data, NextAnim);
		}

		public void StopAnim()
		{
			_anim.localPosition.y.Stop();
		}
		
		#endregion
	}
}
