/*
 * The places in the game where an interstitial ad may be shown; PluginUtils tracks each by name.
 */
public static class InterstitialManager
{
    public enum StatPlacement { DISCO }
}
