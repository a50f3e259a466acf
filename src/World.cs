/*
 * The world: a global current World, terrain and visibility grids indexed [x, y], placed objects
 * and party tiles. Width and height are read from the terrain grid, which the constructor sizes
 * together with the visibility grid.
 */
using System.Collections.Generic;

public static class Game
{
    public static World World;
}

public struct Point
{
    public int X, Y;
    public Point(int x, int y) => (X, Y) = (x, y);
}

public enum TerrainType { Water, Grass, Forest, Mountain }

public class World
{
    public readonly TerrainType[,] Terrain;
    public readonly bool[,] Visible;
    public readonly List<WorldObject> Objects = new List<WorldObject>();
    public readonly List<Point> Parties = new List<Point>();

    public World(int width, int height) => (Terrain, Visible) = (new TerrainType[width, height], new bool[width, height]);

    public int Width => Terrain.GetLength(0);
    public int Height => Terrain.GetLength(1);

    public bool IsTileVisible(Point tile) => Visible[tile.X, tile.Y];
}
