/*
 * A game services event: the game names it, PluginScript increments it under idAndroid.
 */
using System;

namespace PluginProps
{
    [Serializable]
    public class ServicesEvent
    {
        public string name;
        public string idAndroid;
    }
}
