/*
 * Plays a looping clip that can be paused and resumed where it stopped. Init stores dup() of the
 * clip's config and sets its fades from fadeTime as a fraction of clip length. Init must run
 * before StartLoop or PauseLoop.
 */
using UnityEngine;

namespace MyCollection {
    [System.Serializable]
    public class HandleSound {

        [SerializeField]
        AudioClipConfig _config;

        [SerializeField]
        float _pauseTime;

        bool _isPlaying;
        float _fadePercent;
        public bool isPlaying {
            get {
                return _isPlaying;
            }
        }

        public void Init(RefAudioClip refAudioClip, float fadeTime) {
            AudioClipConfig config = SoundEventManager.I.findcfg(refAudioClip);
            _config = config.dup();
            SetFadePercent(config, fadeTime);
            _config.fadeInTime = _fadePercent;
            _config.fadeOutTime = 1f - _fadePercent;
            _pauseTime = 0f;
            _isPlaying = false;
        }

        void SetFadePercent(AudioClipConfig config, float fadeTime) {
            // Example: fadeTime 0.5 on a 2 second clip gives 0.25.
            _fadePercent = fadeTime / config.length;
        }

        public void StartLoop(float delay = 0f) {
            _isPlaying = true;
            _config = _config.dup();
            SoundEventManager.I.PlayLoop(_config, delay, _pauseTime);
        }

        public void PauseLoop() {
            _isPlaying = false;
            // playedTime is read before StopLoop, and the next StartLoop passes it to PlayLoop as
            // the start offset.
            _pauseTime = _config.playedTime;
            SoundEventManager.I.StopLoop(_config, -1f);
        }

    }
}
