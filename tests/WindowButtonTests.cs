using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Xunit;

public unsafe class WindowButtonTests
{
    // Highlighted (+44) and pressed (+48) buttons of the group: 1 minimize, 2 maximize, 3 close.
    private static int[] State(AdSystemButtonGroup* group)
    {
        // Slots 11 and 12 of an int view are byte offsets 44 and 48 (11*4, 12*4).
        return new[] { ((int*)group)[11], ((int*)group)[12] };
    }

    // Minimize, maximize, restore (maximized) and close, clicked through the frame window.
    public void WindowButtonsPostTheirCommands()
    {
        var frame = TestFrame.Create(out var main);
        TestFrame.Click(frame, 700, 10);
        TestFrame.Click(frame, 740, 10);
        // 3 is SW_MAXIMIZE; once maximized, the middle button posts SC_RESTORE (0xF120) instead of
        // SC_MAXIMIZE.
        TestFrame.ShowWindow(main, 3);
        TestFrame.Click(frame, 740, 10);
        TestFrame.Click(frame, 790, 10);
        Assert.Equal(new[] { 0xF020u, 0xF030u, 0xF120u, 0xF060u }, TestFrame.Posted(main));
    }

    // A button posts only when pressed and released on it; in the mini-exit state the middle
    // button neither lights nor posts; leaving the buttons clears them.
    public void WindowButtonReleasedElsewhereOrInMiniExit()
    {
        var frame = TestFrame.Create(out var main);
        var group = (AdSystemButtonGroup*)Module1.GetFrameElement(frame->m_pImp, Module1.ElementSystemButtons);
        // 0x0201 is WM_LBUTTONDOWN, 0x0202 WM_LBUTTONUP. Pressing close and releasing over
        // minimize posts nothing.
        TestFrame.Mouse(frame, 0x0201, 790, 10);
        TestFrame.Mouse(frame, 0x0202, 700, 10);
        TestFrame.Mouse(frame, 0x0201, 790, 10);
        Module1.HandleButtonRelease(group, 98, 24);
        Assert.Equal(new[] { 0, 0 }, State(group));
        Module1.HandleButtonPress(group, 98, 10);
        // x = -1 lies left of the group, so this release clears the press without posting.
        Module1.HandleButtonRelease(group, -1, 10);
        Assert.Equal(new[] { 0, 0 }, State(group));
        // The press was already cleared, so this release over close posts nothing either.
        TestFrame.Mouse(frame, 0x0202, 790, 10);
        Assert.Empty(TestFrame.Posted(main));

        Module1.SetFrameStates(frame, 1);
        // 0x0200 is WM_MOUSEMOVE. In this state the middle button at 740 neither highlights nor
        // presses.
        TestFrame.Mouse(frame, 0x0200, 740, 10);
        TestFrame.Mouse(frame, 0x0201, 740, 10);
        Assert.Equal(new[] { 0, 0 }, State(group));
        TestFrame.Mouse(frame, 0x0202, 740, 10);
        TestFrame.Mouse(frame, 0x0200, 790, 10);
        Assert.Equal(new[] { 3, 0 }, State(group));
        // Moving to x = 300, off every button, clears the highlight.
        TestFrame.Mouse(frame, 0x0200, 300, 10);
        Assert.Equal(new[] { 0, 0 }, State(group));
        TestFrame.Click(frame, 700, 10);
        Assert.Equal(new[] { 0xF020u }, TestFrame.Posted(main));
    }

    // The group's bitmap comes from its module's resources and goes with the group.
    public void WindowButtonBitmap()
    {
        var frame = TestFrame.Create(out var main);
        var group = (AdSystemButtonGroup*)Module1.GetFrameElement(frame->m_pImp, Module1.ElementSystemButtons);
        var inst = (HINSTANCE__*)0x5100;
        TestFrame.stub_add_bitmap_resource(inst, 7, 108, 24, 32);
        // No bitmap was registered under id 8, so loading fails.
        Assert.False(Module1.LoadButtonBitmap(group, inst, 8));
        Assert.True(Module1.LoadButtonBitmap(group, inst, 7));
        // Pointer-sized slot 15, so the byte offset depends on pointer size (120 on 64-bit).
        var bitmap = ((void**)group)[15];
        int* info = stackalloc int[6];
        Assert.Equal(24, TestFrame.GetObjectW(bitmap, 24, info));
        Assert.Equal(new[] { 108, 24 }, new[] { info[1], info[2] });
        Module1.DestroyButtonGroup(group);
        // 0 means the bitmap handle was deleted along with the group.
        Assert.Equal(0, TestFrame.GetObjectW(bitmap, 24, info));
    }
}

public unsafe class DocumentButtonTests
{
    [DllImport("libadwin32.so")] private static extern uint RegisterWindowMessageW(char* name);

    // The host's MDI client goes through the frame; its maximized document shows the
    // document buttons, whose clicks send SC_MINIMIZE, SC_RESTORE and SC_CLOSE to that document.
    public void DocumentButtonsCommandTheMaximizedDocument()
    {
        var main = Win32.CreateWindow(100, 100, 800, 600);
        var mdiClient = Win32.CreateWindow(0, 45, 800, 555, main);
        var document = Win32.CreateWindow(0, 0, 400, 300, mdiClient);
        var sent = new List<uint>();
        uint query;
        fixed (char* name = "AdApplicationFrameQuery")
        {
            query = RegisterWindowMessageW(name);
        }
        // The frame finds the MDI client by sending this registered message with wParam 13.
        Win32.SetWindowProc(main, (h, msg, wParam, lParam) => msg == query && wParam == 13 ? (int)mdiClient : 0);
        Win32.SetWindowProc(mdiClient, (h, msg, wParam, lParam) =>
        {
            if (msg != 0x0229) // WM_MDIGETACTIVE: the document, maximized
            {
                return 0;
            }
            // A non-null lParam points to the flag that reports the active document as maximized.
            if (lParam != 0)
            {
                *(int*)lParam = 1;
            }
            return (int)document;
        });
        Win32.SetWindowProc(document, (h, msg, wParam, lParam) =>
        {
            // 0x0112 is WM_SYSCOMMAND; wParam carries the SC_ command.
            if (msg == 0x0112)
            {
                sent.Add(wParam);
            }
            return 0;
        });
        var frame = Module1.CreateApplicationFrame(main);
        TestFrame.SendMessageW(mdiClient, 0x0225, (uint)document, 0); // WM_MDIMAXIMIZE
        // The three 19-wide buttons start at 743, so x 750, 770 and 790 hit the first, second and
        // third.
        foreach (var x in new[] { 750, 770, 790 })
        {
            TestFrame.Click(frame, x, 30);
        }
        Assert.Equal(new[] { 0xF020u, 0xF120u, 0xF060u }, sent);
    }

    // Hidden, the document buttons take no mouse; shown (a maximized document), they sit at the
    // menu bar's right (743-800, 19 each) and light and press under the mouse; a release outside
    // them, or with no document window to send to, sends nothing.
    public void DocumentButtonsShownOrHidden()
    {
        var frame = TestFrame.Create(out var main);
        var control = Module1.GetDocumentControl(frame->m_pImp);
        Module1.UpdateHoverSegment(control, 5, 5);
        Module1.SetPressedSegment(control, 5, 5);
        Assert.Equal(new[] { 0, 0 }, new[] { control->m_nButtonHighlight, control->m_nButtonPressed });
        Module1.NotifyMdiClientState(true);
        var r = control->m_rcBounds;
        // 800 - 3*19 = 743; the buttons fill the menu-bar row from y 24 to 45.
        Assert.Equal(new[] { 743, 24, 800, 45 }, new[] { r.left, r.top, r.right, r.bottom });
        // The menu bar shrinks so that it ends where the buttons begin.
        Assert.Equal(743, Module1.GetImpMenuBar(frame->m_pImp)->m_rcBounds.right);
        TestFrame.Mouse(frame, 0x0200, 770, 30);
        TestFrame.Mouse(frame, 0x0201, 790, 30);
        Assert.Equal(new[] { 2, 3 }, new[] { control->m_nButtonHighlight, control->m_nButtonPressed });
        // Local x 57 equals the width (800 - 743), just past the right edge, so the press is
        // dropped.
        Module1.HandleSegmentClick(control, 57, 5);
        Assert.Equal(0, control->m_nButtonPressed);
        // This frame has no document window, so a full click on minimize sends nothing.
        TestFrame.Mouse(frame, 0x0201, 750, 30);
        TestFrame.Mouse(frame, 0x0202, 750, 30);
        Assert.Equal(0, control->m_nButtonPressed);
        TestFrame.Mouse(frame, 0x0200, 300, 30);
        Assert.Equal(0, control->m_nButtonHighlight);
        Module1.NotifyMdiClientState(false);
        Assert.Equal(800, Module1.GetImpMenuBar(frame->m_pImp)->m_rcBounds.right);
        Assert.Empty(TestFrame.Posted(main));
    }

    // The document buttons' bitmap comes from their module's resources and goes with them.
    public void DocumentButtonBitmap()
    {
        var frame = TestFrame.Create(out var main);
        var control = Module1.GetDocumentControl(frame->m_pImp);
        var inst = (HINSTANCE__*)0x5200;
        TestFrame.stub_add_bitmap_resource(inst, 9, 57, 21, 32);
        Assert.False(Module1.LoadButtonImage(control, inst, 10));
        Assert.True(Module1.LoadButtonImage(control, inst, 9));
        var bitmap = control->m_hbmBackground;
        int* info = stackalloc int[6];
        Assert.Equal(24, TestFrame.GetObjectW(bitmap, 24, info));
        // Releasing the bitmap both deletes it and nulls the field.
        Module1.ReleaseBitmap(control);
        Assert.True(control->m_hbmBackground == null);
        Assert.Equal(0, TestFrame.GetObjectW(bitmap, 24, info));
    }
}
