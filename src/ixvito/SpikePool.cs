/*
 * Singleton that hands out pooled spikes, casting each free pool resource to SpikeAnim.
 */
using UnityEngine;
using MemoryManagement;
using CustomTools;

namespace ixvito
{
	public class SpikePool : MonoSingleton<SpikePool>
	{
		#region fields
		
		[SerializeField] private UnityPoolEntry _entry;

		private UnityPool _pool;

		#endregion

		#region unity API
		
		void Start()
		{
		}

		#endregion
		
		#region public
		
		public SpikeAnim GetSpike()
		{
			return (SpikeAnim)_pool.GetFreeResource();
		}

		#endregion
	}
}
