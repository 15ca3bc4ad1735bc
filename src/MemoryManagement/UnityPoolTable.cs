/*
 * Scene-wide register of UnityPools: one pool per entry, and one per prefab for pools made from
 * arguments, so asking again returns the pool already made. Copies live under this object, or
 * under a holder kept across scene loads for a DdolPool. A mostlyStable pool makes its copies at
 * once; otherwise they are made as they are asked for.
 */
using System.Collections.Generic;
using CustomTools;
using UnityEngine;

namespace MemoryManagement
{
	public class UnityPoolTable : MonoSingleton<UnityPoolTable>
	{
		private Dictionary<Object, UnityPool> _pools = new Dictionary<Object, UnityPool>();

		public UnityPool AddPoolFromEntry(UnityPoolEntry entry)
		{
			UnityPool pool;
			if (!_pools.TryGetValue(entry, out pool))
			{
				pool = new UnityPool(entry, transform);
				_pools.Add(entry, pool);
			}
			return pool;
		}

		public UnityPool AddPool(UnityPoolObject prefab, uint size, uint expand = 10, bool resetParent = true, bool disableObjects = true, bool moveObjects = true, string parentTag = null, bool mostlyStable = false, bool DdolPool = false)
		{
			UnityPool pool;
			if (!_pools.TryGetValue(prefab, out pool))
			{
				UnityPoolEntry entry = ScriptableObject.CreateInstance<UnityPoolEntry>();
				entry.Prefab = prefab;
				entry.PoolSize = size;
				entry.ExpandPoolSize = expand;
				entry.ResetParent = resetParent;
				entry.DisableObjects = disableObjects;
				entry.MoveObjects = moveObjects;
				entry.ParentTag = parentTag ?? string.Empty;
				entry.ManualAllocation = !mostlyStable;

				Transform holder = transform;
				if (DdolPool)
				{
					holder = new GameObject(prefab.name + " Pool").transform;
					DontDestroyOnLoad(holder.gameObject);
				}
				pool = new UnityPool(entry, holder);
				_pools.Add(prefab, pool);
			}
			return pool;
		}
	}
}
