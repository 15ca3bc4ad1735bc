/*
 * Bools kept in PlayerPrefs one key per index ("key_index"), as the int 1 or 0.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerPreferenceArrayBool
{
    [SerializeField]
    private string _key;
    [SerializeField]
    private bool _defaultValue;

    public PlayerPreferenceArrayBool(string key, bool defaultValue)
    {
        _key = key;
        _defaultValue = defaultValue;
    }

    public bool this[int index]
    {
        // An index never written reads as defaultValue; any stored int other than 0 reads as true.
        get { return PlayerPrefs.GetInt(_key + "_" + index, _defaultValue ? 1 : 0) != 0; }
        set
        {
            PlayerPrefs.SetInt(_key + "_" + index, value ? 1 : 0);
            // The PlayerPrefs write happens even without a PluginScript instance; only the
            // toSavePlayerPrefs flag is skipped. No change event exists here.
            if (PluginScript.Instance != null) PluginScript.Instance.toSavePlayerPrefs = true;
        }
    }
}
