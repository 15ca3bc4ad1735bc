/*
 * Maps a normalized time through an AnimationCurve. With no curve set it falls back to linear.
 */
using UnityEngine;

namespace CustomAnim
{
    [System.Serializable]
    public class CurveAnim : MemoryManagement.Resource<CurveAnim>
    {
        [SerializeField] 
        private AnimationCurve _curve;
        
        public void Init(AnimationCurve curve)
        {
            _curve = curve;
        }
        
        public float Evaluate(float normalizeT)
        {
            if (_curve == null)
            {
                // No curve means linear: 0.3 maps to 0.3.
                return normalizeT;
            }
            return _curve.Evaluate(normalizeT);
        }
    }
}
