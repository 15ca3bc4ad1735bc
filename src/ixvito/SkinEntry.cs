/*
 * Pool entry for a skin: it reads its Skin from Prefab and makes its pool in the shared
 * UnityPoolTable on the first request, then returns that same pool.
 */
namespace ixvito
{
	using MemoryManagement;
	using CustomTools;

	public class SkinEntry : UnityPoolEntry
	{
		UnityPool _pool;

		public ESkinName skinName
		{
			get { return ((Skin)Prefab).skinName; }
		}

		public Skin skin
		{
			get { return (Skin)Prefab; }
		}

		public UnityPool AllocatePool()
		{
			if(_pool == null)
			{
				_pool = MonoSingleton<UnityPoolTable>.instance.AddPoolFromEntry(this); 
			}
			return _pool;
		}
	}
}
