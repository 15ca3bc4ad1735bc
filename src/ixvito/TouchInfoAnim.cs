/*
 * Displays a touch count followed by a plural word chosen per language. The count is updated by a
 * callback on the touch call list, and every change except one that equals the input manager's
 * maximum also plays a scale pulse. French and Russian choose between serialized word forms by
 * count. Other languages use the translated string for every count.
 */
namespace ixvito
{
    using System;
    using CustomAnim;
    using CustomTools;
    using UnityEngine;

    [Serializable]
    public class TouchInfoAnim
    {
        [SerializeField]
        private AnimConfig _scaleConfig;
        [SerializeField]
        private CustomText _touchInfo;
        [SerializeField]
        private AnimComponentUI _touchAnimTransform;

        private Callback<int> _touchCallback;

        [SerializeField]
        private string _frenchSingleTouch;
        [SerializeField]
        private string _russianTouch0;
        [SerializeField]
        private string _russianTouch1;
        [SerializeField]
        private string _russianTouch2_4;
        [SerializeField]
        private string _russianTouch5_20;
        [SerializeField]
        private TranslatedString _touchesTranslated;

        private int _touches;

        public string touchText
        {
            get
            {
                return this._touchInfo.text;
            }
        }

        public int value
        {
            get
            {
                return _touches;
            }
        }

        public void Init(IPublicCallList<int> touchCall, IPublicCallList<int> maxTouchCall)
        {
            _touchCallback = new Callback<int>(SetTouches);
            touchCall.Add(_touchCallback);
        }

        private void SetTouches(int touches)
        {
            _touches = touches;
            RefreshTouches();

            // No pulse when the new count equals the input manager's maximum touches.
            if (touches != InputManager.instance.maxTouches)
            {
                StartAnim();
            }
        }

        private void StartAnim()
        {
            _touchAnimTransform.scale.StartAnimAt(_scaleConfig, 0, null);
        }

        private void RefreshTouches()
        {
            string translatedTouch;
            if (TextManager.translate.systemLanguage == SystemLanguage.French)
            {
                // French uses the singular form for 0 and 1 and the plural from 2 upward.
                if (_touches > 1)
                {
                    translatedTouch = _touchesTranslated.str;
                }
                else
                {
                    translatedTouch = _frenchSingleTouch;
                }
            }
            else if (TextManager.translate.systemLanguage == SystemLanguage.Russian)
            {
                // Russian picks a form for 0, for 1 and for 2–4. Every count from 5 up, such as
                // 21, uses _russianTouch5_20, and a negative count falls into the 2–4 branch.
                if (_touches == 0)
                {
                    translatedTouch = _russianTouch0;
                }
                else if (_touches == 1)
                {
                    translatedTouch = _russianTouch1;
                }
                else if (_touches <= 4)
                {
                    translatedTouch = _russianTouch2_4;
                }
                else
                {
                    translatedTouch = _russianTouch5_20;
                }
            }
            else
            {
                translatedTouch = _touchesTranslated.str;
            }
            // For example, 3 touches with the word "touches" gives "3 TOUCHES".
            _touchInfo.text = _touches + " " + translatedTouch.ToUpper();
        }
    }
}
