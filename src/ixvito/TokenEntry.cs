/*
 * Settings for one token type: the type, a scale from 0 to 2 read through TokenArray.GetScale, and
 * a pool entry that Init turns into a pool.
 */
namespace ixvito 
{
	using UnityEngine;
	using MemoryManagement;

	public class TokenEntry : ScriptableObject
	{
		[SerializeField]
		ETokenType	_type;

		[SerializeField, Range(0, 2)]
		float		_scale;
		
		[SerializeField]
		UnityPoolEntry	_poolEntry;
		UnityPool		_pool;

		public ETokenType type
		{ 
			get{ return _type; } 
		}

		public UnityPool pool
		{ 
			get{ return _pool; } 
		}

		public float scale
		{
			get { return _scale; }
		}

		public void Init()
		{
			_pool = CustomTools.MonoSingleton<UnityPoolTable>.instance.AddPoolFromEntry(_poolEntry);
		}
	}
}
