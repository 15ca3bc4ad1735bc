/*
 * The game finds an achievement by idIOS and PluginScript submits it under idAndroid.
 */
using System;

namespace PluginProps
{
    [Serializable]
    public class Achievement
    {
        public string idIOS;
        public string idAndroid;
    }
}
