/*
 * A name button plus a ">" arrow that cycle through a list of world objects held by reference, so
 * later changes to the list show here. OnGUI reports Selected for the name and Changed for the
 * arrow, which wraps the index back to the start.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldObjectButton
{
    public enum ButtonState { None, Changed, Selected }

    readonly List<WorldObject> m_objects;
    int m_index;

    public WorldObjectButton(List<WorldObject> objects) => m_objects = objects;

    public WorldObject Selected => m_objects.Count > 0 ? m_objects[m_index] : null;

    // The object's name chooses it; the arrow beside it steps to the next one.
    public ButtonState OnGUI(float x, float y)
    {
        if (Selected == null)
        {
            return ButtonState.None;
        }
        var chosen = GUI.Button(new Rect(x, y, 2 * GameUI.ButtonWidth, GameUI.ButtonHeight), Selected.Name);
        if (GUI.Button(new Rect(x + 2 * GameUI.ButtonWidth, y, GameUI.ButtonHeight, GameUI.ButtonHeight), ">"))
        {
            m_index = (m_index + 1) % m_objects.Count;
            return ButtonState.Changed;
        }
        return chosen ? ButtonState.Selected : ButtonState.None;
    }
}
