// Challenge mode: a level played from the start through the host, and the bubble and state rules
// run in-process on the game's engine classes (GameLevel, GameEngine, TokenArray) in instant time,
// as the solver runs them.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using CustomTools;
using ixvito;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test in this class runs the whole game host through GameRun.Play and checks the text it
/// printed. That text holds both the analytics events logged along the way and the scene paths and
/// texts of each dump.
/// </summary>
public class ChallengeTests
{
    /// <summary>
    /// GameRun.Play turns every "; " into a line break, so each command here reaches the host as a
    /// line of its own.
    /// </summary>
    const string ToFirstLevel = "click PlayButton; wait 1; click ChallengeButton; wait 1; click PackButton; wait 1; click LevelButton; wait 4";

    [Fact]
    public void FirstLevelIsPausedResumedAndWonByTappingAndUnlocksTheNext()
    {
        // The level is paused and resumed before its tap, so one run covers the Resume event and
        // the win. The dump comes before NextLevelButton, so it shows the good job panel, and the
        // L002 event printed after the click is still in the output.
        string output = GameRun.Play(ToFirstLevel + "; click PauseButton; wait 1; click ResumeButton; wait 3; tap 220 384; wait 4; dump; click NextLevelButton; wait 1");
        Assert.Contains("InGame/Challenge/P001/L001", output);
        Assert.Contains("Challenge/P001/L001/Pause/Resume", output);
        Assert.Contains("Challenge/P001/L001/GoodJob", output);
        // No save folder is passed, so Play gives this run a new empty one. The 15 coins therefore
        // come from this single win alone.
        Assert.Contains("CoinsText \"15\"", output);
        Assert.Contains("GoodJobLevel \"LEVEL 1\"", output);
        Assert.Contains("InGame/Challenge/P001/L002", output);
    }

    [Fact]
    public void PackThreeLoadsItsStoneAndBombAndItsSolutionWinsIt()
    {
        // The first dump comes right after pack 3's first level loads, to catch its new-bubble
        // toast. The second dump comes after the taps and both gift clicks, so the good job panel
        // is in the output.
        string output = GameRun.Play(MiniGameTests.UnlockAll + "click PlayButton; wait 1; click ChallengeButton; wait 1; click PackButton3; wait 1; click LevelButton; wait 8; dump; "
            + "click DoubleCoinsNoButton; wait 1; click ToastFilter; wait 1; tap 870 1194; wait 3; tap 430 314; wait 4; click GiftScreenButton; wait 3; click GiftScreenButton; wait 3; dump");
        Assert.Contains("ToastText \"NEW BUBBLE: THE STONE. YOU CAN'T TAP IT: HIT IT WITH BLASTS, ONCE FOR EACH OF ITS LAYERS\"", output);
        // IndexOf finds the echo of the ToastFilter click, and everything printed from there on
        // must be free of the toast bubble. If the click were never echoed, IndexOf would give -1
        // and Substring would throw.
        Assert.DoesNotContain("ToastBubble", output.Substring(output.IndexOf("> click ToastFilter")));
        // "(Clone)" is the name Unity gives an instantiated prefab, so these lines show a stone
        // and a bomb spawned under GameLevel.
        Assert.Contains("GameLevel/BubbleStone(Clone)", output);
        Assert.Contains("GameLevel/BubbleBomb(Clone)", output);
        Assert.Contains("Challenge/P003/L001/GoodJob", output);
        Assert.Contains("GoodJobLevel \"LEVEL 1\"", output);
    }

    [Fact]
    public void NextAfterTheLastLevelShowsTheEndScreenThenATapShowsTheLevelSelector()
    {
        // A data folder whose only pack is Pack1, saved at its level 5; the bonus stage after it is lost at once.
        string data = GameRun.NewSaveFolder(), save = GameRun.NewSaveFolder(), assets = Path.Combine(GameRun.Root, "Assets");
        // Contains checks the full path, so any file whose name or folders contain Pack2 or Pack3
        // is left out. Everything else under Assets is copied.
        foreach (string file in Directory.GetFiles(assets, "*", SearchOption.AllDirectories))
        {
            if (file.Contains("Pack2") || file.Contains("Pack3"))
                continue;
            // File.Copy does not create missing folders, so the target folder is made first.
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(file.Replace(assets, data)));
            // Replacing the Assets prefix with the data folder keeps each file's relative place.
            // The data folder is new, so Copy, which does not overwrite, meets no existing file.
            File.Copy(file, file.Replace(assets, data));
        }
        // This writes the tab-separated PlayerPrefs.txt layout that BestScore in the arcade tests
        // also reads. It sets the progression to pack 1, level 5, so LevelButton5 can be clicked
        // straight away.
        File.WriteAllText(Path.Combine(save, "PlayerPrefs.txt"), "i\tClassicPackProgression\t1\ni\tClassicLevelProgression\t5\n");
        // The data folder goes to Host.dll as its argument. There are two dumps: one after
        // NextLevelButton on the last level, and one after the final tap.
        string output = GameRun.Play("click PlayButton; wait 1; click ChallengeButton; wait 1; click PackButton; wait 1; click LevelButton5; wait 4; "
            + "click DoubleCoinsNoButton; wait 1; tap 180 1224; wait 2; tap 420 984; wait 2; tap 420 984; wait 4; click GiftScreenButton; wait 3; click GiftScreenButton; wait 3; "
            + "click NextBonusStageButton; wait 3; tap 540 700; wait 0.5; drag 540 300 1080 300; wait 6; click NextLevelButton; wait 2; dump; tap 540 960; wait 2; dump", save, dataFolder: data);
        // LastIndexOf finds the echo of the final tap, so afterTap holds only the last dump and
        // what the host printed after that tap.
        string afterTap = output.Substring(output.LastIndexOf("> tap"));
        Assert.DoesNotContain("Exception", output);
        Assert.Contains("EndLevelPanel/EndLevelText \"You have finished every level\"", output);
        Assert.DoesNotContain("EndLevelPanel", afterTap);
        Assert.Contains("ClassicPanel/LevelGrid/Content/UiLevel(Clone)/LevelButton5", afterTap);
        Assert.Contains("InGameUi/TopBannerPanel", afterTap);
    }
}

/// <summary>
/// xUnit makes a new instance for each test, so this constructor builds a fresh world before every
/// test and Dispose clears it afterwards.
/// </summary>
public class BubbleRuleTests : System.IDisposable
{
    /// <summary>
    /// This is the level that Play loads and plays. The frozen-copy check also reads bubbles from
    /// it after Play returns.
    /// </summary>
    readonly GameLevel _level;

    public BubbleRuleTests()
    {
        // The loop is reset before anything is built, so objects left by an earlier test are not
        // carried into this world.
        EngineLoop.Reset();
        GameObject world = new GameObject("RuleWorld");
        // This sets the named serialized field by name. The number is given as it stands.
        LibraryTests.Set(world.AddComponent<GameSpecs>(), "_splitMove", 10);
        LibraryTests.Set(world.AddComponent<GameBoard>(), "_gameWindow", new Rect(0f, 0f, 1000f, 1000f));
        List<TokenEntry> tokens = new List<TokenEntry>();
        // Every ETokenType value gets an entry with scale 0.4, so a token of any type finds its
        // entry.
        foreach (ETokenType type in System.Enum.GetValues(typeof(ETokenType)))
        {
            TokenEntry entry = ScriptableObject.CreateInstance<TokenEntry>();
            LibraryTests.Set(entry, "_type", type);
            LibraryTests.Set(entry, "_scale", 0.4f);
            tokens.Add(entry);
        }
        LibraryTests.Set(world.AddComponent<TokenArray>(), "_entries", tokens);
        List<LibraryEntry> entries = new List<LibraryEntry>();
        // Every EBubbleType gets a library entry whose by-life list holds one default
        // BubbleConfig, so any bubble type in a test level can be built.
        foreach (EBubbleType type in System.Enum.GetValues(typeof(EBubbleType)))
        {
            LibraryEntry entry = ScriptableObject.CreateInstance<LibraryEntry>();
            LibraryTests.Set(entry, "_type", type);
            LibraryTests.Set(entry, "_configListByLife", new List<BubbleConfig> { new BubbleConfig() });
            entries.Add(entry);
        }
        LibraryTests.Set(world.AddComponent<BubbleLibrary>(), "_entries", entries);
        world.AddComponent<BubbleStateLibrary>().Init();
        world.AddComponent<GameEngine>();
        _level = world.AddComponent<GameLevel>();
        // The spawner is given the same GameLevel that Play loads.
        LibraryTests.Set(world.AddComponent<InGameBubbleSpawner>(), "_level", _level);
    }

    public void Dispose()
    {
        EngineLoop.Reset();
    }

    /// <summary>
    /// Builds a DBubble with its arguments in order. By default it makes a stateless Blast, so most
    /// cases need only col, row and life.
    /// </summary>
    static DBubble B(int col, int row, int life, EBubbleType type = EBubbleType.Blast, EBubbleStateType state = EBubbleStateType.None)
    {
        return new DBubble(col, row, life, type, state);
    }

    // Loads a 5x5 level, touches the given cells in turn (each once the tokens have settled) and
    // gives back what is left, one "Type life state col,row" a bubble, sorted.
    List<string> Play(DBubble[] bubbles, params (int col, int row)[] taps)
    {
        // MaxTouches is the number of taps, so the level allows exactly the touches that are
        // played.
        DLevel level = new DLevel { Width = 5, Height = 5, MaxTouches = taps.Length };
        level.Bubbles.AddRange(bubbles);
        _level.SetPack(new DPack { PackIndex = 1 });
        _level.LoadCustomLevel(level);
        // The engine is initialised after LoadCustomLevel, so it starts from the bubbles just
        // loaded.
        MonoSingleton<GameEngine>.instance.Init(_level);
        foreach ((int col, int row) in taps)
        {
            // A tap on an empty or unhittable cell touches nothing, but the engine loop below
            // still runs once.
            IBubble touched = _level.FindAtColRow(col, row);
            if (touched != null && touched.hitable)
                touched.OnHitFromTouch();
            // The condition on step == 0 makes Actualize run at least once even when no tokens are
            // out. After that the loop runs until the token array is empty, capped at 100000 steps
            // so a token that never settles cannot hang the test.
            for (int step = 0; step < 100000 && (step == 0 || MonoSingleton<TokenArray>.instance.Count > 0); step++)
                MonoSingleton<GameEngine>.instance.Actualize();
        }
        List<string> left = new List<string>();
        // Each bubble left becomes "Type life state col,row", for example "Blast 1 None 2,2". The
        // list is sorted so that the order of bubbles in the state does not matter.
        for (int i = 0; i < _level.state.bubbles.count; i++)
        {
            IBubble b = _level.state.bubbles[i];
            left.Add(b.type + " " + b.life + " " + b.state.type + " " + b.coord.x + "," + b.coord.y);
        }
        left.Sort();
        return left;
    }

    [Fact]
    public void BlastLosesALifePerHitAndPopsIntoFourTokens()
    {
        // Life 2 hit once leaves life 1.
        Assert.Equal(new[] { "Blast 1 None 2,2" }, Play(new[] { B(2, 2, 2) }, (2, 2)));
        // In the second case the life-1 blast pops. One of its tokens reaches (2,0), whose life
        // goes from 3 to 2, and no other bubble is left.
        Assert.Equal(new[] { "Blast 2 None 2,0" }, Play(new[] { B(2, 2, 1), B(2, 0, 3) }, (2, 2)));
        Assert.Equal(new[] { "Blast 1 None 2,0" }, Play(new[] { B(2, 2, 1), B(2, 4, 1), B(0, 2, 2), B(4, 2, 1), B(2, 0, 3) }, (2, 2), (0, 2)));
    }

    [Fact]
    public void MechanicBubblesFollowTheirRules()
    {
        // Wall and stone stop tokens, a token goes through a ghost; magma's tokens melt walls.
        Assert.Equal(new[] { "Blast 1 None 4,2", "Wall 1 None 3,2" }, Play(new[] { B(2, 2, 1), B(3, 2, 1, EBubbleType.Wall), B(4, 2, 1) }, (2, 2)));
        // Unlike the wall, which keeps its life, the stone is gone after the token, and (4,2)
        // behind it is untouched at life 1.
        Assert.Equal(new[] { "Blast 1 None 4,2" }, Play(new[] { B(2, 2, 1), B(3, 2, 1, EBubbleType.Stone), B(4, 2, 1) }, (2, 2)));
        // The ghost is absent from the result, and (4,2) drops from 2 to 1, so the token carried
        // on past it.
        Assert.Equal(new[] { "Blast 1 None 4,2" }, Play(new[] { B(2, 2, 1), B(3, 2, 1, EBubbleType.Ghost), B(4, 2, 2) }, (2, 2)));
        // Tapping (0,2) sends a token into the magma. Afterwards the wall at (4,2) is gone, while
        // (2,4) keeps both its lives.
        Assert.Equal(new[] { "Blast 2 None 2,4" }, Play(new[] { B(0, 2, 1), B(2, 2, 1, EBubbleType.Magma), B(4, 2, 1, EBubbleType.Wall), B(2, 4, 2) }, (0, 2)));
        // A bomb hits the eight cells around it; a laser hits its whole line up to a wall; a super blast clears its lines.
        Assert.Equal(new[] { "Blast 1 None 1,1", "Blast 1 None 4,2" }, Play(new[] { B(0, 2, 1), B(2, 2, 1, EBubbleType.Bomb), B(3, 3, 1), B(1, 1, 2), B(4, 2, 2) }, (0, 2)));
        // The laser at (0,2) is reached from the tap at (0,0). Along its row, (2,2) drops from 2
        // to 1 and the wall at (4,2) survives.
        Assert.Equal(new[] { "Blast 1 None 2,2", "Wall 1 None 4,2" }, Play(new[] { B(0, 0, 1), B(0, 2, 1, EBubbleType.HLaser), B(2, 2, 2), B(4, 2, 1, EBubbleType.Wall) }, (0, 0)));
        // Both life-2 blasts, on the super blast's column and on its row, are removed entirely,
        // not only hit once.
        Assert.Empty(Play(new[] { B(0, 2, 1), B(2, 2, 1, EBubbleType.SuperBlast), B(2, 4, 2), B(4, 2, 2) }, (0, 2)));
        // Glass takes a token before it can be touched; a rebound loses a life; a hit virus spreads to its four neighbours.
        Assert.Equal(new[] { "Glass 1 None 2,2" }, Play(new[] { B(2, 2, 1, EBubbleType.Glass), B(2, 4, 1) }, (2, 2), (2, 4)));
        // The rebound goes from 2 lives to 1, and the blast at (0,4) is gone.
        Assert.Equal(new[] { "Rebound 1 None 2,2" }, Play(new[] { B(0, 2, 1), B(2, 2, 2, EBubbleType.Rebound), B(0, 4, 1) }, (0, 2)));
        // The virus's own cell is empty afterwards, and each of its four neighbours holds a life-1
        // virus. The blast at (4,4) is untouched.
        Assert.Equal(new[] { "Blast 1 None 4,4", "Virus 1 None 1,2", "Virus 1 None 2,1", "Virus 1 None 2,3", "Virus 1 None 3,2" }, Play(new[] { B(0, 2, 1), B(2, 2, 2, EBubbleType.Virus), B(4, 4, 1) }, (0, 2)));
        // A shield blocks tokens from its side only; a breath blows tokens away.
        Assert.Equal(new[] { "LShield 1 None 2,2" }, Play(new[] { B(0, 2, 1), B(2, 2, 1, EBubbleType.LShield) }, (0, 2)));
        // The same token that the left shield stops pops the right shield.
        Assert.Empty(Play(new[] { B(0, 2, 1), B(2, 2, 1, EBubbleType.RShield) }, (0, 2)));
        // The token from (0,2) meets the breath, and both the breath and the blast at (4,2) keep
        // their single life.
        Assert.Equal(new[] { "Blast 1 None 4,2", "LBreath 1 None 2,2" }, Play(new[] { B(2, 2, 1, EBubbleType.LBreath), B(0, 2, 1), B(4, 2, 1) }, (0, 2)));
    }

    [Fact]
    public void SnowFreezesAndATouchThawsBeforeItPops()
    {
        // The snow's pop leaves the life-1 blast at (0,2) frozen instead of popping it.
        Assert.Equal(new[] { "Blast 1 Frozen 0,2" }, Play(new[] { B(2, 2, 1, EBubbleType.Snow), B(2, 4, 1), B(0, 2, 1) }, (2, 4)));
        Assert.Equal(new[] { "Blast 1 None 2,2" }, Play(new[] { B(2, 2, 1, EBubbleType.Blast, EBubbleStateType.Frozen) }, (2, 2)));
        // The first touch only thaws the blast, and the second touch pops it.
        Assert.Empty(Play(new[] { B(2, 2, 1, EBubbleType.Blast, EBubbleStateType.Frozen) }, (2, 2), (2, 2)));
        // A bubble copied from a frozen one is frozen too: a touch thaws it and it keeps its life.
        Play(new[] { B(2, 2, 1, EBubbleType.Blast, EBubbleStateType.Frozen) });
        IBubble copy = new EBubbleBlast(_level.FindAtColRow(2, 2));
        copy.OnHitFromTouch();
        // The expected result is: life still 1, state None after the thaw, and the bubble still
        // alive.
        Assert.Equal("1 None True", copy.life + " " + copy.state.type + " " + copy.alive);
    }

    [Fact]
    public void PositioningWeighsTheCellsOfABoardOneCellWide()
    {
        DLevel column = new DLevel { Width = 1, Height = 3 };
        // On a 1x3 board the middle cell (0,1) weighs 0.5 for both positioning kinds.
        Assert.Equal(0.5f, ScriptableObject.CreateInstance<XYPositioning>().GetWeightFromCoord(column, new Vector2i(0, 1)));
        Assert.Equal(0.5f, ScriptableObject.CreateInstance<CenterPositioning>().GetWeightFromCoord(column, new Vector2i(0, 1)));
    }
}

// Bubble views in the game's own scene (GameScene.Load) run in-process, in a data folder of its own.
public class BubbleViewTests : System.IDisposable
{
    public BubbleViewTests()
    {
        // Each test gets a new data folder holding the shipped ClassicPack and WorldPack. The game
        // scene is loaded in it and one frame has already run.
        ToolBench.OpenGame();
    }

    public void Dispose()
    {
        // Resets the loop and puts back the data paths saved when ToolBench was first used.
        ToolBench.Close();
    }

    [Fact]
    public void BombDeathRaisesItsEyesFromTheBubbleItLeaves()
    {
        BubbleBombDeath death = MonoSingleton<BubbleLibrary>.instance.GetDeadBubble<BubbleBombDeath>(EBubbleType.Bomb);
        death.StartDeath(new Vector3(300f, 700f, 0f), 40f);
        // The eyes' renderer is read by reflection. Its y of 740 is the start y of 700 raised by
        // the 40 passed to StartDeath.
        Assert.Equal(740f, ((MyRenderer)GameScene.Field(death, "_eyesRenderer").GetValue(death)).transform.position.y);
    }

    [Fact]
    public void ABlastThatScoresSpawnsAScoreParticle()
    {
        // The spawner and its particle pool, their parts made as the scene makes them.
        MethodInfo pool = typeof(GameScene).GetMethod("Pool", BindingFlags.NonPublic | BindingFlags.Static);
        MethodInfo part = typeof(GameScene).GetMethod("Part", BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(typeof(Component));
        UiParticleEntry entry = ScriptableObject.CreateInstance<UiParticleEntry>();
        entry.Type = EUiParticle.Score;
        // The particle's prefab is the one from the pool entry that Pool builds for ScoreParticle.
        entry.Prefab = ((MemoryManagement.UnityPoolEntry)pool.Invoke(null, new object[] { typeof(ScoreParticle) })).Prefab;
        entry.Prefab.gameObject.AddComponent<RectTransform>();
        // A pool of one particle is enough, since a single blast is raised.
        entry.PoolSize = 1;
        GameObject spawner = new GameObject("ScoreParticleSpawner");
        // The spawner is parented under the scene root, so it belongs to the loaded scene.
        spawner.transform.SetParent(GameScene.root.transform, false);
        spawner.AddComponent<ScoreParticleSpawner>();
        part.Invoke(null, new object[] { spawner.AddComponent<UiParticleManager>(), 0 });
        // The manager's entries are replaced with just the score entry.
        LibraryTests.Set(spawner.GetComponent<UiParticleManager>(), "_entries", new List<UiParticleEntry> { entry });
        // One frame at the host's 1/30 s step runs before the blast event is raised.
        EngineLoop.Step(1f / 30f);

        ((CallbackList<IBubble>)MonoSingleton<TokenArray>.instance.onBlast).Call(new EBubbleBlast(new DBubble(1, 1, 1, EBubbleType.Blast, EBubbleStateType.None)));
        // At least one ScoreParticle in the scene must be active after the event.
        Assert.Contains(Object.FindObjectsOfType<ScoreParticle>(), p => p.gameObject.activeInHierarchy);
    }
}
