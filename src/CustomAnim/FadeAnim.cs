/*
 * Makes a CanvasGroup's alpha animatable as an AnimFloat whose getter and setter read and write
 * the alpha directly. The group is fetched from the same object on first use and cached.
 */
using System;
using UnityEngine;
using CustomTools;

namespace CustomAnim
{
    [RequireComponent(typeof(CanvasGroup))]
    public class FadeAnim : MonoBehaviour
    {
        AnimFloat _fade;

        CanvasGroup _canvasGroup;

        public AnimFloat fade
        {
            get
            {
                if (_fade == null)
                    InitFade();
                return _fade;
            }
        }

        void InitCanvasGroup()
        {
            _canvasGroup = GetComponent<CanvasGroup>();
        }

        /// <summary>
        /// Fetches the group before building the closures, which dereference it on every call.
        /// </summary>
        void InitFade()
        {
            if (_canvasGroup == null)
                InitCanvasGroup();
            Action<float> SetX = (x) =>
            {
                _canvasGroup.alpha = x;
            };
            Func<float> GetFade = () => _canvasGroup.alpha;
            _fade = new AnimFloat(GetFade, SetX);
        }
    }
}
