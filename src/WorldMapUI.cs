/*
 * Shows a modal minimap of the world that the player can pan, zoom and click to move the main
 * world view. Start builds three layer textures and sets m_viewRect, a window in minimap texel
 * coordinates, and OnGUI draws every layer through that window as UVs. Every change to m_viewRect
 * goes through Clamp so the window stays inside the texture where it fits. Horizontal map
 * coordinates are twice the tile X, which Start, CenterView and the click handler all apply.
 * Picking a world object, clicking the map, pressing Ok or the map key calls OnDone and destroys
 * the dialog.
 */
using System;
using System.Linq;
using UnityEngine;


public class WorldMapUI : UIDialog
{
    public Texture Background;
    public Texture MiniMap;
    public Texture MiniMapObjects;
    public Texture MiniMapParties;

    /// <summary>
    /// Pixel size of the background panel, centered on screen; the Ok button sits in its
    /// bottom-right corner.
    /// </summary>
    public float BackgroundWidth = 240f;
    public float BackgroundHeight = 240f;
    /// <summary>
    /// On-screen size of the map drawing area, also centered; the visible window is stretched into
    /// it whatever its texel size.
    /// </summary>
    public int MiniMapWidth = 160;
    public int MiniMapHeight = 160;

    ButtonInfo m_zoomIn, m_zoomOut;
    ButtonInfo m_scrollUp, m_scrollDown, m_scrollLeft, m_scrollRight;
    /// <summary>
    /// Visible part of MiniMap in texel units, with y growing upward as in texture UVs; converted
    /// through ViewToUv for drawing.
    /// </summary>
    Rect m_viewRect;

    /// <summary>
    /// Screen position handed to the town picker each pass; the dungeon and misc positions below
    /// work the same way.
    /// </summary>
    public Vector2 TownButtonPos;
    WorldObjectButton m_townButton;

    public Vector2 DungeonButtonPos;
    WorldObjectButton m_dungeonButton;

    public Vector2 MiscButtonPos;
    WorldObjectButton m_miscButton;

    void Start()
    {
        MiniMap = WorldUI.CreateMap(Game.World, true);
        // Point filtering keeps texels as sharp blocks when zoomed, and Repeat wrapping applies
        // when the UV window reaches outside zero to one.
        MiniMap.filterMode = FilterMode.Point;
        MiniMap.wrapMode = TextureWrapMode.Repeat;

        MiniMapObjects = WorldUI.CreateObjectMap(Game.World);
        MiniMapObjects.filterMode = FilterMode.Point;
        MiniMapObjects.wrapMode = TextureWrapMode.Repeat;

        MiniMapParties = WorldUI.CreatePlayerMap(Game.World);
        MiniMapParties.filterMode = FilterMode.Point;
        MiniMapParties.wrapMode = TextureWrapMode.Repeat;

        // Compute initial view
        var tilePos = WorldUI.Instance.WorldToTile(WorldUI.Instance.View);
        // Centered on the current world view, with x doubling the tile X to match the map's
        // horizontal scale.
        m_viewRect = new Rect(2 * tilePos.x - MiniMap.width / 2,
              tilePos.y - MiniMap.height / 2,
              MiniMap.width, MiniMap.height);

        // Adjust origin so that the view rectangle fills the minimap display.
        if (MiniMap.width * 2 <= MiniMapWidth && MiniMap.height * 2 <= MiniMapHeight)
        {
            // Example: a 64-texel texture and a 160-pixel display give a 320-wide view, which
            // Clamp then moves back to x 0.
            m_viewRect = new Rect(0, 0, MiniMapWidth * 2, MiniMapHeight * 2);
        }

        m_viewRect = Clamp(m_viewRect);

        while (ViewToUv(m_viewRect).width < 0.5f)
        {
            ZoomIn();
        }

        // Start with a 2x zoom.
        ZoomIn();

        // Navigation buttons.
        m_scrollUp = GameUI.CreateButtonInfo("Scroll Up", IconTypes.ScrollUp);
        m_scrollUp.Options |= GameUI.ButtonOptions.FitIcon;

        m_scrollDown = GameUI.CreateButtonInfo("Scroll Down", IconTypes.ScrollDown);
        m_scrollDown.Options |= GameUI.ButtonOptions.FitIcon;

        m_scrollLeft = GameUI.CreateButtonInfo("Scroll Left", IconTypes.ScrollLeft);
        m_scrollLeft.Options |= GameUI.ButtonOptions.FitIcon;

        m_scrollRight = GameUI.CreateButtonInfo("Scroll Right", IconTypes.ScrollRight);
        m_scrollRight.Options |= GameUI.ButtonOptions.FitIcon;

        m_zoomIn = GameUI.CreateButtonInfo("Zoom In", IconTypes.Plus);
        m_zoomOut = GameUI.CreateButtonInfo("Zoom Out", IconTypes.Minus);

        // Create world object buttons.
        var townObjs = Game.World.Objects.Where(t => (t is Town) && Game.World.IsTileVisible(t.Position)).ToList();
        // Only towns on visible tiles are offered, so hidden ones never reach the picker.
        m_townButton = new WorldObjectButton(townObjs);

        var dungeonObjs = (from o in Game.World.Objects
                           where o is DungeonWorldObject && Game.World.IsTileVisible(o.Position)
                           select o).ToList();
        m_dungeonButton = new WorldObjectButton(dungeonObjs);

        // Collects every other visible object, leaving out monsters, towns, town proxies, treasure
        // and dungeons.
        var miscObjs = (from o in Game.World.Objects
                        where Game.World.IsTileVisible(o.Position) && !(o is MonsterWorldObject) &&
                            !(o is Town) && !(o is TownProxy) && !(o is TreasureWorldObject) &&
                            !(o is DungeonWorldObject)
                        select o).ToList();
        m_miscButton = new WorldObjectButton(miscObjs);
    }

    /// <summary>
    /// Slides the rectangle left or down so it ends at the texture edge, then pushes a negative
    /// origin up to zero; the size never changes. A rect wider than the texture ends at x 0 with
    /// xMax past the edge.
    /// </summary>
    Rect Clamp(Rect origRect)
    {
        var result = origRect;

        if (result.xMax > MiniMap.width)
        {
            result.x += (MiniMap.width - result.xMax);
        }

        if (result.yMax > MiniMap.height)
        {
            result.y += MiniMap.height - result.yMax;
        }

        result.x = Mathf.Max(0, result.x);
        result.y = Mathf.Max(0, result.y);
        return result;
    }

    /// <summary>
    /// Halves the view about its center: after halving, adding half the new size moves the origin
    /// by a quarter of the old size, e.g. (0,0,128,128) becomes (32,32,64,64), still centered on
    /// 64. There is no lower bound here; OnGUI applies the width &gt; 16 check.
    /// </summary>
    void ZoomIn()
    {
        float z = 0.5f;
        var rect = m_viewRect;
        rect.width = rect.width * z;
        rect.height = rect.height * z;
        rect.x += rect.width * z;
        rect.y += rect.height * z;
        m_viewRect = Clamp(rect);
    }

    /// <summary>
    /// Doubles the view about its center, e.g. (32,32,64,64) becomes (0,0,128,128). A result larger
    /// than the texture in either axis is replaced by the whole texture, so repeated zooming out
    /// stops there.
    /// </summary>
    void ZoomOut()
    {
        float z = 2f;
        var rect = m_viewRect;
        rect.x -= rect.width / z;
        rect.y -= rect.height / z;
        rect.width = rect.width * z;
        rect.height = rect.height * z;

        if (rect.width > MiniMap.width || rect.height > MiniMap.height)
        {
            rect = new Rect(0, 0, MiniMap.width, MiniMap.height);
        }

        m_viewRect = Clamp(rect);
    }

    /// <summary>
    /// Divides by the texture size to get 0..1 UVs, e.g. x 32 on a 128-wide texture gives 0.25.
    /// </summary>
    Rect ViewToUv(Rect view)
    {
        return new Rect(view.x / MiniMap.width, view.y / MiniMap.height,
                        view.width / MiniMap.width, view.height / MiniMap.height);
    }

    /// <summary>
    /// Keeps the current zoom and doubles X for the horizontal scale; near the edges Clamp may
    /// leave the target off-center.
    /// </summary>
    void CenterView(Point pos)
    {
        m_viewRect.x = 2 * pos.X - m_viewRect.width / 2f;
        m_viewRect.y = pos.Y - m_viewRect.height / 2f;
        m_viewRect = Clamp(m_viewRect);

    }

    void OnGUI()
    {
        GameUI.Setup();

        // Process world object buttons first.
        if (m_townButton.Selected != null)
        {
            // The picker is drawn only while it has a selection. Changed just recenters the
            // minimap and keeps it open; Selected moves the world view and closes the dialog.
            var state = m_townButton.OnGUI(TownButtonPos.x, TownButtonPos.y);
            if (state == WorldObjectButton.ButtonState.Changed)
            {
                CenterView(m_townButton.Selected.Position);
            }
            else if (state == WorldObjectButton.ButtonState.Selected)
            {
                // Snap to this town.
                WorldUI.Instance.SetView(m_townButton.Selected.Position);
                OnDone?.Invoke();
                // Destroy takes effect at the end of the frame, so the rest of this OnGUI pass
                // still runs.
                Destroy(gameObject);
            }
        }

        if (m_dungeonButton.Selected != null)
        {
            var state = m_dungeonButton.OnGUI(DungeonButtonPos.x, DungeonButtonPos.y);
            if (state == WorldObjectButton.ButtonState.Changed)
            {
                CenterView(m_dungeonButton.Selected.Position);
            }
            else if (state == WorldObjectButton.ButtonState.Selected)
            {
                // Snap to this dungeon.
                WorldUI.Instance.SetView(m_dungeonButton.Selected.Position);
                OnDone?.Invoke();
                Destroy(gameObject);
            }
        }

        if (m_miscButton.Selected != null)
        {
            var state = m_miscButton.OnGUI(MiscButtonPos.x, MiscButtonPos.y);
            if (state == WorldObjectButton.ButtonState.Changed)
            {
                CenterView(m_miscButton.Selected.Position);
            }
            else if (state == WorldObjectButton.ButtonState.Selected)
            {
                // Snap to this entity.
                WorldUI.Instance.SetView(m_miscButton.Selected.Position);
                OnDone?.Invoke();
                Destroy(gameObject);
            }
        }

        var rect = GameUI.CenterRect(BackgroundWidth, BackgroundHeight);
        GUI.DrawTexture(rect, Background);

        // Render the map.
        var mapRect = GameUI.CenterRect(MiniMapWidth, MiniMapHeight);
        var uv = ViewToUv(m_viewRect);
        GUI.color = Color.white;
        // The object layer is alpha-blended over the terrain with the same UV window, so both
        // layers stay aligned.
        GUI.DrawTextureWithTexCoords(mapRect, MiniMap, uv);
        GUI.DrawTextureWithTexCoords(mapRect, MiniMapObjects, uv, true);

        // Render the parties using a blink that cycles 1.5 times per second.
        var c = GUI.color;
        // Square wave: the sine is non-negative for the first half of each 1/1.5 s period, so
        // parties show for about 0.33 s and then hide for about 0.33 s.
        float a = Mathf.Sin(2 * Mathf.PI * Time.time * 1.5f) >= 0 ? 1 : 0;
        // Multiplying keeps any alpha already set on GUI.color while the party layer is shown.
        a *= c.a;
        GUI.color = new Color(c.r, c.g, c.b, a);
        GUI.DrawTextureWithTexCoords(mapRect, MiniMapParties, uv, true);
        // Resetting stops the blink alpha from carrying over into the buttons drawn next.
        GUI.color = Color.white;

        // Handle panning by directly modifying the rectangle.
        float panDist = m_viewRect.width / 8f;
        // Scrolling up raises y because view y grows upward in UV space. Each step is an eighth of
        // the view width, e.g. 8 texels for a 64-wide view.
        bool canScroll = m_viewRect.yMax < MiniMap.height;
        if (GameUI.Button(mapRect.x + (mapRect.width - GameUI.ButtonWidth) / 2f, mapRect.y - GameUI.ButtonSpacing - 13f, m_scrollUp, canScroll))
        {
            m_viewRect.y += panDist;
            m_viewRect = Clamp(m_viewRect);
            // Returning ends this pass, so no other button or map click is handled in the same
            // event.
            return;
        }

        canScroll = m_viewRect.y > 0;
        if (GameUI.Button(mapRect.x + (mapRect.width - GameUI.ButtonWidth) / 2f, mapRect.yMax + GameUI.ButtonSpacing, m_scrollDown, canScroll))
        {
            m_viewRect.y -= panDist;
            m_viewRect = Clamp(m_viewRect);
            return;
        }

        canScroll = m_viewRect.xMax < MiniMap.width;
        if (GameUI.Button(mapRect.xMax + GameUI.ButtonSpacing, mapRect.y + (mapRect.height - GameUI.ButtonHeight) / 2f, m_scrollRight, canScroll))
        {
            m_viewRect.x += panDist;
            m_viewRect = Clamp(m_viewRect);
            return;
        }

        canScroll = m_viewRect.x > 0;
        if (GameUI.Button(mapRect.x - GameUI.ButtonSpacing - 13f, mapRect.y + (mapRect.height - GameUI.ButtonHeight) / 2f, m_scrollLeft, canScroll))
        {
            m_viewRect.x -= panDist;
            m_viewRect = Clamp(m_viewRect);
            return;
        }

        // Zoom in/out buttons.
        var canZoomIn = m_viewRect.width > 16;
        // Disabled once the width is 16 texels or less, e.g. 32 halves to 16 and then stops.
        if (GameUI.Button(mapRect.x + (mapRect.width - GameUI.ButtonWidth) / 2f - GameUI.ButtonWidth * 2f,
                          mapRect.yMax + GameUI.ButtonSpacing, m_zoomIn, canZoomIn))
        {
            ZoomIn();
        }

        // Enabled only while the view is narrower than the texture.
        var canZoomOut = m_viewRect.width < MiniMap.width;
        if (GameUI.Button(mapRect.x + (mapRect.width - GameUI.ButtonWidth) / 2f + GameUI.ButtonWidth * 2f,
                          mapRect.yMax + GameUI.ButtonSpacing, m_zoomOut, canZoomOut))
        {
            ZoomOut();
        }

        // Check for zoom via mouse wheel.
        float mouseWheel = GameUI.GetMouseWheel(mapRect);

        // Wheel up obeys the same limit as the button, while wheel down relies on ZoomOut capping
        // at the whole texture.
        if (canZoomIn && mouseWheel > 0)
        {
            ZoomIn();
        }

        if (mouseWheel < 0)
        {
            ZoomOut();
        }

        // Check for a left click inside the map.
        if (mapRect.Contains(GameUI.MousePosition) && GameUI.GetMouseButtonUp(0))
        {
            // Converts the click from display pixels to texels, then halves x back to a tile. For
            // example, a click 40 px into a 160 px display with view x 32 and width 64 gives xMap
            // 48 and tile X 24.
            if (mapRect.Contains(GameUI.MousePosition))
            {
                // Convert the mouse position into map coords, then set the map view to that location.
                var xNormalized = (GameUI.MousePosition.x - mapRect.x) / mapRect.width;
                var yNormalized = (GameUI.MousePosition.y - mapRect.y) / mapRect.height;
                var xMap = m_viewRect.x + xNormalized * m_viewRect.width;
                var yMap = m_viewRect.y + yNormalized * m_viewRect.height;

                var newView = new Point((int)xMap / 2, (int)yMap);
                WorldUI.Instance.SetView(newView);
            }

            // Any release inside the map closes the dialog once the view has moved.
            if (OnDone != null)
            {
                OnDone();
            }

            Destroy(gameObject);
        }

        // Finish up when we see an Ok.
        if (GameUI.Button(rect.xMax - GameUI.ButtonWidth - GameUI.ButtonSpacing, rect.yMax - GameUI.ButtonHeight - GameUI.ButtonSpacing, GameUI.OkButton) ||
            GameUI.KeyPressed(KeyCommand.ShowWorldMap))
        {
            if (OnDone != null)
            {
                OnDone();
            }

            Destroy(gameObject);
        }
    }
}
