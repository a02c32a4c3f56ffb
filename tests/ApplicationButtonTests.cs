using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

public unsafe class ApplicationButtonTests
{
    [DllImport("libadwin32.so")] private static extern int SetDoubleClickTime(uint ms);

    /// <summary>
    /// Shared by every frame window that recorder replaces. TooltipTimer clears it before each run.
    /// </summary>
    private static readonly List<(IntPtr hWnd, uint message, int lParam)> received = new List<(IntPtr, uint, int)>();
    private static readonly Win32.WndProc recorder = (hWnd, message, wParam, lParam) => { received.Add((hWnd, message, lParam)); return 0; };

    /// <summary>
    /// The button's window part lies 96 bytes into AdApplicationButton. FrameHostTests reads it at
    /// the same offset, so both must change together if the layout moves.
    /// </summary>
    private static HWND__* ButtonWindow(AdApplicationButton* button) => Module1.GetButtonWindow((AdApplicationButtonWnd*)((byte*)button + 96));

    private static HBITMAP__* Bitmap(int cx, int cy) => Module1.CreateCompatibleBitmap(Module1.GetDC(null), cx, cy);

    /// <summary>
    /// SendMessageW is synchronous, so the button has handled both the press (wParam 1 is
    /// MK_LBUTTON) and the release before Click returns.
    /// </summary>
    private static void Click(HWND__* hWnd)
    {
        Module1.SendMessageW(hWnd, 0x0201, 1u, 0); // WM_LBUTTONDOWN
        Module1.SendMessageW(hWnd, 0x0202, 0u, 0); // WM_LBUTTONUP
    }

    /// <summary>
    /// Keeps only the WM_SYSCOMMAND (0x0112) messages posted to hWnd.
    /// </summary>
    private static List<Win32.MSG> SysCommands(HWND__* hWnd) => Win32.TakePosted(hWnd).Where(m => m.message == 0x0112).ToList();

    // The frame's application button: its window (hidden until it pops up), its bitmaps and
    // size, its window's place, its popup, enabled and topmost states, its repaint and its end.
    public void ApplicationButton()
    {
        var c = Module1.CreateApplicationFrame(Win32.CreateWindow(100, 100, 800, 600))->m_pImp;
        var button = (AdApplicationButton*)Module1.GetFrameElement(c, 0);
        var wnd = ButtonWindow(button);
        Assert.True(Module1.IsWindow(wnd) != 0 && Win32.IsWindowVisible((IntPtr)wnd) == 0);
        HBITMAP__* normal = Bitmap(40, 30), hot = Bitmap(40, 30), selected = Bitmap(40, 30);
        Assert.True(Module1.SetButtonBitmaps(button, &normal, &hot, &selected));
        Assert.Equal((int)normal, Module1.SendMessageW(wnd, 0x0173, 0u, 0)); // STM_GETIMAGE
        // given.cy stays 0 and the size still fits, so this call checks only the width against the
        // bitmaps' 40.
        tagSIZE size, given = new tagSIZE { cx = 40 };
        Assert.True(Module1.CanFitButtonSize(button, &size, &given, 0));
        Assert.Equal((40, 30), (size.cx, size.cy));
        given.cx = 39;
        // At 39, one pixel narrower than the bitmaps, the button no longer fits.
        Assert.False(Module1.CanFitButtonSize(button, &size, &given, 0));

        Module1.MoveButtonWindow(button, 100, 100);
        tagRECT rect;
        Win32.GetWindowRect((IntPtr)wnd, &rect);
        // The window keeps the bitmaps' size: 100 + 40 = 140 and 100 + 30 = 130.
        Assert.Equal((100, 100, 140, 130), (rect.left, rect.top, rect.right, rect.bottom));
        Module1.UpdatePopupState(button, true);
        Assert.Equal(1, Win32.IsWindowVisible((IntPtr)wnd));
        Module1.EnableButton(button, false);
        Assert.Equal(0, Module1.IsWindowEnabled(wnd));
        Module1.EnableButton(button, true);
        Module1.SetButtonTopMost(button, true);
        // -20 is GWL_EXSTYLE.
        Assert.Equal(8, Module1.GetWindowLongW(wnd, -20) & 8); // WS_EX_TOPMOST
        Module1.SetButtonTopMost(button, false);
        Assert.Equal(0, Module1.GetWindowLongW(wnd, -20) & 8);

        // UpdateWindow first clears any pending paint, so the update rect read next comes only
        // from the call under test.
        Module1.UpdateWindow(wnd);
        Module1.InvalidateButtonWindow(button, false);
        Assert.Equal(1, Win32.GetUpdateRect((IntPtr)wnd, &rect, 0));
        Assert.Equal((0, 0, 40, 30), (rect.left, rect.top, rect.right, rect.bottom));
        Module1.UpdateWindow(c->_hWindow);
        Module1.RefreshButton(button);
        // The refresh invalidates the frame's window at the button's own rectangle, (0, 0, 40,
        // 30).
        Assert.Equal(1, Win32.GetUpdateRect((IntPtr)c->_hWindow, &rect, 0));
        Assert.Equal((0, 0, 40, 30), (rect.left, rect.top, rect.right, rect.bottom));

        Module1.SetButtonShown(button, false);
        Assert.False(Module1.IsVisible((AdVisualElementBase*)button));
        Module1.SetButtonShown(button, true);
        Assert.True(Module1.IsVisible((AdVisualElementBase*)button));
        Module1.UpdatePopupState(button, false);
        Assert.Equal(0, Win32.IsWindowVisible((IntPtr)wnd));
        Module1.EnableButton(button, false); // a hidden button window keeps its state
        Assert.Equal(1, Module1.IsWindowEnabled(wnd));

        Module1.DestroyButton(button);
        Assert.Equal(0, Module1.IsWindow(wnd));
        // GetObjectW gives 0 for an object that no longer exists, so a sum of 0 means destroying
        // the button deleted all three bitmaps.
        Assert.Equal(0, Module1.GetObjectW(normal, 0, null) + Module1.GetObjectW(hot, 0, null) + Module1.GetObjectW(selected, 0, null));
    }

    // The rules of the button's window and bitmaps: a missing bitmap is refused and the button keeps
    // its own; an empty button's window stays hidden when it pops up; WM_ENABLE (10) of its frame
    // hides and shows the popped up window, other messages are not the button's; no room, no button.
    public void ButtonWindowRules()
    {
        var c = Module1.CreateApplicationFrame(Win32.CreateWindow(100, 100, 800, 600))->m_pImp;
        var button = (AdApplicationButton*)Module1.GetFrameElement(c, 0);
        var wnd = ButtonWindow(button);
        // No bitmaps have been set yet, so the popped up window stays hidden.
        Module1.UpdatePopupState(button, true);
        Assert.Equal(0, Win32.IsWindowVisible((IntPtr)wnd));
        HBITMAP__* normal = Bitmap(24, 24), hot = Bitmap(24, 24), none = null;
        // The same bitmap may serve as both hot and selected.
        Assert.True(Module1.SetButtonBitmaps(button, &normal, &hot, &hot));
        Assert.False(Module1.SetButtonBitmaps(button, &hot, &none, &normal));
        Assert.False(Module1.SetButtonBitmaps(button, &none, &hot, &normal));
        // Both refused calls left the first set in place, so the image is still normal and the
        // width still 24.
        Assert.Equal((int)normal, Module1.SendMessageW(wnd, 0x0173, 0u, 0));
        Assert.Equal(24, button->m_rcBounds.right - button->m_rcBounds.left);

        Assert.True(Module1.HandleButtonMessage(button, 10u, 1u, 0));
        Assert.Equal(1, Win32.IsWindowVisible((IntPtr)wnd));
        Assert.True(Module1.HandleButtonMessage(button, 10u, 0u, 0));
        Assert.Equal(0, Win32.IsWindowVisible((IntPtr)wnd));
        // 0x000F is WM_PAINT, which is not the button's message. It returns false and changes
        // nothing.
        Assert.False(Module1.HandleButtonMessage(button, 0x000Fu, 1u, 0));
        Assert.Equal(0, Win32.IsWindowVisible((IntPtr)wnd));
        Module1.UpdatePopupState(button, false);
        // Outside the popup state, WM_ENABLE is taken but the window stays hidden.
        Assert.True(Module1.HandleButtonMessage(button, 10u, 1u, 0));
        Assert.Equal(0, Win32.IsWindowVisible((IntPtr)wnd));

        // Width 0 and height 24: a button with no room is not shown, whatever SetButtonShown asks.
        Module1.SetElementBounds((AdVisualElementBase*)button, 0, 0, 0, 24, 0u);
        Module1.SetButtonShown(button, true);
        Assert.False(Module1.IsVisible((AdVisualElementBase*)button));
    }

    // The double-click time, through the button windows (the map finds each window's button): a
    // second click within GetDoubleClickTime, after one with the application menu open, hides the
    // button window and posts SC_CLOSE to the main window; a click on the other button's window, one
    // after the double-click time or one after a click with the menu closed posts nothing.
    public void DoubleClickCloses()
    {
        var main = Win32.CreateWindow(100, 100, 800, 600);
        var c = Module1.CreateApplicationFrame(main)->m_pImp;
        var named = ButtonWindow(c->m_context.m_NamedApplicationButton);
        var anonymous = ButtonWindow(c->m_context.m_AnonymousApplicationButton);
        try
        {
            // 5000 ms puts every click of this block well inside the double-click time.
            SetDoubleClickTime(5000u);
            Module1.SetApplicationMenuOpen(c->_pAppButton, true);
            Click(named);
            Assert.Empty(SysCommands(main));
            // A click on the other button's window does not pair with the named one's, nor does it
            // break the pair that follows.
            Click(anonymous);
            Assert.Empty(SysCommands(main));
            Click(named);
            var posted = SysCommands(main);
            Assert.Single(posted);
            Assert.Equal(0xF060u, posted[0].wParam); // SC_CLOSE
            Assert.Equal(0, Win32.IsWindowVisible((IntPtr)named));

            SetDoubleClickTime(50u);
            // Each 100 ms sleep is twice the 50 ms double-click time, so neither click pairs with
            // the one before.
            Thread.Sleep(100);
            Click(named);
            Thread.Sleep(100);
            Click(named);
            Assert.Empty(SysCommands(main));

            // The first click below is made with the menu closed, so even a second click well
            // within 5000 ms posts nothing.
            Module1.SetApplicationMenuOpen(c->_pAppButton, false);
            Thread.Sleep(100);
            Click(named);
            SetDoubleClickTime(5000u);
            Click(named);
            Assert.Empty(SysCommands(main));
        }
        finally
        {
            // The double-click time is process-wide state, so it goes back to 500 ms and the menu
            // is closed even when an assert fails.
            SetDoubleClickTime(500u);
            Module1.SetApplicationMenuOpen(c->_pAppButton, false);
        }
    }

    // The tool tip timer, one for the process: the frame's creation starts it on the frame's
    // window (1 s), and in the host's message loop it elapses once and shows the tool tip (WM_USER + 2,
    // lParam 1); the button's refresh while the application menu is closed stops it first: the tool
    // tip is hidden (lParam 0) and never shown. A second frame or window starts no other timer.
    public void TooltipTimer()
    {
        foreach (var refresh in new[] { false, true })
        {
            // The timer is one for the process; the reset keeps a timer left by another test from
            // counting.
            Module1.ResetTooltipTimer();
            var c = Module1.CreateApplicationFrame(Win32.CreateWindow(100, 100, 800, 600))->m_pImp;
            Win32.SetWindowProc(c->_hWindow, recorder);
            var other = Module1.CreateApplicationFrame(Win32.CreateWindow(100, 100, 800, 600))->m_pImp;
            Win32.SetWindowProc(other->_hWindow, recorder);
            // A second create, on another window with another interval, gives back the existing
            // timer.
            Assert.True(Module1.GetTooltipTimer() == Module1.CreateTooltipTimer(other->_hWindow, 300u));
            received.Clear();
            if (refresh)
            {
                Module1.RefreshButton((AdApplicationButton*)Module1.GetFrameElement(c, 0));
            }
            // 2500 ms is more than two 1 s periods, so a timer that fired again would show up as a
            // second message.
            Win32.RunMessageLoop(2500);
            // 0x0402 is WM_USER + 2: exactly one, to the first frame's window, with lParam 1
            // (shown) or 0 (hidden).
            Assert.Equal(new[] { ((IntPtr)c->_hWindow, 0x0402u, refresh ? 0 : 1) }, received.Where(m => m.message == 0x0402u).ToArray());
        }
    }
}
