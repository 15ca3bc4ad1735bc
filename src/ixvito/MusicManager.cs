/*
 * Drives two looping music channels: a main track and an optional event overlay. Each channel
 * remembers its current clip, so asking for the clip already set does nothing. Clearing a clip
 * reference forces the next change to start that channel again. Jingles pause both channels and,
 * depending on a flag, resume them or forget them when the jingle ends. An optional end action
 * stored in _onEnd is run when a jingle finishes, unless a Start call for UI, selector, discovery
 * or in-game music cleared it first.
 */
using System;
using System.Collections.Generic;
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class MusicManager : MonoSingleton<MusicManager>
    {
        [Serializable]
        public class AmbientSound
        {
            public EAmbientSound Name;
            public RefAudioClip Clip;
        }

        private MyCollection.HandleSound _musicHandle = new MyCollection.HandleSound();
        private MyCollection.HandleSound _eventMusicHandle = new MyCollection.HandleSound();
        [SerializeField] float _fadeTime;

        [SerializeField] RefAudioClip _uiMusic;
        [SerializeField] RefAudioClip _skinSelectorMusic;
        [SerializeField] RefAudioClip _discoveryMusic;
        [SerializeField, Header("Events")] RefAudioClip _halloweenMusic;

        [SerializeField] List<AmbientSound> _inGameMusics = new List<AmbientSound>();

        /// <summary>
        /// Null means the channel holds nothing, so PauseMusic and ResumeMusic skip it.
        /// </summary>
        RefAudioClip _currentMusic;
        RefAudioClip _currentEventMusic;
        /// <summary>
        /// Read when the jingle ends, not when it starts, so clearing it cancels a pending end
        /// action.
        /// </summary>
        Action _onEnd;

        public void StartUiMusic(float delay = 0f)
        {
            _onEnd = null;
            ChangeEventMusic(null, delay);
            ChangeMusic(_uiMusic, delay);
        }

        public void StartSkinSelectorMusic(float delay = 0f)
        {
            _onEnd = null;
            ChangeEventMusic(null, delay);
            ChangeMusic(_skinSelectorMusic, delay);
        }

        public void StartDiscoveryMusic(float delay = 0f)
        {
            _onEnd = null;
            ChangeEventMusic(null, delay);
            ChangeMusic(_discoveryMusic, delay);
        }

        /// <summary>
        /// Sets the event overlay first, then switches the main track to the first entry with this
        /// name; an unknown name leaves the main track as it was. Unlike the other Start methods,
        /// this one leaves any pending jingle end action in place.
        /// </summary>
        public void StartAmbientSound(EAmbientSound name, float delay = 0f)
        {
            AmbientSound music = null;

            HandleEventMusic(name, delay);

            for (int i = 0; i < _inGameMusics.Count; ++i)
            {
                if (_inGameMusics[i].Name == name)
                {
                    music = _inGameMusics[i];
                    break;
                }
            }

            if (music != null)
            {
                ChangeMusic(music.Clip, delay);
            }
        }

        void HandleEventMusic(EAmbientSound name, float delay = 0f)
        {
            // The Halloween overlay plays only when the ambient is Halloween and the current
            // special event is also Halloween; any other case removes the overlay.
            if (name == EAmbientSound.Halloween && SpecialEventManager.instance.GetCurrent() == EEventName.Halloween)
            {
                ChangeEventMusic(_halloweenMusic, delay);
            }
            else
            {
                ChangeEventMusic(null, delay);
            }
        }

        /// <summary>
        /// Picks uniformly among in-game tracks whose clip differs from the current one. Example:
        /// three tracks with one playing leaves two, so the index is 0 or 1. When no other track
        /// exists, the music is left unchanged.
        /// </summary>
        public void StartDifferentInGameMusic(float delay = 0f)
        {
            _onEnd = null;

            List<AmbientSound> unreadUsedMusic = new List<AmbientSound>();

            for (int i = 0; i < _inGameMusics.Count; ++i)
            {
                if (_inGameMusics[i].Clip != _currentMusic)
                {
                    unreadUsedMusic.Add(_inGameMusics[i]);
                }
            }

            if (unreadUsedMusic.Count == 0)
            {
                return;
            }

            int random = UnityEngine.Random.Range(0, unreadUsedMusic.Count);

            ChangeMusic(unreadUsedMusic[random].Clip, delay);
        }

        /// <summary>
        /// With restart, the end callback runs the stored action and then resumes the paused
        /// channels. Without restart, both current clips are forgotten and the channels stay paused
        /// until a later change starts them again.
        /// </summary>
        public void PlayJingle(RefAudioClip jingle, bool restartMusicAtTheEnd, Action onEnd = null)
        {
            _onEnd = onEnd;

            PauseMusic();

            Action cb;

            if (restartMusicAtTheEnd)
            {
                cb = () => { DoOnEnd(); ResumeMusic(); };
            }
            else
            {
                cb = DoOnEnd;
                _currentMusic = null;
                _currentEventMusic = null;
            }

            SoundEventManager.I.Play(jingle, cb);
        }

        public void DoOnEnd()
        {
            if (_onEnd != null)
            {
                _onEnd();
            }
        }

        /// <summary>
        /// Restarts only channels that have a clip and are not already playing.
        /// </summary>
        public void ResumeMusic(float delay = 0f)
        {
            if (_currentMusic != null && !_musicHandle.isPlaying)
            {
                _musicHandle.StartLoop(delay);
            }

            if (_currentEventMusic != null && !_eventMusicHandle.isPlaying)
            {
                _eventMusicHandle.StartLoop(delay);
            }
        }

        public void PauseMusic()
        {
            if (_currentMusic != null)
            {
                _musicHandle.PauseLoop();
            }

            if (_currentEventMusic != null)
            {
                _eventMusicHandle.PauseLoop();
            }
        }

        /// <summary>
        /// Fades out the old main track by pausing it, then loads the new clip with the configured
        /// fade time and starts it after the delay.
        /// </summary>
        void ChangeMusic(RefAudioClip newMusic, float delay = 0f)
        {
            if (newMusic == _currentMusic)
            {
                return;
            }

            if (_currentMusic != null)
            {
                _musicHandle.PauseLoop();
            }

            _musicHandle.Init(newMusic, _fadeTime);
            _musicHandle.StartLoop(delay);

            _currentMusic = newMusic;
        }

        /// <summary>
        /// A null clip just pauses and clears the overlay channel.
        /// </summary>
        void ChangeEventMusic(RefAudioClip newMusic, float delay = 0f)
        {
            if (newMusic == _currentEventMusic)
            {
                return;
            }

            if (_currentEventMusic != null)
            {
                _eventMusicHandle.PauseLoop();
            }

            if (newMusic != null)
            {
                _eventMusicHandle.Init(newMusic, _fadeTime);
                _eventMusicHandle.StartLoop(delay);
            }

            _currentEventMusic = newMusic;
        }
    }
}
