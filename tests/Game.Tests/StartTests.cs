using MyCollection;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void GameStartsAndAnswersCommands()
    {
        string output = GameRun.Play("dump");
        Assert.Contains("Scene", output);
    }

    // A scene loaded again brings a second PlayerPrefData at its root: the one kept across loads stays, alone.
    [Fact]
    public void SecondRootPlayerPrefDataGivesWayToTheFirst()
    {
        EngineLoop.Reset();
        PlayerPrefData first = new GameObject("PlayerPrefData").AddComponent<PlayerPrefData>();
        new GameObject("PlayerPrefData").AddComponent<PlayerPrefData>();
        EngineLoop.Step(0.1f);

        Assert.Same(first, Assert.Single(Object.FindObjectsOfType<PlayerPrefData>()));
        EngineLoop.Reset();
    }
}
