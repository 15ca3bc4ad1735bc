/*
 * Moves the eyes by looping an animation list on the y local-position channel. Awake rebinds both
 * position channels so animated values are fractions of the eye renderer's size, not raw
 * positions. StartAnimAtSpecificTime loads the list data once and starts at the given time. Each
 * end calls NextAnim to play the list again, until StopAnim.
 */
using UnityEngine;
using CustomAnim;
using CustomTools;

namespace ixvito
{
	[RequireComponent(typeof(AnimComponent2D))]
	public class EyeAnim : MonoBehaviour
	{
		#region fields
		
		[SerializeField] private AnimListConfig _animListConfig;
		[SerializeField] private MyRenderer _renderer;
		
		private AnimListData _data;
		private AnimComponent2D _anim;

		#endregion
		
		#region properties
		
		public AnimComponent2D animComp
		{
			get { return _anim; }
		}

		#endregion
		
		#region unity API

		void Awake ()
		{
			_anim = GetComponent<AnimComponent2D>();
			// Rebinding means animated x and y values go through SetX and SetY instead of being
			// written to the transform directly.
			_anim.localPosition.x.OverwriteBinding((x) => SetX(x));
			_anim.localPosition.y.OverwriteBinding((y) => SetY(y));
		}

		#endregion
		
		#region public
		
		public void StartAnimAtSpecificTime(float specificTime)
		{
			if (_data == null)
			{
				// NextAnim reads _data, so the list has to be started here before it can loop.
				_data = AnimationManager.instance.GetAnimListData(_animListConfig);
			}
			_anim.localPosition.y.StartAnimListAtSpecificTime(_data, specificTime, NextAnim);
		}

		public void StopAnim()
		{
			_anim.localPosition.y.Stop();
		}

		#endregion
		
		#region private
		
		void NextAnim()
		{
			_anim.localPosition.y.StartAnimList(_data, NextAnim);
		}
		
		void SetX(float x)
		{
			Vector3 pos = transform.localPosition;
			pos.x = x * _renderer.Size.x;
			transform.localPosition = pos;
		}
		
		void SetY(float y)
		{
			Vector3 pos = transform.localPosition;
			// For example, a renderer height of 2 and an animated y of 0.1 put the eyes at local y
			// 0.2; x and z are kept.
			pos.y = y * _renderer.Size.y;
			transform.localPosition = pos;
		}

		#endregion
	}
}
