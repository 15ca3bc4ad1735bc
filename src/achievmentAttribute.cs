/*
 * Marker property attribute for a string field that holds an achievement id of PluginScript.
 */
using UnityEngine;

public class achievmentAttribute : PropertyAttribute
{
}
