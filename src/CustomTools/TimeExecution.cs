/*
 * Runs the action once and returns the wall-clock time it took, in seconds, measured by a
 * Stopwatch. An exception from the action propagates, and no time is returned.
 */
using System;
using System.Diagnostics;
using UnityEngine;
namespace CustomTools
{
	public static class TimeExecution
	{
        public static double MeasureFunction(Action methodToMeasure)
        {
            Stopwatch sw = Stopwatch.StartNew();
            methodToMeasure.Invoke();
            sw.Stop();
            return sw.Elapsed.TotalSeconds;
        }
    }
}
