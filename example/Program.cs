// The example start: does the engine's part, as the README says.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Names of the callbacks the dialogs fired, in order; Open clears it, Main prints and clears
    /// it after each frame, and the tests compare it whole.
    /// </summary>
    public static readonly List<string> Fired = new List<string>();

    /// <summary>
    /// The first argument picks the dialog and each later one is a single frame of input, after
    /// which the frame's recorded GUI lines, the world view and any fired callbacks are printed.
    /// </summary>
    public static void Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: map|object [X,Y | wheel:N | key:NAME | -]...");
            return;
        }
        // The returned dialog is not kept: it lives on as a component whose OnGUI each frame
        // calls.
        Open(args[0]);
        foreach (var arg in args.Skip(1))
        {
            Step(arg);
            Console.WriteLine("-- frame " + arg);
            Host.Log.ForEach(Console.WriteLine);
            Console.WriteLine("view " + WorldUI.Instance.View);
            Fired.ForEach(f => Console.WriteLine("fired " + f));
            Fired.Clear();
        }
    }

    /// <summary>
    /// Builds a fresh world and world view on each call, then the map dialog for "map" and the
    /// object dialog for any other name, wiring each callback to record itself in Fired.
    /// </summary>
    public static UIDialog Open(string dialog)
    {
        Fired.Clear();
        Game.World = BuildWorld();
        // Awake runs inside AddComponent, so WorldUI.Instance is set before the dialog is added;
        // the view starts on the first party's tile, (12, 22).
        new GameObject().AddComponent<WorldUI>().SetView(Game.World.Parties[0]);
        if (dialog == "map")
        {
            var map = new GameObject().AddComponent<WorldMapUI>();
            map.Background = new Texture2D(240, 240) { name = "Background" };
            map.TownButtonPos = new Vector2(4, 4);
            map.DungeonButtonPos = new Vector2(4, 24);
            map.MiscButtonPos = new Vector2(4, 44);
            map.OnDone = () => Fired.Add("OnDone");
            return map;
        }
        // Objects[0] is Amberton, the one object BuildWorld gives a description and an icon type.
        var town = Game.World.Objects[0];
        town.OnEndInteraction = () => Fired.Add("OnEndInteraction");
        var ui = new GameObject().AddComponent<WorldObjectUI>();
        ui.WorldObject = town;
        // Four 16 by 16 entries side by side on a 64 by 16 texture, played as one animation
        // through entries 0 to 3.
        ui.WorldObjectTexture = new AnimatedTextureAtlas
        {
            Texture = new Texture2D(64, 16) { name = "Atlas" },
            Entries = Enumerable.Range(0, 4).Select(i => new AtlasEntry { Rect = new Rect(16 * i, 0, 16, 16) }).ToArray(),
            Animations = new[] { new AtlasAnimation { FrameRate = 0.5f, Frames = new[] { 0, 1, 2, 3 } } }
        };
        ui.TitleRect = new Rect(100, 20, 200, 30);
        ui.TextRect = new Rect(100, 60, 200, 100);
        ui.IconRect = new Rect(200, 220, 0, 0);
        ui.ButtonRect = new Rect(100, 240, 200, 20);
        ui.Buttons = new[] { new ButtonInfo { Name = "Enter" }, new ButtonInfo { Name = "Leave" } };
        ui.OnDone = () => Fired.Add("OnDone");
        ui.OnChoice = choice => Fired.Add("OnChoice " + choice);
        return ui;
    }

    /// <summary>
    /// Turns one argument into input, then runs a frame, which consumes it: "wheel:N" turns the
    /// wheel, "key:NAME" presses a KeyCode by name, "-" gives no input and anything else must be
    /// "X,Y", a click in GUI coordinates.
    /// </summary>
    public static void Step(string arg)
    {
        if (arg.StartsWith("wheel:"))
        {
            Host.Wheel(float.Parse(arg.Substring(6)));
        }
        else if (arg.StartsWith("key:"))
        {
            Host.Press(Enum.Parse<KeyCode>(arg.Substring(4)));
        }
        else if (arg != "-")
        {
            // A point with no comma leaves one element, so point[1] throws
            // IndexOutOfRangeException.
            var point = arg.Split(',');
            Host.Click(float.Parse(point[0]), float.Parse(point[1]));
        }
        Host.Frame();
    }

    // The tiles from x = 48 on are not yet seen.
    static World BuildWorld()
    {
        var world = new World(64, 64);
        for (int x = 0; x < 64; x++)
        {
            for (int y = 0; y < 64; y++)
            {
                // Terrain comes in 8 by 8 blocks whose type steps diagonally: tile (10, 20) gives
                // (1 + 2) % 4 = 3, Mountain.
                world.Terrain[x, y] = (TerrainType)((x / 8 + y / 8) % 4);
                world.Visible[x, y] = x < 48;
            }
        }
        // Order matters: Open takes Objects[0] as the object dialog's town; Amberton Gate sits on
        // the tile next to Amberton, and Lost Crypt at x = 56 lies in the unseen part.
        world.Objects.AddRange(new WorldObject[]
        {
            Make<Town>("Amberton", 10, 20), Make<TownProxy>("Amberton Gate", 11, 20), Make<Town>("Brookhold", 40, 40),
            Make<DungeonWorldObject>("Deep Mine", 30, 10), Make<MonsterWorldObject>("Wolves", 20, 30),
            Make<TreasureWorldObject>("Chest", 25, 25), Make<WorldObject>("Shrine", 5, 50), Make<DungeonWorldObject>("Lost Crypt", 56, 40)
        });
        world.Objects[0].Description = "A market town on the river.";
        world.Objects[0].Type = new WorldObjectType { IconAnimations = new[] { 0 } };
        world.Parties.Add(new Point(12, 22));
        return world;
    }

    /// <summary>
    /// Sets only the name and tile; every other field keeps its default.
    /// </summary>
    static T Make<T>(string name, int x, int y) where T : WorldObject, new() => new T { Name = name, Position = new Point(x, y) };
}
