// Texts with counts from the start: the double coins offer of level 2 names its one hour in the
// singular (SingleMultipleTranslate). The touch counter has one English form (only French and
// Russian get a singular), which reads right for the one touch of level 2 and the two of level 3.
using Xunit;

public class TextTests
{
    [Fact]
    public void CountsPickTheirSingularOrPlural()
    {
        string output = GameRun.Play("click PlayButton; wait 1; click ChallengeButton; wait 1; "
            + "click PackButton; wait 1; click LevelButton; wait 3; tap 220 1344; wait 4; click NextLevelButton; wait 3; dump; "
            + "click DoubleCoinsNoButton; wait 1; tap 220 1184; wait 4; click GiftScreenButton; wait 3; click GiftScreenButton; wait 3; "
            + "click NextLevelButton; wait 3; dump");
        Assert.Contains("DoubleCoinsPanel/DoubleCoinsText \"Double your coins for 1 hour?\"", output);
        string[] dumps = output.Split("> dump");
        Assert.Contains("InGamePanel/TouchCounter/TouchText \"1 TOUCH(ES)\"", dumps[1]);
        Assert.Contains("InGamePanel/TouchCounter/TouchText \"2 TOUCH(ES)\"", dumps[2]);
    }
}
