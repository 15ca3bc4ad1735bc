/*
 * Ints kept together in one PlayerPrefs string (a single packaged row).
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerPreferenceArrayIntPackaged : PlayerPreferencePackaged, IPlayerPreferenceArrayInt
{
    [SerializeField]
    private int _defaultValue;

    public event Action<int, int> onchange;

    public PlayerPreferenceArrayIntPackaged(string key, int defaultValue) : base(key)
    {
        _defaultValue = defaultValue;
    }

    public int defaultValue
    {
        get { return _defaultValue; }
    }

    public void addOnChange(Action a)
    {
        onchange += (index, value) => a();
    }

    public int this[int index]
    {
        get
        {
            // All indices are cells of row 0, so the string has no ';'. Example: setting index 2
            // to 5 on an empty key stores ",,5".
            string cell = GetCell(0, index);
            // Cells padded in by SetCell are empty and read as defaultValue, not as 0.
            return cell == null ? _defaultValue : int.Parse(cell);
        }
        set
        {
            SetCell(0, index, value.ToString());
            // SetCell has already stored the string and set the save flag when listeners run.
            onchange?.Invoke(index, value);
        }
    }
}
