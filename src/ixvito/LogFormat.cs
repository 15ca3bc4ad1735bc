/*
 * Severity levels for log output: default, warning or error.
 */
using CustomTools;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace ixvito
{
    public enum LogFormat{ Default, Warning, Error }
}
