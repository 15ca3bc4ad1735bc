/*
 * The same pooling base as Resource, but the pooled items are ScriptableObject instances.
 * InitResource stores the index and pool and clears the used flag. Release calls OnRelease first,
 * so a subclass can reset its state before the pool takes the object back.
 */
using System;
using UnityEngine;

namespace MemoryManagement{
	[Serializable]
	public class ScriptableResource<T> : ScriptableObject, IResource<T> where T : ScriptableResource<T>{
		private bool _used = false;
		private int _poolIndex;
		private Pool<T> _pool = null;
		
		public bool used{ 
			get{ return _used; } 
			set{ _used = value; }
		}
		
		public int poolIndex{ get{ return _poolIndex; } }


		public virtual void InitResource(int poolIndex, Pool<T> pool){
			_poolIndex = poolIndex;
			_pool = pool;
			used = false;
		}

		public void Release(){
			OnRelease ();
			if (_pool != null) {
				_pool.ReleaseResource (this);
			}
		}

		protected virtual void OnRelease(){
			
		}
	}
}
