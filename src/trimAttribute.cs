/*
 * Marker property attribute for a string field whose value is kept without surrounding spaces in
 * the inspector (used on the ad ids).
 */
using UnityEngine;

public class trimAttribute : PropertyAttribute
{
}
