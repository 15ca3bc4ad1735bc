/*
 * Base of every pooled view. Release runs OnRelease, whose base version hands the object back to
 * its pool, so overrides do their own cleanup and call the base last. OnPreUsing runs each time
 * the pool hands the object out. Pool is null for an object that no pool made.
 */
using UnityEngine;

namespace MemoryManagement
{
	public class UnityPoolObject : MonoBehaviour
	{
		public UnityPool Pool { get; internal set; }

		public void Release()
		{
			OnRelease();
		}

		public virtual void OnRelease()
		{
			if (Pool != null)
			{
				Pool.Release(this);
			}
		}

		protected internal virtual void OnPreUsing()
		{
		}
	}
}
