// Arcade mode from the start: unlocked by the cheat (thirteen taps on the logo), a generated stage
// with ten touches, played by touching every cell of its 5x6 board until it is won or lost.
using System.Text;
using Xunit;

public class ArcadeTests
{
    [Fact]
    public void GeneratedStageIsPlayedToGoodJobOrGameOver()
    {
        StringBuilder commands = new StringBuilder();
        for (int i = 0; i < 13; i++)
            commands.Append("click Logo; ");
        commands.Append("wait 3.5; click PlayButton; click HalloweenContinueButton; wait 1; click ArcadeButton; wait 6; dump; ");
        for (int round = 0; round < 2; round++)
            foreach (int y in new[] { 389, 579, 769, 959, 1149, 1339 })
                foreach (int x in new[] { 160, 350, 540, 730, 920 })
                    commands.Append("tap " + x + " " + y + "; ");
        commands.Append("wait 4");
        string output = GameRun.Play(commands.ToString());
        Assert.Contains("InGame/Arcade/S001", output);
        Assert.Contains("StageText \"STAGE 1\"", output);
        Assert.Contains("TouchText \"10 TOUCHES\"", output);
        Assert.True(output.Contains("Arcade/S001/GoodJob") || output.Contains("Arcade/S001/GameOver"), output);
    }
}
