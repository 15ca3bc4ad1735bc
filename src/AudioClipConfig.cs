/*
 * How SoundEventManager plays one clip. fadeInTime and fadeOutTime are fractions of the clip: in a
 * loop the volume rises from the start to fadeInTime and falls from fadeOutTime to the end of each
 * turn (0 and 1: no fade). playedTime is the position in the clip, kept up to date while it loops.
 */
using System;
using UnityEngine;

[Serializable]
public class AudioClipConfig
{
    [SerializeField] AudioClip _clip;
    [SerializeField] float _fadeInTime;
    [SerializeField] float _fadeOutTime = 1f;
    [SerializeField] float _playedTime;

    public AudioClipConfig(AudioClip clip)
    {
        _clip = clip;
    }

    public AudioClip clip
    {
        get { return _clip; }
    }

    public float length
    {
        get { return _clip == null ? 0f : _clip.length; }
    }

    public float fadeInTime
    {
        get { return _fadeInTime; }
        set { _fadeInTime = value; }
    }

    public float fadeOutTime
    {
        get { return _fadeOutTime; }
        set { _fadeOutTime = value; }
    }

    public float playedTime
    {
        get { return _playedTime; }
        set { _playedTime = value; }
    }

    public AudioClipConfig dup()
    {
        return (AudioClipConfig)MemberwiseClone();
    }
}
