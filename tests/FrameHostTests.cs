using System;
using System.Runtime.InteropServices;
using Autodesk.Private.Windows.ToolBars;
using Autodesk.Windows;
using Autodesk.Windows.ToolBars;
using Xunit;

public unsafe class FrameHostTests
{
    /// <summary>
    /// Gives the interval of timer id on hWnd (400 below), or 0 once the timer has been stopped.
    /// </summary>
    [DllImport("libadwin32.so", CallingConvention = CallingConvention.Cdecl)]
    private static extern uint stub_timer_elapse(HWND__* hWnd, uint id);

    // A new frame host on the quick access toolbar source qat (one left by another test goes first).
    private static AdApplicationFrameHost* NewHost(QuickAccessToolBarSource qat)
    {
        // The source is in place before CreateFrameHost; NewHost(null) gives a host without one.
        ComponentManager.QuickAccessToolBar = qat;
        // There is one frame host for the process (GetFrameHost), so a host left by another test
        // is destroyed first.
        if (Module1.GetFrameHost() != null)
        {
            Module1.DestroyApplicationFrameHost(Module1.GetFrameHost(), 1);
        }
        return Module1.CreateFrameHost();
    }

    private static AdImpApplicationFrame* CreateFrame()
    {
        return Module1.CreateApplicationFrame(Win32.CreateWindow(100, 50, 800, 600))->m_pImp;
    }

    // The frame host hands the frame's settings to the host library: its quick access
    // toolbar source, ComponentManager's flags, the ribbon's tab offset and the info center's
    // widths, expanded state (its last item) and window.
    public void FrameHostSettings()
    {
        var qat = new QuickAccessToolBarSource();
        var infoCenter = new ToolBarSource();
        // The expanded state follows the last item, which is enabled here; the first, disabled
        // item must not decide it.
        infoCenter.Items.Add(new RibbonItem { IsEnabled = false });
        infoCenter.Items.Add(new RibbonItem());
        var infoCenterWindow = Win32.CreateWindow(0, 0, 200, 24);
        ComponentManager.Ribbon = new RibbonControl();
        ComponentManager.InfoCenterToolBar = new ToolBarControl { Source = infoCenter, MaxWidth = 300, MinWidth = 40 };
        ComponentManager.InfoCenterToolBarHost = new ToolBarHost((IntPtr)infoCenterWindow);
        var host = NewHost(qat);
        Assert.True(host == Module1.GetFrameHost());

        IAdApplicationFrameService service;
        // The host keeps the service's address only; the test compares addresses and never calls
        // through it.
        Module1.SetFrameHostService(host, &service);
        Assert.True(&service == Module1.GetFrameHostService(host));
        Module1.SetFrameHostOffset(host, true);
        Assert.True(Module1.GetFrameHostOffsetTabs(host) && ComponentManager.Ribbon.OffsetTabs);
        Module1.SetFrameHostVisibleFlag(host, true);
        Assert.True(Module1.SetFrameHostInclude(host, true));
        Assert.True(qat.IsMenuBarVisible && qat.IsShowMenuBarCommandVisible);
        Module1.SetFrameHostVisibleState(host, false);
        Module1.SetFrameHostEnabled(host, false);
        Module1.SetFrameHostPrimaryEnabled(host, true);
        Module1.SetFrameHostSecondaryEnabled(host, true);
        Module1.SetFrameHostActive(host, true);
        Assert.False(ComponentManager.IsApplicationButtonVisible || ComponentManager.IsApplicationButtonEnabled);
        Assert.True(ComponentManager.IsApplicationFrameEnabled && ComponentManager.IsVistaCompositionEnabled && ComponentManager.IsApplicationActive);
        Assert.True(Module1.IsFrameHostReady(host));
        // Hiding the panel hides the quick access toolbar, and the host is then no longer ready.
        Module1.SetFrameHostPanelVisible(host, false);
        Assert.False(qat.IsVisible || Module1.IsFrameHostReady(host));

        double width = 0, minWidth = 0;
        bool expanded = false;
        Assert.True(Module1.GetFrameHostWidth(host, &width) && Module1.GetFrameHostMinWidth(host, &minWidth));
        Assert.Equal(300.0, width);
        Assert.Equal(40.0, minWidth);
        Assert.True(Module1.GetFrameHostExpanded(host, &expanded) && expanded);
        Assert.True(infoCenterWindow == Module1.GetFrameHostHandle(host));

        // ComponentManager is static, so every part set above is cleared for the tests that
        // follow.
        Module1.DestroyApplicationFrameHost(host, 1);
        Assert.True(Module1.GetFrameHost() == null);
        ComponentManager.QuickAccessToolBar = null;
        ComponentManager.Ribbon = null;
        ComponentManager.InfoCenterToolBar = null;
        ComponentManager.InfoCenterToolBarHost = null;
    }

    // The ribbon keeps the host's tab offset: a ribbon set later takes it (ComponentManager's
    // PropertyChanged), and with no ribbon the offset is not kept. With the quick access toolbar
    // below the ribbon the host is not ready; with no quick access toolbar source, no info center
    // toolbar and no info center window, the host answers false, 0 and null.
    public void FrameHostWithoutParts()
    {
        // The toolbar below the ribbon is why this host is never ready.
        ComponentManager.QuickAccessToolBarLocation = QuickAccessToolBarLocation.BelowRibbon;
        ComponentManager.Ribbon = new RibbonControl();
        var host = NewHost(new QuickAccessToolBarSource());
        Assert.False(Module1.IsFrameHostReady(host));
        Module1.SetFrameHostOffset(host, true);
        // A ribbon set after SetFrameHostOffset takes the offset through
        // ComponentManager.PropertyChanged.
        ComponentManager.Ribbon = new RibbonControl();
        Assert.True(ComponentManager.Ribbon.OffsetTabs);
        ComponentManager.Ribbon = null;
        // With no ribbon the change is not kept, so the host still answers true.
        Module1.SetFrameHostOffset(host, false);
        Assert.True(Module1.GetFrameHostOffsetTabs(host));
        Module1.DestroyApplicationFrameHost(host, 1);
        ComponentManager.QuickAccessToolBarLocation = QuickAccessToolBarLocation.AboveRibbon;

        host = NewHost(null);
        Assert.False(Module1.SetFrameHostInclude(host, true));
        Assert.False(Module1.IsFrameHostReady(host));
        // width starts at -1 to show that the failing call still writes 0.
        double width = -1;
        bool expanded = true;
        Assert.False(Module1.GetFrameHostWidth(host, &width));
        Assert.Equal(0.0, width);
        Assert.False(Module1.GetFrameHostExpanded(host, &expanded));
        Assert.True(Module1.GetFrameHostHandle(host) == null);
        Module1.DestroyApplicationFrameHost(host, 1);
    }

    // The application menu opens, closes and shows the host library's application menu
    // (below the given button rectangle); its key tip popup stops the application button's tool
    // tip timer.
    public void ApplicationMenu()
    {
        var menu = Module1.CreateApplicationMenu();
        Module1.SetApplicationMenuOpen(menu, true);
        Assert.True(Module1.IsApplicationMenuOpen(menu) && ComponentManager.ApplicationMenu.IsOpen);
        Module1.SetApplicationMenuOpen(menu, false);
        Assert.False(Module1.IsApplicationMenuOpen(menu));
        var pos = new tagPOINT { x = 10, y = 20 };
        var size = new tagSIZE { cx = 40, cy = 30 };
        Module1.ShowApplicationMenuAt(menu, &pos, &size);
        Assert.True(Module1.IsApplicationMenuOpen(menu));
        Assert.Equal(10.0, ComponentManager.ApplicationMenu.Left);
        // The menu opens below the button: 20 + 30 = 50, at the button's left, 10.
        Assert.Equal(50.0, ComponentManager.ApplicationMenu.Top);
        Module1.SetApplicationMenuOpen(menu, false);

        var window = Win32.CreateWindow(0, 0, 100, 30);
        Module1.ResetTooltipTimer();
        Module1.CreateTooltipTimer(window, 400);
        Assert.Equal(400u, stub_timer_elapse(window, 1));
        // Opening the key tip popup stops the tool tip timer, so its interval reads 0 afterwards.
        ComponentManager.Settings.ApplicationButtonKeyTipPopup.IsOpen = true;
        Assert.Equal(0u, stub_timer_elapse(window, 1));
        ComponentManager.Settings.ApplicationButtonKeyTipPopup.IsOpen = false;
        // Resets the process-wide timer and menu so that no later test meets them.
        Module1.ResetTooltipTimer();
        Module1.ReleaseApplicationMenu();
    }

    // The frame's quick access toolbar (created by OnCreateToolbar) shows while it is
    // visible and the host library's toolbar is shown (above the ribbon); the frame hands the
    // application button's visibility, the toolbar's enabled state and its collapsed state on.
    public void QuickAccessToolbar()
    {
        var qat = new QuickAccessToolBarSource();
        NewHost(qat);
        var c = CreateFrame();
        var toolbar = Module1.GetQuickAccessToolbar(c);
        Assert.True(c->_bInitialized != 0 && Module1.IsToolbarVisible(toolbar));
        Module1.SetQuickAccessShown(c, false);
        Assert.False(qat.IsVisible || Module1.IsToolbarVisible(toolbar));
        Module1.SetQuickAccessShown(c, true);
        // The toolbar is shown, but its element is hidden, and either one hides it.
        Module1.SetVisible((AdVisualElementBase*)toolbar, false);
        Assert.False(Module1.IsToolbarVisible(toolbar));
        Module1.SetQuickAccessVisible(c, false);
        Assert.False(ComponentManager.IsApplicationButtonVisible);
        Module1.SetQuickAccessVisible(c, true);
        Module1.SetEnabled((AdVisualElementBase*)toolbar, false);
        // The enabled state reaches ComponentManager only through UpdateQuickAccessState.
        Module1.UpdateQuickAccessState(c);
        Assert.False(ComponentManager.IsVistaCompositionEnabled);
        Module1.SetEnabled((AdVisualElementBase*)toolbar, true);
        Module1.UpdateQuickAccessState(c);
        Assert.True(ComponentManager.IsVistaCompositionEnabled);
        Module1.SetCollapsedState(c, 1);
        Assert.True(ComponentManager.IsApplicationActive);
        Module1.SetCollapsedState(c, 0);
        Assert.False(ComponentManager.IsApplicationActive);

        // With no frame host the toolbar has no window and the state goes nowhere.
        Module1.DestroyApplicationFrameHost(Module1.GetFrameHost(), 1);
        c = CreateFrame();
        // A frame created with no host has no toolbar window, so the collapsed state below does
        // not reach IsApplicationActive.
        Assert.True(Module1.GetQuickAccessWindowHandle(c) == null);
        Module1.SetCollapsedState(c, 1);
        Assert.False(ComponentManager.IsApplicationActive);
        ComponentManager.QuickAccessToolBar = null;
    }

    // The frame host follows the quick access toolbar's items: an item added or removed, or an
    // item of it shown or hidden, lays the frame out again; a removed item is no longer followed.
    public void QuickAccessToolbarItemsLayTheFrameOut()
    {
        var qat = new QuickAccessToolBarSource();
        NewHost(qat);
        var frameWindow = CreateFrame()->_hWindow;
        var items = new[] { new RibbonItem(), new RibbonItem() };
        tagRECT r;
        Module1.UpdateWindow(frameWindow);
        qat.Items.Add(items[0]);
        qat.Items.Add(items[1]);
        Assert.True(Win32.GetUpdateRect((IntPtr)frameWindow, &r, 0) != 0);
        Module1.UpdateWindow(frameWindow);
        // A change of IsEnabled lays nothing out; only IsVisible and the item list do.
        items[1].IsEnabled = false;
        Assert.Equal(0, Win32.GetUpdateRect((IntPtr)frameWindow, &r, 0));
        items[1].IsVisible = false;
        Assert.True(Win32.GetUpdateRect((IntPtr)frameWindow, &r, 0) != 0);
        qat.Items.Remove(items[0]);
        // Clears the removal's own invalidation, so a later update rect could only come from the
        // removed item.
        Module1.UpdateWindow(frameWindow);
        items[0].IsVisible = false;
        Assert.Equal(0, Win32.GetUpdateRect((IntPtr)frameWindow, &r, 0));
        Module1.DestroyApplicationFrameHost(Module1.GetFrameHost(), 1);
        ComponentManager.QuickAccessToolBar = null;
    }

    // The application menu's opening and closing show and hide the frame's application button in
    // its popup state; the frame enables and disables its application button and menu.
    public void ApplicationMenuReachesTheApplicationButton()
    {
        NewHost(new QuickAccessToolBarSource());
        var c = CreateFrame();
        var button = c->m_context.m_NamedApplicationButton;
        var buttonWindow = Module1.GetButtonWindow((AdApplicationButtonWnd*)((byte*)button + 96));
        var bitmap = Module1.CreateCompatibleBitmap(Module1.GetDC(null), 40, 30);
        Module1.SetButtonBitmaps(button, &bitmap, &bitmap, &bitmap);
        // The bitmaps give the button a size and the layout places it. A button with no bitmaps
        // stays hidden when it pops up (ButtonWindowRules).
        Module1.RecalculateLayout(c);
        Module1.SetApplicationMenuOpen(c->_pAppButton, true);
        Assert.True(Win32.IsWindowVisible((IntPtr)buttonWindow) != 0);
        Module1.SetApplicationMenuOpen(c->_pAppButton, false);
        Assert.Equal(0, Win32.IsWindowVisible((IntPtr)buttonWindow));

        Module1.SetApplicationMenuOpen(c->_pAppButton, true); // the button's window shows (it is enabled while shown)
        Module1.SetApplicationMenuEnabled(c, true);
        Assert.True(Module1.IsApplicationMenuOpen(c) && ComponentManager.IsApplicationButtonEnabled);
        // Disabling the menu also closes it and disables both ComponentManager's application
        // button and the button's window.
        Module1.SetApplicationMenuEnabled(c, false);
        Assert.False(Module1.IsApplicationMenuOpen(c) || ComponentManager.IsApplicationButtonEnabled);
        Assert.Equal(0, Module1.IsWindowEnabled(buttonWindow));
        Module1.SetApplicationMenuEnabled(c, true);
        // Disabling the application button clears IsApplicationFrameEnabled and disables its
        // window; enabling it restores both.
        Module1.SetApplicationButtonEnabled(c, false);
        Assert.False(ComponentManager.IsApplicationFrameEnabled);
        Assert.Equal(0, Module1.IsWindowEnabled(buttonWindow));
        Module1.SetApplicationButtonEnabled(c, true);
        Assert.True(Module1.IsWindowEnabled(buttonWindow) != 0 && ComponentManager.IsApplicationFrameEnabled);
        Module1.SetApplicationMenuOpen(c->_pAppButton, false);
        Module1.DestroyApplicationFrameHost(Module1.GetFrameHost(), 1);
        ComponentManager.QuickAccessToolBar = null;
    }
}
