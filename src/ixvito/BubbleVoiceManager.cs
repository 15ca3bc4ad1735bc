/*
 * Plays a random clip from a named voice list, skipping the clip that list played last. Lists are
 * mapped by name in Awake, so Play needs a name that was in _voices at that point.
 */
using CustomTools;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ixvito
{
    public class BubbleVoiceManager : MonoSingleton<BubbleVoiceManager>
    {
        [SerializeField] private List<VoiceList> _voices = new List<VoiceList>();
        private Dictionary<string, VoiceList> _map = new Dictionary<string, VoiceList>();

        #region INIT
        private void Awake()
        {
            InitMap();
        }
        private void InitMap()
        {
            _map.Clear();
            for (int i = 0; i < _voices.Count; ++i)
            {
                // Dictionary.Add throws if two lists share a name.
                _map.Add(_voices[i].name, _voices[i]);
            }
        }
        #endregion

        public void Play(string voiceName, float delay = 0F, Action onEnd = null)
        {
            _map[voiceName].Play(delay, onEnd);
        }

        [System.Serializable]
        private class VoiceList
        {
            [SerializeField] private string _name;
            public string name { get { return _name; } }

            [SerializeField] private List<RefAudioClip> _voices = new List<RefAudioClip>();
            private int _last;

            public void Play(float delay, Action onEnd)
            {
                // Int Range excludes its maximum, so v is drawn from one fewer than the count and
                // then shifted past _last. With three clips and _last 1, a 0 stays 0 and a 1
                // becomes 2. A single clip always gives index 0.
                int v = UnityEngine.Random.Range(0, _voices.Count - 1);
                if(v >= _last && _voices.Count > 1)
                    v++;

                SoundEventManager.I.PlayLocked(_voices[v], delay, onEnd);
                _last = v;
            }
        }
    }
}
