/*
 * Marker property attribute for a string field that holds a leaderboard id of PluginScript.
 */
using UnityEngine;

public class leaderboardAttribute : PropertyAttribute
{
}
