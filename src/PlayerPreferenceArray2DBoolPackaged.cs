/*
 * A table of bools kept together in one PlayerPrefs string as 1 or 0, one packaged row per first
 * index.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerPreferenceArray2DBoolPackaged : PlayerPreferencePackaged, IPlayerPreferenceArray2DBool
{
    [SerializeField]
    private bool _defaultValue;

    public event Action<int, int, bool> onchange;

    public PlayerPreferenceArray2DBoolPackaged(string key, bool defaultValue) : base(key)
    {
        _defaultValue = defaultValue;
    }

    public bool defaultValue
    {
        get { return _defaultValue; }
    }

    public void addOnChange(Action a)
    {
        // The wrapper drops the indices and value and just runs a; it is not kept, so a listener
        // added here cannot be removed with -=.
        onchange += (index1, index2, value) => a();
    }

    public bool this[int index1, int index2]
    {
        get
        {
            string cell = GetCell(index1, index2);
            // A cell never written gives defaultValue; stored text other than "1", including "0",
            // reads as false.
            return cell == null ? _defaultValue : cell == "1";
        }
        set
        {
            // SetCell rewrites the whole packaged string before listeners are told, so a listener
            // reading this cell sees the new value.
            SetCell(index1, index2, value ? "1" : "0");
            onchange?.Invoke(index1, index2, value);
        }
    }
}
