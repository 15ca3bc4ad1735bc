/*
 * The screens' entry to the plugin: ads, rating and sharing prompts, and game services. Each call
 * hands on to PluginScript, tracking the prompt answers on the way.
 */
public class PluginUtils
{
    public static PluginUtils shared { get; } = new PluginUtils();

    private PluginScript plugin => PluginScript.Instance;

    public void ShowPub(int index)
    {
        plugin.showPub(index);
    }

    // An interstitial at a placement, tracked by the placement's name.
    public void ShowPub(InterstitialManager.StatPlacement placement)
    {
        plugin.track("Interstitial/" + placement);
        plugin.InterstitielShow();
    }

    public void HidePub(int index)
    {
        plugin.hidePub(index);
    }

    public void Ask4RateYes()
    {
        plugin.track("Ask4Rate/Yes");
        plugin.rate();
    }

    public void OnShare()
    {
        plugin.track("Ask4Share/Yes");
        string appName = TextManager.translate["app_name"];
        plugin.share(appName, appName, appName, plugin.googlshare);
    }

    public void PlayServicesLogin()
    {
        plugin.GPGSLogin();
    }

    public void PlayServicesLogout()
    {
        plugin.GPGSLogout();
    }

    public void GameCenter()
    {
        plugin.showLeaderboards();
    }

    // Only a signed-in player has leaderboards to show.
    public void LoadLeaderboard(string id)
    {
        if (plugin.isSignedIn())
            plugin.showLeaderboard(id);
    }
}
