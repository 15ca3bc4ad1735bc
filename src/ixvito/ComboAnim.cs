/*
 * Wraps the FillAnim on the same GameObject to drive a combo countdown fill. SetValue sets the
 * fill directly, StartAnim runs a timed fill animation with the serialized duration, delay and
 * curve name, and StopAnim finishes it early. SetValue and StartAnim fetch the FillAnim themselves
 * if Awake has not run yet.
 */
using UnityEngine;

using CustomAnim;

namespace ixvito
{
    [RequireComponent(typeof(FillAnim))]
    public class ComboAnim : MonoBehaviour
    {
        [SerializeField]
        private float _duration;

        [SerializeField]
        private float _delay;

        [SerializeField]
        private string _curve;

        private FillAnim _fillAnim;

        private void Awake()
        {
            Init();
        }

        private void Init()
        {
            _fillAnim = GetComponent<FillAnim>();
        }

        public void SetValue(float f)
        {
            if (_fillAnim == null)
            {
                Init();
            }
            _fillAnim.fill.value = f;
        }

        public void StartAnim(System.Action onEnd)
        {
            if (_fillAnim == null)
            {
                Init();
            }
            _fillAnim.fill.StartAnimAt(1, 0, _duration, _delay, onEnd, null, _curve);
        }

        public void StopAnim(bool doOnEnd)
        {
            _fillAnim.fill.Finish(doOnEnd);
        }
    }
}
