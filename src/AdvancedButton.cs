/*
 * A button with a click sound that ignores clicks while its UI animates. An accepted click fires
 * OnStartClick, plays clipSound when playSound is on, then fires onClick (also named OnClick). A
 * refused click plays clipSoundDisabled when soundDisabled is on. MyCollection.CustomButton derives
 * from it and delays OnClick behind its release animation, the sound, or maxTime.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AdvancedButton : Button
{
    [SerializeField] UI _ui;
    [SerializeField] bool _playSound = true;
    [SerializeField] RefAudioClip _clipSound;
    [SerializeField] bool _soundDisabled;
    [SerializeField] RefAudioClip _clipSoundDisabled;
    [SerializeField] float _maxTime = 0.2f;
    [SerializeField] UnityEvent _onStartClick = new UnityEvent();

    public UnityEvent OnStartClick
    {
        get { return _onStartClick; }
    }

    public UnityEvent OnClick
    {
        get { return onClick; }
    }

    public UI ui
    {
        get { return _ui; }
        set { _ui = value; }
    }

    public bool playSound
    {
        get { return _playSound; }
    }

    public RefAudioClip clipSound
    {
        get { return _clipSound; }
        set { _clipSound = value; }
    }

    public bool soundDisabled
    {
        get { return _soundDisabled; }
    }

    public RefAudioClip clipSoundDisabled
    {
        get { return _clipSoundDisabled; }
    }

    public float maxTime
    {
        get { return _maxTime; }
    }

    public float SoundLength
    {
        get { return SoundEventManager.I.findcfg(_clipSound).length; }
    }

    public float length
    {
        get { return SoundLength; }
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (IsInteractable() && IsActive() && (_ui == null || !_ui.inAnim))
        {
            _onStartClick.Invoke();
            if (_playSound)
            {
                SoundEventManager.I.PlayMulti(_clipSound);
            }
            OnClick.Invoke();
        }
        else if (_soundDisabled)
        {
            SoundEventManager.I.Play(_clipSoundDisabled, 0f);
        }
    }
}
