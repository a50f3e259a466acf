/*
 * The world view component and the builders of the minimap textures. Awake makes the newest
 * instance the global Instance, and View holds a tile position set by SetView. The three map
 * builders share CreateTileMap, each supplying the colour of one tile.
 */
using System;
using System.Linq;
using UnityEngine;

public class WorldUI : MonoBehaviour
{
    public static WorldUI Instance;
    public Vector2 View;

    /// <summary>
    /// Indexed by TerrainType's value, so its order must match Water, Grass, Forest, Mountain.
    /// </summary>
    static readonly Color[] s_terrainColors =
    {
        new Color(0.1f, 0.3f, 0.8f, 1), new Color(0.3f, 0.7f, 0.2f, 1), new Color(0.1f, 0.4f, 0.1f, 1), new Color(0.5f, 0.5f, 0.5f, 1)
    };

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Floors each coordinate: (3.7, -0.2) gives (3, -1).
    /// </summary>
    public Vector2 WorldToTile(Vector2 position) => new Vector2(Mathf.FloorToInt(position.x), Mathf.FloorToInt(position.y));

    public void SetView(Point tile) => View = new Vector2(tile.X, tile.Y);

    public static Texture2D CreateMap(World world, bool hideUnseen) => CreateTileMap(world, "Map", tile =>
        hideUnseen && !world.IsTileVisible(tile) ? Color.black : s_terrainColors[(int)world.Terrain[tile.X, tile.Y]]);

    /// <summary>
    /// Where objects share a tile the last in the list wins; objects on hidden tiles stay clear.
    /// </summary>
    public static Texture2D CreateObjectMap(World world) => CreateTileMap(world, "Objects", tile =>
        world.IsTileVisible(tile) ? ObjectColor(world.Objects.LastOrDefault(o => o.Position.Equals(tile))) : Color.clear);

    public static Texture2D CreatePlayerMap(World world) => CreateTileMap(world, "Parties", tile =>
        world.Parties.Contains(tile) ? Color.white : Color.clear);

    /// <summary>
    /// Towns and their proxies share red; any other kind is white and an empty tile clear.
    /// </summary>
    static Color ObjectColor(WorldObject obj) => obj switch
    {
        null => Color.clear,
        Town or TownProxy => new Color(1, 0, 0, 1),
        DungeonWorldObject => new Color(1, 0, 1, 1),
        MonsterWorldObject => new Color(1, 0.5f, 0, 1),
        TreasureWorldObject => new Color(1, 1, 0, 1),
        _ => Color.white
    };

    // Two texels wide and one high per tile, row 0 at the bottom.
    static Texture2D CreateTileMap(World world, string name, Func<Point, Color> tileColor)
    {
        // The party tile (12, 22) fills texels (24, 22) and (25, 22).
        var tex = new Texture2D(world.Width * 2, world.Height) { name = name };
        for (int y = 0; y < world.Height; y++)
        {
            for (int x = 0; x < world.Width; x++)
            {
                var color = tileColor(new Point(x, y));
                tex.SetPixel(2 * x, y, color);
                tex.SetPixel(2 * x + 1, y, color);
            }
        }
        tex.Apply();
        return tex;
    }
}
