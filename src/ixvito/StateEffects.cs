/*
 * Pooled visual effects laid over a bubble; FrozenEffect draws an ice block sized to the bubble
 * and plays the freeze sound.
 */
using CustomTools;
using UnityEngine;
using MemoryManagement;

namespace ixvito
{
	public class FrozenEffect : StateEffect
	{
		public override bool stopAnim { get { return true; } }
		[SerializeField]
		private MyRenderer _iceBlock;
		[SerializeField]
		private float _bubbleRatio = 1f;
		[SerializeField]
		private int _localDepth = -50;

		/// <summary>
		/// Ratio 1 makes the ice block the bubble's size; the local z, -50 by default, sets its
		/// depth relative to the parent.
		/// </summary>
		public override void Init (Vector2i bubbleSize)
		{
			_iceBlock.Size = bubbleSize * _bubbleRatio;
			Vector3 lp = transform.localPosition;
			lp.z = _localDepth;
			transform.localPosition = lp;
		}

		public override void PlaySound()
		{
			MonoSingleton<BubbleLibrary>.instance.PlayFreezeSound();
		}
	}

	public abstract class StateEffect : UnityPoolObject
	{
		public abstract bool stopAnim { get; }
		public abstract void Init (Vector2i bubbleSize);
		public abstract void PlaySound();
	}
}
