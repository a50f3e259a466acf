using System;
using UnityEngine;

/// <summary>
/// Dialog describing a single world object. It closes after any choice and then fires the object's
/// end-interaction event.
/// </summary>
public class WorldObjectUI : UIDialog
{
    public Action<string> OnChoice;
    /// <summary>
    /// When this is set, it replaces the default button strip entirely. It receives ButtonRect and
    /// returns true to close.
    /// </summary>
    public Func<Rect, bool> OnCustomOptions;

    public AnimatedTextureAtlas WorldObjectTexture;
    public WorldObject WorldObject;
    public Rect TitleRect;
    public Rect TextRect;
    public Rect IconRect;
    public Rect ButtonRect;
    public bool ShowIcon = true;

    public ButtonInfo[] Buttons { get; set; }

    void ShowOptions()
    {
        // Allow the caller to process the buttons with custom logic.
        if (OnCustomOptions != null)
        {
            // A true result is reported to OnChoice as "Ok", whichever control the callback drew.
            if (OnCustomOptions(ButtonRect))
            {
                // OnCustomOptions only returns true for Ok clicks.
                if (OnChoice != null)
                {
                    OnChoice("Ok");
                }

                // Destroy is deferred to the end of the frame, so OnEndInteraction still fires
                // below.
                Destroy(gameObject);

                // Fire the EndInteraction event, if there's one registered.
                if (WorldObject.OnEndInteraction != null)
                {
                    WorldObject.OnEndInteraction();
                }
            }
        }
        else
        {
            // Use a default Ok button if no buttons are defined.
            if (Buttons == null)
            {
                // The default is stored in Buttons, so later passes reuse it.
                Buttons = new ButtonInfo[] { GameUI.OkButton };
            }

            // Do the default options processing.
            GameUIEx.ButtonStrip(ButtonRect, Buttons, (btn) =>
                {
                    if (OnChoice != null)
                    {
                        OnChoice(btn.Name);
                    }

                    // Fire the EndInteraction event, if there's one registered.
                    if (WorldObject.OnEndInteraction != null)
                    {
                        WorldObject.OnEndInteraction();
                    }

                    Destroy(gameObject);
                });
        }
    }

    void OnGUI()
    {
        GameUI.Setup();

        // Draw the title box.
        GUI.Box(TitleRect, string.Empty);
        GameUI.CenteredLabel(TitleRect.x + TitleRect.width * 0.5f, TitleRect.y + TitleRect.height * 0.5f, WorldObject.Name);

        // Draw the text.
        GUI.TextArea(TextRect, WorldObject.Description);

        // Draw the object's animated icon.
        if (ShowIcon)
        {
            var obj = WorldObject;
            var atlas = WorldObjectTexture;
            var animEntry = atlas.Animations[obj.Type.IconAnimations[obj.Icon]];
            // Adding the object's X and Y puts neighbouring objects out of step. FrameRate is used
            // as seconds per frame. For example, X 3, Y 4, time 2.5 s, FrameRate 0.5 and 4 frames
            // give (3+4+5) % 4 = 0.
            var frame = (obj.Position.X + obj.Position.Y  + Mathf.FloorToInt(Time.time / animEntry.FrameRate)) % animEntry.NumFrames;
            var iconRect = atlas.Entries[animEntry.Frames[frame]].Rect;
            float scale = 2f;
            // The offsets treat IconRect.x as the horizontal centre and IconRect.y as the bottom
            // of the icon drawn at double size.
            var texRectPosX = IconRect.x - (scale * iconRect.width) / 2f;
            var texRectPosY = IconRect.y - (scale * iconRect.height);
            GameUI.DrawTextureScale(atlas, animEntry.Frames[frame], texRectPosX, texRectPosY, scale);
        }

        ShowOptions();
    }
}
