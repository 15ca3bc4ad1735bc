/*
 * An int kept in PlayerPrefs under its key; reading a key never written gives defaultValue. Every
 * write calls the callbacks given to addOnChange.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerPreference
{
    [SerializeField]
    private string _key;
    [SerializeField]
    private int _defaultValue;

    private Action _onChange;

    public PlayerPreference(string key, int defaultValue)
    {
        _key = key;
        _defaultValue = defaultValue;
    }

    public int defaultValue
    {
        get { return _defaultValue; }
    }

    public virtual int val
    {
        get { return PlayerPrefs.GetInt(_key, _defaultValue); }
        set
        {
            PlayerPrefs.SetInt(_key, value);
            if (PluginScript.Instance != null) PluginScript.Instance.toSavePlayerPrefs = true;
            _onChange?.Invoke();
        }
    }

    public void addOnChange(Action a)
    {
        _onChange += a;
    }
}
