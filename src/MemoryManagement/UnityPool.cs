/*
 * Pool of copies of one prefab, run by the settings of its UnityPoolEntry. Unless allocation is
 * manual, PoolSize copies are made at once; when none is free, ExpandPoolSize more are made. Copies
 * live under the pool's holder, or under an active object tagged ParentTag if there is one. A free copy is, as the entry
 * says, put back under that parent, moved far out of view and disabled.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MemoryManagement
{
	public class UnityPool
	{
		private static readonly Vector3 _parkPosition = new Vector3(-10000f, -10000f, 0f);

		private UnityPoolEntry _entry;
		private Transform _holder;
		private List<UnityResource> _resources = new List<UnityResource>();

		private Transform parent
		{
			get
			{
				if (!string.IsNullOrEmpty(_entry.ParentTag))
				{
					foreach (Transform t in Object.FindObjectsOfType<Transform>())
					{
						if (t.gameObject.tag == _entry.ParentTag)
						{
							return t;
						}
					}
				}
				return _holder;
			}
		}

		public UnityPool(UnityPoolEntry entry, Transform holder)
		{
			_entry = entry;
			_holder = holder;
			if (!entry.ManualAllocation)
			{
				Allocate();
			}
		}

		/// <summary>
		/// Makes copies until the pool holds PoolSize of them.
		/// </summary>
		public void Allocate()
		{
			while (_resources.Count < _entry.PoolSize)
			{
				Create();
			}
		}

		/// <summary>
		/// Destroys every copy, free or in use; the pool can be allocated again afterwards.
		/// </summary>
		public void Clear()
		{
			foreach (UnityResource resource in _resources)
			{
				resource.PoolObject.Pool = null;
				Object.Destroy(resource.PoolObject.gameObject);
			}
			_resources.Clear();
		}

		public UnityPoolObject GetFreeResource()
		{
			UnityResource free = _resources.Find(r => !r.IsUsed);
			if (free == null)
			{
				free = Create();
				for (uint i = 1; i < _entry.ExpandPoolSize; i++)
				{
					Create();
				}
			}
			free.IsUsed = true;
			free.PoolObject.gameObject.SetActive(true);
			free.PoolObject.OnPreUsing();
			return free.PoolObject;
		}

		internal void Release(UnityPoolObject poolObject)
		{
			_resources.Find(r => r.PoolObject == poolObject).IsUsed = false;
			Park(poolObject);
		}

		private UnityResource Create()
		{
			UnityPoolObject poolObject = Object.Instantiate(_entry.Prefab, parent);
			poolObject.Pool = this;
			Park(poolObject);
			UnityResource resource = new UnityResource(poolObject);
			_resources.Add(resource);
			return resource;
		}

		private void Park(UnityPoolObject poolObject)
		{
			if (_entry.ResetParent)
			{
				poolObject.transform.SetParent(parent, false);
			}
			if (_entry.MoveObjects)
			{
				poolObject.transform.position = _parkPosition;
			}
			if (_entry.DisableObjects)
			{
				poolObject.gameObject.SetActive(false);
			}
		}
	}
}
