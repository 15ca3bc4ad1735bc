/*
 * Builds and holds one AnimData per entry of an AnimListConfig, in config order, so a list
 * animation can step through them by index. totalTime adds up every entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CustomAnim
{
    [System.Serializable]
    public class AnimListData : MemoryManagement.Resource<AnimListData>
    {
        private List<AnimData> _datas = new List<AnimData>();

        public int count
        {
            get { return _datas.Count; }
        }

        public float totalTime
        {
            get
            {
                float total = 0f;
                for (int i = 0; i < _datas.Count; i++)
                {
                    total += _datas[i].totalTime;
                }

                return total;
            }
        }

        public AnimData this[int i]
        {
            get { return _datas[i]; }
        }

        /// <summary>
        /// Clears first, so a second Init on the same instance replaces the entries instead of
        /// appending. Each entry is built without start or end callbacks, since both are passed as
        /// null.
        /// </summary>
        public void Init(AnimListConfig config)
        {
            _datas.Clear();
            for (int i = 0; i < config.count; i++)
            {
                _datas.Add(CustomTools.MonoSingleton<AnimationManager>.instance.GetAnimData(config[i], null, null));
            }
        }
    }
}
