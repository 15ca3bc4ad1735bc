/*
 * Loops a scale animation list for a rebound. StartAnim loads the list data once, starts at a
 * random point and returns the float that start gives. Each end calls NextAnim to play again until
 * StopAnim. Awake must have fetched the AnimComponent2D first.
 */
using UnityEngine;
using CustomAnim;
using CustomTools;

namespace ixvito
{
	[RequireComponent(typeof(AnimComponent2D))]
	public class ReboundBodyAnim : MonoBehaviour
	{
		#region fields
		
		[SerializeField] private AnimListConfig _animListConfig;
		
		private AnimListData _data;
		private AnimComponent2D _anim;

		#endregion
		
		#region unity API
		
		void Awake()
		{
			_anim = GetComponent<AnimComponent2D>();
		}

		#endregion
		
		#region public
		
		public float StartAnim()
		{
			if (_data == null)
			{
				_data = AnimationManager.instance.GetAnimListData(_animListConfig);
			}
			return _anim.scale.RandomStartAnimList(_data, NextAnim);
		}
		
		public void NextAnim()
		{
			_anim.scale.StartAnimList(_data, NextAnim);
		}
		
		public void StopAnim()
		{
			_anim.scale.Stop();
		}

		#endregion
	}
}
