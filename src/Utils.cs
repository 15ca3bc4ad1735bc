/*
 * Small shared helpers: a countdown as minutes and seconds, a type looked up by name in every
 * loaded assembly, and whether the screen has a tablet's shape.
 */
using System;
using System.Reflection;
using UnityEngine;

public static class Utils
{
    /// <summary>
    /// A screen whose long side is at most 1.6 times its short side (4:3, 16:10) is a tablet's;
    /// phones are longer.
    /// </summary>
    public static bool isTablet
    {
        get { return Mathf.Max(Screen.width, Screen.height) <= 1.6f * Mathf.Min(Screen.width, Screen.height); }
    }

    /// <summary>
    /// Whole seconds rounded up and never below zero. Example: 75.2 gives "01:16".
    /// </summary>
    public static string ToTimeMMSS(float seconds)
    {
        int total = Mathf.Max(0, Mathf.CeilToInt(seconds));
        return string.Format("{0:00}:{1:00}", total / 60, total % 60);
    }

    /// <summary>
    /// Null when no loaded assembly defines a type of that full name.
    /// </summary>
    public static Type GetTypeByName(string name)
    {
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type type = assembly.GetType(name);
            if (type != null)
            {
                return type;
            }
        }
        return null;
    }
}
