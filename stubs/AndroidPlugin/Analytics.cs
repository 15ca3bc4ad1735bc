// Stand-in for the publisher's native Android plugin (AndroidPlugin): analytics. Each call prints
// what it was asked to track.
using System;

namespace AndroidPlugin
{
    public static class Analytics
    {
        public static void trackAndDispatch(string track)
        {
            Console.WriteLine("[AndroidPlugin] Analytics.trackAndDispatch(" + track + ")");
        }

        public static void trackDim(int dimensionId, string value)
        {
            Console.WriteLine("[AndroidPlugin] Analytics.trackDim(" + dimensionId + ", " + value + ")");
        }

        public static void trackStat(int metricId, string value)
        {
            Console.WriteLine("[AndroidPlugin] Analytics.trackStat(" + metricId + ", " + value + ")");
        }
    }
}
