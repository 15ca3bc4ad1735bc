// Stand-in for the AdinCube ad SDK (AdinCube): banners and interstitials. No ad network is reached;
// each ad prints that it is shown, and an interstitial runs its listeners as a shown and closed ad.
using System;

public static class AdinCube
{
    public static void SetAndroidAppKey(string key)
    {
        Console.WriteLine("[AdinCube] SetAndroidAppKey(" + key + ")");
    }

    public static class Interstitial
    {
        public static void Init()
        {
            Console.WriteLine("[AdinCube] Interstitial.Init()");
        }

        // Shown, closed at once, and the next one cached.
        public static void Show()
        {
            Console.WriteLine("[AdinCube] Interstitial shown");
            AdinCubeInterstitialEventManager.Raise(AdinCubeInterstitialEventManager.OnAdShown);
            AdinCubeInterstitialEventManager.Raise(AdinCubeInterstitialEventManager.OnAdHidden);
            AdinCubeInterstitialEventManager.Raise(AdinCubeInterstitialEventManager.OnAdCached);
        }
    }

    public static class Banner
    {
        public enum Size { BANNER, SMART, MEDIUM_RECTANGLE }

        public enum Position { TOP_LEFT, TOP_CENTER, TOP_RIGHT, BOTTOM_LEFT, BOTTOM_CENTER, BOTTOM_RIGHT }

        public static void Show(Size size, Position position, int offsetX, int offsetY)
        {
            Console.WriteLine("[AdinCube] Banner shown: " + size + " at " + position + " (" + offsetX + ", " + offsetY + ")");
        }

        public static void Hide()
        {
            Console.WriteLine("[AdinCube] Banner hidden");
        }
    }
}
