/*
 * Holds the shared coin and crystal pools for mini-games. Init creates each pool only the first
 * time, so later StartGame calls reuse them. GetFreeCoin and GetFreeCrystal need Init to have run
 * first, because the pools are null until then.
 */
using UnityEngine;
using CustomTools;
using MemoryManagement;

namespace ixvito
{
    public class MiniGameCoinManager : MonoSingleton<MiniGameCoinManager>
    {
        [SerializeField]
        MiniGameCoin _coinModel;
        [SerializeField]
        MiniGameCrystal _crystalModel;
        [SerializeField]
        RefAudioClip _gainSound;

        UnityPool _coinPool;
        UnityPool _crystalPool;

        public RefAudioClip gainSound
        {
            get
            {
                return _gainSound;
            }
        }

        public void Init()
        {
            if(_coinPool == null)
            {
                _coinPool = MonoSingleton<UnityPoolTable>.instance.AddPool(_coinModel, 15, 1, mostlyStable: true, DdolPool: true);
            }
            if (_crystalPool == null)
            {
                _crystalPool = MonoSingleton<UnityPoolTable>.instance.AddPool(_crystalModel, 1, 1, mostlyStable: true, DdolPool: true);
            }
        }

        /// <summary>
        /// The pool resource is cast to the concrete type, which is valid because the pool is built
        /// from _coinModel.
        /// </summary>
        public MiniGameCoin GetFreeCoin()
        {
            return (MiniGameCoin)_coinPool.GetFreeResource();
        }

        public MiniGameCrystal GetFreeCrystal()
        {
            return (MiniGameCrystal)_crystalPool.GetFreeResource();
        }
    }
}
