// Stand-in for the Unity engine (UnityEngine): AudioClip and AudioSource. Silent: a clip is empty (no
// length), a source keeps its settings and whether it is playing.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length
        {
            get { return 0f; }
        }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip _clip;
        [SerializeField] private bool _loop;
        [SerializeField] private float _volume = 1f;
        [NonSerialized] private float _time;
        [NonSerialized] private bool _isPlaying;

        public AudioClip clip
        {
            get { return _clip; }
            set { _clip = value; }
        }

        public bool loop
        {
            get { return _loop; }
            set { _loop = value; }
        }

        public float volume
        {
            get { return _volume; }
            set { _volume = Mathf.Clamp01(value); }
        }

        public float time
        {
            get { return _time; }
            set { _time = value; }
        }

        public bool isPlaying
        {
            get { return _isPlaying; }
        }

        public void Play()
        {
            _isPlaying = true;
        }

        public void Stop()
        {
            _isPlaying = false;
        }
    }
}
