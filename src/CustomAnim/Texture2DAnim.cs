/*
 * Plays a list of textures in turn, writing to either a MyRenderer or a RawImage found on this
 * object. Start methods fetch both components when neither is cached, set the index, cycle flag
 * and callback, show a frame, then pass its duration and Next to a DelayedActionAnim. Next moves
 * to the following frame, wraps when cycling, or runs the end callback after the last frame. Frame
 * durations are the list's total duration split by each entry's time ratio.
 */
using UnityEngine;
using ixvito;
using System;
using UnityEngine.UI;

namespace CustomAnim
{
    public class Texture2DAnim : MonoBehaviour 
	{
        [SerializeField] int _index;
        [SerializeField] bool _cycle;
        [SerializeField] Texture2DAnimList _textureList;
        System.Action _onEnd;

        DelayedActionAnim _textureIterator = new DelayedActionAnim();

        MyRenderer _renderer;
        RawImage _rawImage;
        /// <summary>
        /// Init counts as done once either component was found; if neither exists, every start
        /// looks them up again.
        /// </summary>
        bool needInit { get { return _renderer == null && _rawImage == null; } }

        public void SetAnim(Texture2DAnimList anim)
        {
            _textureList = anim;
        }

        /// <summary>
        /// The MyRenderer wins when both are present; with neither, the texture is fetched but not
        /// shown.
        /// </summary>
        public void SetTexture(int index)
        {
            Texture2D t = _textureList[index].Texture;
            if(_renderer != null)
            {
                _renderer.Texture = t;
            }
            else if(_rawImage != null)
            {
                _rawImage.texture = t;
            }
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

        public void RandomStartCycleAnim(System.Action onEnd = null)
        {
            if (needInit)
                InitRenderer();
            _index = 0;
            _cycle = true;
            _onEnd = onEnd;
            float time = UnityEngine.Random.Range(0, _textureList.duration);
            InternalStartAtSpecificTime(time);
        }

        public void RandomStartAnim(System.Action onEnd = null)
        {
            if (needInit)
                InitRenderer();
            _index = 0;
            _cycle = false;
            _onEnd = onEnd;
            float time = UnityEngine.Random.Range(0, _textureList.duration);
            InternalStartAtSpecificTime(time);
        }

        /// <summary>
        /// _index is set before InitRenderer. The order doesn't matter, since InitRenderer only
        /// fills the component fields.
        /// </summary>
        public void StartAnim(int startIndex = 0, System.Action onEnd = null)
        {
            _index = startIndex;
            if (needInit)
                InitRenderer();
            _cycle = false;
            _onEnd = onEnd;
            InternalStartAnim();
        }

        public void StopAnim(bool doEnd = false)
        {
            _textureIterator.Stop(doEnd);
        }

        void InitRenderer()
        {
            _renderer = GetComponent<MyRenderer>();
            _rawImage = GetComponent<RawImage>();
        }
       
        /// <summary>
        /// Each frame's end calls this, and InternalStartAnim hands Next back to the iterator, so
        /// frames chain until the last one when not cycling.
        /// </summary>
        void Next()
        {
            _index ++;
            if (_index >= _textureList.count)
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
        /// Finds the frame covering time. E.g. duration 4, ratios 1 and 3, time 2: frame 0 spans 0
        /// to 1 and frame 1 spans 1 to 4, so frame 1 plays for 2 more seconds.
        /// </summary>
        void InternalStartAtSpecificTime(float time)
        {
            if (needInit)
                InitRenderer();

            float t = 0;
            int index = -1;
            float startTime = -1;
            for(int i = 0; i < _textureList.count; i++)
            {
                float d = GetTextureDuration(i);
                if(t+d > time)
                {
                    index = i;
                    startTime = time - t;
                    break;
                }
                t += d;
            }

            // Reached when no frame's end passes time, e.g. time equal to the full duration, which
            // Random.Range can return.
            if(index == -1)
            {
                index = 0;
                startTime = 0;
            }

            _index = index;
            SetTexture(_index);
            float duration = GetTextureDuration(_index) - startTime;
            _textureIterator.Start(duration, 0, Next);
        }

        float GetTextureDuration(int index)
        {
            float timeRatio = GetNormalizeTimeRatio(index);
            return timeRatio * _textureList.duration;
        }

        void InternalStartAnim()
        {
            SetTexture(_index);
            float duration = GetTextureDuration(_index);
            _textureIterator.Start(duration, 0, Next);
        }

        float GetNormalizeTimeRatio(int index)
        {
            float value = _textureList[index].TimeRatio;
            float sum = 0;
            for(int i = 0; i < _textureList.count; i++)
            {
                sum += _textureList[i].TimeRatio;
            }
            return value / sum;
        }
	}
}
