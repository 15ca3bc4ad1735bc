// Stand-in for the AdinCube ad SDK (AdinCube): the listeners of the interstitial's life cycle.
using System;

public static class AdinCubeInterstitialEventManager
{
    public static Action OnAdCached;
    public static Action OnAdShown;
    public static Action OnAdHidden;

    internal static void Raise(Action listeners)
    {
        if (listeners != null)
            listeners();
    }
}
