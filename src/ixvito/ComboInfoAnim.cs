/*
 * Drives the combo counter display. Init subscribes SetCombo to an integer event list. After that,
 * each combo above 1 sets the count, restarts a scale pop whose size grows with the combo, and
 * replays a fade list, while a combo of 0 or 1 only continues the fade. The pop runs from a
 * private copy of the scale config, so per-combo targets never change the inspector config.
 */
using UnityEngine;
using CustomTools;
using CustomAnim;

namespace ixvito
{
    [System.Serializable]
    public class ComboInfoAnim
    {
        [SerializeField]
        float _acceleration = 0f;

        [SerializeField]
        float _speed = 0f;

        [SerializeField]
        int _tierCount = 0;

        [SerializeField]
        float _tierBoost = 0f;

        [SerializeField]
        float _afterTierBoost = 0f;

        [SerializeField]
        AnimConfig _scaleConfig = null;

        [SerializeField]
        CustomCount _comboInfo = null;

        [SerializeField]
        AnimListConfig  _fadeConfig = null;

        [SerializeField]
        FadeAnim _fadeAnim = null;

        [SerializeField]
        AnimComponentUI _comboAnimTransform = null;

        AnimConfig _scaleInstance;
        AnimListData _fadeData = null; 

        Callback<int> _comboCallback = null;

        public string textCombo { get { return _comboInfo.text; } }

        public void Init(IPublicCallList<int> callList)
        {
            // The config copy is fetched only once and reused on later Init calls. The fade data
            // and callback are made again on every call, and every call adds another callback to
            // callList.
            if(_scaleInstance == null)
            {
                _scaleInstance = MonoSingleton<AnimationManager>.instance.GetAnimConfig();
                _scaleInstance.Copy(_scaleConfig, true);
            }

            _fadeData = MonoSingleton<AnimationManager>.instance.GetAnimListData(_fadeConfig);

            _comboCallback = new Callback<int>(SetCombo);
            callList.Add(_comboCallback);

            _comboInfo.count = 0;
            _fadeAnim.fade.value = 0;
        }
        void SetCombo(int combo)
        {
            _comboInfo.count = combo;

            // Combos of 1 or less, a reset to 0 included, skip the pop and the fade list.
            if(combo > 1)
            {
                SetScaleTarget(combo);
                _comboAnimTransform.scale.StartAnimAt(_scaleInstance, 0);
                _fadeAnim.fade.StartAnimList(_fadeData);
            }
            else
            {
                _fadeAnim.fade.ContinueAnim(1, 0, 0.1f, 0);
            }
        }
        void SetScaleTarget(int combo)
        {
            float currentSpeed = _acceleration * combo + _speed;
            // Scale is a*c²/2 + v*c + base, where base comes from the inspector config rather than
            // the instance, so values never pile up across calls. For example, acceleration 0.1,
            // speed 0.05, base 1 and combo 4 give 0.8 + 0.2 + 1 = 2.0.
            float currentScale = (_acceleration * Mathf.Pow(combo, 2) / 2) + _speed * combo + _scaleConfig.target[0];

            // _tierCount must be nonzero, because combo % 0 throws. With _tierCount 4, combo 8
            // adds _tierBoost and combo 9 adds _afterTierBoost.
            var modulo = combo % _tierCount;

            if(modulo == 0)
            {
                currentScale += _tierBoost;
            }
            else if(modulo == 1)
            {
                currentScale += _afterTierBoost;
            }

            // Only the first two target components are written, both with the same value.
            _scaleInstance.target[0] = currentScale;
            _scaleInstance.target[1] = currentScale; 
        }
    }
}
