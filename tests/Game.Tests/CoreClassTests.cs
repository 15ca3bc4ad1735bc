// The game's own core classes (seeded generation, pools, saved preferences, panels and the back
// key, sounds), run in-process on the Unity stand-in with the objects a scene would hold.
using System;
using System.Collections.Generic;
using System.IO;
using CustomTools;
using ixvito;
using MemoryManagement;
using MyCollection;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from a reset loop and a new persistent data path, so saved preferences and
/// scene objects do not pass between tests.
/// </summary>
public class CoreClassTests : IDisposable
{
    public CoreClassTests()
    {
        EngineLoop.Reset();
        // NewFolder only builds the path and does not create the folder.
        Application.persistentDataPath = NewFolder();
    }

    public void Dispose()
    {
        EngineLoop.Reset();
    }

    static string NewFolder()
    {
        return Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    }

    /// <summary>
    /// Steps the loop count times with dt each, by default 0.1 s a frame, so Frames(6) is 0.6 s of
    /// game time.
    /// </summary>
    static void Frames(int count, float dt = 0.1f)
    {
        for (int i = 0; i < count; i++)
        {
            EngineLoop.Step(dt);
        }
    }

    /// <summary>
    /// Builds a mechanic entry with _atLeastOne set, a linear 0-to-1 occurrence curve and the given
    /// life ratios.
    /// </summary>
    static MecanicEntry Mecanic(EBubbleType type, EBubbleStateType state, Vector2 occurence, params float[] lifeRatios)
    {
        MecanicEntry entry = ScriptableObject.CreateInstance<MecanicEntry>();
        LibraryTests.Set(entry, "_type", type);
        LibraryTests.Set(entry, "_state", state);
        LibraryTests.Set(entry, "_atLeastOne", true);
        LibraryTests.Set(entry, "_occurenceRatioRange", occurence);
        LibraryTests.Set(entry, "_occurenceDistribution", AnimationCurve.Linear(0f, 0f, 1f, 1f));
        LibraryTests.Set(entry, "_lifeRatios", new List<float>(lifeRatios));
        return entry;
    }

    [Fact]
    public void LevelGeneratedTwiceFromOneSeedIsTheSame()
    {
        MecanicList mecanics = ScriptableObject.CreateInstance<MecanicList>();
        mecanics.Add(Mecanic(EBubbleType.Wall, EBubbleStateType.None, new Vector2(0.1f, 0.4f), 1f));
        mecanics.Add(Mecanic(EBubbleType.Rebound, EBubbleStateType.Frozen, new Vector2(0.1f, 0.3f), 1f, 1f));
        WorldGenerationSpecs specs = ScriptableObject.CreateInstance<WorldGenerationSpecs>();
        LibraryTests.Set(specs, "_bubbleCountRatioRange", new Vector2(0.4f, 0.8f));
        LibraryTests.Set(specs, "_bubbleDistribution", AnimationCurve.Linear(0f, 0f, 1f, 1f));
        WorldEntry world = ScriptableObject.CreateInstance<WorldEntry>();
        LibraryTests.Set(world, "_mecanicsList", mecanics);
        LibraryTests.Set(world, "_specs", specs);
        LibraryTests.Set(world, "_blastEntry", Mecanic(EBubbleType.Blast, EBubbleStateType.None, new Vector2(0.3f, 0.6f), 1f, 2f, 1f, 1f));

        Vector2i size = new Vector2i(5, 6);
        // The same seed 1234 is used twice and 4321 once, to compare the output of equal and
        // different seeds.
        string first = Describe(LevelGenerator.GetLevel(size, world, new RandomGenerator(1234)));
        string again = Describe(LevelGenerator.GetLevel(size, world, new RandomGenerator(1234)));
        string other = Describe(LevelGenerator.GetLevel(size, world, new RandomGenerator(4321)));

        Assert.Equal(first, again);
        Assert.NotEqual(first, other);
        DLevel level = LevelGenerator.GetLevel(size, world, new RandomGenerator(1234));
        // For a 5x6 board, 12 is 0.4 of its 30 cells, the low end of the bubble count ratio range
        // set above.
        Assert.True(level.Bubbles.Count >= 12, "too few bubbles: " + level.Bubbles.Count);
        HashSet<Vector2i> cells = new HashSet<Vector2i>();
        foreach (DBubble bubble in level.Bubbles)
        {
            Assert.True(bubble.Col >= 0 && bubble.Col < 5 && bubble.Row >= 0 && bubble.Row < 6);
            // HashSet.Add returns false for a cell already in the set, so a second bubble on one
            // cell fails here.
            Assert.True(cells.Add(new Vector2i(bubble.Col, bubble.Row)), "two bubbles on one cell");
        }
        // Both mechanics have _atLeastOne set, and the test expects each of them to appear, with
        // the rebound frozen as its entry asks.
        Assert.Contains(level.Bubbles, b => b.Type == EBubbleType.Wall);
        Assert.Contains(level.Bubbles, b => b.Type == EBubbleType.Rebound && b.State == EBubbleStateType.Frozen);
    }

    /// <summary>
    /// The layout comes first, then every bubble in list order, so two levels compare equal only if
    /// their bubbles match in the same order.
    /// </summary>
    static string Describe(DLevel level)
    {
        List<string> parts = new List<string> { level.Width + "x" + level.Height };
        foreach (DBubble bubble in level.Bubbles)
        {
            parts.Add(bubble.Col + "," + bubble.Row + "," + bubble.Life + "," + bubble.Type + "," + bubble.State);
        }
        return string.Join(" ", parts);
    }

    [Fact]
    public void PooledViewReleasedAndTakenAgainIsReused()
    {
        UnityPoolTable table = new GameObject("Pools").AddComponent<UnityPoolTable>();
        GameObject prefabObject = new GameObject("Token");
        UnityPoolObject prefab = prefabObject.AddComponent<UnityPoolObject>();
        UnityPool pool = table.AddPool(prefab, 2);
        // A second AddPool for the same prefab must give back the existing pool, not make a new
        // one.
        Assert.Same(pool, table.AddPool(prefab, 2));

        UnityPoolObject first = pool.GetFreeResource();
        UnityPoolObject second = pool.GetFreeResource();
        Assert.NotSame(first, second);
        Assert.NotSame(prefab, first);
        Assert.True(first.gameObject.activeSelf);
        // Resources are handed out active and parented under the table, never as the prefab
        // itself.
        Assert.Same(table.transform, first.transform.parent);

        first.Release();
        Assert.False(first.gameObject.activeSelf);
        UnityPoolObject again = pool.GetFreeResource();
        // The released object is the one handed out again, and it is active once more.
        Assert.Same(first, again);
        Assert.True(again.gameObject.activeSelf);
        Assert.Same(pool, again.Pool);
    }

    [Fact]
    public void SavedPreferenceSurvivesANewPlayerPrefsLoad()
    {
        string saveFolder = Application.persistentDataPath;
        PlayerPreferenceTransaction coins = new PlayerPreferenceTransaction("Coins", 50);
        PlayerPreferenceArrayIntPackaged skins = new PlayerPreferenceArrayIntPackaged("Skins", -1);
        Assert.Equal(50, coins.val);
        coins.val = 320;
        skins[3] = 7;
        PlayerPrefs.Save();

        // The persistent path is pointed at an empty folder. The values read back are then the
        // defaults, 50 and -1, so they depend on the folder in use.
        Application.persistentDataPath = NewFolder();
        Assert.Equal(50, coins.val);
        Assert.Equal(-1, skins[3]);

        Application.persistentDataPath = saveFolder;
        // Back on the first folder, the saved 320 and 7 are read again. Index 1, never set, still
        // gives the default -1.
        Assert.Equal(320, coins.val);
        Assert.Equal(7, skins[3]);
        Assert.Equal(-1, skins[1]);
    }

    [Fact]
    public void PanelShownThenClosedWithTheBackKey()
    {
        GameObject uiObject = new GameObject("UI");
        UI ui = uiObject.AddComponent<UI>();
        Pan home = MakePanel("HomePanel", uiObject.transform);
        Pan settings = MakePanel("SettingsPanel", uiObject.transform);
        int shown = 0;
        bool backed = false;
        settings.onShow.AddListener(() => shown++);
        settings.GetComponent<BackButton>().onBack.AddListener(() => backed = true);

        ui.ShowOnly(home);
        Frames(1);
        ui.ShowOnly(settings);
        Assert.False(home.gameObject.activeSelf);
        Assert.True(settings.gameObject.activeSelf);
        Assert.Equal(1, shown);
        // The panels are toggled by hand. Turning settings off and on again fires onShow a second
        // time, which gives a count of 2.
        home.gameObject.SetActive(true);
        settings.gameObject.SetActive(false);
        settings.gameObject.SetActive(true);
        Assert.Equal(2, shown);
        Assert.Equal("SettingsPanel", BackButton.stack[BackButton.stack.Count - 1].name);

        Frames(1);
        // The key is pressed between frames, so the next frame is the one that sees Escape.
        Input.PressKey(KeyCode.Escape);
        Frames(1);
        Assert.True(backed);
        Assert.False(settings.gameObject.activeSelf);
        Assert.True(home.gameObject.activeSelf);
        Assert.Equal("HomePanel", BackButton.stack[BackButton.stack.Count - 1].name);
    }

    static Pan MakePanel(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        // The panel is made inactive before its parts are added, so it only becomes visible
        // through ShowOnly.
        go.SetActive(false);
        go.transform.SetParent(parent, false);
        Pan pan = go.AddComponent<Pan>();
        go.AddComponent<BackButton>();
        return pan;
    }

    [Fact]
    public void SoundEndCallbackFiresAfterItsLengthInFrames()
    {
        GameObject settings = new GameObject("PlayerPrefData");
        // In Unity, Awake on a component added to an inactive object waits until activation. Here
        // that lets the two volume preferences be set first.
        settings.SetActive(false);
        PlayerPrefData data = settings.AddComponent<PlayerPrefData>();
        data.SoundVolume = new PlayerPreferenceFloat("SoundVolume", 1f);
        data.MusicVolume = new PlayerPreferenceFloat("MusicVolume", 1f);
        settings.SetActive(true);
        new GameObject("Sound").AddComponent<SoundEventManager>();
        RefAudioClip clip = new RefAudioClip(new AudioClip());

        int ended = 0;
        SoundEventManager.I.PlayLocked(clip, 0.5f, () => ended++);
        SoundEventManager.I.PlayLocked(clip, 0.5f, () => ended += 10);
        // After four frames of 0.1 s the sound has not ended. By six frames its callback has run
        // once.
        Frames(4);
        Assert.Equal(0, ended);
        Frames(2);
        Assert.Equal(1, ended);
        Frames(3);
        // The +10 callback of the second locked call never runs, so ended stays at 1.
        Assert.Equal(1, ended);

        bool restarted = false;
        SoundEventManager.I.Play(clip, () => restarted = true);
        Frames(1);
        // The plain Play's callback has run after a single frame.
        Assert.True(restarted);
    }
}
