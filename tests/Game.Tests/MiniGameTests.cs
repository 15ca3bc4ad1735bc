// The mini-games from the start: each is chosen in the mini-game selector, played with typed input
// until it ends, and its good-job screen shows the score and best score; the coins it paid are in
// the wallet, and the best score is shown again in the selector on the next run. The bonus stage
// starts after the fifth challenge level. Where the host's input would rest on chance, a game's
// pieces are driven in-process on the scene the start builds.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using ixvito;
using UnityEngine;
using Xunit;

public class MiniGameTests
{
    const string ToSelector = "click PlayButton; wait 1; click MiniGamesButton; wait 1";

    // The later games unlock with challenge progress; the home logo's unlock cheat opens them.
    internal static readonly string UnlockAll = Repeat("click Logo", 13) + "; wait 3.5; ";

    static string Repeat(string commands, int count)
    {
        return string.Join("; ", Enumerable.Repeat(commands, count));
    }

    static int Last(string output, string text)
    {
        MatchCollection m = Regex.Matches(output, Regex.Escape(text) + " \"(\\d+)\"");
        return m.Count == 0 ? -1 : int.Parse(m[m.Count - 1].Groups[1].Value);
    }

    // Plays one game from its selector entry a number of times (retrying from its good-job screen),
    // checks each ended, that a best score was kept and coins paid, then checks the selector of a
    // second run shows that best score. Bombs, coins and walls come from the clock-seeded random
    // source, so the blind input may end a play before it pays or scores (up to 4 plays in 10 in
    // Fruit Slicer and Whack-a-mole, 1 in 4 in Flappy Bubble, 1 in 10 in Jumper and Shoot-them-up):
    // those games are played often enough that some play is all but certain to do both.
    static void PlaysScoresPaysAndKeepsBest(string entry, string title, string play, string unlock = "", int plays = 3)
    {
        string save = GameRun.NewSaveFolder();
        string output = GameRun.Play(unlock + ToSelector + "; click " + entry + "; wait 1; " + Repeat(play + "; wait 3; dump; click GoodJobRetryButton; wait 1", plays), save);
        Assert.Equal(plays, Regex.Matches(output, "MiniGame/" + title + "/GoodJob").Count);
        Match best = Regex.Matches(output, "MiniGameBestScore \"BEST SCORE : (\\d+)\"").Last();
        int score = int.Parse(best.Groups[1].Value);
        Assert.True(score > 0, output);
        Assert.True(Last(output, "CoinsText") > 0, output);
        string again = GameRun.Play(unlock + ToSelector + "; dump", save);
        Assert.Contains(entry + "\n", again.Replace("\r", ""));
        Assert.Contains("UIMiniGame(Clone)/BestScore \"" + score + "\"", again);
    }

    // Loads the game's scene in-process in a data folder of its own, runs its first frame, then play.
    static void InScene(Action play)
    {
        try
        {
            ToolBench.OpenGame();
            play();
        }
        finally
        {
            ToolBench.Close();
        }
    }

    [Fact]
    public void FlappyBubbleIsFlownThroughWalls()
    {
        PlaysScoresPaysAndKeepsBest("MiniGame_FlappyBubble", "Flappy Bubble", Repeat("tap 540 900; wait 0.6", 14) + "; wait 5", plays: 10);
    }

    [Fact]
    public void WhackAMoleBubblesAreTapped()
    {
        // The bubbles need up to four taps each; the six holes of the 2 by 3 grid are tapped in turn.
        string holes = string.Join("; ", from x in new[] { 375, 705 } from y in new[] { 699, 1029, 1359 } select Repeat("tap " + x + " " + y, 4));
        PlaysScoresPaysAndKeepsBest("MiniGame_WhackAMole", "Whack a Bubble", "tap 705 1029; wait 0.5; " + Repeat(holes, 13) + "; wait 2", plays: 15);
    }

    [Fact]
    public void WhackAMoleShowsTheCrystalOnceAndNeverAsABomb()
    {
        InScene(() =>
        {
            WAM_UiManager game = ToolBench.Find<WAM_UiManager>();
            WAM_Main main = ToolBench.Find<WAM_Main>();
            // Bubbles only, the second spawn's crystal due while the score is that index too.
            LibraryTests.Set(main, "_bombRatio", 0f);
            LibraryTests.Set(main, "_coinRatio", 0f);
            LibraryTests.Set(main, "_crystalIndex", 2);
            game.StartGame();
            main.AfterHome();
            LibraryTests.Set(main, "_score", 2);
            for (int i = 0; i < 5; i++)
                main.Actualize(1.1f);
            Assert.Equal(1, main.GetComponentsInChildren<WAM_Mole>().Count(m => m.isCoin));
            // Bombs only: the one spawned at the crystal's index stays a bomb, not a coin without money.
            LibraryTests.Set(main, "_bombRatio", 1f);
            game.StartGame();
            main.AfterHome();
            for (int i = 0; i < 3; i++)
                main.Actualize(1.1f);
            Assert.Equal(3, main.GetComponentsInChildren<WAM_Mole>().Count(m => m.isBomb && !m.isCoin));
        });
    }

    [Fact]
    public void FruitSlicerBubblesAreCutByDragging()
    {
        PlaysScoresPaysAndKeepsBest("MiniGame_FruitSlicer", "Bubble Slicer", "drag 300 960 800 960; wait 0.5; " + Repeat("drag 100 1100 1000 1100; drag 1000 1000 100 1000", 40) + "; wait 5", plays: 15);
    }

    [Fact]
    public void FruitSlicerLastLifeIsLostByTwoBubblesAtOnce()
    {
        InScene(() =>
        {
            FruitSpawner spawner = ToolBench.Find<FruitSpawner>();
            ToolBench.Find<UiFruitManager>().StartGame();
            LibraryTests.Set(spawner, "_life", 1);
            LibraryTests.Set(spawner, "_previousLife", 1);
            // Two bubbles that were in the window have left it in the same frame.
            for (int i = 0; i < 2; i++)
            {
                Fruit fruit = UnityEngine.Object.Instantiate(ToolBench.Find<Fruit>("Fruit"));
                fruit.Init(0f);
                fruit.SetInGame();
                fruit.transform.position = new Vector3(0f, -100000f, 0f);
                spawner.fruits.Add(fruit);
            }
            spawner.Actualize();
            Assert.Equal(0, spawner.life);
        });
    }

    [Fact]
    public void JumperBubbleBouncesOnTheDraggedPlatform()
    {
        PlaysScoresPaysAndKeepsBest("MiniGame_Jumper", "Bubble Jump", "tap 540 700; wait 14; drag 540 300 1000 300; wait 4", UnlockAll, 6);
    }

    [Fact]
    public void ShootThemUpBubbleIsDraggedAndFires()
    {
        string sweep = "drag 540 400 240 400; wait 1; drag 540 400 840 400; wait 1; drag 540 400 840 400; wait 1; drag 540 400 240 400; wait 1";
        PlaysScoresPaysAndKeepsBest("MiniGame_ShootThemUp", "Bubble Shooter", "tap 540 400; " + Repeat(sweep, 6) + "; wait 20", UnlockAll, 6);
    }

    [Fact]
    public void LadderBubbleClimbsUntilItFalls()
    {
        PlaysScoresPaysAndKeepsBest("MiniGame_Ladder", "Bubble Ladder", "tap 540 400; wait 25", UnlockAll);
    }

    [Fact]
    public void WantedBubbleIsFoundAmongTheOthers()
    {
        // Taps the six places of the first levels' 2 by 3 grid, where the wanted bubble is one of those shown.
        string cells = "tap 325 422; tap 325 852; tap 325 1282; tap 755 422; tap 755 852; tap 755 1282; wait 1.2";
        PlaysScoresPaysAndKeepsBest("MiniGame_Wanted", "Bubble Wanted", "wait 0.5; " + Repeat(cells, 8) + "; wait 30", UnlockAll);
    }

    [Fact]
    public void LaterGamesAreLockedUntilUnlocked()
    {
        string output = GameRun.Play(ToSelector + "; click MiniGame_Jumper; wait 1; dump");
        Assert.Contains("Toasts/ToastPanel", output);
        Assert.DoesNotContain("InGame/MiniGame/Bubble Jump", output);
    }

    [Fact]
    public void MiniGamePausesResumesAndGoesBackToTheSelector()
    {
        string output = GameRun.Play(ToSelector + "; click MiniGame_FlappyBubble; wait 1; tap 540 900; wait 1; key Escape; wait 1; click ResumeButton; tap 540 900; key Escape; wait 1; click PauseMenuButton; wait 1; dump");
        Assert.Contains("MiniGame/Flappy Bubble/Pause/Resume", output);
        Assert.Contains("MiniGame/Flappy Bubble/Pause/Menu", output);
        Assert.Contains("MiniGameGrid/UIMiniGame(Clone)/MiniGame_Wanted", output);
    }

    [Fact]
    public void BonusStageFollowsTheFifthChallengeLevel()
    {
        // Pack 1 levels 1 to 5 are won (the double coins offer opens level 2, a gift comes before its good
        // job, the rate prompt before level 3's); level 5's good job leads to the bonus stage.
        string output = GameRun.Play("click PlayButton; wait 1; click ChallengeButton; wait 1; click PackButton; wait 1; click LevelButton; wait 4; "
            + "tap 220 1344; wait 4; click NextLevelButton; wait 3; "
            + "click DoubleCoinsNoButton; wait 1; tap 220 1184; wait 4; click GiftScreenButton; wait 3; click GiftScreenButton; wait 3; click NextLevelButton; wait 3; "
            + "tap 180 744; wait 2; tap 180 504; wait 4; click RateLaterButton; wait 3; click NextLevelButton; wait 3; "
            + "tap 420 1224; wait 2; tap 180 504; wait 4; click NextLevelButton; wait 3; "
            + "tap 180 1224; wait 2; tap 420 984; wait 2; tap 420 984; wait 4; dump; click NextBonusStageButton; wait 1");
        Assert.Contains("Challenge/P001/L004/GoodJob/Next", output);
        Assert.Contains("Challenge/P001/L005/GoodJob", output);
        Assert.Contains("GoodJobButtons/NextBonusStageButton", output);
        Assert.Contains("InGame/BonusStage/P001/L005", output);
    }
}
