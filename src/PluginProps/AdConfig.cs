/*
 * One ad slot of PluginScript.listAds: where it sits, its kind, and whether it is shown.
 */
using System;

namespace PluginProps
{
    [Serializable]
    public class AdConfig
    {
        public AdUserPos position = AdUserPos.BOTTOM;
        public AdUserType type = AdUserType.BANNER;
        public bool shown;
    }
}
