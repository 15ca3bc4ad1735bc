/*
 * The tracking events shared by the games of the collection, each sent as a slash-separated path
 * through PluginScript.track.
 */
public static class CommonAnalytics
{
    /// <summary>
    /// All public methods below pass their path through here, so how events are sent changes in
    /// this one place.
    /// </summary>
    private static void Track(string track)
    {
        PluginScript.Instance.track(track);
    }

    public static void TrackHome()
    { Track("Home"); }

    public static void TrackPlay()
    { Track("Home/Play"); }

    public static void TrackHomeToQuit()
    { Track("Home/Quit"); }

    public static void TrackQuitYes()
    { Track("Quit/Yes"); }

    public static void TrackQuitNo()
    { Track("Quit/No"); }

    public static void TrackSettingsPrivacyPolicies()
    { Track("Settings/PrivacyPolicies"); }

    /// <summary>
    /// The rate and share prompts are tracked under their own roots, Ask4Rate and Ask4Share, not
    /// under Home.
    /// </summary>
    public static void ShowAsk4RateIngame()
    { Track("Ask4Rate/Show"); }

    public static void Ask4RateClose()
    { Track("Ask4Rate/Close"); }

    public static void ShowAsk4ShareIngame()
    { Track("Ask4Share/Show"); }

    public static void Ask4ShareNo()
    { Track("Ask4Share/No"); }

    public static void Ask4ShareClose()
    { Track("Ask4Share/Close"); }

    /// <summary>
    /// The caller's name becomes the middle of the path: trackName "X" gives "UnityAds/X", and the
    /// next three methods append "/Failed", "/Skipped" or "/Reward" to that same path.
    /// </summary>
    public static void TrackUnityAds(string trackName)
    { Track("UnityAds/" + trackName); }

    public static void TrackUnityAdsFailed(string trackName)
    { Track("UnityAds/" + trackName + "/Failed"); }

    public static void TrackUnityAdsSkipped(string trackName)
    { Track("UnityAds/" + trackName + "/Skipped"); }

    public static void TrackUnityAdsReward(string trackName)
    { Track("UnityAds/" + trackName + "/Reward"); }
}
