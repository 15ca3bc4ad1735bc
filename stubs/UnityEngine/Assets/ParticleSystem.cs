// Stand-in for the Unity engine (UnityEngine): ParticleSystem. No particles are simulated; a played
// system stays alive for its duration (game time) unless stopped.
using System;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [SerializeField] private float _duration = 5f;
        [SerializeField] private float _startSize = 1f;
        [NonSerialized] private bool _playing;
        [NonSerialized] private float _playTime;

        public float startSize
        {
            get { return _startSize; }
            set { _startSize = value; }
        }

        public void Play()
        {
            _playing = true;
            _playTime = Time.time;
        }

        public void Stop()
        {
            _playing = false;
        }

        public bool IsAlive()
        {
            return _playing && Time.time - _playTime < _duration;
        }
    }
}
