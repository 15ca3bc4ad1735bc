/*
 * Formatting helper for long countdowns.
 */
using UnityEngine;

public static class EB_Utils
{
    /// <summary>
    /// Whole seconds rounded up and never below zero. Example: 3725.5 gives "01:02:06".
    /// </summary>
    public static string FormatTimeHHMMSS(float seconds)
    {
        int total = Mathf.Max(0, Mathf.CeilToInt(seconds));
        return string.Format("{0:00}:{1:00}:{2:00}", total / 3600, total / 60 % 60, total % 60);
    }
}
