/*
 * Pops up a touch-gain counter. Each positive gain sets the count, computes a scale target that
 * grows with the gain, runs the scale pulse and starts the fade animation list. A zero or negative
 * gain continues the fade instead. Init gets a separate scale config from the animation manager
 * and copies the serialized one into it. That copy's target is rewritten on each gain, leaving
 * _scaleConfig unchanged.
 */
namespace ixvito
{
    using System;
    using CustomAnim;
    using CustomTools;
    using UnityEngine;

    [Serializable]
    public class TouchGainAnim
    {
        [SerializeField]
        private float _acceleration;
        [SerializeField]
        private float _speed;
        [SerializeField]
        private int _tierCount;
        [SerializeField]
        private float _tierBoost;
        [SerializeField]
        private float _afterTierBoost;
        [SerializeField]
        private AnimConfig _scaleConfig;
        [SerializeField]
        private CustomCount _gainTouch;
        [SerializeField]
        private AnimListConfig _fadeConfig;
        [SerializeField]
        private FadeAnim _fadeAnim;
        [SerializeField]
        private AnimComponentUI _animTransform;

        private AnimConfig _scaleInstance;
        private AnimListData _fadeData;
        private Callback<int> _gainTouchCallback;

        public string textGainTouch
        {
            get
            {
                return this._gainTouch.text;
            }
        }

        public void Init(IPublicCallList<int> callList)
        {
            // The copy is made only on the first Init; later calls reuse it but fetch new fade
            // data each time.
            if (_scaleInstance == null)
            {
                _scaleInstance = AnimationManager.instance.GetAnimConfig();
                _scaleInstance.Copy(_scaleConfig, true);
            }
            _fadeData = AnimationManager.instance.GetAnimListData(_fadeConfig);

            _gainTouchCallback = new Callback<int>(SetGainTouch);
            callList.Add(_gainTouchCallback);

            // Starts from a zero count and a fade value of 0.
            _gainTouch.count = 0;
            _fadeAnim.fade.value = 0;
        }

        private void SetGainTouch(int gainTouch)
        {
            _gainTouch.count = gainTouch;
            if (gainTouch > 0)
            {
                SetScaleTarget(gainTouch);
                _animTransform.scale.StartAnimAt(_scaleInstance, 0, null);
                _fadeAnim.fade.StartAnimList(_fadeData, null, null);
            }
            else
            {
                _fadeAnim.fade.ContinueAnim(1, 0, 0.1f, 0, null, null);
            }
        }

        private void SetScaleTarget(int combo)
        {
            // Built from the serialized base target, so successive gains do not compound. For
            // example, acceleration 2, speed 0.1, base target 1 and combo 3 give 2²/2 + 0.3 + 1 =
            // 3.3.
            float gainTouchValue = Mathf.Pow(_acceleration, 2f) / 2f + this._speed * combo + this._scaleConfig.target[0];
            // An integer modulo, so _tierCount must be non-zero. With _tierCount 5, combos 5 and
            // 10 get _tierBoost, and 6 and 11 get _afterTierBoost. With _tierCount 1, every combo
            // gets _tierBoost.
            float tier = combo % _tierCount;
            if (tier == 0)
            {
                gainTouchValue += _tierBoost;
            }
            else if (tier == 1)
            {
                gainTouchValue += _afterTierBoost;
            }
            // The same value is written to both axes, so the pulse scales uniformly.
            _scaleInstance.target[0] = gainTouchValue;
            _scaleInstance.target[1] = gainTouchValue;
        }

        public void Display(bool display)
        {
            _animTransform.gameObject.SetActive(display);
            if (display)
            {
                // Showing the counter resets its fade to 0, as Init does.
                _fadeAnim.fade.value = 0;
            }
        }
    }
}
