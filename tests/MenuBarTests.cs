using System;
using System.Runtime.InteropServices;
using Xunit;

/// <summary>
/// The menu bar of a frame over the test main window.
/// </summary>
public unsafe class MenuBarTests
{
    [DllImport("libadwin32.so")] private static extern int SetForegroundWindow(HWND__* hWnd);

    // File, Edit and View (47 px each: 4 characters of 8 px and a row height of 15), each with two
    // commands (100 + 100 * n and one more) of which the first has a help text.
    private static HMENU__* MainMenu()
    {
        var menu = Module1.CreatePopupMenu();
        var names = new[] { "File", "Edit", "View" };
        for (uint n = 1; n <= 3; n++)
        {
            var popup = Module1.CreatePopupMenu();
            tagMENUITEMINFOW item = default;
            // 48 is the MENUITEMINFOW size with 4-byte pointers.
            item.cbSize = 48;
            item.fMask = 0x62; // MIIM_ID, MIIM_DATA, MIIM_STRING
            item.wID = 100 * n;
            // The item data points to the help text that the help queries read back.
            item.dwItemData = (uint)Marshal.StringToHGlobalUni("Help " + n);
            fixed (char* text = names[n - 1])
            fixed (char* more = "More")
            {
                item.dwTypeData = text;
                // Inserted by position 0 into the empty popup, so the helped command comes first.
                Module1.InsertMenuItemW(popup, 0, 1, &item);
                Module1.AppendMenuW(popup, 0, 100 * n + 1, more);
                // 0x10 is MF_POPUP: the popup's handle goes where the id would.
                Module1.AppendMenuW(menu, 0x10, (uint)popup, text);
            }
        }
        return menu;
    }

    // An item's popup opens below it, its chosen command goes to the main window and the
    // menu bar leaves its mode; the commands' help texts come from their item data.
    public void MenuBarTracksTheChosenItemsPopup()
    {
        var frame = TestFrame.Create(out var main);
        var c = frame->m_pImp;
        var menu = MainMenu();
        Assert.True(Module1.SetMainMenu(frame, menu));
        SetForegroundWindow(main);
        // The popup returns 200, Edit's first command.
        Win32.stub_set_track_popup_result(200);
        Assert.True(Module1.ActivateMenuItem(c, 1));
        tagPOINT at;
        Assert.True(Module1.GetSubMenu(menu, 1) == TestFrame.stub_last_track_popup(&at));
        Assert.Equal(new[] { 147, 145 }, new[] { at.x, at.y });
        Assert.Equal(new[] { 0x10000u + 200 }, TestFrame.Posted(main));
        Assert.False(Module1.IsMenuBarActive(frame->m_pMenuBar) || Module1.IsModalLoopActive(Module1.GetImpMenuBar(c)));
        Assert.True(main == Module1.GetFocus());

        char* help;
        Assert.True(Module1.GetMenuItemHelpText(frame->m_pMenuBar, 300, &help));
        Assert.Equal("Help 3", new string(help));
        // 301 has no item data, so there is no help text.
        Assert.False(Module1.GetMenuItemHelpText(frame->m_pMenuBar, 301, &help));
        Assert.True(Module1.GetMenuItemHelpByHandle(frame->m_pMenuBar, Module1.GetSubMenu(menu, 0), 100));
        Assert.False(Module1.GetMenuItemHelpByHandle(frame->m_pMenuBar, Module1.GetSubMenu(menu, 0), 101));
    }

    // The items wrap into rows of the menu bar's width; hidden, it takes no room in the frame.
    public void MenuBarRowsAndVisibility()
    {
        var frame = TestFrame.Create(out var main);
        var menuBar = Module1.GetImpMenuBar(frame->m_pImp);
        Module1.SetMainMenu(frame, MainMenu());
        // A width of 100 holds two 47-px items (94) a row, so three items take 24 + 2 × 21 = 66.
        Module1.SetMenuBarBounds(menuBar, 0, 24, 100, 21, 0);
        Assert.Equal(new[] { 0, 24, 100, 66 }, new[] { menuBar->m_rcBounds.left, menuBar->m_rcBounds.top, menuBar->m_rcBounds.right, menuBar->m_rcBounds.bottom });
        tagSIZE size, given = new tagSIZE { cx = 60 };
        // At a given width of 60 one item fits a row: 3 × 21 = 63, while cx stays the bar's 100.
        Assert.True(Module1.CalculatePreferredSize(menuBar, &size, &given, 0));
        Assert.Equal(new[] { 100, 63 }, new[] { size.cx, size.cy });
        // With no width given, the bar's 100 gives two rows, 42.
        Assert.True(Module1.CalculatePreferredSize(menuBar, &size, null, 0));
        Assert.Equal(42, size.cy);

        Module1.SetMenuBarVisible(frame->m_pMenuBar, false);
        Assert.False(Module1.IsMenuBarShown(frame->m_pMenuBar));
        // Without the menu bar only the 24-px caption is left.
        Assert.Equal(24, Module1.GetFrameHeight(frame));
        Module1.SetMenuBarVisible(frame->m_pMenuBar, true);
        Assert.True(Module1.IsMenuBarShown(frame->m_pMenuBar));
        Assert.Equal(45, Module1.GetFrameHeight(frame));
    }

    // The menu bar's focus state: taken by a click on the frame, by closing the menu bar mode and
    // by deactivating it (the main window gets the focus back); no item is selected after it, and
    // nothing opens out of range or while the main window is not in the foreground.
    public void MenuBarSelectionAfterAFocusChange()
    {
        var frame = TestFrame.Create(out var main);
        var c = frame->m_pImp;
        var menuBar = Module1.GetImpMenuBar(c);
        Module1.SetMainMenu(frame, MainMenu());
        Module1.SetFocus(c->_hWindow);
        Module1.SetFocusState(menuBar, true);
        Assert.True(Module1.IsMenuBarFocused(menuBar));
        TestFrame.Mouse(frame, 0x0201, 300, 10);
        Assert.False(Module1.IsMenuBarFocused(menuBar));
        Module1.SetFocusState(menuBar, true);
        Module1.CloseMenuBarMode(c);
        Assert.False(Module1.IsMenuBarFocused(menuBar));
        Module1.SetFocusState(menuBar, true);
        Module1.DeactivateMenuBar(menuBar);
        Assert.False(Module1.IsMenuBarFocused(menuBar) || Module1.IsMenuBarActive(frame->m_pMenuBar));
        Assert.True(main == Module1.GetFocus());
        Assert.False(Module1.SelectNextMenuItem(menuBar));
        TestFrame.Invalidated(c->_hWindow);
        Module1.ResetSelectionAndInvalidate(menuBar);
        // With no item selected, the reset does not repaint.
        Assert.False(TestFrame.Invalidated(c->_hWindow));

        Win32.stub_set_track_popup_result(100);
        Module1.ShowItemPopup(menuBar, 3);
        // 3 and -1 lie outside the items 0..2.
        Module1.ShowItemPopup(menuBar, -1);
        // With another window in the foreground, no item opens.
        SetForegroundWindow(Win32.CreateWindow(0, 0, 10, 10));
        Assert.False(Module1.ActivateMenuItem(c, 0));
        // The stub is reset so later tests see no command.
        Win32.stub_set_track_popup_result(0);
        Assert.Empty(TestFrame.Posted(main));
    }
}
