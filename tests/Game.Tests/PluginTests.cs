// The plugin bridge: tracking, banners, purchases, the cloud save, the PlayerPrefs save and the game
// services panel. What a typed command reaches runs the game from its start; what only the native side
// starts (a cloud payload, a store answer, a sign-in answer) runs in this process on the game's own plugin
// object, called as the native side would call it.
using System;
using System.IO;
using MyCollection;
using PluginProps;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests share no state: each one either plays the game through GameRun.Play or builds its own
/// plugin with NewPlugin.
/// </summary>
public class PluginTests
{
    // Pack 1, level 1: one tap on its first bubble wins it.
    const string ToFirstLevel = "click PlayButton; wait 1; click ChallengeButton; wait 1; "
        + "click PackButton; wait 1; click LevelButton; wait 3";

    [Fact]
    public void FinishedLevelSendsItsTrackingToTheAnalytics()
    {
        string output = GameRun.Play(ToFirstLevel + "; click PauseButton; wait 1; click ResumeButton; wait 1; tap 220 1344; wait 4; click GoodJobMenuButton; wait 1");
        // Each expected track only has to appear somewhere in the output; their order is not
        // checked.
        foreach (string track in new[] { "Home/Play", "InGame/Challenge/P001/L001/Skins[000-000-000-000]", "Challenge/P001/L001/Pause",
            "Challenge/P001/L001/Pause/Resume", "Challenge/P001/L001/GoodJob", "Challenge/P001/L001/GoodJob/Menu" })
        {
            Assert.Contains("[AndroidPlugin] Analytics.trackAndDispatch(" + track + ")", output);
        }
    }

    [Fact]
    public void BannerIsShownBackFromTheSkinsAndHiddenOnTheNextTransition()
    {
        string output = GameRun.Play("click TopSkinsButton; wait 2; click SkinBackButton; wait 2; click SettingsButton; wait 1");
        int shown = output.IndexOf("[AdinCube] Banner shown: BANNER at BOTTOM_CENTER");
        Assert.True(shown >= 0);
        // The hide is searched only after the index of the show, so it must come after the banner
        // was shown.
        Assert.Contains("[AdinCube] Banner hidden", output.Substring(shown));
    }

    [Fact]
    public void SignInStaysSignedOutOnTheGameServicesPanel()
    {
        string output = GameRun.Play("click SettingsButton; wait 1; click ConnectButton; wait 1; dump");
        // Dropping "\r" makes the check independent of line endings, so the command echo and the
        // plugin's answer must be adjacent lines.
        Assert.Contains("> click ConnectButton\n[AndroidPlugin] GameServices.signIn(): stays signed out", output.Replace("\r", ""));
        Assert.Contains("GameCenter/ConnectButton", output);
        Assert.DoesNotContain("GameCenter/DisconnectButton", output);
    }

    [Fact]
    public void RemovingCloudDataSendsTheResetProgressThenAnEmptySave()
    {
        string output = GameRun.Play("click SettingsButton; wait 1; click RemoveCloudButton");
        // The first pattern asks for a non-empty payload to slot 0, and the next line asks for an
        // empty one; the order of the two is not checked.
        Assert.Matches(@"AppState\.updateImmediate\(0, [1-9]\d* bytes\)", output);
        Assert.Contains("[AndroidPlugin] GameServices.AppState.updateImmediate(0, 0 bytes)", output);
    }

    [Theory]
    [InlineData(1080, 1920, 2)]
    [InlineData(2048, 2732, 1)]
    public void CustomSquareShowsTheSquareOnlyOnALargeScreen(int width, int height, int slot)
    {
        // Three ads are configured: index 1 is the centred square, and 0 and 2 are defaults. With
        // 1080x1920 slot 2 must show; with 2048x2732 slot 1 must show. 3 - slot names the other
        // one.
        PluginScript plugin = NewPlugin();
        plugin.pub = true;
        plugin.listAds.Add(new AdConfig());
        plugin.listAds.Add(new AdConfig { position = AdUserPos.CENTER, type = AdUserType.SQUARE });
        plugin.listAds.Add(new AdConfig());
        Screen.SetResolution(width, height, false);
        GameObject holder = new GameObject("Ads");
        // The holder stays inactive while the private fields are set, so they are in place when
        // the component wakes on SetActive(true).
        holder.SetActive(false);
        ixvito.CustomSquare ads = holder.AddComponent<ixvito.CustomSquare>();
        LibraryTests.Set(ads, "_square", AdSlot(holder, 1));
        LibraryTests.Set(ads, "_banner", AdSlot(holder, 2));
        holder.SetActive(true);

        ads.DisplayAds();
        // Screen.SetResolution is global, so the default size is put back before the asserts can
        // fail.
        Screen.SetResolution(1080, 1920, false);

        Assert.True(plugin.listAds[slot].shown);
        Assert.False(plugin.listAds[3 - slot].shown);
    }

    [Fact]
    public void MysteryBubblePurchaseEndsUnpaid()
    {
        PluginScript plugin = NewPlugin();
        // Null stands for "no callback", so Assert.False below needs the event to fire with false,
        // not merely to stay silent.
        bool? bought = null;
        plugin.InAppTransaction += (buy, type, id) => bought = buy;
        InAppRef mysteryBubble = new InAppRef();
        // This identifier matches the only InApp entry added in NewPlugin.
        LibraryTests.Set(mysteryBubble, "_identifier", "MisteryBubble");

        mysteryBubble.BuyFeature("MisteryBubble");

        Assert.False(bought);
        Assert.False(mysteryBubble.paid);
    }

    [Theory]
    [InlineData(2, 9, 3, 0, 3, 0)]
    [InlineData(2, 4, 2, 5, 2, 5)]
    [InlineData(3, 0, 2, 9, 3, 0)]
    [InlineData(2, 5, 2, 4, 2, 5)]
    [InlineData(2, 5, 2, 5, 2, 5)]
    public void CloudProgressWinsOnMorePacksOrEqualPacksAndHigherLevel(int packs, int levels, int cloudPacks, int cloudLevels, int endPacks, int endLevels)
    {
        PluginScript plugin = NewPlugin();
        GameObject holder = new GameObject("PlayerPrefData");
        holder.SetActive(false);
        PlayerPrefData prefs = holder.AddComponent<PlayerPrefData>();
        prefs.ClassicPackProgression = new PlayerPreference("ClassicPackProgression", 0);
        prefs.ClassicLevelProgression = new PlayerPreference("ClassicLevelProgression", 0);
        holder.SetActive(true);
        ClassicBagProgression bag = new ClassicBagProgression();
        Cloud.I.Register(bag);

        // The cloud values are put in the prefs only while the bag is serialized. The local values
        // are restored before the message, so the payload and the prefs differ.
        prefs.ClassicPackProgression.val = cloudPacks;
        prefs.ClassicLevelProgression.val = cloudLevels;
        string payload = Convert.ToBase64String(bag.ToBytes());
        prefs.ClassicPackProgression.val = packs;
        prefs.ClassicLevelProgression.val = levels;
        // RequireReceiver makes Unity log an error if no component on the plugin object handles
        // DataCloud.
        plugin.gameObject.SendMessage("DataCloud", payload, SendMessageOptions.RequireReceiver);

        Assert.Equal(endPacks, prefs.ClassicPackProgression.val);
        Assert.Equal(endLevels, prefs.ClassicLevelProgression.val);
    }

    [Fact]
    public void PlayerPrefsAreSavedAtLateUpdateWhenFlagged()
    {
        PluginScript plugin = NewPlugin();
        string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        PlayerPrefs.SetInt("Flagged", 7);
        EngineLoop.Step(0.1f);
        // Without the flag, a step writes no file.
        Assert.False(File.Exists(file));

        plugin.toSavePlayerPrefs = true;
        // With the flag set, one step writes the file with the key and resets the flag.
        EngineLoop.Step(0.1f);

        Assert.Contains("Flagged", File.ReadAllText(file));
        Assert.False(plugin.toSavePlayerPrefs);
    }

    // The game services panel, once the settings are closed, no longer answers the sign-in events.
    [Fact]
    public void ClosedGameServicesPanelNoLongerAnswersTheSignIn()
    {
        NewPlugin();
        GameObject holder = new GameObject("GameCenter");
        holder.SetActive(false);
        ixvito.GameCenterPanel panel = holder.AddComponent<ixvito.GameCenterPanel>();
        LibraryTests.Set(panel, "_autoConnect", true);
        LibraryTests.Set(panel, "_gameCenterIcon", holder.AddComponent<UnityEngine.UI.Image>());
        AdvancedButton button = null;
        foreach (string field in new[] { "_connectionButton", "_leaderboardButton", "_achievementButton", "_disconnectionButton" })
        {
            // After the loop, button holds the last field set, _disconnectionButton, which is the
            // one checked below.
            LibraryTests.Set(panel, field, button = new GameObject(field).AddComponent<AdvancedButton>());
        }
        holder.SetActive(true);
        // Activating and then deactivating wakes the panel and then disables it, as closing the
        // settings would, before the sign-in event arrives.
        holder.SetActive(false);

        // A fresh CollectionEventManager raises the sign-in success, much as the native side
        // would.
        new CollectionEventManager().GameServices_onSignInSucceeded();

        Assert.False(button.gameObject.activeSelf);
    }

    static AdsSprite AdSlot(GameObject parent, int index)
    {
        AdsSprite slot = new GameObject("Slot" + index).AddComponent<AdsSprite>();
        // Passing false keeps the slot's local transform under the holder. The index links the
        // slot to the plugin's listAds entry with the same number.
        slot.transform.SetParent(parent.transform, false);
        LibraryTests.Set(slot, "_indexPubPluginScript", index);
        return slot;
    }

    // The native plugin's "Plugin" object, set as the scene sets it, before it wakes.
    static PluginScript NewPlugin()
    {
        // The engine is reset and a new save folder is used first, so no earlier test's objects or
        // saved files are seen.
        EngineLoop.Reset();
        Application.persistentDataPath = GameRun.NewSaveFolder();
        GameObject go = new GameObject("Plugin");
        go.SetActive(false);
        PluginScript plugin = go.AddComponent<PluginScript>();
        // These settings are made while the object is inactive, so the plugin wakes with them
        // already set.
        plugin.eventHandler = "CollectionEventManager";
        plugin.inAppAndroid = true;
        plugin.cloud = true;
        plugin.listInApp.Add(new InApp { identifier = "MisteryBubble" });
        go.SetActive(true);
        return plugin;
    }
}
