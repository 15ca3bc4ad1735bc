// Arcade mode from the start: unlocked by the cheat (thirteen taps on the logo), generated stages
// of 5x6 cells played by touching every cell, a video for five more touches after each game over,
// the next stage after a good job; the best stage is saved and still there after a second run.
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

public class ArcadeTests
{
    static string Arcade(int rounds)
    {
        StringBuilder commands = new StringBuilder(MiniGameTests.UnlockAll);
        commands.Append("click PlayButton; wait 1; click ArcadeButton; wait 6; dump; ");
        for (int round = 0; round < rounds; round++)
        {
            foreach (int y in new[] { 389, 579, 769, 959, 1149, 1339 })
                foreach (int x in new[] { 160, 350, 540, 730, 920 })
                    commands.Append("tap " + x + " " + y + "; wait 0.4; ");
            commands.Append("wait 2; click ArcadeVideoButton; wait 1; click NextLevelButton; wait 4; ");
        }
        return commands.Append("dump").ToString();
    }

    static int BestScore(string saveFolder)
    {
        string prefs = File.ReadAllText(Path.Combine(saveFolder, "PlayerPrefs.txt"));
        return int.Parse(Regex.Match(prefs, @"BestScoreArcade\t(\d+)").Groups[1].Value);
    }

    [Fact]
    public void StagesFollowOneAnotherAndTheBestScoreIsKept()
    {
        string save = GameRun.NewSaveFolder();
        string output = GameRun.Play(Arcade(12), save);
        Assert.Contains("StageText \"STAGE 1\"", output);
        Assert.Contains("TouchText \"10 TOUCH(ES)\"", output);
        Assert.Contains("Arcade/S001/GoodJob/Next", output);
        Assert.Contains("InGame/Arcade/S002", output);
        int best = BestScore(save);
        Assert.True(best >= 1, output);

        GameRun.Play(Arcade(1), save);
        Assert.Equal(best, BestScore(save));
    }

    [Fact]
    public void MenuFromThePauseGoesBackToTheGameModes()
    {
        string output = GameRun.Play(Arcade(0) + "; wait 3; click PauseButton; wait 1; click PauseMenuButton; wait 2; dump");
        Assert.Contains("Arcade/S001/Pause/Menu", output);
        Assert.Contains("Canvas/GameModePanel/ArcadeButton", output);
        Assert.DoesNotContain("Exception", output);
    }
}
