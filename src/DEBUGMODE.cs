/*
 * Marks the plugin object while ads or purchases run in test mode.
 */
using UnityEngine;

public class DEBUGMODE : MonoBehaviour
{
}
