using Gdiplus;
using Xunit;

// The frame's back buffer, its background paint and the GDI+ wrappers that painting uses.
public unsafe class PaintingTests
{
    /// <summary>
    /// GetObjectW fills a 24-byte BITMAP. Width is int 1, height is int 2, and bits per pixel is
    /// the high half of int 4. Anything that is not a live bitmap gives null.
    /// </summary>
    private static int[] BitmapInfo(void* bitmap)
    {
        int* info = stackalloc int[6];
        return Module1.GetObjectW(bitmap, 24, info) == 24 ? new[] { info[1], info[2], info[4] >> 16 } : null;
    }

    // The back buffer, made for the window's DC at each size (the previous one goes), the background
    // painted through it, and GDI+ drawing a line, a rectangle and a path with a pen and a brush,
    // within a saved graphics state, and an image attributes' colour key, remap table and wrap mode.
    public void PaintingThroughTheBackBufferAndGdiPlus()
    {
        var c = Module1.CreateApplicationFrame(Win32.CreateWindow(100, 100, 800, 600))->m_pImp;
        var hdc = Module1.GetDC(c->_hWindow);
        HBITMAP__* previous = null;
        foreach (var cx in new[] { 800, 1024 })
        {
            Assert.True(Module1.CreateBackBuffer(c, hdc, cx, 45));
            Assert.Equal(new[] { cx, 45, 32 }, BitmapInfo(c->m_hOriginalContentBmp));
            // Making a buffer deletes the one before it. On the first pass there is no previous
            // buffer, and a null handle also reads as null.
            Assert.Null(BitmapInfo(previous));
            previous = c->m_hOriginalContentBmp;
        }
        // The content background (which nothing in the library sets): the back buffer in its own DC.
        c->m_hdcContent = Module1.CreateCompatibleDC(hdc);
        // The content bitmap is kept the same as the original, and selecting it into its own DC
        // gives PaintBackgroundBuffer a source to copy from.
        Module1.SelectObject(c->m_hdcContent, c->m_hContentBmp = c->m_hOriginalContentBmp);
        c->m_rcArea_content = new tagRECT { right = 1024, bottom = 45 };
        // Invalidating first gives BeginPaint an update region to paint.
        Module1.InvalidateRect(c->_hWindow, null, 0);
        tagPAINTSTRUCT ps;
        Module1.BeginPaint(c->_hWindow, &ps);
        Module1.PaintBackgroundBuffer(c, &ps);

        Graphics g;
        GpGraphics* native;
        Assert.Equal(Status.Ok, Module1.GdipCreateFromHDC(ps.hdc, &native));
        Module1.SetGraphicsHandle(&g, native);
        uint state;
        // The state is saved before any drawing, so the RestoreGraphicsState at the end of the
        // list returns to it.
        Module1.GdipSaveGraphics(native, &state);
        Color color;
        Pen pen;
        // The colour is ARGB: alpha 0xFF (opaque), red 0x00, green 0x60, blue 0xBF. The pen is 2
        // units wide.
        Module1.CreatePenHandle(&pen, Module1.SetColorArgb(&color, 0xFF0060BFu), 2f);
        GraphicsPath path;
        Module1.CreatePathHandle(&path, FillMode.FillModeWinding);
        Point a, b;
        Rect rect;
        Brush brush;
        GpSolidFill* fill;
        // Alpha 0x80 makes this a half-transparent white fill.
        Module1.GdipCreateSolidFill(0x80FFFFFFu, &fill);
        Module1.SetBrushHandle(&brush, (GpBrush*)fill);
        // The pen's and the path's lastStatus are included so that a failed creation shows up next
        // to the call statuses.
        var statuses = new[]
        {
            pen.lastStatus, path.lastStatus,
            Module1.AddPathLine(&path, Module1.SetPoint(&a, 0, 0), Module1.SetPoint(&b, 36, 0)),
            Module1.AddPathRectangle(&path, Module1.SetRectBounds(&rect, 0, 0, 36, 24)),
            Module1.DrawLine(&g, &pen, 0, 23, 36, 23),
            Module1.DrawRectangle(&g, &pen, 0, 0, 36, 24),
            Module1.DrawPath(&g, &pen, &path),
            Module1.FillPath(&g, &brush, &path),
            Module1.FillRectangle(&g, &brush, &rect),
            Module1.ResetPath(&path),
            Module1.RestoreGraphicsState(&g, state),
        };
        Assert.All(statuses, s => Assert.Equal(Status.Ok, s));
        // A failed status sticks in lastStatus, so Ok here means no call on g failed along the
        // way.
        Assert.Equal(Status.Ok, g.lastStatus);

        ImageAttributes attributes;
        Module1.CreateImageAttributes(&attributes);
        Color low, high;
        ColorMap map;
        Module1.SetColorArgb(&map.oldColor, 0xFF000000u);
        Module1.SetColorArgb(&map.newColor, 0xFFFFFFFFu);
        // The colour key covers black up to 0xFF101010, for bitmaps only.
        Assert.Equal(Status.Ok, Module1.SetImageColorKeys(&attributes, Module1.ResetColorToBlack(&low), Module1.SetColorArgb(&high, 0xFF101010u), ColorAdjustType.ColorAdjustTypeBitmap));
        Assert.Equal(Status.Ok, Module1.SetImageRemapTable(&attributes, 1, &map, ColorAdjustType.ColorAdjustTypeDefault));
        // The wrap mode takes low (black) as its border colour.
        Assert.Equal(Status.Ok, Module1.SetImageWrapMode(&attributes, WrapMode.WrapModeTileFlipXY, &low, 0));
        Assert.Equal(Status.Ok, attributes.lastStatus);

        // Everything is freed before EndPaint, because the graphics draws on the paint DC.
        Module1.DisposeImageAttributes(&attributes);
        Module1.DeleteSolidBrush((SolidBrush*)&brush);
        Module1.DeletePathHandle(&path);
        Module1.DeletePenHandle(&pen);
        Module1.DeleteGraphics(&g);
        Module1.EndPaint(c->_hWindow, &ps);
    }

    // A failed GDI+ call's status stays the wrapper's lastStatus, and a later success leaves it:
    // a path drawn with no pen, a colour key for any type and an empty remap table.
    public void FailedGdiplusCallKeepsItsStatus()
    {
        var hdc = Module1.GetDC(null);
        GraphicsPath path;
        Module1.CreatePathHandle(&path, FillMode.FillModeAlternate);
        Graphics g;
        GpGraphics* native;
        Module1.GdipCreateFromHDC(hdc, &native);
        Module1.SetGraphicsHandle(&g, native);
        // A null pen is refused, and the refusal is recorded in g's lastStatus.
        Assert.Equal(Status.InvalidParameter, Module1.DrawPath(&g, null, &path));
        Pen pen;
        Color color;
        Module1.CreatePenHandle(&pen, Module1.ResetColorToBlack(&color), 1f);
        Assert.Equal(Status.Ok, Module1.DrawPath(&g, &pen, &path));
        // The later Ok call leaves the earlier failure in place.
        Assert.Equal(Status.InvalidParameter, g.lastStatus);

        ImageAttributes attributes;
        Module1.CreateImageAttributes(&attributes);
        // ColorAdjustTypeAny is refused for colour keys.
        Assert.Equal(Status.InvalidParameter, Module1.SetImageColorKeys(&attributes, &color, &color, ColorAdjustType.ColorAdjustTypeAny));
        Assert.Equal(Status.Ok, Module1.SetImageWrapMode(&attributes, WrapMode.WrapModeClamp, &color, 1));
        Assert.Equal(Status.InvalidParameter, attributes.lastStatus);
        // An empty remap table (count 0, no map) is refused.
        Assert.Equal(Status.InvalidParameter, Module1.SetImageRemapTable(&attributes, 0, null, ColorAdjustType.ColorAdjustTypeDefault));

        Module1.DisposeImageAttributes(&attributes);
        Module1.DeletePenHandle(&pen);
        Module1.DeletePathHandle(&path);
        Module1.DeleteGraphics(&g);
        Module1.ReleaseDC(null, hdc);
    }

    // A back buffer that cannot be made (for a deleted DC) leaves none: the previous one goes anyway.
    public void BackBufferNotMade()
    {
        var c = Module1.CreateApplicationFrame(Win32.CreateWindow(100, 100, 800, 600))->m_pImp;
        var hdc = Module1.GetDC(c->_hWindow);
        Assert.True(Module1.CreateBackBuffer(c, hdc, 800, 45));
        var previous = c->m_hOriginalContentBmp;
        var deleted = Module1.CreateCompatibleDC(hdc);
        Module1.DeleteDC(deleted);
        // A DC that has been deleted cannot back a compatible bitmap.
        Assert.False(Module1.CreateBackBuffer(c, deleted, 800, 45));
        Assert.True(c->m_hOriginalContentBmp == null);
        // The earlier buffer is gone even though no new one was made.
        Assert.Null(BitmapInfo(previous));
    }
}
