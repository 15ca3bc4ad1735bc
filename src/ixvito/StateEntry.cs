/*
 * Asset that ties a bubble state to an optional effect pool. Init registers the pool and empties
 * it, Load allocates it, and Unload clears it. The loaded flag tracks the last call, and Init must
 * run first because it creates the pool.
 */
namespace ixvito 
{
	using UnityEngine;
	using MemoryManagement;

	public class StateEntry : ScriptableObject
	{
		[SerializeField]
		EBubbleStateType	_state;

		[SerializeField]
		UnityPoolEntry		_stateEffectEntry;

		bool				_loaded;

		UnityPool			_stateEffectPool;

		public EBubbleStateType state
		{
			get { return _state; }
		}

		public bool loaded
		{
			get { return _loaded; }
		}

		public UnityPool stateEffectPool
		{
			get { return _stateEffectPool; }
		}
	
		public void Init()
		{
			_loaded = false;

			// Without an entry or prefab no pool exists, and Load and Unload only set the flag.
			if(_stateEffectEntry != null && _stateEffectEntry.Prefab != null)
			{
				_stateEffectPool = CustomTools.MonoSingleton<UnityPoolTable>.instance.AddPoolFromEntry(_stateEffectEntry);
				_stateEffectPool.Clear();
			}
		}

		public void Load()
		{
			_loaded = true;

			if(_stateEffectEntry != null && _stateEffectEntry.Prefab != null)
			{
				_stateEffectPool.Allocate();
			}
		}

		public void Unload()
		{
			_loaded = false;

			if(_stateEffectEntry != null && _stateEffectEntry.Prefab != null)
			{
				_stateEffectPool.Clear();
			}
		}
	}
}
