using System;
using Xunit;

public unsafe class ElementTests
{
    private static void AssertBounds(AdVisualElementBase* element, int left, int top, int right, int bottom)
    {
        Assert.Equal((left, top, right, bottom), (element->m_rcBounds.left, element->m_rcBounds.top, element->m_rcBounds.right, element->m_rcBounds.bottom));
    }

    // A new frame's elements start visible and enabled and each keeps its own state; its
    // bounds (SWP_NOSIZE keeps the right and bottom edges, SWP_NOMOVE the left and top ones), its
    // text's size, and its bounds invalidated in the frame's window.
    public void ElementStateAndBounds()
    {
        var main = Win32.CreateWindow(100, 100, 800, 600);
        var c = Module1.CreateApplicationFrame(main)->m_pImp;
        var caption = Module1.GetFrameElement(c, 2);
        var documents = Module1.GetFrameElement(c, 6);
        Assert.True(Module1.IsVisible(caption) && Module1.IsEnabled(caption) && Module1.IsVisible(documents) && Module1.IsEnabled(documents));
        Module1.SetVisible(caption, false);
        Module1.SetEnabled(documents, false);
        Assert.False(Module1.IsVisible(caption));
        Assert.True(Module1.IsEnabled(caption));
        Assert.True(Module1.IsVisible(documents));
        Assert.False(Module1.IsEnabled(documents));
        Module1.SetVisible(caption, true);
        Module1.SetEnabled(documents, true);
        Assert.True(Module1.IsVisible(caption) && Module1.IsEnabled(documents));

        // With flags 0 the last four arguments are left, top, width and height: 10 + 200 = 210, 4
        // + 20 = 24.
        Module1.SetElementBounds(caption, 10, 4, 200, 20, 0u);
        AssertBounds(caption, 10, 4, 210, 24);
        // SWP_NOSIZE (1) moves the left and top to 30 and 6; the right and bottom stay at 210 and
        // 24, so the element shrinks.
        Module1.SetElementBounds(caption, 30, 6, 999, 999, 1u);
        AssertBounds(caption, 30, 6, 210, 24);
        // SWP_NOMOVE (2) keeps 30 and 6 and takes the size: 30 + 100 = 130, 6 + 10 = 16.
        Module1.SetElementBounds(caption, 999, 999, 100, 10, 2u);
        AssertBounds(caption, 30, 6, 130, 16);

        tagSIZE size;
        fixed (char* text = "Drawing1.dwg")
        {
            Module1.MeasureText(caption, text, null, &size);
        }
        // 12 characters at 8 px each; the height is 16.
        Assert.Equal((12 * 8, 16), (size.cx, size.cy));
        Assert.True(Module1.GetPreferredSize(documents, &size, null, 0));
        Assert.Equal((20, 20), (size.cx, size.cy));

        tagRECT update;
        // Clears pending paint so that the update rect comes from InvalidateBounds alone.
        Module1.UpdateWindow(c->_hWindow);
        Module1.InvalidateBounds(caption, 0, 0);
        Assert.Equal(1, Win32.GetUpdateRect((IntPtr)c->_hWindow, &update, 0));
        Assert.Equal((30, 6, 130, 16), (update.left, update.top, update.right, update.bottom));
    }

    // ClearFlagAndInvalidate: the mouse left the element (bit 2, set when the mouse moved over it in
    // the frame's window) and its bounds are invalidated; its other states stay.
    public void ClearFlagAndInvalidate()
    {
        var c = Module1.CreateApplicationFrame(Win32.CreateWindow(100, 100, 800, 600))->m_pImp;
        var caption = Module1.GetFrameElement(c, 2);
        Module1.SetElementBounds(caption, 40, 0, 100, 20, 0u);
        // The low word holds x and the high word y, so (50, 10) falls inside the bounds 40 to 140
        // by 0 to 20.
        Module1.SendMessageW(c->_hWindow, 0x0200, 0u, 10 << 16 | 50); // WM_MOUSEMOVE at (50, 10)
        Assert.Equal(2, caption->m_nState & 2);
        Module1.UpdateWindow(c->_hWindow);
        Module1.ClearFlagAndInvalidate(caption);
        Assert.Equal(0, caption->m_nState & 2);
        Assert.True(Module1.IsVisible(caption) && Module1.IsEnabled(caption));
        tagRECT update;
        Assert.Equal(1, Win32.GetUpdateRect((IntPtr)c->_hWindow, &update, 0));
        Assert.Equal((40, 0, 140, 20), (update.left, update.top, update.right, update.bottom));
    }
}
