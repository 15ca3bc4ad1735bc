/*
 * Surrounds a bubble with a ring of pooled spikes. Init releases the spikes from any earlier call,
 * takes _spikeCount new ones from SpikePool, parents and sizes them from the bubble size, then
 * spreads them evenly around the center. Later steps index the list filled by earlier ones, so the
 * order in Init matters. StartAnim and StopAnim pass through to each spike in the list.
 */
using UnityEngine;
using CustomAnim;
using CustomTools;
using System.Collections.Generic;
using MemoryManagement;

namespace ixvito
{
	[RequireComponent(typeof(AnimComponent2D))]
	public class SuperBlastAnim : MonoBehaviour
	{
		#region fields

		[SerializeField] private float _sizeRatioFromBubble;
		[SerializeField] private float _offsetRatio;
		[SerializeField] private int _spikeCount;
		[SerializeField] private AnimConfig _moveConfig;
		private List<SpikeAnim> _spikes = new List<SpikeAnim>();
		
		#endregion
		
		#region public

		public void Init(Vector2 bubbleSize)
		{
			ClearSpikes();
			InstanciateSpikes();
			ResizeSpikes(bubbleSize);
			PlaceSpikes(bubbleSize);
		}

		public void StartAnim()
		{
			for (int i = 0; i < _spikes.Count; i++)
			{
				_spikes[i].StartAnim();
			}
		}
		
		public void StopAnim()
		{
			for (int i = 0; i < _spikes.Count; i++)
			{
				_spikes[i].Stop();
			}
		}

		#endregion
		
		#region private

		private void ClearSpikes()
		{
			for (int i = 0; i < _spikes.Count; i++)
			{
				// Each spike goes back to its pool before the list is emptied, so repeated Init
				// calls do not keep old spikes.
				_spikes[i].Release();
			}
			_spikes.Clear();
		}
		
		private void InstanciateSpikes()
		{
			for (int i = 0; i < _spikeCount; i++)
			{
				_spikes.Add(SpikePool.instance.GetSpike());
			}
		}
		
		private void ResizeSpikes(Vector2 bubbleSize)
		{
			Vector2 size = bubbleSize * _sizeRatioFromBubble;
			for (int i = 0; i < _spikeCount; i++)
			{
				// Reparenting and resetting the scale make spike size and position local to this
				// object.
				_spikes[i].transform.parent = transform;
				_spikes[i].transform.localScale = Vector3.one;
				_spikes[i].Init(size, _moveConfig);
			}
		}
		
		private void PlaceSpikes(Vector2 bubbleSize)
		{
			// With no spikes, returning here avoids dividing by zero below.
			if (_spikes.Count == 0)
			{
				return;
			}

			// Spikes are spaced evenly: 8 spikes give 45 degrees, at angles 0, 45, ... 315.
			float angle = 360f/_spikes.Count;
			// The radius is half the bubble height plus a fraction of it. For example, a height of
			// 2 and an offset of 0.25 give 1 + 0.5 = 1.5.
			float distance = bubbleSize.y / 2.0f + _offsetRatio * bubbleSize.y;
			Vector2 center = Vector2.zero;
			for (int i = 0; i < _spikeCount; i++)
			{
				float projAngle = i * angle;
				Vector2 pos = MathHelper.ProjectPoint(center, projAngle, distance);
				_spikes[i].transform.localPosition = pos;
				// Rotation is reset before turning by the spike's angle about z, so repeated Init
				// calls do not add up.
				_spikes[i].transform.rotation = Quaternion.identity;
				_spikes[i].transform.Rotate(Vector3.forward, projAngle);
			}
		}

		#endregion
	}
}
