// The level tools, each from the tools' own start (GameScene.LoadTools) in a data folder of its own: inspector
// fields are set as the host's set does, the scene is played, frames run, and what the tool wrote is read back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using CustomTools;
using ixvito;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Holds the shared helpers for the tool tests and the bubble view tests. They set up a data
/// folder, load a scene, step frames, capture the console, and write, read and replay packs.
/// </summary>
static class ToolBench
{
    /// <summary>
    /// The paths as they were when the type was first used, so Close can put them back.
    /// </summary>
    static readonly string _dataPath = Application.dataPath, _persistentDataPath = Application.persistentDataPath;

    // A data folder of its own, with the shipped packs of the given folders copied in.
    public static void Folder(params string[] shippedFolders)
    {
        EngineLoop.Reset();
        // GameLevel's static _instance is cleared by reflection, so the next scene does not reuse
        // a level from an earlier test.
        typeof(GameLevel).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Application.dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        // The data and persistent paths both point at the new folder, so the tools' reads and
        // writes stay inside it.
        Application.persistentDataPath = Application.dataPath;
        foreach (string folder in new[] { "ClassicPack", "WorldPack", "Tutorials" })
            Directory.CreateDirectory(Path.Combine(Application.dataPath, "Resources", folder));
        foreach (string folder in shippedFolders)
        {
            // GetFiles without a search option copies only the top-level files of each shipped
            // folder. The target folder is new, so Copy meets no existing file.
            foreach (string file in Directory.GetFiles(Path.Combine(GameRun.Root, "Assets", "Resources", folder)))
                File.Copy(file, Path.Combine(Application.dataPath, "Resources", folder, Path.GetFileName(file)));
        }
    }

    // That data folder and the tool's scene loaded in it, inactive until Run plays it.
    public static void Open(string tool, params string[] shippedFolders)
    {
        Folder(shippedFolders);
        // Folder runs first, so the tool's scene is loaded in the new folder.
        GameScene.LoadTools(tool);
    }

    // That data folder with the shipped packs, and the game's own scene loaded in it past its first frame.
    public static void OpenGame()
    {
        Folder("ClassicPack", "WorldPack");
        GameScene.Load();
        EngineLoop.Step(1f / 30f);
    }

    public static void Close()
    {
        EngineLoop.Reset();
        Application.dataPath = _dataPath;
        Application.persistentDataPath = _persistentDataPath;
    }

    // Plays the scene (Awake, Start), calls first, runs frames of the host's length until until(); gives back what was printed.
    public static string Run(int frames, Func<bool> until = null, Action first = null)
    {
        return Capture(() =>
        {
            // The root is activated first, then first runs, and then frames. until is checked
            // before each frame, so if it is already true, no frame runs.
            GameScene.root.SetActive(true);
            first?.Invoke();
            for (int i = 0; i < frames && (until == null || !until()); i++)
                EngineLoop.Step(1f / 30f);
        });
    }

    public static string Capture(Action action)
    {
        // Console output and errors both go to one writer. The finally block puts both streams
        // back even if action throws.
        TextWriter output = Console.Out, error = Console.Error;
        StringWriter text = new StringWriter();
        Console.SetOut(text);
        Console.SetError(text);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(output);
            Console.SetError(error);
        }
        return text.ToString();
    }

    public static T Find<T>(string name = null) where T : Component
    {
        // Inactive components are included. With no name, the first component of type T is
        // returned, and null comes back when nothing matches.
        return Array.Find(GameScene.root.GetComponentsInChildren<T>(true), c => name == null || c.name == name);
    }

    // A touch of the mouse button on the board's cell, as the host's tap gives it.
    public static void Tap(int col, int row, int button = 0)
    {
        // The mouse is placed at the screen point of the cell's centre, held for one frame and
        // released for one more. Button 1 is the right button, used to remove bubbles.
        Input.SetMousePosition(Camera.main.WorldToScreenPoint((Vector2)MonoSingleton<GameBoard>.instance.GetCellPosition(col, row)));
        Input.SetMouseButton(button, true);
        Run(1);
        Input.SetMouseButton(button, false);
        Run(1);
    }

    public static string PackPath(string folder, string file)
    {
        return Path.Combine(Application.dataPath, "Resources", folder, file + ".bytes");
    }

    // Writes a pack with the game's writer, under the name Loader reads the version from.
    public static void Write(DPack pack, string folder)
    {
        // The file is named Name_vVersion, for example Replay_v7 for the packs built by Pack.
        pack.Write(PackPath(folder, pack.Name + "_v" + pack.Version));
    }

    public static DPack Read(string resource)
    {
        // Uses the scene's Loader. The resource path has no .bytes extension, for example
        // "Pack/Replay_v7".
        return Find<Loader>().ManualLoadAsset(Resources.Load<TextAsset>(resource));
    }

    public static DLevel Level(int width, int height, int maxTouches, string solution, params object[] bubbles)
    {
        DLevel level = new DLevel { Width = width, Height = height, MaxTouches = maxTouches };
        // The bubbles come as groups of four: type, col, row, life. So Blast, 0, 0, 1 is a life-1
        // blast at (0,0).
        for (int i = 0; i < bubbles.Length; i += 4)
            level.Bubbles.Add(new DBubble((int)bubbles[i + 1], (int)bubbles[i + 2], (int)bubbles[i + 3], (EBubbleType)bubbles[i], EBubbleStateType.None));
        // Each touch is read as single digits from "c,r", so "1,0" gives col 1, row 0, and numbers
        // above 9 cannot be written. An empty string gives no touches.
        foreach (string touch in solution.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            level.Solution.Add(new DTouch(touch[0] - '0', touch[2] - '0'));
        return level;
    }

    public static DPack Pack(string name, int index, params DLevel[] levels)
    {
        // Every pack made here has version 7, which is why the tests read _v7 names.
        return new DPack { Name = name, Version = 7, PackIndex = index, Levels = new List<DLevel>(levels) };
    }

    // Plays the level's recorded touches on the engine, as the tools start it: true when they clear it in exactly MaxTouches.
    public static bool Solves(DLevel data)
    {
        GameLevel level = Find<GameLevel>();
        // The board, the state library and the engine are set up before the level is loaded.
        MonoSingleton<GameBoard>.instance.ComputeGameWindow();
        MonoSingleton<BubbleStateLibrary>.instance.Init();
        MonoSingleton<GameEngine>.instance.Init(level);
        level.LoadCustomLevel(new DLevel(data));
        foreach (DTouch touch in data.Solution)
        {
            IBubble bubble = level.FindAtColRow(touch.Col, touch.Row);
            // A touch on an empty or unhittable cell fails the whole solution straight away.
            if (bubble == null || !bubble.hitable)
                return false;
            bubble.OnHitFromTouch();
            for (int i = 0; i < 10000 && MonoSingleton<TokenArray>.instance.Count > 0; i++)
                MonoSingleton<GameEngine>.instance.Actualize();
        }
        // The solution passes only when no objectives are left and it used exactly MaxTouches
        // touches, no fewer.
        return level.objectifCount == 0 && data.Solution.Count == data.MaxTouches;
    }
}

public class LevelToolTests : IDisposable
{
    /// <summary>
    /// Tapping (0,0) in _good clears the 3x1 board in one touch. _wrong's touch lands on the empty
    /// middle cell, so Solves gives false for it.
    /// </summary>
    static readonly DLevel _good = ToolBench.Level(3, 1, 1, "0,0", EBubbleType.Blast, 0, 0, 1, EBubbleType.Blast, 2, 0, 1);
    static readonly DLevel _wrong = ToolBench.Level(3, 1, 1, "1,0", EBubbleType.Blast, 0, 0, 1, EBubbleType.Blast, 2, 0, 1);

    public void Dispose()
    {
        ToolBench.Close();
    }

    [Fact]
    public void GeneratorWritesThePackTypedInItsMenuWithLevelsThatTheirSolutionsClear()
    {
        ToolBench.Open("generator");
        // A search by breadth alone, five touches deep and cut short, as the README's example makes it quick.
        LibraryTests.Set(ToolBench.Find<SolutionFinder>(), "_maxTouches", 5);
        LibraryTests.Set(ToolBench.Find<SolutionFinder>(), "_maxCrossedStates", 5000);
        string[] typed = { "LevelCountInput", "2", "PackNameInput", "Generated", "WorldIndexInput", "0" };
        for (int i = 0; i < typed.Length; i += 2)
            ToolBench.Find<Text>(typed[i]).text = typed[i + 1];

        // First clicks Generate, then runs up to 600 frames until the pack file exists.
        string output = ToolBench.Run(600, () => File.Exists(ToolBench.PackPath("Pack", "Generated_v7")), ToolBench.Find<Button>("GenerateButton").onClick.Invoke);

        Assert.Contains("Generate level[2/2]", output);
        DPack pack = ToolBench.Read("Pack/Generated_v7");
        Assert.Equal(2, pack.Levels.Count);
        Assert.All(pack.Levels, l => Assert.True(l.Bubbles.Count >= 10 && ToolBench.Solves(l)));
    }

    [Fact]
    public void AutoplayPlaysEveryClassicLevelByItsSolutionAndListsTheWrongOnesOfAPackInItsDebugFile()
    {
        ToolBench.Open("autoplay", "ClassicPack");
        ToolBench.Write(ToolBench.Pack("Replay", 4, _good, _good, _wrong), "ClassicPack");
        HashSet<string> played = new HashSet<string>();
        // Levels are recorded as pack-level keys, so a level reported twice counts once.
        ToolBench.Find<GameLevel>().onLevel.Add(l => played.Add(l.PackIndex + "-" + l.LevelIndex));

        string output = ToolBench.Run(3000, () => MonoSingleton<Loader>.instance.noMoreLevel);

        Assert.True(MonoSingleton<Loader>.instance.noMoreLevel);
        // This counts the shipped classic levels together with the three of Replay.
        Assert.Equal(18, played.Count);
        // The only warning names level 2 of pack 4, the index of _wrong in Replay, so the two
        // _good levels pass.
        Assert.Equal(new[] { "Warning: The solution can't be done for the level 2 (Pack 4 | Replay)" }, output.Trim().Split('\n'));
        Assert.Equal(new[] { "1", "", "2" }, File.ReadAllLines(ToolBench.PackPath("DebugFolder", "debugSolutionPack004")));
        // Only pack 4 gets a debug file, since every shipped level plays through.
        Assert.Single(Directory.GetFiles(Path.Combine(Application.dataPath, "Resources", "DebugFolder")));
    }

    [Fact]
    public void CorrectorSolvesTheLevelsItsDebugFileListsAndSavesThePack()
    {
        ToolBench.Open("corrector");
        // A lone stone can't be hit: the solver finds nothing, not even on its second try, and the corrector goes on.
        DLevel stone = ToolBench.Level(1, 1, 1, "", EBubbleType.Stone, 0, 0, 1);
        ToolBench.Write(ToolBench.Pack("Replay", 1, _good, _wrong, stone), "ClassicPack");
        // The debug file is written before the scene plays, and the corrector is then pointed at
        // it as a TextAsset.
        File.WriteAllText(ToolBench.PackPath("DebugFolder", "debugSolutionPack001"), "1\n\n2\n1");
        LibraryTests.Set(ToolBench.Find<Corrector>(), "_toCorrect", Resources.Load<TextAsset>("DebugFolder/debugSolutionPack001"));
        LibraryTests.Set(ToolBench.Find<SolutionFinder>(), "_useSecondTry", true);

        string output = ToolBench.Run(10);

        Assert.Contains("No solution found for level 2 in pack 1", output);
        Assert.Contains("Done in", output);
        // The pack was written to ClassicPack, and the corrector's result is read from Pack under
        // the same name.
        DPack corrected = ToolBench.Read("Pack/Replay_v7");
        Assert.Equal(3, corrected.Levels.Count);
        // The stone level stays in the pack, but only the first two levels are expected to solve.
        Assert.All(corrected.Levels.GetRange(0, 2), l => Assert.True(ToolBench.Solves(l)));
    }

    [Fact]
    public void CorrectorRunningAllSolvesEveryLevelOfItsPackAndSavesIt()
    {
        ToolBench.Open("corrector");
        ToolBench.Write(ToolBench.Pack("Replay", 1, _good, _wrong), "ClassicPack");
        LibraryTests.Set(ToolBench.Find<Corrector>(), "_runAll", true);
        // With _runAll set, every level of pack 1 is solved, without any debug file.
        LibraryTests.Set(ToolBench.Find<Corrector>(), "_packIndex", 1);

        string output = ToolBench.Run(10);

        Assert.Contains("Done in", output);
        Assert.All(ToolBench.Read("Pack/Replay_v7").Levels, l => Assert.True(ToolBench.Solves(l)));
    }

    [Fact]
    public void FilterKeepsTheLevelsWhoseMecanicsHaveTargetsAndSavesTheWorldPacks()
    {
        ToolBench.Open("filter");
        DLevel plain = ToolBench.Level(3, 3, 1, "0,0", EBubbleType.Blast, 0, 0, 1, EBubbleType.Blast, 0, 2, 1);
        DLevel bomb = ToolBench.Level(3, 3, 1, "1,1", EBubbleType.Bomb, 1, 1, 1, EBubbleType.Blast, 0, 1, 1, EBubbleType.Blast, 2, 1, 1, EBubbleType.Blast, 1, 2, 1);
        DLevel lonelyBomb = ToolBench.Level(3, 3, 1, "0,0", EBubbleType.Bomb, 2, 2, 1, EBubbleType.Blast, 0, 0, 1);
        ToolBench.Write(ToolBench.Pack("Filtered", 1, plain, lonelyBomb, bomb), "WorldPack");
        LibraryTests.Set(ToolBench.Find<FilterPacks>(), "_debug", true);

        string output = ToolBench.Run(1);
        // Save runs apart from the play and inside Capture, so what it prints does not reach
        // output.
        ToolBench.Capture(ToolBench.Find<FilterPacks>().Save);

        Assert.Contains("3 loaded levels", output);
        Assert.Contains("2 levels after filter", output);
        DPack filtered = ToolBench.Read("Pack/Filtered_v7");
        // The bomb with nothing around it is dropped. The bomb with four targets moves up to index
        // 1.
        Assert.Equal(2, filtered.Levels.Count);
        Assert.Equal(EBubbleType.Bomb, filtered.Levels[1].Bubbles.Find(b => b.Col == 1 && b.Row == 1).Type);
    }

    [Fact]
    public void TutorialsInsertEachTutorialPackBeforeTheFirstLevelWithTheTypeItIsNamedAfter()
    {
        // Folder is used instead of Open, so the packs are written in the new folder before
        // LoadTools. Open would make yet another folder.
        ToolBench.Folder();
        DLevel wall = ToolBench.Level(3, 1, 1, "0,0", EBubbleType.Blast, 0, 0, 1, EBubbleType.Wall, 1, 0, 1, EBubbleType.Blast, 2, 0, 1);
        ToolBench.Write(ToolBench.Pack("WorldA", 1, _good, wall), "WorldPack");
        ToolBench.Write(ToolBench.Pack("WorldB", 2, wall), "WorldPack");
        ToolBench.Write(ToolBench.Pack("Wall", 1, wall, wall), "Tutorials");
        GameScene.LoadTools("tutorials");

        ToolBench.Run(1);
        ToolBench.Capture(ToolBench.Find<AddTutorialToPacks>().Save);

        DPack a = ToolBench.Read("Pack/WorldA_v7");
        DPack b = ToolBench.Read("Pack/WorldB_v7");
        // The two wall tutorial levels are placed before WorldA's wall level, which gives bubble
        // counts 2, 3, 3, 3.
        Assert.Equal(new[] { 2, 3, 3, 3 }, a.Levels.ConvertAll(l => l.Bubbles.Count).ToArray());
        Assert.Equal(1, a.PackIndex);
        Assert.Equal(2, b.PackIndex);
        // WorldB still has only its own level and its pack index is unchanged.
        Assert.Single(b.Levels);
    }

    [Fact]
    public void TutorialEditorPlacesAndRemovesBubblesByTapsAndSavesTheSolvedLevel()
    {
        ToolBench.Open("tutorial-editor");
        LibraryTests.Set(ToolBench.Find<TutorialCreation>(), "_packName", "Tutorial");
        ToolBench.Run(1);
        // Space is pressed after the first frame, before any cell is tapped.
        Input.PressKey(KeyCode.Space);
        ToolBench.Run(1);

        foreach (int col in new[] { 0, 1, 2 })
            ToolBench.Tap(col, 1);
        ToolBench.Tap(1, 2);
        // The right-button tap removes the bubble just placed at (1,2), leaving the three on row
        // 1.
        ToolBench.Tap(1, 2, 1);
        string output = ToolBench.Capture(() => { ToolBench.Find<TutorialCreation>().SaveTutorial(); ToolBench.Find<TutorialCreation>().Write(); });

        Assert.Contains("Save level at 0 index", output);
        // The editor writes version 6, unlike the version 7 of packs built by Pack.
        DPack pack = ToolBench.Read("Pack/Tutorial_v6");
        Assert.Equal(3, pack.Levels[0].Bubbles.Count);
        Assert.Equal(1, pack.Levels[0].MaxTouches);
        Assert.True(ToolBench.Solves(pack.Levels[0]));
    }

    [Fact]
    public void TutorialEditorKeepsTheLevelsOfALoadedPackWhenItSavesAtTheEndOrInPlace()
    {
        ToolBench.Open("tutorial-editor");
        ToolBench.Write(ToolBench.Pack("Loaded", 1, _good, _wrong), "Tutorials");
        TutorialCreation editor = ToolBench.Find<TutorialCreation>();
        LibraryTests.Set(editor, "_packToModify", Resources.Load<TextAsset>("Tutorials/Loaded_v7"));
        LibraryTests.Set(editor, "_levelIndex", 1);
        ToolBench.Run(1);

        LibraryTests.Set(editor, "_packName", "AtTheEnd");
        // Loading level index 1 and saving at the end adds a third level after the two loaded
        // ones.
        ToolBench.Capture(() => { editor.Load(); editor.SaveTutorial(); editor.Write(); });
        LibraryTests.Set(editor, "_packName", "InPlace");
        LibraryTests.Set(editor, "_saveAtTheEnd", false);
        ToolBench.Capture(() => { editor.Load(); editor.SaveTutorial(); editor.Write(); });

        Assert.Equal(new[] { 2, 2, 2 }, ToolBench.Read("Pack/AtTheEnd_v6").Levels.ConvertAll(l => l.Bubbles.Count).ToArray());
        DPack inPlace = ToolBench.Read("Pack/InPlace_v6");
        // With _saveAtTheEnd off, the saved level replaces level 1, so the pack keeps two levels,
        // and that level must solve.
        Assert.Equal(new[] { 2, 2 }, inPlace.Levels.ConvertAll(l => l.Bubbles.Count).ToArray());
        Assert.True(ToolBench.Solves(inPlace.Levels[1]));
    }
}
