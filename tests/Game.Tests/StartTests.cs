using Xunit;

public class StartTests
{
    [Fact]
    public void GameStartsAndAnswersCommands()
    {
        string output = GameRun.Play("dump");
        Assert.Contains("Scene", output);
    }
}
