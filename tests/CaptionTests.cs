using System;
using Xunit;

public unsafe class CaptionTests
{
    // Lays the names out in [left, right): product, document name and their widths (8 px a
    // character; the product name takes a row height, 15 px, more).
    private static int[] Layout(AdDocumentName* caption, int left, int right)
    {
        tagRECT product = default, document = default, area = new tagRECT { left = left, top = 0, right = right, bottom = 24 };
        tagSIZE productSize, documentSize;
        Module1.LayoutNameRects(caption, &product, &document, &productSize, &documentSize, &area);
        return new[] { product.left, product.right, document.left, document.right, productSize.cx, documentSize.cx };
    }

    // A frame whose caption names "Product" and "Drawing1.dwg".
    private static AdApplicationFrame* Named(out AdDocumentName* caption)
    {
        var frame = TestFrame.Create(out var main);
        caption = Module1.GetCaptionBar(frame->m_pImp);
        fixed (char* product = "Product")
        fixed (char* document = "Drawing1.dwg")
        {
            Module1.SetProductName(caption, product);
            Module1.SetDocumentName(frame, document);
        }
        return frame;
    }

    // The product and the document name centred in their area, side by side.
    public void NamesAreCentredInTheirArea()
    {
        var frame = Named(out var caption);
        // Product: 7 × 8 + 15 = 71; document: 12 × 8 = 96; together 167. Both centred on 300: 300
        // - 167 / 2 = 217, then 217 + 71 = 288 and 288 + 96 = 384.
        Assert.Equal(new[] { 217, 288, 288, 384, 71, 96 }, Layout(caption, 100, 500));
        // The document name's width is that of the last layout's area, 500 - 100.
        Assert.Equal(400, Module1.GetDocumentNameWidth(caption));
        var frameWindow = Module1.GetFrameWindowHandle(frame);
        TestFrame.Invalidated(frameWindow);
        Module1.RefreshFrameCaption(frame->m_pImp);
        tagRECT r;
        Assert.True(TestFrame.Invalidated(frameWindow, &r));
        Assert.Equal(new[] { 0, 0, 692, 24 }, new[] { r.left, r.top, r.right, r.bottom });
    }

    // Names wider than their area start at its left and the document name ends at its right.
    public void NameWiderThanItsArea()
    {
        var frame = Named(out var caption);
        // The document name would end at 171 + 96 = 267, so it is cut to the area's right edge,
        // 200. Its measured width stays 96.
        Assert.Equal(new[] { 100, 171, 171, 200, 71, 96 }, Layout(caption, 100, 200));
        Assert.Equal(100, Module1.GetDocumentNameWidth(caption));
    }

    // A press on the names drags the main window unless it is maximized or the frame is in the exit
    // state; a double click maximizes or restores it, not in the mini-exit state.
    public void CaptionDragAndDoubleClickByFrameState()
    {
        var frame = TestFrame.Create(out var main);
        Module1.SetFrameStates(frame, 2);
        TestFrame.Mouse(frame, 0x0201, 300, 10);
        TestFrame.Mouse(frame, 0x0203, 300, 10);
        Module1.SetFrameStates(frame, 1);
        TestFrame.Mouse(frame, 0x0201, 300, 10);
        TestFrame.Mouse(frame, 0x0203, 300, 10);
        // Sent and Posted hold every command so far, so the state 2 presses added none.
        Assert.Equal(new[] { 0xF011u }, TestFrame.Sent);
        Assert.Equal(new[] { 0xF030u }, TestFrame.Posted(main));
        Module1.SetFrameStates(frame, 0);
        // 3 is SW_MAXIMIZE; with the window maximized the press adds no drag and the double click
        // posts SC_RESTORE.
        TestFrame.ShowWindow(main, 3);
        TestFrame.Mouse(frame, 0x0201, 300, 10);
        TestFrame.Mouse(frame, 0x0203, 300, 10);
        Assert.Equal(new[] { 0xF011u }, TestFrame.Sent);
        Assert.Equal(new[] { 0xF120u }, TestFrame.Posted(main));
    }
}
