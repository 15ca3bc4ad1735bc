/*
 * The game finds a leaderboard by idIOS and PluginScript submits to it under idAndroid.
 */
using System;

namespace PluginProps
{
    [Serializable]
    public class Leaderboard
    {
        public string idIOS;
        public string idAndroid;
    }
}
