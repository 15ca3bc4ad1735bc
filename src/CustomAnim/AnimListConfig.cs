/*
 * ScriptableObject asset holding an ordered, serialized list of AnimConfig entries with read-only
 * indexed access. AnimationManager.GetAnimListData takes one of these to build list runs.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CustomAnim {

    [System.Serializable]
    public class AnimListConfig : ScriptableObject {
        [SerializeField]
        List<AnimConfig> _configs = new List<AnimConfig>();

        /// <summary>
        /// Indices outside 0 to count-1 throw, as List does.
        /// </summary>
        public AnimConfig this[int i] {
            get {
                return _configs[i];
            }
        }

        public int count {
            get {
                return _configs.Count;
            }
        }
    }
}
