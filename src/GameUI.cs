/*
 * Shared immediate-mode GUI helpers that the dialogs call every frame: buttons that can carry an
 * icon, centred rects and labels, key commands and the mouse wheel, and drawing one entry of a
 * texture atlas. Mouse positions come from Unity with the origin bottom-left, so GetMouseWheel
 * flips y into GUI coordinates, origin top-left, before hit-testing.
 */
using System;
using UnityEngine;

public enum IconTypes { ScrollUp, ScrollDown, ScrollLeft, ScrollRight, Plus, Minus }

/// <summary>
/// Each command's value indexes s_keys, so the two must stay in the same order.
/// </summary>
public enum KeyCommand { ShowWorldMap }

public class ButtonInfo
{
    public string Name;
    public GameUI.ButtonOptions Options;
    public Texture Icon;
}

public static class GameUI
{
    [Flags]
    public enum ButtonOptions { None = 0, FitIcon = 1 }

    public const float ButtonWidth = 32f, ButtonHeight = 16f, ButtonSpacing = 4f;
    public static readonly ButtonInfo OkButton = new ButtonInfo { Name = "Ok" };
    static readonly KeyCode[] s_keys = { KeyCode.M };

    // Unity's mouse position, origin bottom-left.
    public static Vector2 MousePosition => Input.mousePosition;

    public static void Setup()
    {
        GUI.color = Color.white;
        GUI.enabled = true;
    }

    // The icons' art is missing: each is a blank placeholder.
    public static ButtonInfo CreateButtonInfo(string name, IconTypes icon) =>
        new ButtonInfo { Name = name, Icon = new Texture2D(13, 13) { name = icon.ToString() } };

    // FitIcon sizes the button to its icon instead of the standard button size.
    public static bool Button(float x, float y, ButtonInfo info, bool enabled = true)
    {
        // FitIcon reads the icon's size, so it needs a non-null Icon; without FitIcon a null Icon
        // only skips the drawing below.
        var fit = (info.Options & ButtonOptions.FitIcon) != 0;
        var rect = new Rect(x, y, fit ? info.Icon.width : ButtonWidth, fit ? info.Icon.height : ButtonHeight);
        GUI.enabled = enabled;
        var clicked = GUI.Button(rect, info.Name);
        if (info.Icon != null)
        {
            GUI.DrawTexture(rect, info.Icon);
        }
        // Reset to true, not to the earlier value, so a disabled button never leaves later
        // controls disabled.
        GUI.enabled = true;
        return clicked;
    }

    /// <summary>
    /// For a 240 by 240 rect on a 400 by 300 screen this gives (80, 30, 240, 240).
    /// </summary>
    public static Rect CenterRect(float width, float height) =>
        new Rect((Screen.width - width) / 2f, (Screen.height - height) / 2f, width, height);

    /// <summary>
    /// The wheel counts only while the pointer is over rect; a pointer at GUI (200, 110) reads as
    /// (200, 190) on a 300-high screen and flips back to 110.
    /// </summary>
    public static float GetMouseWheel(Rect rect) =>
        rect.Contains(new Vector2(MousePosition.x, Screen.height - MousePosition.y)) ? Input.GetAxis("Mouse ScrollWheel") : 0f;

    public static bool GetMouseButtonUp(int button) => Input.GetMouseButtonUp(button);

    public static bool KeyPressed(KeyCommand command) => Input.GetKeyDown(s_keys[(int)command]);

    /// <summary>
    /// Assumes 8 pixels per character: "Amberton" centred at (200, 35) gives (168, 25, 64, 20).
    /// </summary>
    public static void CenteredLabel(float x, float y, string text) =>
        GUI.Label(new Rect(x - 4f * text.Length, y - 10f, 8f * text.Length, 20f), text);

    /// <summary>
    /// Converts the entry's pixel rect to 0-to-1 coordinates of the atlas: entry (32, 0, 16, 16) of
    /// a 64 by 16 texture gives (0.5, 0, 0.25, 1), drawn 32 by 32 at scale 2.
    /// </summary>
    public static void DrawTextureScale(AnimatedTextureAtlas atlas, int entry, float x, float y, float scale)
    {
        var rect = atlas.Entries[entry].Rect;
        var tex = atlas.Texture;
        GUI.DrawTextureWithTexCoords(new Rect(x, y, scale * rect.width, scale * rect.height), tex,
            new Rect(rect.x / tex.width, rect.y / tex.height, rect.width / tex.width, rect.height / tex.height));
    }
}

public static class GameUIEx
{
    /// <summary>
    /// Lays the buttons left to right 36 pixels apart by the standard width, whatever each button's
    /// own size, and calls onClick for each one clicked.
    /// </summary>
    public static void ButtonStrip(Rect rect, ButtonInfo[] buttons, Action<ButtonInfo> onClick)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            if (GameUI.Button(rect.x + i * (GameUI.ButtonWidth + GameUI.ButtonSpacing), rect.y, buttons[i]))
            {
                onClick(buttons[i]);
            }
        }
    }
}
