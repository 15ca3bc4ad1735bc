/*
 * Drives blinking through the required Texture2DAnim, fetching it on first use by any method.
 * StartAnim begins a randomly started cycle, and StopAnim halts it and shows texture 0 again.
 */
using UnityEngine;
using CustomAnim;

namespace ixvito
{
	[RequireComponent(typeof(Texture2DAnim))]
	public class BlinkEyeAnim : MonoBehaviour
	{
		#region fields
		
		private Texture2DAnim _anim;

		#endregion
		
		#region public
		
		public void StartAnim()
		{
			if (_anim == null)
			{
				_anim = GetComponent<Texture2DAnim>();
			}
			_anim.RandomStartCycleAnim();
		}
		
		public void StopAnim()
		{
			if (_anim == null)
			{
				_anim = GetComponent<Texture2DAnim>();
			}
			_anim.StopAnim();
			SetAtStart();
		}
		
		public void SetAtStart()
		{
			if (_anim == null)
			{
				_anim = GetComponent<Texture2DAnim>();
			}
			_anim.SetTexture(0);
		}
		
		#endregion
	}
}
