// The menus from the start: the home screen, the way to a challenge level through the game mode,
// pack and level selectors, the settings kept across runs, the unlock cheat, the special-event
// popup, the toasts and quitting; in-process, the pieces they lay out with: a horizontal grid, a
// move started by hand and the world list's drag.
using System.Collections.Generic;
using System.Reflection;
using ixvito;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every test here either drives a whole game run through GameRun.Play, with a script of commands
/// joined by "; ", and checks the returned log text, or resets EngineLoop and steps components
/// in-process.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Ends on the pack selector after a one-second wait for each screen, so tests can append ";
    /// ..." commands that act on the packs.
    /// </summary>
    const string ToPacks = "click PlayButton; wait 1; click ChallengeButton; wait 1";

    static string Taps(string name, int count)
    {
        // Joins count copies of the click, for example Taps("Logo", 2) gives "click Logo; click
        // Logo"; a count of 0 gives an empty string, which would leave the caller's script
        // starting with "; ".
        return string.Join("; ", System.Linq.Enumerable.Repeat("click " + name, count));
    }

    [Fact]
    public void HomeScreenShowsItsButtons()
    {
        // The "dump" command writes each shown object as its scene path, followed by any text in
        // quotes, which is the form the asserts match.
        string output = GameRun.Play("dump");
        Assert.Contains("Canvas/HomePanel/PlayButton/Label \"Play\"", output);
        Assert.Contains("Canvas/HomePanel/SettingsButton/Label \"Settings\"", output);
    }

    [Fact]
    public void PlayLeadsThroughPackAndLevelToTheGame()
    {
        // Dumps three times: on the pack selector, on pack 1's levels and after entering a level,
        // so one log holds all three screens.
        string output = GameRun.Play(ToPacks + "; dump; click PackButton; wait 1; dump; click LevelButton; wait 2; dump");
        Assert.Contains("UiPack(Clone)/Title \"PACK 1\"", output);
        Assert.Contains("UiPack(Clone)/Title \"PACK 2\"", output);
        Assert.Contains("ClassicPanel/LevelTitle \"PACK 1\"", output);
        // Carriage returns are removed so the "\n" matches either line ending, and the Locked
        // child must be on the very next line after level 2's title, so only a locked level 2
        // passes.
        Assert.Contains("UiLevel(Clone)/Title \"2\"\nScene/Canvas/ClassicPanel/LevelGrid/Content/UiLevel(Clone)/Locked", output.Replace("\r", ""));
        Assert.Contains("LevelSelector/P001/L000", output);
        Assert.Contains("InGame/Challenge/P001/L001", output);
    }

    [Fact]
    public void BackFromTheLevelsShowsThePacksAgain()
    {
        // Escape is pressed on pack 1's level list, and the dump must show the pack grid again.
        string output = GameRun.Play(ToPacks + "; click PackButton; wait 1; key Escape; wait 1; dump");
        Assert.Contains("ClassicPanel/PackPanel/PackGrid/Content/UiPack(Clone)/Title \"PACK 1\"", output);
    }

    [Fact]
    public void SettingsTogglesSurviveARestart()
    {
        // Both runs use the same save folder, so the second run starts from what the first stored.
        string save = GameRun.NewSaveFolder();
        string first = GameRun.Play("click SettingsButton; wait 1; click SoundButton; click MusicButton; click NotifButton", save);
        Assert.Contains("(Settings/Sound/Off)", first);
        Assert.Contains("(Settings/Music/Off)", first);
        Assert.Contains("(Settings/Notif/Off)", first);
        // The same three clicks now report On, which only happens if the Off states from the first
        // run were loaded; with nothing kept, they would report Off again.
        string second = GameRun.Play("click SettingsButton; wait 1; click SoundButton; click MusicButton; click NotifButton", save);
        Assert.Contains("(Settings/Sound/On)", second);
        Assert.Contains("(Settings/Music/On)", second);
        Assert.Contains("(Settings/Notif/On)", second);
    }

    [Fact]
    public void LockedPackAndLevelShowTheirToasts()
    {
        Assert.Contains("ToastText \"FINISH THE PREVIOUS PACK FIRST\"", GameRun.Play(ToPacks + "; click PackButton2; wait 1; dump"));
        string output = GameRun.Play(ToPacks + "; click PackButton; wait 1; click LevelButton3; wait 1; dump");
        Assert.Contains("ToastText \"FINISH THE PREVIOUS LEVEL FIRST\"", output);
        // Proves the tap on the locked level only showed the toast and started no level.
        Assert.DoesNotContain("InGame/Challenge", output);
    }

    [Fact]
    public void ThirteenTapsOnTheLogoUnlockTheLockedLevels()
    {
        // After 13 logo taps and a 4-second wait, level 3, which a fresh save keeps locked, opens
        // directly.
        string output = GameRun.Play(Taps("Logo", 13) + "; wait 4; " + ToPacks + "; click PackButton; wait 1; click LevelButton3; wait 2");
        Assert.Contains("InGame/Challenge/P001/L003", output);
    }

    [Fact]
    public void ArcadeIsLockedUntilThePacksAreDoneOrTheCheatIsOn()
    {
        string locked = GameRun.Play("click PlayButton; wait 1; click ArcadeButton; wait 1; dump");
        Assert.Contains("ToastText \"FINISH MORE PACKS TO UNLOCK THE ARCADE MODE\"", locked);
        // The same logo cheat also opens the arcade, whose first stage is logged as S001.
        string cheat = GameRun.Play(Taps("Logo", 13) + "; wait 4; click PlayButton; wait 1; click ArcadeButton; wait 1");
        Assert.Contains("InGame/Arcade/S001", cheat);
    }

    [Fact]
    public void HalloweenPopupShowsOnceInsideItsEventUntilTheCheatButtonResetsIt()
    {
        string save = GameRun.NewSaveFolder();
        // The third argument is the date the run treats as today; November 6 falls outside the
        // event, so Play goes straight to the game mode panel.
        string outside = GameRun.Play("click PlayButton; wait 1; dump", save, "2026-11-06");
        Assert.DoesNotContain("HalloweenPopup/", outside);
        Assert.Contains("Canvas/GameModePanel/ChallengeButton", outside);
        // Inside the event on a save that has not seen it yet, the popup is shown with its skin
        // and level counts.
        string first = GameRun.Play("click PlayButton; wait 1; dump", save, "2026-10-20");
        Assert.Contains("HalloweenPopup/HalloweenSkins \"6 HALLOWEEN SKINS\"", first);
        Assert.Contains("HalloweenPopup/HalloweenLevels \"300 HALLOWEEN LEVELS\"", first);
        // Same save and date as the previous run, so the popup, already shown once, must not come
        // back.
        string second = GameRun.Play("click PlayButton; wait 1; dump", save, "2026-10-20");
        Assert.DoesNotContain("HalloweenPopup/", second);
        Assert.Contains("Canvas/GameModePanel/ChallengeButton", second);
        // The settings CheatButton resets the shown flag, and November 5 is still inside the
        // event, so the popup returns.
        string reset = GameRun.Play("click SettingsButton; wait 1; click CheatButton; key Escape; wait 1; click PlayButton; wait 1; dump", save, "2026-11-05");
        Assert.Contains("HalloweenPopup/HalloweenSkins", reset);
    }

    // The rule on other dates, such as an event that runs across the new year.
    [Fact]
    public void SpecialEventIsCurrentInsideItsDatesOnly()
    {
        // October 20 to November 5: October 19 is a day before the start, October 31 is inside,
        // and December 18 is after the end.
        SpecialEventManager.SpecialEvent halloween = Event(10, 20, 11, 5);
        Assert.False(halloween.IsCurrent(10, 19));
        Assert.True(halloween.IsCurrent(10, 31));
        Assert.False(halloween.IsCurrent(12, 18));
        // The end month is before the start month, so the range wraps the new year: January 2 is
        // inside, and February 1 is after January 10.
        SpecialEventManager.SpecialEvent winter = Event(12, 20, 1, 10);
        Assert.True(winter.IsCurrent(1, 2));
        Assert.False(winter.IsCurrent(2, 1));
    }

    static SpecialEventManager.SpecialEvent Event(int startMonth, int startDay, int endMonth, int endDay)
    {
        SpecialEventManager.SpecialEvent e = new SpecialEventManager.SpecialEvent();
        foreach (var f in new[] { ("_startMonth", startMonth), ("_startDay", startDay), ("_endMonth", endMonth), ("_endDay", endDay) })
        {
            // Sets each private field by name through reflection; if a name does not match,
            // GetField returns null and the SetValue call throws.
            typeof(SpecialEventManager.SpecialEvent).GetField(f.Item1, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(e, f.Item2);
        }
        return e;
    }

    [Fact]
    public void RatePromptComesAfterThreeGamesAndStopsOnceAnswered()
    {
        // One level-button click and one tap take the first level to its good-job screen; menu
        // returns to the level list from there.
        string win = "; click LevelButton; wait 3; tap 220 383; wait 8";
        string menu = "; click GoodJobMenuButton; wait 2";
        string output = GameRun.Play(ToPacks + "; click PackButton; wait 1" + win + menu + win + menu + win + "; dump; click RateYesButton; wait 1"
            + menu + win + menu + win + menu + win + menu + win + menu + win + "; dump; click ShareYesButton; wait 1");
        // Only two "/L001/GoodJob)" entries come before the first Ask4Rate/Show, so the prompt is
        // logged before the third win's good-job entry.
        int shown = output.IndexOf("Ask4Rate/Show");
        Assert.Equal(2, Count(output.Substring(0, shown), "/L001/GoodJob)"));
        Assert.Contains("RatePanel/RateTitle \"Do you like our game?\"", output);
        Assert.Contains("Ask4Rate/Yes", output);
        // Five more wins follow the Yes answer, yet Show appears only once in the whole log, and
        // the share panel is what comes next.
        Assert.Equal(1, Count(output, "Ask4Rate/Show"));
        Assert.Contains("SharePanel/ShareTitle \"Share our game with your friends!\"", output);
        Assert.Contains("Ask4Share/Yes", output);
        Assert.Contains("Core.share(our game", output);
    }

    [Fact]
    public void RatePromptAnsweredNoOffersTheFeedbackMail()
    {
        string win = "; click LevelButton; wait 3; tap 220 383; wait 8";
        string menu = "; click GoodJobMenuButton; wait 2";
        // Three wins bring up the rate prompt, and answering No must lead to the feedback panel,
        // not to the share prompt.
        string output = GameRun.Play(ToPacks + "; click PackButton; wait 1" + win + menu + win + menu + win + "; click RateNoButton; wait 1; dump; click FeedbackYesButton; wait 1");
        Assert.Contains("Ask4Rate/No", output);
        Assert.DoesNotContain("Ask4Share/No", output);
        Assert.Contains("Ask4Rate/FeedbackPanel/FeedbackYesButton", output);
        Assert.Contains("OpenURL mailto:support@feedback.example?subject=Feedback%20for%20our%20game", output);
    }

    static int Count(string text, string part)
    {
        // Removes every occurrence and divides the lost length by the part's length: counting "ab"
        // in "abab" gives (4 - 0) / 2 = 2. Overlapping matches are not counted, and an empty part
        // divides by zero.
        return (text.Length - text.Replace(part, "").Length) / part.Length;
    }

    [Fact]
    public void RestoreShowsItsToastAndBuysNothing()
    {
        string output = GameRun.Play("click SettingsButton; wait 1; click RestoreButton; wait 1; dump");
        Assert.Contains("nothing bought", output);
        Assert.Contains("ToastText \"PURCHASES RESTORED\"", output);
    }

    [Fact]
    public void BackAtHomeQuits()
    {
        // The log echoes each command as "> command"; Quit ends the run, so the later click never
        // appears.
        string output = GameRun.Play("key Escape; click PlayButton");
        Assert.Contains("> key Escape\n[Application] Quit", output.Replace("\r", ""));
        Assert.Contains("Analytics.trackAndDispatch(Home/Quit)", output);
        Assert.DoesNotContain("> click PlayButton", output);
    }

    // Pack buttons in a horizontal grid, three lines of them taller than its content: they shrink to
    // its height with no space between them, and the content is as wide as they are.
    [Fact]
    public void HorizontalGridTallerThanItsContentLeavesNoNegativeSpace()
    {
        // Clears the in-process engine state so objects from earlier tests take no part.
        EngineLoop.Reset();
        GameObject grid = new GameObject("PackGrid", typeof(RectTransform));
        RectTransform content = new GameObject("Content", typeof(RectTransform)).GetComponent<RectTransform>();
        content.SetParent(grid.transform, false);
        content.sizeDelta = new Vector2(400f, 100f);
        GridSizer sizer = grid.AddComponent<GridSizer>();
        LibraryTests.Set(sizer, "_isVertical", false);
        LibraryTests.Set(sizer, "_sizeRatio", 0.5f);
        LibraryTests.Set(sizer, "_enable", true);
        LibraryTests.Set(sizer, "_content", content);
        List<Image> packs = null;
        // Asks for a 2 by 3 grid built with the given factory; the callback receives the built
        // list.
        sizer.Init(2, 3, i => new GameObject("PackButton" + i, typeof(RectTransform)).AddComponent<Image>(), built => packs = built);
        // Three frames give the sizer time to lay out before the asserts run.
        for (int i = 0; i < 3; i++)
            EngineLoop.Step(0.1f);

        Assert.Equal(6, packs.Count);
        // A content height of 100 over three lines gives 100/3 per button, so two columns are
        // 200/3 wide and packs[1] starts at 100/3, with no gap after the first.
        Assert.Equal(200f / 3f, content.sizeDelta.x, 3);
        Assert.Equal(100f / 3f, packs[1].GetComponent<RectTransform>().anchoredPosition.x, 3);
    }

    // A move whose auto start is off, started by hand a while after the screen opened, runs from
    // where it stands to its target over its duration.
    [Fact]
    public void MoveStartedByHandRunsFromWhereItStands()
    {
        EngineLoop.Reset();
        RectTransform start = new GameObject("Start", typeof(RectTransform)).GetComponent<RectTransform>();
        start.anchoredPosition = new Vector2(100f, 0f);
        GameObject moving = new GameObject("Title", typeof(RectTransform));
        // Unity runs a new component's Awake and OnEnable only when its object becomes active, so
        // staying inactive lets the fields below be set first.
        moving.SetActive(false);
        MoveAnim move = moving.AddComponent<MoveAnim>();
        LibraryTests.Set(move, "_start", start);
        LibraryTests.Set(move, "_target", new GameObject("Target", typeof(RectTransform)).GetComponent<RectTransform>());
        LibraryTests.Set(move, "_auto", false);
        LibraryTests.Set(move, "_duration", 1f);
        LibraryTests.Set(move, "_curve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
        moving.SetActive(true);
        // Two seconds is longer than the one-second duration, so a move that had started on its
        // own would already be finished before StartAnim.
        EngineLoop.Step(2f);

        move.StartAnim();
        EngineLoop.Step(0.5f);

        // The move runs from x 100 to the target's x 0 on a linear curve, and half the duration
        // gives 100 + (0 - 100) × 0.5 = 50.
        Assert.Equal(50f, moving.GetComponent<RectTransform>().anchoredPosition.x, 3);
    }

    // A drag on the world list moves its background as far as the finger went in the world, not by
    // the screen pixels.
    [Fact]
    public void WorldListFollowsTheDragInTheWorld()
    {
        EngineLoop.Reset();
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // The board's game window is 10 units tall, matching the camera's ten world units used in
        // the drag below.
        LibraryTests.Set(new GameObject("Board").AddComponent<GameBoard>(), "_gameWindow", new Rect(-2.5f, -5f, 5f, 10f));
        MyRenderer background = new GameObject("WorldBackground").AddComponent<MyRenderer>();
        WorldSelector selector = new GameObject("WorldSelector").AddComponent<WorldSelector>();
        LibraryTests.Set(selector, "_background", background);
        LibraryTests.Set(selector, "_backgroundRatio", new Vector2(1f, 4f));
        LibraryTests.Set(selector, "_buttons", new List<WorldButton>());
        selector.Init();

        // 192 pixels of the 1920-pixel screen are one of the camera's ten world units.
        Input.SetMousePosition(new Vector3(540f, 960f, 0f));
        Input.SetMouseButton(0, true);
        EngineLoop.Step(0.1f);
        // The finger moves 192 pixels down, which is one world unit.
        Input.SetMousePosition(new Vector3(540f, 768f, 0f));
        EngineLoop.Step(0.1f);
        Input.SetMouseButton(0, false);
        EngineLoop.Step(0.1f);

        Assert.Equal(-6f, background.transform.position.y, 3);
    }
}
