/*
 * One entry of PluginScript.listVideoAds; video ads need no settings of their own here.
 */
using System;

namespace PluginProps
{
    [Serializable]
    public class AdVideoConfig
    {
    }
}
