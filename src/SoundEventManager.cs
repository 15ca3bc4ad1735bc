/*
 * Plays the game's sounds and music on AudioSources of its own object, timed by the frame clock: a
 * sound ends, and its onEnd runs, once its clip length has passed after its delay, heard or not.
 * Play restarts a clip that is already playing (ending the old one), PlayLocked leaves it playing
 * and adds nothing, PlayMulti always adds another. Loops play until StopLoop, fading out over
 * fadeTime when it is above 0. Loops started from a config (the music, through
 * MyCollection.HandleSound) follow the music volume, every other sound the sound volume; both are
 * read from PlayerPrefData every frame, so the settings act at once.
 */
using System;
using System.Collections.Generic;
using MyCollection;
using UnityEngine;

public class SoundEventManager : MonoBehaviour
{
    /// <summary>
    /// One sound, waiting or playing. Start is the frame time it is due, Source stays null until
    /// Begin, and StopStart and FadeTime are set only by a fading stop.
    /// </summary>
    class Voice
    {
        public RefAudioClip Ref;
        public AudioClipConfig Config;
        public bool Loop;
        public bool Music;
        public float Start;
        public float Offset;
        public float StopStart;
        public float FadeTime;
        public Action OnEnd;
        public AudioSource Source;
    }

    static SoundEventManager _i;

    List<Voice> _voices = new List<Voice>();
    /// <summary>
    /// Sources of ended voices are reused by Begin before new components are added, so sources grow
    /// only to the largest number begun at once.
    /// </summary>
    List<AudioSource> _freeSources = new List<AudioSource>();

    /// <summary>
    /// FindObjectOfType runs whenever the cached value is null, including after the cached object
    /// has been destroyed.
    /// </summary>
    public static SoundEventManager I
    {
        get
        {
            if (_i == null)
            {
                _i = FindObjectOfType<SoundEventManager>();
            }
            return _i;
        }
    }

    public AudioClipConfig findcfg(RefAudioClip clip)
    {
        // Each call builds a new config, so every voice has its own playedTime.
        return new AudioClipConfig(clip == null ? null : clip.clip);
    }

    public void Play(RefAudioClip clip, float delay = 0f)
    {
        Restart(clip, delay, null);
    }

    public void Play(RefAudioClip clip, Action onEnd)
    {
        Restart(clip, 0f, onEnd);
    }

    public void PlayLocked(RefAudioClip clip, float delay = 0f, Action onEnd = null)
    {
        // Only non-loop voices of the same reference count, including ones still waiting on a
        // delay; a loop of that clip does not block.
        if (_voices.Find(v => !v.Loop && v.Ref == clip) == null)
        {
            Add(new Voice { Ref = clip, Config = findcfg(clip), OnEnd = onEnd }, delay);
        }
    }

    public void PlayMulti(RefAudioClip clip, Action onEnd = null)
    {
        Add(new Voice { Ref = clip, Config = findcfg(clip), OnEnd = onEnd }, 0f);
    }

    public void PlayMulti(RefAudioClip clip, float delay)
    {
        Add(new Voice { Ref = clip, Config = findcfg(clip) }, delay);
    }

    public void PlayLoop(RefAudioClip clip, float delay)
    {
        Add(new Voice { Ref = clip, Config = findcfg(clip), Loop = true }, delay);
    }

    public void PlayLoop(AudioClipConfig config, float delay, float startTime)
    {
        // Music switches the voice to MusicVolume, and Offset makes both the source and the loop
        // fade start startTime seconds into the clip.
        Add(new Voice { Config = config, Loop = true, Music = true, Offset = startTime }, delay);
    }

    public void StopLoop(RefAudioClip clip, float fadeTime = -1f)
    {
        // Music loops are excluded, so only loops started with PlayLoop(RefAudioClip) stop here.
        Stop(v => v.Loop && !v.Music && v.Ref == clip, fadeTime);
    }

    public void StopLoop(AudioClipConfig config, float fadeTime = -1f)
    {
        // Matches by reference, so the caller must pass the same config object given to PlayLoop.
        Stop(v => v.Loop && v.Config == config, fadeTime);
    }

    void Restart(RefAudioClip clip, float delay, Action onEnd)
    {
        // With fadeTime -1 the old voice ends at once and its onEnd runs before the new voice is
        // added.
        Stop(v => !v.Loop && v.Ref == clip, -1f);
        Add(new Voice { Ref = clip, Config = findcfg(clip), OnEnd = onEnd }, delay);
    }

    void Add(Voice voice, float delay)
    {
        voice.Start = Time.time + delay;
        // playedTime starts at Offset so Volume's loop fade is right from the first frame.
        voice.Config.playedTime = voice.Offset;
        _voices.Add(voice);
        // A delayed voice gets its source in Update once Time.time reaches Start.
        if (delay <= 0f)
        {
            Begin(voice);
        }
    }

    void Stop(Predicate<Voice> match, float fadeTime)
    {
        List<Voice> voices = _voices.FindAll(match);
        for (int i = 0; i < voices.Count; i++)
        {
            // Zero or the default -1 ends at once; a positive time lets Update end the voice
            // later. Stopping an already fading voice restarts its fade from now.
            if (fadeTime > 0f)
            {
                voices[i].StopStart = Time.time;
                voices[i].FadeTime = fadeTime;
            }
            else
            {
                End(voices[i]);
            }
        }
    }

    void Begin(Voice voice)
    {
        int last = _freeSources.Count - 1;
        if (last >= 0)
        {
            voice.Source = _freeSources[last];
            _freeSources.RemoveAt(last);
        }
        else
        {
            voice.Source = gameObject.AddComponent<AudioSource>();
        }
        voice.Source.clip = voice.Config.clip;
        voice.Source.loop = voice.Loop;
        voice.Source.time = voice.Offset;
        voice.Source.volume = Volume(voice);
        voice.Source.Play();
    }

    void End(Voice voice)
    {
        _voices.Remove(voice);
        // A voice stopped while still waiting has no source; it is only removed and its onEnd
        // still runs.
        if (voice.Source != null)
        {
            voice.Source.Stop();
            _freeSources.Add(voice.Source);
        }
        if (voice.OnEnd != null)
        {
            // onEnd runs after removal, so a callback that plays the same clip again is not
            // blocked by PlayLocked.
            voice.OnEnd();
        }
    }

    float Volume(Voice voice)
    {
        float volume = voice.Music ? PlayerPrefData.instance.MusicVolume.val : PlayerPrefData.instance.SoundVolume.val;
        AudioClipConfig config = voice.Config;
        float length = config.length;
        if (voice.Loop && length > 0f)
        {
            // fadeInTime and fadeOutTime are fractions of the clip. Example: length 10, fadeInTime
            // 0.1, playedTime 0.5 gives part 0.05, halving the volume; fadeOutTime 0.9 at
            // playedTime 9.5 also halves it.
            float part = config.playedTime / length;
            if (part < config.fadeInTime)
            {
                volume *= part / config.fadeInTime;
            }
            if (part > config.fadeOutTime)
            {
                volume *= (1f - part) / (1f - config.fadeOutTime);
            }
        }
        if (voice.FadeTime > 0f)
        {
            // Example: fadeTime 2, one second after the stop, multiplies by 0.5; the clamp keeps
            // the factor between 0 and 1.
            volume *= Mathf.Clamp01(1f - (Time.time - voice.StopStart) / voice.FadeTime);
        }
        return volume;
    }

    void Update()
    {
        // Ended voices are collected and ended after the loop, because End removes them from
        // _voices and would shift the indices.
        List<Voice> ended = new List<Voice>();
        for (int i = 0; i < _voices.Count; i++)
        {
            Voice voice = _voices[i];
            float time = Time.time - voice.Start;
            float length = voice.Config.length;
            // The fade check comes before the delay check, so a voice stopped with a fade before
            // it began still ends.
            if (voice.FadeTime > 0f && Time.time >= voice.StopStart + voice.FadeTime)
            {
                ended.Add(voice);
                continue;
            }
            if (time < 0f)
            {
                continue;
            }
            if (voice.Source == null)
            {
                Begin(voice);
            }
            // Elapsed time counts from Start, not from the source, so the voice ends on the frame
            // clock.
            if (!voice.Loop && time >= length)
            {
                ended.Add(voice);
                continue;
            }
            if (voice.Loop && length > 0f)
            {
                // Example: Offset 5, clip length 60, 70 seconds after Start gives playedTime 15,
                // the position the loop fade uses.
                voice.Config.playedTime = (voice.Offset + time) % length;
            }
            voice.Source.volume = Volume(voice);
        }
        for (int i = 0; i < ended.Count; i++)
        {
            End(ended[i]);
        }
    }
}
