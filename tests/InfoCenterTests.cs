using System;
using Autodesk.Windows;
using Xunit;

/// <summary>
/// Frames over the host library's info center window, made with a frame host or with none.
/// </summary>
public unsafe class InfoCenterTests
{
    // A frame over an 800 x 600 main window, made after a new frame host (or with none), with
    // infoCenter as the host library's info center window.
    private static AdImpApplicationFrame* CreateFrame(bool withFrameHost, HWND__* infoCenter)
    {
        // A frame host left by an earlier test is destroyed first, so each frame is made after a
        // new host or with none.
        if (Module1.GetFrameHost() != null)
        {
            Module1.DestroyApplicationFrameHost(Module1.GetFrameHost(), 1);
        }
        if (withFrameHost)
        {
            Module1.CreateFrameHost();
        }
        // A new ribbon each time, so OffsetTabs starts unset.
        ComponentManager.Ribbon = new RibbonControl();
        ComponentManager.InfoCenterToolBarHost = new ToolBarHost((IntPtr)infoCenter);
        return TestFrame.Create(out _)->m_pImp;
    }

    private static void ReleaseFrameHost()
    {
        if (Module1.GetFrameHost() != null)
        {
            Module1.DestroyApplicationFrameHost(Module1.GetFrameHost(), 1);
        }
        ComponentManager.Ribbon = null;
        ComponentManager.InfoCenterToolBarHost = null;
    }

    // The frame's info center host (element 3) answers the host library's info center
    // window; it lies left of the window buttons, as wide as its maximum width and never wider
    // than the room that the names leave; redrawing it repaints the frame; the mouse wheel
    // offsets the ribbon's tabs (forward) or not (back).
    public void InfoCenterHostInTheFrame()
    {
        var infoCenter = Win32.CreateWindow(0, 0, 150, 24);
        var c = CreateFrame(true, infoCenter);
        var host = Module1.GetInfoCenterHost(c);
        Assert.True(infoCenter == Module1.GetHostWindowHandle(c));

        Module1.SetInfoCenterMaxWidth(host, 150);
        Module1.RecalculateLayout(c);
        Assert.Equal(150, Module1.ComputeHostWidth(host));
        Assert.Equal(Module1.GetFrameElement(c, 4)->m_rcBounds.left, host->m_rcBounds.right);
        var names = &((AdVisualElementBase*)Module1.GetCaptionBar(c))->m_rcBounds;
        // The room is the names' width plus the host's 150 px that they give up.
        var room = names->right - names->left + 150;
        Module1.SetInfoCenterMaxWidth(host, 5000);
        Module1.RecalculateLayout(c);
        Assert.Equal(room, Module1.ComputeHostWidth(host));
        // At a maximum width of 5000 the host takes all the room and the names shrink to zero
        // width.
        Assert.Equal(names->left, names->right);

        // The first call clears the flag, so the next call reads only RedrawHost's invalidation.
        TestFrame.Invalidated(c->_hWindow);
        Module1.RedrawHost(c);
        Assert.True(TestFrame.Invalidated(c->_hWindow));
        Module1.OnMouseWheelScroll(c, 120);
        Assert.True(ComponentManager.Ribbon.OffsetTabs);
        Module1.OnMouseWheelScroll(c, -120);
        Assert.False(ComponentManager.Ribbon.OffsetTabs);
        ReleaseFrameHost();
    }

    // A control that is not the host library's info center window is refused: the frame neither
    // disables, repaints nor moves it. Without a frame host the info center host has no window,
    // takes no control and the mouse wheel leaves the ribbon's tabs.
    public void InfoCenterControlNotTheHosts()
    {
        var infoCenter = Win32.CreateWindow(0, 0, 150, 24);
        var other = Win32.CreateWindow(300, 300, 100, 24);
        foreach (var withFrameHost in new[] { true, false })
        {
            var c = CreateFrame(withFrameHost, infoCenter);
            var host = Module1.GetInfoCenterHost(c);
            // With a frame host the control is some other window; without one, even the library's
            // own window is refused.
            Module1.SetHostControl(host, withFrameHost ? other : infoCenter);
            Module1.SetHostEnabled(c, 0);
            Module1.HideHostWindow(host);
            // Flags are cleared so that only what follows can set them.
            TestFrame.Invalidated(other);
            TestFrame.Invalidated(infoCenter);
            Module1.RedrawHost(c);
            Module1.HandleContextMenuAt(c, 10, 10);
            tagRECT rect;
            Win32.GetWindowRect((IntPtr)other, &rect);
            Assert.True(rect.left == 300 && rect.top == 300);
            Assert.True(Module1.IsWindowEnabled(other) != 0 && Module1.IsWindowEnabled(infoCenter) != 0);
            Assert.False(TestFrame.Invalidated(other) || TestFrame.Invalidated(infoCenter));
            Assert.Equal(withFrameHost, infoCenter == Module1.GetHostWindowHandle(c));
            Module1.OnMouseWheelScroll(c, 120);
            Assert.Equal(withFrameHost, ComponentManager.Ribbon.OffsetTabs);
        }
        ReleaseFrameHost();
    }
}
