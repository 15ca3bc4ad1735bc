/*
 * Makes a UI Image's fill amount animatable through a lazily created AnimFloat bound to the Image
 * on this object.
 */
using System;
using UnityEngine;
using CustomTools;
using UnityEngine.UI;

namespace CustomAnim
{
    [RequireComponent(typeof(Image))]
    public class FillAnim : MonoBehaviour
    {
        [SerializeField][UnityReadOnly] AnimFloat _fill;

        Image _image;

        public AnimFloat fill
        {
            get
            {
                if (_fill == null)
                    InitFill();
                return _fill;
            }
        }

        void Awake()
        {
            Init();
        }

        /// <summary>
        /// Clearing _fill drops any wrapper made before Awake, so the next read of fill rebuilds
        /// it.
        /// </summary>
        void Init()
        {
            _image = GetComponent<Image>();
            _fill = null;
        }

        void InitFill()
        {
            if (_image == null)
                Init();
            Action<float> SetX = (x) =>
            {
                // Unity's Image clamps fillAmount to the 0..1 range.
                _image.fillAmount = x;
            };
            Func<float> GetFill = () => _image.fillAmount;
            _fill = new AnimFloat(GetFill, SetX);
        }
    }
}
