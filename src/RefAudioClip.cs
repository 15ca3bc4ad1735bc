/*
 * A serializable reference to a sound clip, as the scene sets it on the components that play it
 * through SoundEventManager. A reference without a clip plays as silence of no length.
 */
using System;
using UnityEngine;

[Serializable]
public class RefAudioClip
{
    [SerializeField] AudioClip _clip;

    public RefAudioClip()
    {
    }

    public RefAudioClip(AudioClip clip)
    {
        _clip = clip;
    }

    public AudioClip clip
    {
        get { return _clip; }
    }
}
