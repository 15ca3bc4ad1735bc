/*
 * A text the scene names by its key; str is that text in the current language (TextManager). It may
 * hold placeholders such as %1$d or %1s that the caller replaces.
 */
using System;
using UnityEngine;

[Serializable]
public class TranslatedString
{
    [SerializeField] string _key = "";

    public TranslatedString()
    {
    }

    public TranslatedString(string key)
    {
        _key = key;
    }

    public string str
    {
        get { return TextManager.translate[_key]; }
    }
}
