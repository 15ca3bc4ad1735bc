/*
 * Moves an eye image up and down with a looping list animation, scaling the animated values by the
 * image's own size. Init redirects the AnimComponentUI's x and y bindings to SetX and SetY, so a
 * value of 0.5 means half the rect's width or height. The size is cached when the animation starts
 * and refreshed on layout changes. After the first pass, NextAnim replays the list from its
 * beginning each time it ends.
 */
using UnityEngine;
using CustomTools;
using CustomAnim;

namespace ixvito
{
    [RequireComponent(typeof(AnimComponentUI), typeof(RectTransform))]
    public class EyeAnimUi : MonoBehaviour
    {
        [SerializeField] private AnimListConfig _animListConfig;

        private AnimListData _data;
        private AnimComponentUI _anim;

        private RectTransform _rectTransform;
        private Vector2 _imageSize;

        private void Awake()
        {
            Init();
        }

        private void Init()
        {
            // This guard stops the bindings from being overwritten a second time when Init runs
            // from both Awake and StartAnimAtSpecificTime.
            if (_anim != null)
                return;
            _anim = GetComponent<AnimComponentUI>();
            _anim.anchoredPosition.x.OverwriteBinding(SetX);
            _anim.anchoredPosition.y.OverwriteBinding(SetY);
            _rectTransform = GetComponent<RectTransform>();
        }

        public void SetAtStart()
        {
            _rectTransform.anchoredPosition = Vector2.zero;
        }

        public void StartAnimAtSpecificTime(float specificTime)
        {
            if (_rectTransform == null) Init();
            _imageSize = _rectTransform.rect.size;
            if (_data == null)
                _data = AnimationManager.instance.GetAnimListData(_animListConfig);
            // Only y is animated. The first pass starts partway into the list at specificTime, and
            // every later pass comes from NextAnim.
            _anim.anchoredPosition.y.StartAnimListAtSpecificTime(_data,
                                                                 specificTime,
                                                                            NextAnim);
        }

        private void OnRectTransformDimensionsChange()
        {
            if (_rectTransform != null)
                _imageSize = _rectTransform.rect.size;
        }

        public void StopAnim()
        {
            _anim.anchoredPosition.y.Stop();
        }

        private void NextAnim()
        {
            _anim.anchoredPosition.y.StartAnimList(_data, NextAnim);
        }

        private void SetX(float x)
        {
            Vector3 myPos = _rectTransform.anchoredPosition;
            // Example: an x of 0.2 with a 100-wide image gives an anchored x of 20.
            myPos.x = x * _imageSize.x;
            _rectTransform.anchoredPosition = myPos;
        }

        private void SetY(float y)
        {
            Vector3 myPos = _rectTransform.anchoredPosition;
            myPos.y = y * _imageSize.y;
            _rectTransform.anchoredPosition = myPos;
        }
    }
}
