/*
 * Pairs one pooled object with a flag saying whether it is handed out; new entries start unused.
 */
using System;
using UnityEngine;

namespace MemoryManagement{
	[Serializable]
	public sealed class UnityResource{
		public UnityPoolObject PoolObject;
		public bool IsUsed;

		public UnityResource (UnityPoolObject poolObject){
			PoolObject = poolObject;
			IsUsed = false;
		}
	}
}
