/*
 * Holds the numbers one animation needs: start and target arrays of floats, a duration, a delay
 * and a curve. Init sizes and resets them, Set changes the timing and curve, and Copy pulls
 * everything from another config.
 */
using UnityEngine;
using MemoryManagement;

namespace CustomAnim
{
    [System.Serializable]
    public class AnimConfig : ScriptableResource<AnimConfig>
    {
        [SerializeField] float[] _start;
        [SerializeField] float[] _target;
        [SerializeField] float _duration;
        [SerializeField] float _delay;
        [SerializeField] CurveAnim _curve;

        public AnimConfig(int size)
        {
            Init(size);
        }

        public float[] start { get { return _start; } }
        public float[] target { get { return _target; } }

        public float duration { get { return _duration; } }
        public float delay { get { return _delay; } }
        public CurveAnim curve { get { return _curve; } }

        public void Init(int size)
        {
            _start = new float[size];
            _target = new float[size];
            _duration = 0f;
            _delay = 0f;
            _curve = null;
        }

        public void Set(float duration, float delay, CurveAnim curve)
        {
            _duration = duration;
            _delay = delay;
            _curve = curve;
        }

        /// <summary>
        /// The curve reference is shared, not duplicated. Arrays are reallocated when missing, or
        /// when resizeArrays is set and the lengths differ; otherwise only the shorter length is
        /// copied. E.g. own length 2, source 3, resizeArrays false: elements 0 and 1 are copied and
        /// element 2 is ignored.
        /// </summary>
        public void Copy(AnimConfig config, bool resizeArrays = true)
        {
            _duration = config.duration;
            _delay = config.delay;
            _curve = config.curve;
            if (_start == null || (resizeArrays && _start.Length != config.start.Length))
            {
                _start = new float[config.start.Length];
                _target = new float[config.target.Length];
            }

            int i;
            int min = Mathf.Min(start.Length, config.start.Length);
            for (i = 0; i < min; i++)
            {
                _start[i] = config.start[i];
                _target[i] = config.target[i];
            }
        }

        /// <summary>
        /// Keeps the caller's arrays themselves, so later edits to them show up here.
        /// </summary>
        public void OverrideStartAndTarget(float[] start, float[] target)
        {
            _start = start;
            _target = target;
        }
    }
}
