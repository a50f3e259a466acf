/*
 * Things placed on the world map: a name, description, tile, optional type with icon animation
 * indexes, and a callback for when an interaction ends; the subclasses only mark the kind.
 */
using System;

public class WorldObject
{
    public string Name;
    public string Description;
    public Point Position;
    public WorldObjectType Type;
    public int Icon;
    public Action OnEndInteraction;
}

public class WorldObjectType
{
    public int[] IconAnimations;
}

public class Town : WorldObject
{
}

public class TownProxy : WorldObject
{
}

public class DungeonWorldObject : WorldObject
{
}

public class MonsterWorldObject : WorldObject
{
}

public class TreasureWorldObject : WorldObject
{
}
