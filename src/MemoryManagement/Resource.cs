/*
 * Base class for plain pooled objects; the self-referencing type parameter lets a derived type
 * work with a Pool of its own type. InitResource records the slot and owning pool and marks the
 * object unused. Release runs the OnRelease hook and then hands the object back to that pool, if
 * one was set.
 */
using System;
using UnityEngine;

namespace MemoryManagement{
	[Serializable]
	public class Resource<T> : IResource<T> where T : Resource<T>{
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
