using System;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using Xunit;

public unsafe class ToolTipTests
{
    [DllImport("libadwin32.so")] private static extern int SetCursorPos(int x, int y);

    // The host library's tool tip object of c.
    private static Autodesk.Internal.Windows.ToolTip Tip(AdImpToolTip* c)
    {
        // This is null until the tool tip object has been made.
        return Module1.GetToolTipTarget(&c->toolTip);
    }

    // Runs the dispatcher (the TimerMgr's ticks) until done() holds, or for 5 s.
    private static void Pump(Func<bool> done)
    {
        var frame = new DispatcherFrame();
        // The 5 s cap makes a condition that never holds fail the assertion after it, instead of
        // hanging.
        var until = DateTime.Now.AddSeconds(5);
        var poll = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(10) };
        // Clearing Continue makes PushFrame return. The condition is checked every 10 ms.
        poll.Tick += (s, e) => frame.Continue = !done() && DateTime.Now < until;
        poll.Start();
        Dispatcher.PushFrame(frame);
        poll.Stop();
    }

    // Each of the four forms of ShowToolTip opens the host library's tool tip with its
    // text or content (the point alone keeps the content); ReplaceToolTipText shows the new text;
    // both forms of CloseToolTip close it; the width and the fade times go to the tool tip.
    public void ToolTipShowsReplacesAndCloses()
    {
        var c = Module1.CreateToolTip()->m_pImp;
        // 1 means the tool tip object now exists.
        Assert.Equal(1, Module1.EnsureToolTip(c, null, 0));
        fixed (char* open = "Open", save = "Save")
        {
            Module1.ShowToolTip(c, open);
            Assert.True(Module1.IsToolTipOpen(c) == 1 && "Open".Equals(Tip(c).Content));
            Module1.CloseToolTip(c, true);
            Assert.Equal(0, Module1.IsToolTipOpen(c));
            // The point-only form moves the tip and keeps "Open" as its content.
            Module1.ShowToolTip(c, 10, 20);
            Assert.True(Module1.IsToolTipOpen(c) == 1 && "Open".Equals(Tip(c).Content));
            Module1.ShowToolTip(c, 10, 20, save);
            Assert.Equal("Save", Tip(c).Content);
            Module1.CloseToolTipFlag(c, 0);
            Module1.ReplaceToolTipText(c, open);
            // Replacing the text after a close shows the tip again.
            Assert.True(Module1.IsToolTipOpen(c) == 1 && "Open".Equals(Tip(c).Content));
            Module1.CloseToolTipFlag(c, 1);
            Assert.Equal(0, Module1.IsToolTipOpen(c));
            Module1.ShowToolTip(c, (object)42);
            Assert.True(Module1.IsToolTipOpen(c) == 1 && 42.Equals(Tip(c).Content));
        }
        Module1.SetMaxWidth(c, 200);
        // SetMaxWidth returns the width it replaces.
        Assert.Equal(200, Module1.SetMaxWidth(c, 320));
        Assert.Equal(320, Module1.GetMaxWidth(c));
        Module1.SetFadeInTime(c, 150);
        Module1.SetFadeOutTime(c, 250);
        Assert.True(Tip(c).FadeInTime == 150 && Tip(c).FadeoutTime == 250);
    }

    // Before its tool tip object exists, a tool tip is closed with width 0, and replacing its text,
    // its width or its fade times makes none; ShowToolTip makes it. No text or an empty one
    // leaves the tip without content.
    public void ToolTipWithoutItsObjectAndWithoutText()
    {
        var c = Module1.CreateToolTip()->m_pImp;
        fixed (char* text = "Text", empty = "")
        {
            Module1.ReplaceToolTipText(c, text);
            Module1.CloseToolTip(c, false);
            Module1.SetFadeInTime(c, 100);
            Assert.True(Module1.SetMaxWidth(c, 100) == 0 && Module1.GetMaxWidth(c) == 0);
            Assert.True(Module1.IsToolTipOpen(c) == 0 && Tip(c) == null);
            Module1.ShowToolTip(c, text);
            Module1.ShowToolTip(c, empty);
            Assert.True(Module1.IsToolTipOpen(c) == 1 && Tip(c).Content == null);
            Module1.ShowToolTip(c, 1, 2, text);
            Module1.ShowToolTip(c, 1, 2, null);
            Assert.Null(Tip(c).Content);
        }
    }

    // StartTipTimer: the initial tick opens the tip with its content after the tool tip delay; the
    // check tick keeps it open while the cursor is in the tool's rectangle (client coordinates of
    // the window under the cursor) and closes it once the cursor has left it.
    public void TipTimerOpensThenClosesWhenTheCursorLeaves()
    {
        // The window sits far from the others. (5020, 5020) lies in the tool's rectangle and
        // (5100, 5050) lies past its right and bottom.
        var window = Win32.CreateWindow(5000, 5000, 200, 100);
        var tool = new tagRECT { left = 10, top = 10, right = 60, bottom = 30 };
        var c = Module1.CreateToolTip()->m_pImp;
        // The delay is set without a tool tip, so it applies everywhere. It is set back to 500 at
        // the end for later tests.
        Module1.SetToolTipDelay(30);
        SetCursorPos(5020, 5020);
        Module1.StartTipTimer(c, "Zoom", &tool);
        // Nothing opens before the initial tick.
        Assert.Equal(0, Module1.IsToolTipOpen(c));
        Pump(() => Module1.IsToolTipOpen(c) != 0);
        Assert.Equal("Zoom", Tip(c).Content);
        var polls = 0;
        // About 200 ms of check ticks pass with the cursor still inside.
        Pump(() => ++polls == 20);
        Assert.Equal(1, Module1.IsToolTipOpen(c));
        SetCursorPos(5100, 5050);
        Pump(() => Module1.IsToolTipOpen(c) == 0);
        Assert.Equal(0, Module1.IsToolTipOpen(c));
        Module1.SetToolTipDelay(500);
        SetCursorPos(0, 0);
    }

    // With tool tips disabled the initial tick opens nothing; a second StartTipTimer before the
    // tick replaces the first's content; with no tool rectangle the check tick leaves the tip open.
    public void TipTimerDisabledRestartedAndWithoutRectangle()
    {
        var c = Module1.CreateToolTip()->m_pImp;
        Module1.SetToolTipDelay(20);
        // EnableToolTips also takes no tool tip. It is turned back on before the next start.
        Module1.EnableToolTips(0);
        Module1.StartTipTimer(c, "Hidden", null);
        var polls = 0;
        Pump(() => ++polls == 20);
        Assert.Equal(0, Module1.IsToolTipOpen(c));
        Module1.EnableToolTips(1);
        Module1.StartTipTimer(c, "First", null);
        // The second start comes before the initial tick and replaces "First".
        Module1.StartTipTimer(c, "Second", null);
        Pump(() => Module1.IsToolTipOpen(c) != 0);
        Assert.Equal("Second", Tip(c).Content);
        // With no rectangle, a cursor far away does not close the tip.
        SetCursorPos(-1000, -1000);
        polls = 0;
        Pump(() => ++polls == 20);
        Assert.Equal(1, Module1.IsToolTipOpen(c));
        Module1.CloseToolTip(c, true);
        Module1.SetToolTipDelay(500);
        SetCursorPos(0, 0);
    }
}
