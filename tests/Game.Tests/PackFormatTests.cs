// The pack format: DPack/DLevel read every version 0 to 7 that their writers write, Loader takes the
// version from the file name, and version 7 (the shipped packs) writes back what it read.
using System;
using System.Collections.Generic;
using System.IO;
using CustomTools;
using ixvito;
using Xunit;

/// <summary>
/// xUnit disposes the class after each test, so every ToolBench.Open in a test is paired with this
/// Close, even when an assertion fails.
/// </summary>
public class PackFormatTests : IDisposable
{
    public void Dispose()
    {
        ToolBench.Close();
    }

    /// <summary>
    /// Levels are matched pair by pair in list order, so a reader that drops or reorders a level
    /// fails here.
    /// </summary>
    static void AssertSameLevels(DPack expected, DPack actual)
    {
        Assert.Equal(expected.Levels.Count, actual.Levels.Count);
        for (int i = 0; i < expected.Levels.Count; i++)
        {
            DLevel e = expected.Levels[i], a = actual.Levels[i];
            Assert.Equal(0, e.CompareTo(a));
            Assert.Equal(e.MaxTouches, a.MaxTouches);
            // Solution steps are compared through their ToString forms, so two steps match when
            // they print alike.
            Assert.Equal(e.Solution.ConvertAll(t => t.ToString()), a.Solution.ConvertAll(t => t.ToString()));
            // Only the read level's LevelIndex is checked against its position in the list; the
            // expected pack's indexes are not checked.
            Assert.Equal(i, a.LevelIndex);
        }
    }

    // What each version can hold: 0 only blast bubbles on a 5x6 grid, 1 other types, 2 any size, 4 states.
    static DPack Sample(int version)
    {
        EBubbleType other = version >= 1 ? EBubbleType.Stone : EBubbleType.Blast;
        // Versions 0 and 1 get a 5x6 grid and later versions a 4x3 one. Every coordinate in both
        // levels stays within x 0..3 and y 0..2, so both sizes hold them.
        int width = version >= 2 ? 4 : 5, height = version >= 2 ? 3 : 6;
        DLevel first = ToolBench.Level(width, height, 2, "0,0 3,2", EBubbleType.Blast, 0, 0, 1, other, 1, 0, 1, EBubbleType.Blast, 3, 2, 4, EBubbleType.Blast, 3, 0, 2);
        DLevel second = ToolBench.Level(width, height, 1, "2,1", EBubbleType.Blast, 2, 1, 3);
        if (version >= 4)
            second.Bubbles[0].State = EBubbleStateType.Frozen;
        // Pack index 3 is only expected back at version 7; earlier versions read it as 1.
        DPack pack = ToolBench.Pack("Sample", 3, first, second);
        pack.Version = version;
        return pack;
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(6)]
    [InlineData(7)]
    public void EveryVersionReadsWhatItsWriterWrote(int version)
    {
        ToolBench.Open("generator");
        DPack written = Sample(version);
        // The pack goes into the ClassicPack folder, which LoadAllPacks then reads, and the
        // version is expected to come back from the file name.
        ToolBench.Write(written, "ClassicPack");
        Loader loader = ToolBench.Find<Loader>();

        loader.LoadAllPacks();

        DPack read = loader.GetClassicPacksCopy()[0];
        Assert.Equal(version, read.Version);
        // Only versions 5 to 7 keep the name; for example, version 4 reads back as "Pack 1".
        Assert.Equal(version >= 5 ? "Sample" : "Pack 1", read.Name);
        Assert.Equal(version == 7 ? 3 : 1, read.PackIndex);
        AssertSameLevels(written, read);
    }

    [Fact]
    public void AFileNameWithoutVersionReadsAsVersion0()
    {
        ToolBench.Open("generator");
        DPack written = Sample(0);
        // The file name "Classic" has no version suffix.
        written.Write(ToolBench.PackPath("ClassicPack", "Classic"));

        DPack read = ToolBench.Read("ClassicPack/Classic");

        Assert.Equal(0, read.Version);
        AssertSameLevels(written, read);
    }

    [Fact]
    public void APackSavedByLoaderLoadsBackAndWritesTheSameBytes()
    {
        ToolBench.Open("generator");
        DPack written = Sample(7);
        Loader loader = ToolBench.Find<Loader>();

        // SavePack names the file from the pack's name and version, which gives "Sample_v7" in the
        // Pack folder.
        ToolBench.Capture(() => loader.SavePack(written));
        DPack read = ToolBench.Read("Pack/Sample_v7");
        // The read pack is written again under another name, so the byte comparison below checks a
        // full read-then-write round trip.
        read.Write(ToolBench.PackPath("Pack", "Again_v7"));

        AssertSameLevels(written, read);
        Assert.Equal(File.ReadAllBytes(ToolBench.PackPath("Pack", "Sample_v7")), File.ReadAllBytes(ToolBench.PackPath("Pack", "Again_v7")));
    }

    [Fact]
    public void ShippedPacksLoadTheirTouchesClearEveryLevelAndTheyWriteBack()
    {
        ToolBench.Open("generator", "ClassicPack", "WorldPack");
        ToolBench.Run(1);
        // After one run step, the Loader is taken from MonoSingleton rather than from
        // ToolBench.Find.
        Loader loader = MonoSingleton<Loader>.instance;

        loader.LoadAllPacks();

        List<DPack> packs = loader.GetClassicPacksCopy();
        packs.AddRange(loader.GetWorldPacksCopy());
        Assert.Equal(new[] { "Pack1", "Pack2", "Pack3", "World1", "World2" }, packs.ConvertAll(p => p.Name).ToArray());
        // Classic packs and world packs are numbered separately, each starting at 1.
        Assert.Equal(new[] { 1, 2, 3, 1, 2 }, packs.ConvertAll(p => p.PackIndex).ToArray());
        foreach (DPack pack in packs)
        {
            Assert.Equal(7, pack.Version);
            Assert.Equal(5, pack.Levels.Count);
            Assert.All(pack.Levels, l => Assert.True(ToolBench.Solves(l)));
            // Each shipped pack is written under the name Name_v7 and read back, and its PackIndex
            // must survive along with its levels.
            ToolBench.Write(pack, "Pack");
            DPack again = ToolBench.Read("Pack/" + pack.Name + "_v7");
            AssertSameLevels(pack, again);
            Assert.Equal(pack.PackIndex, again.PackIndex);
        }
    }
}
