/*
 * A texture split into rectangular entries, with animations that each list entry indexes to play
 * at a frame rate.
 */
using UnityEngine;

public class AnimatedTextureAtlas
{
    public Texture Texture;
    public AtlasEntry[] Entries;
    public AtlasAnimation[] Animations;
}

public class AtlasEntry
{
    public Rect Rect;
}

public class AtlasAnimation
{
    public float FrameRate;
    public int[] Frames;
    public int NumFrames => Frames.Length;
}
