/*
 * Makes the integer shown by a CustomCount component animatable. The AnimInt wrapper reads the
 * count and writes it back from a float. It is created lazily on first access, with the component
 * fetched once and cached.
 */
using System;
using UnityEngine;
using CustomTools;


namespace CustomAnim
{
    [RequireComponent(typeof(CustomCount))]
    public class AnimCount : MonoBehaviour
    {
        AnimInt _count;
        CustomCount _text;

        public AnimInt count
        {
            get
            {
                if (_count == null)
                    InitCount();
                return _count;
            }
        }

        void InitText()
        {
            _text = GetComponent<CustomCount>();
        }

        void InitCount()
        {
            if (_text == null)
                InitText();
            {
                Action<float> SetX = (x) =>
                {
                    // The cast truncates toward zero, e.g. 2.9 becomes 2.
                    _text.count = (int)x;
                };
                Func<int> GetCount = () => _text.count;
                _count = new AnimInt(GetCount, SetX);
            }
        }
    }
}
