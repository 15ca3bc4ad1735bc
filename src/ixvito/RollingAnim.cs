/*
 * Rolls a body sideways by pairing two looping animation lists: a horizontal move measured in
 * body-renderer widths, and a rotation. StartAnim resets position and rotation, starts the move at
 * a random point, and starts the roll at the time that call returns so both play in step. When the
 * move ends, NextAnim restarts both lists together.
 */
using UnityEngine;
using CustomAnim;
using CustomTools;

namespace ixvito
{
	public class RollingAnim : MonoBehaviour
	{
		#region fields
		
		[SerializeField] private AnimComponent2D _animComp;
		[SerializeField] private AnimListConfig _move;
		[SerializeField] private AnimListConfig _roll;
		[SerializeField] private MyRenderer _bodyRenderer;
		private AnimListData _moveData;
		private AnimListData _rollData;

		#endregion
		
		#region unity API
		
		void Awake()
		{
			// Both lists are loaded once here, not on the first start.
			_moveData = AnimationManager.instance.GetAnimListData(_move);
			_animComp.localPosition.x.OverwriteBinding((x) => SetX(x));
			_rollData = AnimationManager.instance.GetAnimListData(_roll);
		}

		#endregion
		
		#region private
		
		void SetX(float x)
		{
			Vector3 pos = transform.localPosition;
			// For example, a body width of 2 and an animated x of 0.5 give local x 1.
			pos.x = x * _bodyRenderer.Size.x;
			transform.localPosition = pos;
		}

		#endregion
		
		#region public
		
		public void StartAnim()
		{
			_animComp.transform.localPosition = Vector3.zero;
			_animComp.transform.localRotation = Quaternion.identity;

			float previousTimeX = _animComp.localPosition.x.RandomStartAnimList(_moveData, NextAnim);
			_animComp.localRotation.StartAnimListAtSpecificTime(_rollData, previousTimeX);
		}

		public void NextAnim()
		{
			_animComp.localPosition.x.StartAnimList(_moveData, NextAnim);
			// The roll gets no end callback; only the move's end drives the loop.
			_animComp.localRotation.StartAnimList(_rollData);
		}

		public void StopAnim()
		{
			_animComp.localPosition.x.Stop();
			_animComp.localRotation.Stop();
		}

		#endregion
	}
}
