/*
 * Tests of the object dialog for Amberton, using the same Run, Sees and Drew helpers and a fresh
 * Host and world per test.
 */
using UnityEngine;
using Xunit;
using static WorldMapUITests;

public class WorldObjectUITests
{
    readonly WorldObjectUI m_ui;

    public WorldObjectUITests()
    {
        Host.Reset();
        m_ui = (WorldObjectUI)Program.Open("object");
    }

    [Fact]
    public void ShowsTheObjectWithItsAnimatedIcon()
    {
        Run("-");
        // The 8-letter name is centred in TitleRect at (200, 35), giving (168, 25, 64, 20); the
        // icon shows atlas entry 2, drawn 32 by 32.
        Sees("Box (100, 20, 200, 30)", "Label (168, 25, 64, 20) Amberton", "TextArea (100, 60, 200, 100) A market town on the river.",
            "(184, 188, 32, 32) Atlas uv (0.5, 0, 0.25, 1)");
        // Two frames, 0.5 seconds, later it shows entry 3.
        Run("-", "-");
        Sees("(184, 188, 32, 32) Atlas uv (0.75, 0, 0.25, 1)");
        m_ui.ShowIcon = false;
        Run("-");
        Assert.False(Drew("Atlas"));
    }

    [Theory]
    [InlineData("Enter")]
    [InlineData("Ok")]
    public void ChoosingAButtonReportsItAndCloses(string button)
    {
        if (button == "Ok")
        {
            m_ui.Buttons = null;
        }
        // The click falls in ButtonRect (100, 240, 200, 20) on the first button; with Buttons null
        // that button is Ok.
        Run("-", "110,248", "-");
        Assert.Equal(new[] { "OnChoice " + button, "OnEndInteraction" }, Program.Fired);
        Assert.Empty(Host.Log);
    }

    [Fact]
    public void CustomOptionsReplaceTheButtonsAndCloseOnlyOnOk()
    {
        var ok = false;
        // Custom options replace the button strip and end the dialog, as an Ok choice, only once
        // they return true.
        m_ui.OnCustomOptions = rect => rect.Equals(m_ui.ButtonRect) && ok;
        Run("-", "110,248");
        Assert.False(Drew("Button"));
        Assert.Empty(Program.Fired);
        ok = true;
        Run("-", "-");
        Assert.Equal(new[] { "OnChoice Ok", "OnEndInteraction" }, Program.Fired);
        Assert.Empty(Host.Log);
    }
}
