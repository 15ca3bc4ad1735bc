/*
 * Creates a UnityPool from the serialized entry at Start and hands out free pooled UiBubble
 * instances from it.
 */
using MemoryManagement;
using CustomTools;

namespace ixvito {
    public class UiBubbleLibrary : MonoSingleton<UiBubbleLibrary> {
        [UnityEngine.SerializeField]
        private UnityPoolEntry _entry;

        private UnityPool _pool;

        private void Start() {
            Init();
        }

        public void Init() {
            _pool = MonoSingleton<UnityPoolTable>.instance.AddPoolFromEntry(_entry);
        }

        public UiBubble GetBubble() {
            return (UiBubble)_pool.GetFreeResource();
        }
    }
}
