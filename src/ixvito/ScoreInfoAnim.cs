/*
 * Score display fed by a callback on an int call list. A positive score pulses the scale animation
 * and runs the count animation toward that score over 0.1 seconds. A zero or negative score sets
 * the shown count to 0 without animation. The two-argument Init seeds the count first.
 */
namespace ixvito
{
    using System;
    using CustomAnim;
    using CustomTools;
    using UnityEngine;

    [Serializable]
    public class ScoreInfoAnim
    {
        [SerializeField]
        private AnimConfig _scaleConfig;
        [SerializeField]
        private CustomCount _scoreInfo;
        [SerializeField]
        private AnimCount _scoreAnimCount;
        [SerializeField]
        private AnimComponentUI _scoreAnimTransform;

        private Callback<int> _scoreCallback;

        public string text
        {
            get
            {
                return _scoreInfo.text;
            }
        }

        public int value
        {
            get
            {
                return _scoreInfo.count;
            }
        }

        public void Init(IPublicCallList<int> callList)
        {
            _scoreCallback = new Callback<int>(SetScoreCallback);
            callList.Add(_scoreCallback);
        }

        public void Init(IPublicCallList<int> callList, int startValue)
        {
            _scoreInfo.count = startValue;
            _scoreCallback = new Callback<int>(SetScoreCallback);
            callList.Add(_scoreCallback);
        }

        void SetScoreCallback(int score)
        {
            float duration = 0.1f;
            if (score > 0)
            {
                _scoreAnimTransform.scale.StartAnimAt(_scaleConfig, 0, null);
                // The count animation runs on _scoreAnimCount, while text, value and the reset
                // below use _scoreInfo.
                _scoreAnimCount.count.StartAnim(score, duration, 0, null);
            }
            else
            {
                _scoreInfo.count = 0;
            }
        }

        public void Display(bool display)
        {
            // Only the object holding _scoreAnimCount is shown or hidden.
            _scoreAnimCount.gameObject.SetActive(display);
        }
    }
}
