// The level tools, each from its own start, in process: the objects their editor scenes hold are made
// by ToolBench (engine in instant time, no MainManager), the tool's component is added, and frames run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using CustomTools;
using ixvito;
using MemoryManagement;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

static class ToolBench
{
    public static GameObject root;
    public static GameLevel level;
    static readonly string _dataPath = Application.dataPath, _persistentDataPath = Application.persistentDataPath;

    // A fresh scene and a data folder of its own, with the shipped packs of the given folders copied in.
    public static void Open(params string[] shippedFolders)
    {
        EngineLoop.Reset();
        typeof(GameLevel).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Application.dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = Application.dataPath;
        foreach (string folder in new[] { "ClassicPack", "WorldPack", "Pack", "DebugFolder", "Tutorials" })
            Directory.CreateDirectory(Path.Combine(Application.dataPath, "Resources", folder));
        foreach (string folder in shippedFolders)
        {
            foreach (string file in Directory.GetFiles(Path.Combine(GameRun.Root, "Assets", "Resources", folder)))
                File.Copy(file, Path.Combine(Application.dataPath, "Resources", folder, Path.GetFileName(file)));
        }

        root = new GameObject("Tools");
        root.SetActive(false);
        Camera camera = Add<Camera>("Main Camera");
        camera.gameObject.tag = "MainCamera";
        camera.orthographicSize = 960f;
        Set(Add<GameSpecs>("GameSpecs"), "_splitMove", 5);
        GameBoard board = Add<GameBoard>("GameBoard");
        Set(board, "_topPaddingRatio", 0.15f);
        Set(board, "_botPaddingRatio", 0.1f);
        Set(board, "_sidePaddingRatio", 0.05f);
        Add<GameEngine>("GameEngine");
        List<TokenEntry> tokens = new List<TokenEntry>();
        foreach (ETokenType type in Enum.GetValues(typeof(ETokenType)))
            tokens.Add(Asset<TokenEntry>("_type", type, "_scale", 0.5f));
        Set(Add<TokenArray>("TokenArray"), "_entries", tokens);
        List<LibraryEntry> bubbles = new List<LibraryEntry>();
        foreach (EBubbleType type in Enum.GetValues(typeof(EBubbleType)))
            bubbles.Add(Asset<LibraryEntry>("_type", type, "_configListByLife", new List<BubbleConfig> { new BubbleConfig() }));
        Set(Add<BubbleLibrary>("BubbleLibrary"), "_entries", bubbles);
        Add<BubbleStateLibrary>("BubbleStateLibrary");
        Add<UnityPoolTable>("UnityPoolTable");
        level = Add<GameLevel>("GameLevel");
        Set(Add<InGameBubbleSpawner>("InGameBubbleSpawner"), "_level", level);
        Set(Add<InputManager>("InputManager"), "_forbiddenInputEntry", Asset<UnityPoolEntry>("ManualAllocation", true));
        Set(Add<SolutionFinder>("SolutionFinder"), "_level", level);
        Add<Solver>("Solver");
        Set(Add<LevelCreator>("LevelCreator"), "_boardRatio", new Vector2(0.5f, 2f));
        GenerationLogger logger = Add<GenerationLogger>("GenerationLogger");
        Set(logger, "_colorByFormat", new List<Color> { Color.white, Color.yellow, Color.red });
        Set(logger, "_output", Add<Text>("GenerationLog"));
        Set(logger, "_lines", 10);
        Add<Loader>("Loader");
    }

    public static void Close()
    {
        EngineLoop.Reset();
        Application.dataPath = _dataPath;
        Application.persistentDataPath = _persistentDataPath;
    }

    // Activates the scene (Awake, Start), calls first, runs frames until until(); gives back what was printed.
    public static string Run(int frames, Func<bool> until = null, Action first = null)
    {
        return Capture(() =>
        {
            root.SetActive(true);
            first?.Invoke();
            for (int i = 0; i < frames && (until == null || !until()); i++)
                EngineLoop.Step(0.1f);
        });
    }

    public static string Capture(Action action)
    {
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

    public static T Add<T>(string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(root.transform, false);
        return go.AddComponent<T>();
    }

    public static T Find<T>() where T : Component
    {
        return root.GetComponentsInChildren<T>(true)[0];
    }

    public static T Asset<T>(params object[] fields) where T : ScriptableObject
    {
        T asset = ScriptableObject.CreateInstance<T>();
        for (int i = 0; i < fields.Length; i += 2)
            Set(asset, (string)fields[i], fields[i + 1]);
        return asset;
    }

    public static void Set(object target, string field, object value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null)
            {
                f.SetValue(target, value);
                return;
            }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    public static object Get(object target, string field)
    {
        return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    public static string PackPath(string folder, string file)
    {
        return Path.Combine(Application.dataPath, "Resources", folder, file + ".bytes");
    }

    // Writes a pack with the game's writer, under the name Loader reads the version from.
    public static void Write(DPack pack, string folder)
    {
        pack.Write(PackPath(folder, pack.Name + "_v" + pack.Version));
    }

    public static DPack Read(string resource)
    {
        return Find<Loader>().ManualLoadAsset(Resources.Load<TextAsset>(resource));
    }

    public static DLevel Level(int width, int height, int maxTouches, string solution, params object[] bubbles)
    {
        DLevel level = new DLevel { Width = width, Height = height, MaxTouches = maxTouches };
        for (int i = 0; i < bubbles.Length; i += 4)
            level.Bubbles.Add(new DBubble((int)bubbles[i + 1], (int)bubbles[i + 2], (int)bubbles[i + 3], (EBubbleType)bubbles[i], EBubbleStateType.None));
        foreach (string touch in solution.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            level.Solution.Add(new DTouch(touch[0] - '0', touch[2] - '0'));
        return level;
    }

    public static DPack Pack(string name, int index, params DLevel[] levels)
    {
        return new DPack { Name = name, Version = 7, PackIndex = index, Levels = new List<DLevel>(levels) };
    }

    // As the tools start the engine (CreationManager.Init).
    public static void InitEngine()
    {
        MonoSingleton<GameBoard>.instance.ComputeGameWindow();
        MonoSingleton<BubbleStateLibrary>.instance.Init();
        MonoSingleton<GameEngine>.instance.Init(level);
    }

    // Plays the level's recorded touches on the engine: true when they clear it in exactly MaxTouches.
    public static bool Solves(DLevel data)
    {
        InitEngine();
        level.LoadCustomLevel(new DLevel(data));
        foreach (DTouch touch in data.Solution)
        {
            IBubble bubble = level.FindAtColRow(touch.Col, touch.Row);
            if (bubble == null || !bubble.hitable)
                return false;
            bubble.OnHitFromTouch();
            for (int i = 0; i < 10000 && MonoSingleton<TokenArray>.instance.Count > 0; i++)
                MonoSingleton<GameEngine>.instance.Actualize();
        }
        return level.objectifCount == 0 && data.Solution.Count == data.MaxTouches;
    }
}

public class LevelToolTests : IDisposable
{
    public void Dispose()
    {
        ToolBench.Close();
    }

    [Fact]
    public void GeneratorMenuGeneratesAPackOfSolvableLevelsAndSavesIt()
    {
        ToolBench.Open();
        WorldEntry world = ToolBench.Asset<WorldEntry>(
            "_mecanicsList", ToolBench.Asset<MecanicList>(),
            "_specs", ToolBench.Asset<WorldGenerationSpecs>("_xRangeBoard", new Vector2(3, 5), "_yRangeBoard", new Vector2(3, 5),
                "_bubbleCountRatioRange", new Vector2(0.3f, 0.5f), "_bubbleDistribution", AnimationCurve.Linear(0f, 0f, 1f, 1f)),
            "_blastEntry", ToolBench.Asset<MecanicEntry>("_type", EBubbleType.Blast, "_occurenceRatioRange", new Vector2(1f, 1f),
                "_occurenceDistribution", AnimationCurve.Linear(0f, 0f, 1f, 1f), "_lifeRatios", new List<float> { 2f, 1f }));
        ToolBench.Set(ToolBench.Find<LevelCreator>(), "_minBubbleCount", 3);
        CreationManager creation = ToolBench.Add<CreationManager>("CreationManager");
        ToolBench.Set(creation, "_level", ToolBench.level);
        ToolBench.Set(creation, "_constructPack", true);
        ToolBench.Set(creation, "_version", 7);
        GeneratorMenu menu = ToolBench.Add<GeneratorMenu>("GeneratorMenu");
        string[] inputs = { "3", "Generated", "0" };
        string[] fields = { "_levelCountInput", "_packNameInput", "_worldIndexInput" };
        for (int i = 0; i < 3; i++)
        {
            Text text = ToolBench.Add<Text>(fields[i]);
            text.text = inputs[i];
            ToolBench.Set(menu, fields[i], text);
        }
        ToolBench.Set(menu, "_creationManager", creation);
        ToolBench.Set(menu, "_worldEntries", new List<WorldEntry> { world });
        ToolBench.Run(1);

        string output = ToolBench.Run(300, () => !(bool)ToolBench.Get(creation, "_constructPack"), menu.StartGeneration);

        Assert.Contains("Generate level[", output);
        DPack pack = ToolBench.Read("Pack/Generated_v7");
        Assert.Equal(3, pack.Levels.Count);
        Assert.All(pack.Levels, l => Assert.True(ToolBench.Solves(l)));
    }

    [Fact]
    public void SolutionFinderFindsTheShortestTouches()
    {
        ToolBench.Open();
        ToolBench.Run(1, null, ToolBench.InitEngine);
        DLevel level = ToolBench.Level(3, 3, 0, "", EBubbleType.Blast, 0, 0, 1, EBubbleType.Blast, 2, 0, 1, EBubbleType.Blast, 2, 2, 2);

        List<DTouch> solution = MonoSingleton<SolutionFinder>.instance.ResolveLevel(ref level);

        Assert.Equal(2, solution.Count);
        Assert.Equal(2, level.MaxTouches);
        Assert.True(ToolBench.Solves(level));
    }

    [Fact]
    public void AutoGamePlaysEveryClassicLevelByItsSolution()
    {
        ToolBench.Open("ClassicPack");
        CreationGameManager manager = ToolBench.Add<CreationGameManager>("CreationGameManager");
        ToolBench.Set(manager, "_level", ToolBench.level);
        ToolBench.Set(manager, "_doSolution", true);
        ToolBench.Set(manager, "_autoSolution", true);
        AutoGame auto = ToolBench.Add<AutoGame>("AutoGame");
        ToolBench.Set(auto, "_gameManager", manager);
        ToolBench.Set(auto, "_startLevel", 0);
        List<string> played = new List<string>();
        ToolBench.level.onLevel.Add(l => played.Add(l.PackIndex + "-" + l.LevelIndex));

        string output = ToolBench.Run(2000, () => MonoSingleton<Loader>.instance.noMoreLevel);

        Assert.True(MonoSingleton<Loader>.instance.noMoreLevel);
        Assert.Equal(15, new HashSet<string>(played).Count);
        Assert.DoesNotContain("Warning", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void SolverWritesTheLevelsItCannotReplayToItsDebugFile()
    {
        ToolBench.Open();
        DLevel good = ToolBench.Level(3, 1, 1, "0,0", EBubbleType.Blast, 0, 0, 1, EBubbleType.Blast, 2, 0, 1);
        DLevel bad = ToolBench.Level(3, 1, 1, "1,0", EBubbleType.Blast, 0, 0, 1, EBubbleType.Blast, 2, 0, 1);
        ToolBench.Write(ToolBench.Pack("Replay", 1, good, good, bad, good), "ClassicPack");
        CreationGameManager manager = ToolBench.Add<CreationGameManager>("CreationGameManager");
        ToolBench.Set(manager, "_level", ToolBench.level);
        ToolBench.Set(manager, "_instantUpdate", true);
        AutoGame auto = ToolBench.Add<AutoGame>("AutoGame");
        ToolBench.Set(auto, "_gameManager", manager);
        ToolBench.Set(auto, "_startLevel", 0);

        string output = ToolBench.Run(20, () => MonoSingleton<Loader>.instance.noMoreLevel);

        Assert.Contains("The solution can't be done for the level 2 (Pack 1 | Replay)", output);
        Assert.Equal(new[] { "1", "", "2" }, File.ReadAllLines(ToolBench.PackPath("DebugFolder", "debugSolutionPack001")));
    }

    [Fact]
    public void CorrectorResolvesTheListedLevelsAndSavesThePack()
    {
        ToolBench.Open("ClassicPack");
        DPack pack = ToolBench.Read("ClassicPack/Pack2_v7");
        DTouch right = pack.Levels[1].Solution[0];
        pack.Levels[1].Solution[0] = new DTouch(right.Col == 0 ? 1 : 0, right.Row);
        ToolBench.Write(pack, "ClassicPack");
        File.WriteAllText(ToolBench.PackPath("DebugFolder", "debugSolutionPack002"), "1\n\n1");
        Corrector corrector = ToolBench.Add<Corrector>("Corrector");
        ToolBench.Set(corrector, "_level", ToolBench.level);
        ToolBench.Set(corrector, "_toCorrect", Resources.Load<TextAsset>("DebugFolder/debugSolutionPack002"));

        string output = ToolBench.Run(10);

        Assert.Contains("Done in", output);
        DPack corrected = ToolBench.Read("Pack/Pack2_v7");
        Assert.Equal(5, corrected.Levels.Count);
        Assert.Equal(right.Col, corrected.Levels[1].Solution[0].Col);
        Assert.All(corrected.Levels, l => Assert.True(ToolBench.Solves(l)));
    }

    [Fact]
    public void FilterPacksKeepsTheLevelsWhoseMecanicsHaveTargets()
    {
        ToolBench.Open();
        DLevel plain = ToolBench.Level(3, 3, 1, "0,0", EBubbleType.Blast, 0, 0, 1, EBubbleType.Blast, 0, 2, 1);
        DLevel bomb = ToolBench.Level(3, 3, 1, "1,1", EBubbleType.Bomb, 1, 1, 1, EBubbleType.Blast, 0, 1, 1, EBubbleType.Blast, 2, 1, 1, EBubbleType.Blast, 1, 2, 1);
        DLevel lonelyBomb = ToolBench.Level(3, 3, 1, "0,0", EBubbleType.Bomb, 2, 2, 1, EBubbleType.Blast, 0, 0, 1);
        ToolBench.Write(ToolBench.Pack("Filtered", 1, plain, lonelyBomb, bomb), "WorldPack");
        ToolBench.Set(ToolBench.Add<FilterPacks>("FilterPacks"), "_debug", true);

        string output = ToolBench.Run(1);
        MonoSingleton<FilterPacks>.instance.Save();

        Assert.Contains("3 loaded levels", output);
        Assert.Contains("2 levels after filter", output);
        DPack filtered = ToolBench.Read("Pack/Filtered_v7");
        Assert.Equal(2, filtered.Levels.Count);
        Assert.Equal(EBubbleType.Bomb, filtered.Levels[1].Bubbles.Find(b => b.Col == 1 && b.Row == 1).Type);
    }

    [Fact]
    public void AddTutorialToPacksInsertsTutorialsBeforeTheFirstUseOfAType()
    {
        ToolBench.Open();
        DLevel plain = ToolBench.Level(3, 1, 1, "0,0", EBubbleType.Blast, 0, 0, 1, EBubbleType.Blast, 2, 0, 1);
        DLevel wall = ToolBench.Level(3, 1, 1, "0,0", EBubbleType.Blast, 0, 0, 1, EBubbleType.Wall, 1, 0, 1, EBubbleType.Blast, 2, 0, 1);
        ToolBench.Write(ToolBench.Pack("WorldA", 1, plain, wall), "WorldPack");
        ToolBench.Write(ToolBench.Pack("WorldB", 2, wall), "WorldPack");
        ToolBench.Write(ToolBench.Pack("WallTutorial", 1, wall, wall), "Tutorials");
        AddTutorialToPacks tool = ToolBench.Add<AddTutorialToPacks>("AddTutorialToPacks");
        FieldInfo field = typeof(AddTutorialToPacks).GetField("_tutorialPacks", BindingFlags.Instance | BindingFlags.NonPublic);
        IList tutorials = (IList)Activator.CreateInstance(field.FieldType);
        object tutorial = Activator.CreateInstance(field.FieldType.GetGenericArguments()[0]);
        ToolBench.Set(tutorial, "BubbleToIntroduce", EBubbleType.Wall);
        ToolBench.Set(tutorial, "Pack", Resources.Load<TextAsset>("Tutorials/WallTutorial_v7"));
        tutorials.Add(tutorial);
        field.SetValue(tool, tutorials);

        ToolBench.Run(1);
        tool.Save();

        DPack a = ToolBench.Read("Pack/WorldA_v7");
        DPack b = ToolBench.Read("Pack/WorldB_v7");
        Assert.Equal(new[] { 2, 3, 3, 3 }, a.Levels.ConvertAll(l => l.Bubbles.Count).ToArray());
        Assert.Equal(1, a.PackIndex);
        Assert.Equal(2, b.PackIndex);
        Assert.Single(b.Levels);
    }

    [Fact]
    public void TutorialCreationPlacesBubblesByTapsAndSavesTheSolvedLevel()
    {
        ToolBench.Open();
        TutorialCreation editor = ToolBench.Add<TutorialCreation>("TutorialCreation");
        ToolBench.Set(editor, "_gameLevel", ToolBench.level);
        ToolBench.Set(editor, "_dataLevel", new DLevel { Width = 3, Height = 3 });
        ToolBench.Set(editor, "_creationMode", true);
        ToolBench.Set(editor, "_run", true);
        ToolBench.Set(editor, "_saveAtTheEnd", true);
        ToolBench.Set(editor, "_packName", "Tutorial");
        ToolBench.Run(1, null, editor.Load);
        Input.PressKey(KeyCode.Space);
        ToolBench.Run(1);

        foreach (int col in new[] { 0, 1, 2 })
        {
            Vector3 cell = (Vector2)MonoSingleton<GameBoard>.instance.GetCellPosition(col, 1);
            Input.SetMousePosition(Camera.main.WorldToScreenPoint(cell));
            Input.SetMouseButton(0, true);
            ToolBench.Run(1);
            Input.SetMouseButton(0, false);
            ToolBench.Run(1);
        }
        string output = ToolBench.Capture(() => { editor.SaveTutorial(); editor.Write(); });

        Assert.Contains("Save level at 0 index", output);
        DPack pack = ToolBench.Read("Pack/Tutorial_v6");
        Assert.Equal(3, pack.Levels[0].Bubbles.Count);
        Assert.Equal(1, pack.Levels[0].MaxTouches);
        Assert.True(ToolBench.Solves(pack.Levels[0]));
    }
}
