/*
 * A table of ints kept together in one PlayerPrefs string, one packaged row per first index.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerPreferenceArray2DIntPackaged : PlayerPreferencePackaged, IPlayerPreferenceArray2DInt
{
    [SerializeField]
    private int _defaultValue;

    public event Action<int, int, int> onchange;

    public PlayerPreferenceArray2DIntPackaged(string key, int defaultValue) : base(key)
    {
        _defaultValue = defaultValue;
    }

    public int defaultValue
    {
        get { return _defaultValue; }
    }

    public void addOnChange(Action a)
    {
        // Each listener only hears that some cell changed; the indices and value are dropped by
        // the wrapper.
        onchange += (index1, index2, value) => a();
    }

    public int this[int index1, int index2]
    {
        get
        {
            string cell = GetCell(index1, index2);
            // A written cell holds the text of an int stored by the setter and is parsed back; an
            // empty one gives defaultValue.
            return cell == null ? _defaultValue : int.Parse(cell);
        }
        set
        {
            // Example: on an empty key, this[1, 2] = 7 pads to two rows and three cells, storing
            // ";,,7".
            SetCell(index1, index2, value.ToString());
            onchange?.Invoke(index1, index2, value);
        }
    }
}
