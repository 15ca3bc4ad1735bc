/*
 * Appearance animation that scales a root object from a start scale to a target scale over a set
 * duration and curve. Init puts the root at the start scale, which is zero by default, so it does
 * not show at full size before StartAnim runs with a caller-chosen delay. nextDelay is only
 * exposed for callers to read.
 */
using UnityEngine;
using CustomAnim;
using System;

namespace ixvito
{
	public class StartBubbleAnim : MonoBehaviour
	{
		#region fields

		[SerializeField] private float 		_nextDelay 		= 0.25f;
		[SerializeField] private Vector2 	_targetScale 	= new Vector2(1,1);
		[SerializeField] private Vector2 	_startScale 	= new Vector2(0,0);
		[SerializeField] private float		_duration 		= 0.3f;
		[SerializeField] private string		_curveName 		= "default";

		[SerializeField] private AnimComponent2D 	_anim;
		private AnimData _data;
		
		#endregion

		#region properties
		
		public float nextDelay
		{
			get { return _nextDelay; }
		}

		public Transform rootAnim
		{
			get { return _anim.transform; }
		}

		public AnimComponent2D anim
		{
			get { return _anim; }
		}
		
		#endregion
		
		#region public
		
		public void Init()
		{
			// The z scale is fixed at 1; only x and y are animated.
			_anim.transform.localScale = new Vector3(_startScale.x, _startScale.y, 1);
		}
		
		public void StartAnim(float delay, Action onEnd = null, Action onStart = null)
		{
			_anim.scale.StartAnimAt(_startScale, _targetScale, _duration, delay, onEnd, onStart, _curveName);
		}

		public void StopAnim()
		{
			_anim.scale.Stop();
		}

		#endregion
	}
}
