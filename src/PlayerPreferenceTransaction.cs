/*
 * An int preference for a balance: each write is saved to disk at once, so a spent or earned amount
 * is not lost if the game stops before it would save on its own.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerPreferenceTransaction : PlayerPreference
{
    public PlayerPreferenceTransaction(string key, int defaultValue) : base(key, defaultValue)
    {
    }

    public override int val
    {
        get { return base.val; }
        set
        {
            base.val = value;
            PlayerPrefs.Save();
        }
    }
}
