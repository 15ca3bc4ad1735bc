/*
 * Plays a list of sprites on a UI Image, one after another, showing each frame for its share of
 * the list's total duration. Every start method sets the index, cycle flag and end callback, shows
 * a frame, then passes its duration and Next to a DelayedActionAnim. Next advances to the
 * following frame; after the last one it wraps to zero when cycling and otherwise calls the end
 * callback. The random variants begin at a random point inside the total duration.
 */
using UnityEngine;
using ixvito;
using CustomTools;
using UnityEngine.UI;

namespace CustomAnim
{
    [RequireComponent(typeof(Image))]
    public class SpriteAnim : MonoBehaviour
    {
        [SerializeField] int _index;
        [SerializeField] bool _cycle;
        [SerializeField] SpriteAnimList _spriteList;
        System.Action _onEnd;

        DelayedActionAnim _spriteIterator = new DelayedActionAnim();

        Image _image;

        bool needInit { get { return _image == null; } }

        public void SetAnim(SpriteAnimList anim)
        {
            _spriteList = anim;
        }

        /// <summary>
        /// Needs _image to have been set by a start method first; this method does not look it up.
        /// </summary>
        public void SetSprite(int index)
        {
            _image.sprite = _spriteList[index].Sprite;
        }

        public void StartCycleAnim()
        {
            if (needInit)
                InitRenderer();
            _index = 0;
            _cycle = true;
            _onEnd = null;
            InternalStartAnim();
        }

        /// <summary>
        /// With _cycle true, Next wraps instead of calling _onEnd.
        /// </summary>
        public void RandomStartCycleAnim(System.Action onEnd = null)
        {
            if (needInit)
                InitRenderer();
            _index = 0;
            _cycle = true;
            _onEnd = onEnd;
            float time = Random.Range(0, _spriteList.duration);
            InternalStartAtSpecificTime(time);
        }

        public void RandomStartAnim(System.Action onEnd = null)
        {
            if (needInit)
                InitRenderer();
            _index = 0;
            _cycle = false;
            _onEnd = onEnd;
            float time = Random.Range(0, _spriteList.duration); 
            InternalStartAtSpecificTime(time);
        }

        public void StartAnim(int startIndex = 0, System.Action onEnd = null)
        {
            _index = startIndex;
            if (needInit)
                InitRenderer();
            _cycle = false;
            _onEnd = onEnd;
            InternalStartAnim();
        }

        public void StopAnim(bool doEnd)
        {
            _spriteIterator.Stop(doEnd);
        }

        void InitRenderer()
        {
            _image = GetComponent<Image>();
        }

        /// <summary>
        /// When not cycling and no callback is set, playback stops on the last frame.
        /// </summary>
        void Next()
        {
            _index++;
            if (_index >= _spriteList.count)
            {
                if (_cycle)
                {
                    _index = 0;
                    InternalStartAnim();
                }
                else if (_onEnd != null)
                {
                    _onEnd();
                }
            }
            else
            {
                InternalStartAnim();
            }
        }

        /// <summary>
        /// Walks the frames, adding up their durations, to find the one containing time. E.g. total
        /// 3, ratios 1,1,1 and time 1.4: frame 0 ends at 1 and frame 1 ends at 2, so index 1 is
        /// shown for the remaining 0.6.
        /// </summary>
        void InternalStartAtSpecificTime(float time)
        {
            if (needInit)
                InitRenderer();

            float t = 0;
            int index = -1;
            float startTime = -1;
            for (int i = 0; i < _spriteList.count; i++)
            {
                float d = GetSpriteDuration(i);
                if (t + d > time)
                {
                    index = i;
                    startTime = time - t;
                    break;
                }
                t += d;
            }

            // Random.Range on floats can return the maximum itself, which matches no frame;
            // playback then starts from frame 0.
            if (index == -1)
            {
                index = 0;
                startTime = 0;
            }

            _index = index;
            SetSprite(_index);
            float duration = GetSpriteDuration(_index) - startTime;
            _spriteIterator.Start(duration, 0, Next);
        }

        float GetSpriteDuration(int index)
        {
            float timeRatio = GetNormalizeTimeRatio(index);
            return timeRatio * _spriteList.duration;
        }

        void InternalStartAnim()
        {
            SetSprite(_index);
            float duration = GetSpriteDuration(_index);
            _spriteIterator.Start(duration, 0, Next);
        }

        /// <summary>
        /// Divides one ratio by the sum of all; e.g. ratios 1,2,1 give 0.5 for index 1. If every
        /// ratio is zero, the result is not a number.
        /// </summary>
        float GetNormalizeTimeRatio(int index)
        {
            float value = _spriteList[index].TimeRatio;
            float sum = 0;
            for (int i = 0; i < _spriteList.count; i++)
            {
                sum += _spriteList[i].TimeRatio;
            }
            return value / sum;
        }
    }
}
