/*
 * Settings asset for one pool: the prefab to copy, a starting size of 100 and a growth step of 10
 * by default, and a manual allocation switch. It also holds parenting options, with a tag, and
 * switches for disabling and moving objects.
 */
using System;
using UnityEngine;
using CustomTools;

namespace MemoryManagement{
	[Serializable]
	public class UnityPoolEntry : ScriptableObject{
		[Header("Pool specs")]
		public UnityPoolObject Prefab;
		public bool ManualAllocation;
		public uint PoolSize = 100;
		public uint ExpandPoolSize = 10;

		[Header("Behavior")]
		public bool ResetParent = true;
		[TagSelector]
		public string ParentTag = String.Empty;

		public bool DisableObjects = true;
		public bool MoveObjects = true;
	}
}
