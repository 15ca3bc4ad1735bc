/*
 * Interpolates one float between a start and a target and writes each result into the linked
 * LinkerAnimF's value.
 */
using UnityEngine;

namespace CustomAnim
{
    public class LerpAnimF : MemoryManagement.Resource<LerpAnimF>
    {
        [SerializeField] 
        private float _start;
        [SerializeField] 
        private float _target;
        [SerializeField]
        private LinkerAnimF _linker;
        
        public void Init(LinkerAnimF linker)
        {
            _linker = linker;
        }

        public void Set(float start, float target)
        {
            _start = start;
            _target = target;
        }
        
        public float LerpUnclamped(float curveTime)
        {
            // Unclamped, so curves that overshoot go past the range: start 0, target 10 and t 1.2
            // give 12.
            float result = Mathf.LerpUnclamped(_start, _target, curveTime);
            _linker.value = result;
            return result;
        }
    }
}
