// The wallet and rewards from the start: a double coins video doubling the next level's reward,
// and the gift after the second level opened into a skin, also when one life of its skin was had.
using Xunit;

public class WalletTests
{
    [Fact]
    public void DoubleCoinsVideoDoublesTheNextReward()
    {
        string output = GameRun.Play(InGameTests.ToFirstLevel + "; " + InGameTests.WinFirst + "; " + InGameTests.ToSecond
            + "; click DoubleCoinsYesButton; wait 1; dump; " + InGameTests.WinSecond + "; click GiftScreenButton; wait 3; click GiftScreenButton; wait 3; dump");
        Assert.Contains("Unity Ads: shown rewardedVideo", output);
        Assert.Matches("DoubleCoinsTimer \"(60:00|59:5\\d)\"", output);
        string goodJob = output.Substring(output.LastIndexOf("> dump"));
        Assert.Contains("GoodJobReward/RewardCount \"+30\"", goodJob);
        Assert.Contains("WalletCoins/CoinsText \"45\"", goodJob);
    }

    [Fact]
    public void GiftAfterTheSecondLevelOpensIntoASkin()
    {
        string output = GameRun.Play(InGameTests.ToFirstLevel + "; " + InGameTests.WinFirst + "; " + InGameTests.ToSecond
            + "; click DoubleCoinsNoButton; wait 1; " + InGameTests.WinSecond + "; dump; click GiftScreenButton; wait 3; dump; click GiftScreenButton; wait 3; dump");
        Assert.Contains("GiftPanel/GiftContent/GiftText \"Tap to open\"", output);
        Assert.Contains("GiftPanel/GiftContent/GiftUnlockText \"New skin unlocked!\"", output);
        Assert.Contains("Scene/Canvas/InGameUi/GoodJobPanel", output.Substring(output.LastIndexOf("> dump")));
    }

    // The gift of every life of the Cat skin still comes when only its first life was unlocked, here
    // by three videos in the shop.
    [Fact]
    public void GiftOfEveryLifeComesWhenOnlyOneLifeOfItsSkinIsUnlocked()
    {
        string catByVideos = "click TopSkinsButton; wait 1; click SkinButton10; wait 2; click SkinButton10; wait 2; click SkinButton10; wait 2; key Escape; wait 2; ";
        string output = GameRun.Play(catByVideos + InGameTests.ToFirstLevel + "; " + InGameTests.WinFirst + "; " + InGameTests.ToSecond
            + "; click DoubleCoinsNoButton; wait 1; " + InGameTests.WinSecond + "; dump");
        Assert.Contains("SkinSelector/Buy/L1-S009", output);
        Assert.Contains("GiftPanel/GiftContent/GiftText \"Tap to open\"", output);
    }
}
