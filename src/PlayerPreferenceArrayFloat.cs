/*
 * Floats kept in PlayerPrefs one key per index ("key_index").
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerPreferenceArrayFloat
{
    [SerializeField]
    private string _key;
    [SerializeField]
    private float _defaultValue;

    public PlayerPreferenceArrayFloat(string key, float defaultValue)
    {
        _key = key;
        _defaultValue = defaultValue;
    }

    public float this[int index]
    {
        // Example: key "best" and index 3 read the PlayerPrefs key "best_3"; if it was never
        // written, defaultValue comes back.
        get { return PlayerPrefs.GetFloat(_key + "_" + index, _defaultValue); }
        set
        {
            PlayerPrefs.SetFloat(_key + "_" + index, value);
            // Only the save flag follows the write; no listeners are told of the change.
            if (PluginScript.Instance != null) PluginScript.Instance.toSavePlayerPrefs = true;
        }
    }
}
