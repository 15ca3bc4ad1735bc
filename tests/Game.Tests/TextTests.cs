// Texts with counts from the start: the double coins offer of level 2 names its one hour in the
// singular (SingleMultipleTranslate), the touch counter of level 3 its two touches in the plural.
using Xunit;

public class TextTests
{
    [Fact]
    public void CountsPickTheirSingularOrPlural()
    {
        string output = GameRun.Play("click PlayButton; wait 1; click HalloweenContinueButton; wait 1; click ChallengeButton; wait 1; "
            + "click PackButton; wait 1; click LevelButton; wait 3; tap 220 1344; wait 4; click NextLevelButton; wait 3; dump; "
            + "click DoubleCoinsNoButton; wait 1; tap 220 1184; wait 4; click GiftScreenButton; wait 3; click GiftScreenButton; wait 3; "
            + "click NextLevelButton; wait 3; dump");
        Assert.Contains("DoubleCoinsPanel/DoubleCoinsText \"Double your coins for 1 hour?\"", output);
        Assert.Contains("InGamePanel/TouchCounter/TouchText \"2 TOUCHES\"", output.Substring(output.LastIndexOf("> dump")));
    }
}
