// A challenge level from the start: good job with its coins and the next level, game over with
// retry, pause, resume, restart, back to the menu and the back key, and the hint.
using Xunit;

public class InGameTests
{
    // Pack 1, level 1 (the tutorial level): one tap on its first bubble wins it, for 15 coins.
    public const string ToFirstLevel = "click PlayButton; wait 1; click ChallengeButton; wait 1; "
        + "click PackButton; wait 1; click LevelButton; wait 3";
    public const string WinFirst = "tap 220 1344; wait 4";
    // The first level after the tutorial opens with the double coins offer; one tap wins level 2 and
    // a gift comes before its good job.
    public const string ToSecond = "click NextLevelButton; wait 3";
    public const string WinSecond = "tap 220 1184; wait 4";
    const string OpenGift = "click GiftScreenButton; wait 3; click GiftScreenButton; wait 3";
    // Level 3 wins in two taps, then the rate prompt waits for an answer; level 4 is lost by
    // spending both its touches on its bottom bubble.
    const string ToFourth = ToSecond + "; click DoubleCoinsNoButton; wait 1; " + WinSecond + "; " + OpenGift + "; " + ToSecond
        + "; tap 179 744; wait 2; tap 179 503; wait 4; click RateLaterButton; wait 3; " + ToSecond;
    const string LoseFourth = "tap 179 503; wait 2; tap 179 503; wait 4";

    [Fact]
    public void WonLevelShowsGoodJobPaysCoinsAndStartsTheNext()
    {
        string output = GameRun.Play(ToFirstLevel + "; " + WinFirst + "; dump; " + ToSecond);
        Assert.Contains("GoodJobPanel/GoodJobScore/GoodJobLevel \"LEVEL 1\"", output);
        Assert.Contains("GoodJobReward/RewardCount \"+15\"", output);
        Assert.Contains("WalletCoins/CoinsText \"15\"", output);
        Assert.Contains("Analytics.trackAndDispatch(InGame/Challenge/P001/L002", output);
    }

    [Fact]
    public void LostLevelShowsGameOverAndRetryRestartsIt()
    {
        string output = GameRun.Play(ToFirstLevel + "; " + WinFirst + "; " + ToFourth + "; " + LoseFourth + "; dump; click GameOverRetryButton; wait 3; dump");
        Assert.Contains("Analytics.trackAndDispatch(Challenge/P001/L004/GameOver)", output);
        Assert.Contains("GameOverPanel/ChallengeGameOver/ChallengeCombo/WatchSolutionButton", output);
        Assert.Contains("GameOverPanel/GameOverRetryButton", output);
        Assert.Contains("InGamePanel/TouchCounter/TouchText \"2 TOUCH(ES)\"", output.Substring(output.LastIndexOf("> dump")));
    }

    [Fact]
    public void PauseResumeRestartAndBackToMenu()
    {
        string output = GameRun.Play(ToFirstLevel + "; click PauseButton; wait 1; dump; click ResumeButton; wait 1; key Escape; wait 1; key Escape; wait 1; "
            + "click PauseButton; wait 1; click RestartButton; wait 3; click DoubleCoinsNoButton; wait 1; click PauseButton; wait 1; click PauseMenuButton; wait 2; dump");
        Assert.Contains("PausePanel/PauseLevelText \"LEVEL 1\"", output);
        Assert.Contains("Challenge/P001/L001/Pause/Resume", output);
        Assert.Contains("Challenge/P001/L001/Pause/Restart", output);
        Assert.Contains("Challenge/P001/L001/Pause/Menu", output);
        Assert.Contains("Scene/Canvas/ClassicPanel/LevelGrid", output.Substring(output.LastIndexOf("> dump")));
    }

    [Fact]
    public void HintByVideoShowsThePointerAndCrystalsMustBeEnough()
    {
        string output = GameRun.Play(ToFirstLevel + "; " + WinFirst + "; " + ToSecond + "; click DoubleCoinsNoButton; wait 1; "
            + "click HintButton; wait 1; click HintCrystalButton; wait 1; dump; click HintVideoButton; wait 3; dump");
        Assert.Contains("ToastText \"NOT ENOUGH CRYSTALS\"", output);
        Assert.Contains("Unity Ads: shown rewardedVideo", output);
        Assert.Contains("Scene/InGameSystems/HintPointer", output.Substring(output.LastIndexOf("> dump")));
    }
}
