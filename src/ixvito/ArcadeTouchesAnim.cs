/*
 * Shows the touches earned at the end of an arcade level. Prepare awards the touches, shrinks both
 * panels to zero and sets the counter to the old total. StartAnim then scales the panel in and, if
 * anything was gained, scales in the gain label before counting up to the new total. Prepare must
 * run before StartAnim, because StartAnim reads the _start and _target values that Prepare stores.
 */
using System;
using UnityEngine;
using CustomAnim;
using CustomTools;
using ixvito;

namespace ixvito
{
    public class ArcadeTouchesAnim : MonoBehaviour
    {
        [SerializeField] private AnimConfig _scaleConfig;
        [SerializeField] private AnimComponentUI _anim;

        [SerializeField] private AnimCount _countAnim;
        [SerializeField] private CustomCount _gainTouchesText;
        [SerializeField] private AnimConfig _gainTouchesConfig;
        [SerializeField] private AnimComponentUI _gainTouchesAnim;
        [SerializeField] private float _countDuration;
        [SerializeField] private float _countDelay;

        private int _target;
        private int _start;

        public void Prepare()
        {
            _anim.scale.value = Vector3.zero;
            _gainTouchesAnim.scale.value = Vector3.zero;
            // The gain is awarded first, so the touch value read next already includes it, and the
            // start value is found by subtracting the gain back out. Example: 12 touches after a
            // gain of 3 gives _start 9 and _target 12.
            ArcadeGameManager.instance.AddTouchAtLevelEnd();
            _target = GameInfo.instance.touch.value;
            int gain = ArcadeGameManager.instance.touchGainAtTheEnd;
            _start = _target - gain;
            _countAnim.count.value = _start;
            _gainTouchesText.count = gain;
        }

        public void StartAnim(Action onEnd)
        {
            // With no gain, the panel's scale animation alone ends the sequence. Otherwise onEnd
            // waits for both the gain label and the count to finish.
            bool nothingToAnim = _start == _target;
            _anim.scale.StartAnim(_scaleConfig, 0.0f, nothingToAnim ? onEnd : null, null);
            if (!nothingToAnim)
            {
                _gainTouchesAnim.scale.StartAnim(_gainTouchesConfig, 0.0f, delegate()
                                                 {
                                                    OnEndGainTouches(onEnd);
                                                 }, null);
            }
        }

        private void OnEndGainTouches(Action onEnd)
        {
            _countAnim.count.StartAnimAt(_start, _target, _countDuration, _countDelay,
                                         onEnd, null);
        }
    }
}
