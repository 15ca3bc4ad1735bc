/*
 * Owns one pool per configured UI particle type and hands out particles already parented to the
 * in-game canvas and scaled by its ratio.
 */
using System.Collections.Generic;
using System;
using CustomTools;
using MemoryManagement;
using UnityEngine;

namespace ixvito
{
	public class UiParticleEntry : UnityPoolEntry
	{
		[SerializeField]
		public EUiParticle Type;
	}

	public class UiParticleManager : MonoSingleton<UiParticleManager>
	{
		[SerializeField]
		private InGameCanvas _canvas;
		[SerializeField]
		private List<UiParticleEntry> _entries = new List<UiParticleEntry>();
		private Dictionary<EUiParticle, UnityPool> _pools;

		private void Start()
		{
			Init();
		}

		private void Init()
		{
			_pools = new Dictionary<EUiParticle, UnityPool>();
			for(int i = 0; i < _entries.Count; i++)
			{
				UnityPool pool = MonoSingleton<UnityPoolTable>.instance.AddPoolFromEntry(_entries[i]);
				// Dictionary.Add throws if two entries share a Type.
				_pools.Add(_entries[i].Type, pool);
			}
		}

		/// <summary>
		/// Needs Start to have run; an unregistered type throws KeyNotFoundException. Parenting
		/// keeps local values, so the scale becomes the canvas ratio, 50 by default.
		/// </summary>
		public UnityPoolObject GetParticle(EUiParticle type)
		{
			UnityPoolObject p = _pools[type].GetFreeResource();
			p.transform.SetParent(_canvas.transform, false);
			p.transform.localScale = Vector3.one * _canvas.ratio;
			return p;
		}
	}
}
