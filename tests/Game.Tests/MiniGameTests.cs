// The mini-games from the start: each is chosen in the mini-game selector, played with typed input
// until it ends, and its good-job screen shows the score and best score; the coins it paid are in
// the wallet, and the best score is shown again in the selector on the next run. The bonus stage
// starts after the first challenge level.
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class MiniGameTests
{
    const string ToSelector = "click PlayButton; wait 1; click HalloweenContinueButton; wait 1; click MiniGamesButton; wait 1";

    static string Repeat(string commands, int count)
    {
        return string.Join("; ", Enumerable.Repeat(commands, count));
    }

    static int Last(string output, string text)
    {
        MatchCollection m = Regex.Matches(output, Regex.Escape(text) + " \"(\\d+)\"");
        return m.Count == 0 ? -1 : int.Parse(m[m.Count - 1].Groups[1].Value);
    }

    // Plays one game from its selector entry three times (retrying from its good-job screen), checks
    // each ended, that a best score was kept and coins paid, then checks the selector of a second
    // run shows that best score.
    static void PlaysScoresPaysAndKeepsBest(string entry, string title, string play)
    {
        string save = GameRun.NewSaveFolder();
        string output = GameRun.Play(ToSelector + "; click " + entry + "; wait 1; " + Repeat(play + "; wait 3; dump; click GoodJobRetryButton; wait 1", 3), save);
        Assert.Equal(3, Regex.Matches(output, "MiniGame/" + title + "/GoodJob").Count);
        Match best = Regex.Matches(output, "MiniGameBestScore \"BEST SCORE : (\\d+)\"").Last();
        int score = int.Parse(best.Groups[1].Value);
        Assert.True(score > 0, output);
        Assert.True(Last(output, "CoinsText") > 0, output);
        string again = GameRun.Play(ToSelector + "; dump", save);
        Assert.Contains(entry + "\n", again.Replace("\r", ""));
        Assert.Contains("UIMiniGame(Clone)/BestScore \"" + score + "\"", again);
    }

    [Fact]
    public void FlappyBubbleIsFlownThroughWalls()
    {
        PlaysScoresPaysAndKeepsBest("MiniGame_FlappyBubble", "Flappy Bubble", Repeat("tap 540 900; wait 0.6", 14) + "; wait 5");
    }

    [Fact]
    public void WhackAMoleBubblesAreTapped()
    {
        string holes = string.Join("; ", from x in new[] { 280, 540, 800 } from y in new[] { 604, 864, 1124, 1384 } select "tap " + x + " " + y + "; tap " + x + " " + y);
        PlaysScoresPaysAndKeepsBest("MiniGame_Whac_a_Mole", "Whack a Bubble", "tap 540 864; wait 0.5; " + Repeat(holes, 16) + "; wait 30");
    }

    [Fact]
    public void FruitSlicerBubblesAreCutByDragging()
    {
        PlaysScoresPaysAndKeepsBest("MiniGame_FruitSlicer", "Bubble Slicer", "drag 300 960 800 960; wait 0.5; " + Repeat("drag 100 1100 1000 1100; drag 1000 1000 100 1000", 40));
    }

    [Fact]
    public void BonusStageFollowsTheFirstChallengeLevel()
    {
        string output = GameRun.Play("click PlayButton; click HalloweenContinueButton; wait 1; click ChallengeButton; wait 1; click PackButton; wait 1; click LevelButton; wait 4; tap 220 384; wait 4; click NextBonusStageButton; wait 1");
        Assert.Contains("Challenge/P001/L001/GoodJob", output);
        Assert.Contains("InGame/BonusStage/P001/L001", output);
    }
}
