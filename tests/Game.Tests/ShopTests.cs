// The shop from the start: a skin bought with coins won in a level, the mystery bubble left unpaid,
// a rocket trip of the discovery paid for with coins and ended with its chest, the chests of a trip
// across a restart, and a skin's scale on its bubble.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using ixvito;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    // Pack 1, level 1: one tap on its first bubble wins it, for 15 coins.
    const string WinFirstLevel = "click PlayButton; wait 1; click ChallengeButton; wait 1; "
        + "click PackButton; wait 1; click LevelButton; wait 3; tap 220 1344; wait 3";

    [Fact]
    public void SkinBoughtWithCoinsStaysAndDressesTheNextLevel()
    {
        string save = GameRun.NewSaveFolder();
        string refused = GameRun.Play("click TopSkinsButton; wait 1; click SkinButton1; wait 1; dump", save);
        Assert.Contains("ToastText \"NOT ENOUGH COINS\"", refused);
        Assert.Contains("SkinButton1/Locked", refused);

        GameRun.Play(WinFirstLevel, save);
        string bought = GameRun.Play("click TopSkinsButton; wait 1; click SkinButton1; wait 3; dump", save);
        Assert.Matches(@"SkinSelector/Buy/L1-S\d+", bought);
        Assert.Contains("CoinsText \"5\"", bought);

        string later = GameRun.Play("click TopSkinsButton; wait 1; dump; key Escape; wait 2; " + WinFirstLevel.Replace("tap 220 1344; wait 3", "dump"), save);
        Assert.Contains("SkinButton1/Selected", later);
        Assert.Contains("SkinButton1/Unlocked", later);
        Assert.Matches(new Regex(@"BubbleBlast\(Clone\)/.*/Skin\w+\(Clone\)"), later);
    }

    [Fact]
    public void MysteryBubblePurchaseEndsUnpaidAndLocked()
    {
        string output = GameRun.Play("click TopSkinsButton; wait 1; click MisteryBubbleButton; wait 1; dump");
        Assert.Contains("[AndroidPlugin] Inapp.purchaseItem(misterybubble, MisteryBubble): unpaid", output);
        Assert.Contains("MisteryPack/BuyView/RemoveAdsText", output);
        Assert.DoesNotContain("InApp/Buy/Ok", output);
    }

    [Fact]
    public void RocketTripEndsWithItsChestInTheWallet()
    {
        string save = GameRun.NewSaveFolder();
        GameRun.Play(WinFirstLevel, save);
        string launched = GameRun.Play("click TopDiscoveryButton; wait 1; click RocketButton; wait 1; click MaxDonationButton; wait 1; "
            + "click RocketButton; wait 4; dump", save);
        Assert.Contains("Discovery/Launch/001", launched);

        // The trip is timed by the wall clock, which the host's wait does not move: let it pass.
        Thread.Sleep(3000);
        string opened = GameRun.Play("click TopDiscoveryButton; wait 1; click RocketButton; wait 1; dump; "
            + "click ChestButton; wait 1; click ChestButton; wait 1; click ChestButton; wait 1; click ChestButton; wait 1; "
            + "click ChestButton; wait 1; click ChestButton; wait 2; dump", save);
        Assert.Contains("ChestNameText \"COINS\"", opened);
        Assert.Contains("ChestValueText \"20\"", opened);
        Assert.Contains("CoinsText \"25\"", opened);
        Assert.Contains("RocketButtonText \"DONATE\"", opened);
    }

    // The chests of a trip are drawn from its level alone: after a restart in their middle, the
    // ones left are the trip's own. The rocket is set to come back at once.
    [Fact]
    public void ChestLeftAfterARestartIsTheTripsOwn()
    {
        string save = GameRun.NewSaveFolder();
        string specs = "set DiscoveryManager _rocketTravelTimeInSecs 0; click TopDiscoveryButton; wait 1; ";
        string trip = "click RocketButton; wait 1; click MaxDonationButton; wait 1; click RocketButton; wait 2; click RocketButton; wait 1; ";
        string first = GameRun.Play(WinFirstLevel + "; " + specs + trip + string.Join("; ", Enumerable.Repeat("click ChestButton; wait 1", 6)) + "; "
            + trip + string.Join("; ", Enumerable.Repeat("click ChestButton; wait 1", 4)) + "; dump", save);
        Assert.Contains("Discovery/Launch/002", first);
        Assert.Contains("ChestLeftText \"2 LEFT\"", first);

        string second = GameRun.Play(specs + "click RocketButton; wait 1; dump; click ChestButton; wait 1; click ChestButton; wait 1; dump", save);
        Assert.Matches("ChestNameText \"CRYSTALS\"(.|\n)*ChestValueText \"1\"(.|\n)*ChestNameText \"MOON ROCK\"", second);
    }

    // The chests are rebuilt from the trip's level when a collect is entered again: a crystal chest
    // that filled the wallet to its cap leaves every other chest of the trip where it was.
    [Fact]
    public void ChestsOfATripStayInPlaceWhenTheCrystalsReachTheirCap()
    {
        try
        {
            ToolBench.OpenGame();
            DiscoveryManager discovery = Object.FindObjectOfType<DiscoveryManager>();
            LibraryTests.Set(discovery, "_maxCrystals", 3);
            MyCollection.PlayerPrefData.instance.DiscoveryLevel.val = 2;
            System.Reflection.MethodInfo build = typeof(DiscoveryManager).GetMethod("ConstructObjectLists", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            List<DiscoveryObject> below = (List<DiscoveryObject>)build.Invoke(discovery, null);
            MyCollection.PlayerPrefData.instance.Crystals.val = 3;
            List<DiscoveryObject> atCap = (List<DiscoveryObject>)build.Invoke(discovery, null);

            Assert.Equal(below.Count, atCap.Count);
            for (int i = 0; i < below.Count; i++)
            {
                Assert.True(below[i].CrystalPrice > 0 || below[i].Name.str == atCap[i].Name.str, below[i].Name.str + " / " + atCap[i].Name.str);
            }
        }
        finally
        {
            ToolBench.Close();
        }
    }

    // A pooled skin given under a parent of another scale takes the library's scale on its anchor.
    [Fact]
    public void SkinTakesTheLibrarysScaleOnItsAnchor()
    {
        EngineLoop.Reset();
        Skin cat = new GameObject("SkinCat").AddComponent<Skin>();
        LibraryTests.Set(cat, "_anchor", ESkinAnchor.Eyes);
        LibraryTests.Set(cat, "_scaleRatio", 0.5f);
        LibraryTests.Set(cat, "_renderer", cat.gameObject.AddComponent<MyRenderer>());
        LibraryTests.Set(new GameObject("Skins").AddComponent<SkinLibrary>(), "_skinMap", new Dictionary<ESkinName, Skin> { { ESkinName.Cat, cat } });
        GameObject pool = new GameObject("Pool");
        pool.transform.localScale = Vector3.one * 2f;
        UiSkin skin = new GameObject("Skin", typeof(RectTransform)).AddComponent<UiSkin>();
        skin.transform.SetParent(pool.transform, false);
        LibraryTests.Set(skin, "_image", skin.gameObject.AddComponent<RawImage>());
        RectTransform bubble = new GameObject("UiBubble", typeof(RectTransform)).GetComponent<RectTransform>();

        skin.Init(ESkinName.Cat, null, null, 1, bubble, bubble, bubble);

        Assert.Same(bubble, skin.transform.parent);
        Assert.Equal(Vector3.one * 0.5f, skin.transform.localScale);
    }
}
