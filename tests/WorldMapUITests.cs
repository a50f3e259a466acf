/*
 * Tests of the world map dialog driven through Program: the constructor resets Host and opens a
 * fresh map with a fresh world, and each test feeds frames of input, then checks the last frame's
 * GUI lines, the world view and the fired callbacks. The tests share static state in Host, Game
 * and WorldUI, so they must run one at a time. Run, Drew and Sees are reused by the object dialog
 * tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class WorldMapUITests
{
    readonly WorldMapUI m_map;

    public WorldMapUITests()
    {
        Host.Reset();
        m_map = (WorldMapUI)Program.Open("map");
    }

    // Runs one frame per argument; the log then holds the last frame's lines.
    internal static void Run(params string[] frames)
    {
        foreach (var frame in frames)
        {
            Program.Step(frame);
        }
    }

    /// <summary>
    /// A substring match over every line, so a short text also matches inside a longer one.
    /// </summary>
    internal static bool Drew(string text) => Host.Log.Any(line => line.Contains(text));

    internal static void Sees(params string[] texts)
    {
        foreach (var text in texts)
        {
            Assert.True(Drew(text), text);
        }
    }

    [Fact]
    public void OpeningDrawsTheWholeMapAtTwiceZoomWithBlinkingParties()
    {
        Run("-");
        Sees("Background", "Map uv (0.25, 0.25, 0.5, 0.5) a=1", "Objects uv (0.25, 0.25, 0.5, 0.5) a=1",
            "Parties uv (0.25, 0.25, 0.5, 0.5) a=1", "(184, 53, 13, 13) Scroll Up", "Scroll Down", "Scroll Left", "Scroll Right",
            "Zoom In", "Zoom Out", "Ok", "Amberton", "Deep Mine", "Shrine");
        // Tile (50, 10) lies beyond x = 48, so it is unseen and black; each tile's first texel is
        // at twice its x.
        Assert.Equal(Color.black, ((Texture2D)m_map.MiniMap).GetPixel(2 * 50, 10));
        Assert.Equal(new Color(1, 0, 0, 1), ((Texture2D)m_map.MiniMapObjects).GetPixel(2 * 10, 20));
        // Texel 25 is the second half of the party's tile (12, 22).
        Assert.Equal(Color.white, ((Texture2D)m_map.MiniMapParties).GetPixel(2 * 12 + 1, 22));
        // Two more frames add 0.5 to Time.time, and the parties layer is then drawn fully
        // transparent.
        Run("-", "-");
        Sees("Parties uv (0.25, 0.25, 0.5, 0.5) a=0");
    }

    [Fact]
    public void AKindWithNoVisibleObjectGetsNoButton()
    {
        // Deep Mine is the only dungeon on a seen tile, so hiding it leaves no dungeon button,
        // whose arrow would sit at (4 + 2 * 32, 24), 16 by 16.
        Game.World.Visible[30, 10] = false;
        Run("-");
        Assert.False(Drew("Deep Mine"));
        Assert.False(Drew("(68, 24, 16, 16)"));
    }

    [Fact]
    public void ZoomHalvesAndDoublesTheViewWithinItsLimits()
    {
        Run("wheel:1", "-");
        Sees("uv (0.375, 0.375, 0.25, 0.25)");
        // The first Zoom In click reaches 0.125 and disables the button, so the second does
        // nothing; then three Zoom Out clicks reach the whole map and the fourth lands on a
        // disabled button.
        Run("130,240", "130,240", "-");
        Sees("uv (0.4375, 0.4375, 0.125, 0.125)", "Zoom In (disabled)");
        Run("255,240", "255,240", "255,240", "255,240", "-");
        Sees("uv (0, 0, 1, 1)", "Zoom Out (disabled)", "Scroll Up (disabled)", "Scroll Down (disabled)",
            "Scroll Left (disabled)", "Scroll Right (disabled)");
    }

    [Fact]
    public void ArrowsScrollByAnEighthOfTheViewUpToTheEdge()
    {
        Run("190,58", "190,58", "-");
        Sees("uv (0.25, 0.5, 0.5, 0.5)", "Scroll Up (disabled)");
        Run("190,240", "290,148", "-");
        Sees("uv (0.3125, 0.375, 0.5, 0.5)");
        Run("108,148", "-");
        Sees("uv (0.25, 0.375, 0.5, 0.5)");
    }

    [Fact]
    public void ClickOnTheMapMovesTheViewThereAndCloses()
    {
        Run("-", "200,110", "-");
        Assert.Equal(new Vector2(32, 40), WorldUI.Instance.View);
        Assert.Equal(new[] { "OnDone" }, Program.Fired);
        // Nothing is drawn in the frame after the dialog closes.
        Assert.Empty(Host.Log);
    }

    [Fact]
    public void ObjectButtonsStepThroughTheirKindAndChooseOne()
    {
        Run("-", "72,10");
        Sees("uv (0.375, 0.375, 0.5, 0.5)");
        Run("72,30");
        Sees("uv (0.21875, 0, 0.5, 0.5)");
        Run("72,50", "-");
        Sees("Brookhold", "Deep Mine", "Shrine");
        // The town arrow stepped from Amberton to Brookhold, so the name button at (10, 10) moves
        // the view to Brookhold's tile (40, 40) and closes.
        Run("10,10", "-");
        Assert.Equal(new Vector2(40, 40), WorldUI.Instance.View);
        Assert.Equal(new[] { "OnDone" }, Program.Fired);
        Assert.Empty(Host.Log);
    }

    [Theory]
    [InlineData("290,256")]
    [InlineData("key:M")]
    public void OkOrTheWorldMapKeyCloses(string input)
    {
        Run("-", input, "-");
        Assert.Equal(new[] { "OnDone" }, Program.Fired);
        Assert.Empty(Host.Log);
    }

    [Fact]
    public void MapBuildersColourEachTileByWhatIsSeenThere()
    {
        // A 2 by 2 world where only tile (1, 0) is seen; its texels are 2 and 3 of row 0.
        var world = new World(2, 2);
        world.Terrain[1, 0] = TerrainType.Grass;
        world.Visible[1, 0] = true;
        world.Objects.Add(new Town { Position = new Point(1, 0) });
        world.Objects.Add(new DungeonWorldObject { Position = new Point(0, 1) });
        world.Parties.Add(new Point(0, 1));
        var seen = WorldUI.CreateMap(world, true);
        var all = WorldUI.CreateMap(world, false);
        Assert.Equal(all.GetPixel(3, 0), seen.GetPixel(2, 0));
        Assert.Equal(Color.black, seen.GetPixel(0, 0));
        Assert.NotEqual(Color.black, all.GetPixel(0, 0));
        Assert.NotEqual(all.GetPixel(0, 0), all.GetPixel(2, 0));
        var objects = WorldUI.CreateObjectMap(world);
        Assert.Equal(new Color(1, 0, 0, 1), objects.GetPixel(3, 0));
        // The dungeon at (0, 1) is on an unseen tile, so it stays clear.
        Assert.Equal(Color.clear, objects.GetPixel(0, 1));
        var parties = WorldUI.CreatePlayerMap(world);
        // Texel (1, 1) belongs to the party's tile (0, 1); texel (2, 1) belongs to the empty tile
        // (1, 1).
        Assert.Equal(Color.white, parties.GetPixel(1, 1));
        Assert.Equal(Color.clear, parties.GetPixel(2, 1));
    }
}
