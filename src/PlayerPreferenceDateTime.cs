/*
 * A date kept in PlayerPrefs under its key, as the string of DateTime.ToBinary, so a local time
 * reads back as the same instant.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerPreferenceDateTime
{
    [SerializeField]
    private string _key;
    [SerializeField]
    private SerializableDateTime _defaultValue;

    public PlayerPreferenceDateTime(string key, DateTime defaultValue)
    {
        _key = key;
        _defaultValue = new SerializableDateTime(defaultValue);
    }

    public SerializableDateTime defaultValue
    {
        get { return _defaultValue; }
    }

    public DateTime val
    {
        get
        {
            string stored = PlayerPrefs.GetString(_key, "");
            return stored.Length == 0 ? _defaultValue.d : DateTime.FromBinary(long.Parse(stored));
        }
        set
        {
            PlayerPrefs.SetString(_key, value.ToBinary().ToString());
            if (PluginScript.Instance != null) PluginScript.Instance.toSavePlayerPrefs = true;
        }
    }
}
