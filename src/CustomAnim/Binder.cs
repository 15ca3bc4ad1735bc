/*
 * Binder wraps a fixed array of LinkerAnimF, one per setter, indexed by channel. LinkerAnimF
 * forwards each float written to its value to that setter. Anim<T> writes through the binder
 * directly, and AnimationManager wraps each binder[i] in a LerpAnimF for timed runs.
 */
using CustomTools;
using MemoryManagement;
using System;

namespace CustomAnim {

    [Serializable]
    public class Binder {

        [UnityEngine.SerializeField]
        LinkerAnimF[] _linkers;

        /// <summary>
        /// The channel count is fixed at construction by sets.Length; the linkers are created with
        /// new, not taken from the pool.
        /// </summary>
        public Binder(Action<float>[] sets) {
            _linkers = new LinkerAnimF[sets.Length];

            for (int i = 0; i < _linkers.Length; i++) {       
                _linkers[i] = new LinkerAnimF();
                _linkers[i].Init(sets[i]);
            }
        }

        public LinkerAnimF this[int i] {
            get {
                return _linkers[i];
            }
        }

        public int size {
            get {
                return _linkers.Length;
            }
        }
    }

    public class LinkerAnimF : Resource<LinkerAnimF> {
        protected Action<float> _set;

        /// <summary>
        /// Write-only; the setter runs synchronously. Writing before Init invokes a null delegate
        /// and throws NullReferenceException.
        /// </summary>
        public float value {
            set {
                _set(value);
            }
        }

        public virtual void Init(Action<float> set) {
            _set = set;
        }
    }
}
