/*
 * A float kept in PlayerPrefs under its key.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerPreferenceFloat
{
    [SerializeField]
    private string _key;
    [SerializeField]
    private float _defaultValue;

    public PlayerPreferenceFloat(string key, float defaultValue)
    {
        _key = key;
        _defaultValue = defaultValue;
    }

    public float val
    {
        // A key never written returns defaultValue.
        get { return PlayerPrefs.GetFloat(_key, _defaultValue); }
        set
        {
            PlayerPrefs.SetFloat(_key, value);
            // The value is in PlayerPrefs either way; the flag is set only when a PluginScript
            // instance exists.
            if (PluginScript.Instance != null) PluginScript.Instance.toSavePlayerPrefs = true;
        }
    }
}
