/*
 * Ints kept in PlayerPrefs one key per index ("key_index"); an index never written reads
 * defaultValue.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerPreferenceArrayInt : IPlayerPreferenceArrayInt
{
    [SerializeField]
    private string _key;
    [SerializeField]
    private int _defaultValue;

    public event Action<int, int> onchange;

    public PlayerPreferenceArrayInt(string key, int defaultValue)
    {
        _key = key;
        _defaultValue = defaultValue;
    }

    public void addOnChange(Action a)
    {
        // The wrapper ignores the index and value, so a listener learns only that some index
        // changed.
        onchange += (index, value) => a();
    }

    public int this[int index]
    {
        // Each index has its own PlayerPrefs key, so indices need not be contiguous and an
        // unwritten one gives defaultValue.
        get { return PlayerPrefs.GetInt(_key + "_" + index, _defaultValue); }
        set
        {
            PlayerPrefs.SetInt(_key + "_" + index, value);
            if (PluginScript.Instance != null) PluginScript.Instance.toSavePlayerPrefs = true;
            // The event fires after the write, so a listener reading this[index] sees the new
            // value.
            onchange?.Invoke(index, value);
        }
    }
}
