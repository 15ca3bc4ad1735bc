/*
 * Base of the packaged preference arrays: the whole table is one PlayerPrefs string under the key,
 * rows split by ';' and cells by ','. A cell never written is empty, and reads as null, so the
 * owner can give its default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public abstract class PlayerPreferencePackaged
{
    [SerializeField]
    private string _key;

    protected PlayerPreferencePackaged(string key)
    {
        _key = key;
    }

    protected string GetCell(int row, int col)
    {
        string[] rows = PlayerPrefs.GetString(_key, "").Split(';');
        string[] cells = row < rows.Length ? rows[row].Split(',') : new string[0];
        return col < cells.Length && cells[col].Length > 0 ? cells[col] : null;
    }

    protected void SetCell(int row, int col, string value)
    {
        List<string> rows = new List<string>(PlayerPrefs.GetString(_key, "").Split(';'));
        while (rows.Count <= row)
        {
            rows.Add("");
        }
        List<string> cells = new List<string>(rows[row].Split(','));
        while (cells.Count <= col)
        {
            cells.Add("");
        }
        cells[col] = value;
        rows[row] = string.Join(",", cells);
        PlayerPrefs.SetString(_key, string.Join(";", rows));
        if (PluginScript.Instance != null) PluginScript.Instance.toSavePlayerPrefs = true;
    }
}
