/*
 * A bool kept in PlayerPrefs under its key, as the int 1 or 0.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerPreferenceBool
{
    [SerializeField]
    private string _key;
    [SerializeField]
    private bool _defaultValue;

    public PlayerPreferenceBool(string key, bool defaultValue)
    {
        _key = key;
        _defaultValue = defaultValue;
    }

    public bool val
    {
        // defaultValue is passed to GetInt as 1 or 0; any nonzero stored int reads as true.
        get { return PlayerPrefs.GetInt(_key, _defaultValue ? 1 : 0) != 0; }
        set
        {
            PlayerPrefs.SetInt(_key, value ? 1 : 0);
            // Unlike PlayerPreference, a write here runs no change callbacks.
            if (PluginScript.Instance != null) PluginScript.Instance.toSavePlayerPrefs = true;
        }
    }
}
