internal partial class Module1
{
    unsafe internal static void InitializeDefaultTheme(AdColorTheme* theme)
    {
        // Each call assigns one theme element four 0–255 components. The entries run in groups:
        // tab-area shadows, right-part buttons, caption bar, notional monitor table and
        // speed-model system buttons.
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultTabAreaShadowLight, 104, 104, 104, 255);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultTabAreaShadowDark, 57, 57, 57, 255);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultTabAreaShadowTop, 149, 149, 149, 255);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultTabAreaShadowBottom, 104, 104, 104, 255);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultRightPartButtonLight, 179, 179, 179, 255);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultRightPartButtonDark, 80, 80, 80, 255);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultRightPartButtonOutline, 164, 164, 164, 255);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultRightPartButtonSelectedLight, 164, 164, 164, 255);
        // In most entries the last component is 255. The mouse-over highlight and background
        // differ here (51 and 8), as do the inner border (38) and the show-more entries (178, 76).
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultRightPartButtonMouseOverHighlight, 255, 255, 255, 51);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultRightPartButtonMouseOverShadow, 45, 45, 45, 255);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultRightPartButtonMouseOverOutline, 73, 73, 73, 255);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultRightPartButtonMouseOverBk, 255, 255, 255, 8);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultRightPartButtonMouseDownHighlight, 255, 255, 255, 255);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultRightPartButtonMouseDownShadow, 255, 255, 255, 255);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultRightPartButtonMouseDownOutline, 255, 255, 255, 255);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultRightPartButtonMouseDownBk, 255, 255, 255, 255);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultRightPartButtonShortCutPage, 255, 255, 255, 255);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultRightPartButtonShortCutNext, 255, 255, 255, 255);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultRightPartButtonShortCutRefresh, 255, 255, 255, 255);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultRightPartButtonShortCutViewEditor, 255, 255, 255, 255);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultRightPartButtonShortCutMiniToolbox, 255, 255, 255, 255);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultRightPartButtonShortCutCachedViewer, 255, 255, 255, 255);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultRightPartButtonShortCutHelp, 255, 255, 255, 255);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultRightPartButtonShowMoreInner, 0, 0, 0, 178);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultRightPartButtonShowMoreInnerGradient, 0, 0, 0, 76);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultRightPartButtonShowMoreOuter, 0, 0, 0, 178);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultRightPartButtonShowMoreOuterGradient, 0, 0, 0, 76);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultCaptionBarLeftBottomShadow, 102, 104, 106, 255);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultCaptionBarRightBottomShadow, 34, 34, 34, 255);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultCaptionBarInnerBorder, 255, 255, 255, 38);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultNotionalMonitorTableItem, 209, 235, 250, 255);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultNotionalMonitorTableItemHotTrack, 198, 232, 247, 255);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementDefaultNotionalMonitorTableItemSelectedFrame, 1, 96, 191, 255);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementSpeedModelSystemButtonHot, 195, 220, 244, 255);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementSpeedModelSystemButtonChecked, 174, 209, 241, 255);
        SetThemeElementColor(theme, AdColorTheme.AdThemeElement.AdElementSpeedModelSystemButtonFrame, 1, 96, 191, 255);
    }

    /// <summary>
    /// Frees the bitmap that LoadButtonImage stored, then runs the base element disposal.
    /// </summary>
    unsafe internal static void ReleaseBitmap(AdDocumentControl* c)
    {
        if (c->m_hbmBackground != null)
        {
            DeleteObject(c->m_hbmBackground);
            // Nulling the handle makes a second call skip DeleteObject instead of deleting the
            // same GDI object twice.
            c->m_hbmBackground = null;
        }
        NoOpElementDispose((AdVisualElementBase*)c);
    }

    /// <summary>
    /// The control's width is split into three equal button segments, each as tall as the control.
    /// </summary>
    unsafe internal static void ResizeDocumentControl(AdDocumentControl* c, int x, int y, int cx, int cy,
        uint uFlags)
    {
        // Integer division: cx = 100 gives 33, so the segments start at 0, 33 and 66. The hit
        // tests below send x = 66..99 to segment 3, and HandleSegmentClick rejects x >= 99.
        c->m_cxButton = cx / 3;
        c->m_cyButton = cy;
        SetElementBounds((AdVisualElementBase*)c, x, y, cx, cy, uFlags);
        // Resets highlight and pressed state after the resize, so a highlight computed for the old
        // segment widths is not kept.
        ClearHoverState(c);
    }

    /// <summary>
    /// Tracks which of the three segments the mouse is over and stores it in m_nButtonHighlight: 1,
    /// 2 or 3, with 0 meaning none.
    /// </summary>
    unsafe internal static void UpdateHoverSegment(AdDocumentControl* c, int x, int y)
    {
        // Bit 0 of m_dwFlags is the display-buttons flag that SetVisible maintains. While it is
        // clear, hover tracking is ignored.
        if (0 == (c->m_dwFlags & 1))
        {
            return;
        }

        //-----------------------------------------------------------
        // Find the button that is highlighted.
        //-----------------------------------------------------------
        if (x < c->m_cxButton)
        {
            // The repaint happens only when the highlighted segment changes, not on every mouse
            // move within the same segment.
            if (1 != c->m_nButtonHighlight)
            {
                c->m_nButtonHighlight = 1;
                InvalidateRect(c->m_hSpeedModelButtons, &c->m_rect, 1/*TRUE*/);
            }
        }
        else if (x < c->m_cxButton * 2)
        {
            if (2 != c->m_nButtonHighlight)
            {
                c->m_nButtonHighlight = 2;
                InvalidateRect(c->m_hSpeedModelButtons, &c->m_rect, 1/*TRUE*/);
            }
        }
        else
        {
            // This branch has no upper bound, so any x at or right of 2 * m_cxButton highlights
            // segment 3.
            if (3 != c->m_nButtonHighlight)
            {
                c->m_nButtonHighlight = 3;
                InvalidateRect(c->m_hSpeedModelButtons, &c->m_rect, 1/*TRUE*/);
            }
        }
    }

    /// <summary>
    /// Drops both hover and pressed state and repaints the button strip. It does nothing while the
    /// buttons are hidden.
    /// </summary>
    unsafe internal static void ClearHoverState(AdDocumentControl* c)
    {
        if (0 == (c->m_dwFlags & 1))
        {
            return;
        }

        c->m_nButtonHighlight = 0;
        c->m_nButtonPressed = 0;
        InvalidateRect(c->m_hSpeedModelButtons, &c->m_rect, 1/*TRUE*/);
    }

    /// <summary>
    /// Records the segment under a mouse press. HandleSegmentClick acts only if the release lands
    /// on the same segment.
    /// </summary>
    unsafe internal static void SetPressedSegment(AdDocumentControl* c, int x, int y)
    {
        if (0 == (c->m_dwFlags & 1))
        {
            return;
        }

        if (x < c->m_cxButton)
        {
            c->m_nButtonPressed = 1;
        }
        else if (x < c->m_cxButton * 2)
        {
            c->m_nButtonPressed = 2;
        }
        else
        {
            c->m_nButtonPressed = 3;
        }

        InvalidateRect(c->m_hSpeedModelButtons, &c->m_rect, 1/*TRUE*/);
    }

    /// <summary>
    /// Finishes a press started by SetPressedSegment. A release on the same segment sends minimize,
    /// restore or close to the maximized document window.
    /// </summary>
    unsafe internal static void HandleSegmentClick(AdDocumentControl* c, int x, int y)
    {
        if (0 == (c->m_dwFlags & 1))
        {
            return;
        }

        // A release outside the strip, the cy by 3*cx area starting at 0,0, cancels the press
        // without sending any command.
        if (y < 0 || y >= (c->m_cyButton) || x < 0 || x >= (c->m_cxButton) * 3)
        {
            c->m_nButtonPressed = 0;
        }
        else
        {
            HWND__* hwndParent = null;
            if (c->m_hwndAdDocumentManager != null)
            {
                // Looks up the maximized client window, which is the window the three buttons act
                // on.
                hwndParent = GetMaximizedClientHandle(c->m_hwndAdDocumentManager, null);
            }

            // With no document manager or no maximized window there is nothing to send to, so the
            // press is cancelled and the strip repainted.
            if (null == hwndParent)
            {
                c->m_nButtonPressed = 0;
                InvalidateRect(c->m_hSpeedModelButtons, &c->m_rect, 1/*TRUE*/);
                return;
            }

            if (x < c->m_cxButton)
            {
                // The command goes out only if the press began on this same segment. For example,
                // pressing segment 1 and releasing over segment 2 sends nothing.
                if (1 == c->m_nButtonPressed)
                {
                    // SendMessage is synchronous, so the child window is already minimized,
                    // restored or closed when this returns.
                    SendMessage(hwndParent, 0x0112/*WM_SYSCOMMAND*/, 0xF020/*SC_MINIMIZE*/, 0);
                }
            }
            else if (x < c->m_cxButton * 2)
            {
                if (2 == c->m_nButtonPressed)
                {
                    SendMessage(hwndParent, 0x0112/*WM_SYSCOMMAND*/, 0xF120/*SC_RESTORE*/, 0);
                }
            }
            else
            {
                if (3 == c->m_nButtonPressed)
                {
                    SendMessage(hwndParent, 0x0112/*WM_SYSCOMMAND*/, 0xF060/*SC_CLOSE*/, 0);
                }
            }

            // After a completed click, hover state is cleared as well as pressed state, since the
            // window under the buttons may have changed.
            c->m_nButtonHighlight = 0;
            c->m_nButtonPressed = 0;
            InvalidateRect(c->m_hSpeedModelButtons, &c->m_rect, 1/*TRUE*/);
        }
    }

    /// <summary>
    /// Has no body, so a parent rectangle change leaves the control unchanged.
    /// </summary>
    unsafe internal static void OnParentRectChanged(AdDocumentControl* c, tagRECT* prcMDIOffset)
    {
    }

    /// <summary>
    /// Has no body. Presses are recorded through SetPressedSegment instead.
    /// </summary>
    unsafe internal static void OnMouseDownHook(AdDocumentControl* c, int x, int y)
    {
    }

    /// <summary>
    /// Loads bitmap resource uRsrcId from hInstRsrc as a DIB section into m_hbmBackground. It
    /// returns true when a handle was obtained.
    /// </summary>
    unsafe internal static bool LoadButtonImage(AdDocumentControl* c, HINSTANCE__* hInstRsrc, uint uRsrcId)
    {
        // The cast places the numeric id in the name pointer, as MAKEINTRESOURCEW does. Zero width
        // and height keep the resource's own size.
        c->m_hbmBackground = (HBITMAP__*)LoadImageW(
                hInstRsrc,
                (char*)(ushort)uRsrcId, //MAKEINTRESOURCEW(uRsrcId)
                0, //IMAGE_BITMAP
                0, //0
                0, //0
                0x2000/*LR_CREATEDIBSECTION*/);
        if (c->m_hbmBackground != null)
        {
            IsBitmapValid(c->m_hbmBackground);
        }

        // On failure the field holds null, so ReleaseBitmap has nothing to delete.
        return c->m_hbmBackground != null;
    }

    /// <summary>
    /// Turns the three-button strip on or off by setting bit 0 of m_dwFlags. Every hover and click
    /// handler above checks that bit.
    /// </summary>
    unsafe internal static void SetVisible(AdDocumentControl* c, bool bShow)
    {
        bool bCurrentState = ((c->m_dwFlags & 1/*AD_DOCUMENT_CONTROL_DISPLAY_BUTTONS*/) != 0);
        // A call that does not change the state returns at once, with no repaint.
        if (bCurrentState == bShow)
        {
            return;
        }

        // Clears the bit first, then sets it again only when showing, so the result depends solely
        // on bShow.
        c->m_dwFlags &= 0xFFFFFFFE/*~AD_DOCUMENT_CONTROL_DISPLAY_BUTTONS*/;
        if (bShow)
        {
            c->m_dwFlags |= 1/*AD_DOCUMENT_CONTROL_DISPLAY_BUTTONS*/;
        }

        // On showing, stale highlight or pressed values from an earlier display are reset before
        // the strip is drawn.
        if ((c->m_dwFlags & 1/*AD_DOCUMENT_CONTROL_DISPLAY_BUTTONS*/) != 0)
        {
            c->m_nButtonHighlight = 0;
            c->m_nButtonPressed = 0;
            InvalidateRect(c->m_hSpeedModelButtons, &c->m_rect, 1);
        }

        // Runs on both show and hide so the base element repaints.
        ClearFlagAndInvalidate((AdVisualElementBase*)c);
    }

    /// <summary>
    /// Process-wide flag, read through GetGlobalFlag.
    /// </summary>
    internal static bool globalFlag;

    internal static bool GetGlobalFlag()
    {
        return globalFlag;
    }

    /// <summary>
    /// Copies the text into m_strProductName, which LayoutNameRects measures and positions.
    /// </summary>
    unsafe internal static void SetProductName(AdDocumentName* c, char* productName)
    {
        AssignChars(&c->m_strProductName, productName);
    }

    /// <summary>
    /// Releases the visual-styles theme handle and the font, nulling each one so a repeated call
    /// does not free them twice.
    /// </summary>
    unsafe internal static void ReleaseResources(AdDocumentName* c)
    {
        if (c->m_hThemeTabBackground != null)
        {
            CloseThemeData(c->m_hThemeTabBackground);
            c->m_hThemeTabBackground = null;
        }

        if (c->m_hFont != null)
        {
            DeleteObject(c->m_hFont);
            c->m_hFont = null;
        }

        NoOpElementDispose((AdVisualElementBase*)c);
    }

    /// <summary>
    /// Sends system command 0xF011 to the main frame, but only while the frame is not maximized and
    /// its states lack bit 2 (exit).
    /// </summary>
    unsafe internal static void BeginCaptionDrag(AdDocumentName* c, int x, int y)
    {
        if (0 == IsZoomed(c->m_hWndMainFrame))
        {
            uint dwFrameStates = 0;
            // With no document pointer the states count as 0, so only the maximized check can
            // block the command.
            if (null != c->m_strDocument.m__myptr)
            {
                dwFrameStates = GetFrameStates(c->m_strDocument.m__myptr);
            }

            if (0 == (dwFrameStates & 2/*AD_FRAMESTATE_EXIT*/))
            {
                SendMessage(c->m_hWndMainFrame, 0x0112/*WM_SYSCOMMAND*/, 0xF011, 0);
            }
        }
    }

    /// <summary>
    /// Toggles the main frame between maximized and restored. It does nothing while the frame
    /// states have bit 1 (mini-exit) set.
    /// </summary>
    unsafe internal static void HandleMaximizeRestoreClick(AdDocumentName* c, int x, int y)
    {
        //----------------------------------------------
        // If the Frame is in MINIEXIT state,
        // then don't do anything
        //----------------------------------------------
        uint dwFrameStates = 0;
        if (null != c->m_strDocument.m__myptr)
        {
            dwFrameStates = GetFrameStates(c->m_strDocument.m__myptr);
        }

        if ((dwFrameStates & 1 /*AD_FRAMESTATE_MINIEXIT*/) != 0)
        {
            return;
        }

        if (0 == IsZoomed(c->m_hWndMainFrame))
        {
            // PostMessageW queues the command, so the frame changes size after the current handler
            // returns rather than inside it.
            PostMessageW(c->m_hWndMainFrame, 0x0112 /*WM_SYSCOMMAND*/, 0xF030/*SC_MAXIMIZE*/, 0);
        }
        else
        {
            PostMessageW(c->m_hWndMainFrame, 0x0112/*WM_SYSCOMMAND*/, 0xF120/*SC_RESTORE*/, 0);
        }
    }

    /// <summary>
    /// Computes where the product name and the document name go within availableArea, and writes
    /// their sizes and rectangles through the pointers.
    /// </summary>
    unsafe internal static void LayoutNameRects(AdDocumentName* c, tagRECT* prodNameRect, tagRECT* docNameRect,
        tagSIZE* prodNameSize, tagSIZE* docNameSize, tagRECT* availableArea)
    {
        MeasureText((AdVisualElementBase*)c, GetBufferChars(&c->m_strProductName), c->m_hFont, prodNameSize);
        // The product width is padded by one scaled row height to leave a gap before the document
        // name.
        prodNameSize->cx = prodNameSize->cx + GetScaledRowHeight();

        MeasureText((AdVisualElementBase*)c, GetBufferChars(&c->m_strDocumentName), c->m_hFont, docNameSize);
        // When the area is narrower than m_cxExitButton, only the document name is placed. The
        // product rectangle collapses to zero width at its given left edge.
        if (availableArea->right - availableArea->left < c->m_cxExitButton)
        {
            int titleCenter = availableArea->left +
                (availableArea->right - availableArea->left) / 2;
            int halfDocNameWidth = docNameSize->cx / 2;
            // The document name is centered but clamped into the area. Area 0..40 with a 60-wide
            // name: center 20, start 20-30 = -10 is clamped to 0, and the end min(40, 60) = 40.
            docNameRect->left = (availableArea->left > titleCenter - halfDocNameWidth) ?
                    availableArea->left : titleCenter - halfDocNameWidth;
            docNameRect->right = (availableArea->right < docNameRect->left + docNameSize->cx) ?
                    availableArea->right : docNameRect->left + docNameSize->cx;
            prodNameRect->right = prodNameRect->left;
        }
        else
        {
            int titleCenter = availableArea->left +
                (availableArea->right - availableArea->left) / 2;
            // Both names are centered as one run. Area 0..300, product 80 and document 120: center
            // 150, half 100, product 50..130 and document 130..250.
            int halfTitleWidth = ((prodNameSize->cx + docNameSize->cx) / 2);
            prodNameRect->left = titleCenter - halfTitleWidth;
            prodNameRect->right = prodNameRect->left + prodNameSize->cx;
            docNameRect->left = prodNameRect->right;
            docNameRect->right = docNameRect->left + docNameSize->cx;
            // If the run would start left of the area, it is pinned to the left edge. Area 0..150
            // with the sizes above: product 0..80, and the document 80..200 is clipped to 150.
            if (prodNameRect->left < availableArea->left)
            {
                prodNameRect->left = availableArea->left;
                prodNameRect->right = prodNameRect->left + prodNameSize->cx;
                docNameRect->left = prodNameRect->right;
                docNameRect->right = (availableArea->right < docNameRect->left + docNameSize->cx) ?
                    availableArea->right : docNameRect->left + docNameSize->cx;
            }
        }

        //---------------------------------------------------------
        // Cache the space for the left portion
        //---------------------------------------------------------
        c->m_cxLeftPortion =
            availableArea->right - availableArea->left - c->m_cxRightPortion;
    }

    internal unsafe static int DrawText(HDC__* hdc, char* lpchText, int cchText,
        tagRECT* lprc, uint format)
    {
        // Forwards unchanged to the wide-character DrawTextW and returns its result.
        return DrawTextW(hdc, lpchText, cchText, lprc, format);
    }

    unsafe internal static int GetToolbarItemIndex(AdImpQuickAccessToolbar* c)
    {
        return c->m_iForegroundMinMax;
    }

    unsafe internal static int GetDocumentNameWidth(AdDocumentName* c)
    {
        return c->m_cxLeftPortion;
    }

    unsafe internal static Gdiplus.Point* SetPoint(Gdiplus.Point* c, int x, int y)
    {
        c->X = x;
        c->Y = y;
        // Returns the same pointer so the call can be used inline as an argument.
        return c;
    }

    unsafe internal static void DisposeGradientBrush(Gdiplus.LinearGradientBrush* c)
    {
        // Releases the gradient brush through the base brush deletion, since the gradient brush is
        // passed as a Brush.
        DeleteBrush((Gdiplus.Brush*)c);
    }

    /// <summary>
    /// Builds a GDI+ pen in caller-owned storage from color and width in world units.
    /// DeletePenHandle releases it.
    /// </summary>
    unsafe internal static Gdiplus.Pen* CreatePenHandle(Gdiplus.Pen* c, Gdiplus.Color* color, float width)
    {
        Gdiplus.Unit unit = Gdiplus.Unit.UnitWorld;
        // nativePen is nulled before the call, so a failed GdipCreatePen1 leaves null, and its
        // status is kept in lastStatus.
        c->nativePen = null;
        c->lastStatus = GdipCreatePen1(GetColorArgb(color), width, unit, &c->nativePen);
        return c;
    }

    unsafe internal static void DeletePenHandle(Gdiplus.Pen* c)
    {
        GdipDeletePen(c->nativePen);
    }

    /// <summary>
    /// Builds an empty native path with the given fill mode in caller-owned storage.
    /// DeletePathHandle releases it, and the status is kept in lastStatus.
    /// </summary>
    unsafe internal static Gdiplus.GraphicsPath* CreatePathHandle(Gdiplus.GraphicsPath* c, Gdiplus.FillMode fillMode)
    {
        c->nativePath = null;
        c->lastStatus = GdipCreatePath(fillMode, &c->nativePath);
        return c;
    }

    unsafe internal static void DeletePathHandle(Gdiplus.GraphicsPath* c)
    {
        GdipDeletePath(c->nativePath);
    }

    /// <summary>
    /// This and the wrappers below route each native status through SetPathStatus or
    /// SetGraphicsStatus and return it.
    /// </summary>
    unsafe internal static Gdiplus.Status ResetPath(Gdiplus.GraphicsPath* c)
    {
        return SetPathStatus(c, GdipResetPath(c->nativePath));
    }

    unsafe internal static Gdiplus.Status AddPathLine(Gdiplus.GraphicsPath* c, Gdiplus.Point* pt1, Gdiplus.Point* pt2)
    {
        // Unpacks the two points and delegates to the integer overload.
        return AddPathLine(c, pt1->X, pt1->Y, pt2->X, pt2->Y);
    }

    unsafe internal static Gdiplus.Status AddPathLine(Gdiplus.GraphicsPath* c, int x1, int y1, int x2, int y2)
    {
        return SetPathStatus(c, GdipAddPathLineI(c->nativePath, x1, y1, x2, y2));
    }

    unsafe internal static Gdiplus.Status AddPathRectangle(Gdiplus.GraphicsPath* c, Gdiplus.Rect* rect)
    {
        return SetPathStatus(c, GdipAddPathRectangleI(c->nativePath, rect->X, rect->Y,
            rect->Width, rect->Height));
    }

    unsafe internal static Gdiplus.Status DrawLine(Gdiplus.Graphics* c, Gdiplus.Pen* pen, int x1, int y1,
        int x2, int y2)
    {
        return SetGraphicsStatus(c, GdipDrawLineI(c->nativeGraphics, pen->nativePen, x1, y1, x2, y2));
    }

    unsafe internal static Gdiplus.Status DrawPath(Gdiplus.Graphics* c, Gdiplus.Pen* pen, Gdiplus.GraphicsPath* path)
    {
        // A null pen or path is passed on as a null native handle rather than dereferenced.
        Gdiplus.GpPen* penNative = null;
        if (pen != null)
        {
            penNative = pen->nativePen;
        }

        Gdiplus.GpPath* pathNative = null;
        if (path != null)
        {
            pathNative = path->nativePath;
        }

        return SetGraphicsStatus(c, GdipDrawPath(c->nativeGraphics, penNative, pathNative));
    }
    
    unsafe internal static Gdiplus.Status FillPath(Gdiplus.Graphics* c, Gdiplus.Brush* brush,
        Gdiplus.GraphicsPath* path)
    {
        // Unlike DrawPath, brush and path are dereferenced directly, so both must be non-null.
        return SetGraphicsStatus(c, GdipFillPath(c->nativeGraphics, brush->nativeBrush, path->nativePath));
    }

    unsafe internal static void SetMainWindowHandle(AdImpApplicationFrame* c, HWND__* hwnd)
    {
        c->m_hWndMain = hwnd;
    }

    unsafe internal static void SetInfoCenterMaxWidth(AdInfoCenterHost* c, int maxWidth)
    {
        c->m_cxLogicalMaxWidth = maxWidth;
    }

    //*******************************************************************
    // The frame (one for the process).
    //*******************************************************************
    unsafe internal static AdImpApplicationFrame* frameInstance;

    /// <summary>
    /// A static window procedure carries no object, so it routes every message to the one frame
    /// held in frameInstance.
    /// </summary>
    unsafe internal static int MDIClientWndProc(HWND__* hWnd, uint uMsg, uint wParam, int lParam)
    {
        return OnMdiClientMessage(frameInstance, hWnd, uMsg, wParam, lParam);
    }

    unsafe internal static int OnMdiClientMessage(AdImpApplicationFrame* c, HWND__* hWnd, uint uMsg, uint wParam, int lParam)
    {
        // The saved original MDI client procedure runs first, so the MDI state is already updated
        // when it is queried below.
        int result = ((delegate* unmanaged[Stdcall]<HWND__*, uint, uint, int, int>)(void*)c->m_wpMDIClientProc)(hWnd, uMsg, wParam, lParam);

        //*******************************************************************
        // A document window was destroyed, activated, restored or maximized:
        // the document window buttons show while the active one is maximized.
        //*******************************************************************
        if (uMsg == 0x0221/*WM_MDIDESTROY*/ || uMsg == 0x0222/*WM_MDIACTIVATE*/ ||
            uMsg == 0x0223/*WM_MDIRESTORE*/ || uMsg == 0x0225/*WM_MDIMAXIMIZE*/)
        {
            int bMaximized = 0;
            // WM_MDIGETACTIVE writes the active child's maximized flag into bMaximized through
            // lParam.
            SendMessage(hWnd, 0x0229/*WM_MDIGETACTIVE*/, 0, (int)&bMaximized);
            SetDocumentControlVisible(c, bMaximized != 0);
        }

        return result;
    }

    /// <summary>
    /// Moves both application buttons to the same position. Neither is null-checked here, so both
    /// must exist.
    /// </summary>
    unsafe internal static void ForwardButtonContextMouse(AdImpApplicationFrame.ApplicationButtonContext* c, int x, int y)
    {
        MoveButtonWindow(c->m_NamedApplicationButton, x, y);
        MoveButtonWindow(c->m_AnonymousApplicationButton, x, y);
    }

    unsafe internal static AdApplicationButton* GetApplicationButton(AdImpApplicationFrame.ApplicationButtonContext* c)
    {
        // Only the named button is returned. The anonymous one is reached just through the
        // context's own helpers.
        return c->m_NamedApplicationButton;
    }

    unsafe internal static bool IsButtonEnabled(AdImpApplicationFrame.ApplicationButtonContext* c)
    {
        return c->m_bEnabled;
    }

    unsafe internal static void SetButtonEnabled(AdImpApplicationFrame.ApplicationButtonContext *c, bool bEnable)
    {
        // The flag is stored even when no buttons exist, so IsButtonEnabled reports the last
        // request.
        c->m_bEnabled = bEnable;
        if (c->m_NamedApplicationButton != null)
        {
            EnableButton(c->m_NamedApplicationButton, bEnable);
        }

        if (c->m_AnonymousApplicationButton != null)
        {
            EnableButton(c->m_AnonymousApplicationButton, bEnable);
        }
    }

    unsafe internal static HINSTANCE__* GetInstanceHandle(AdImpApplicationFrame* c)
    {
        // Reads the instance handle stored with the main frame window, or returns null when the
        // handle does not name a live window.
        return IsWindow(c->m_hWndMainFrame) != 0 ? (HINSTANCE__*)GetWindowLongW(c->m_hWndMainFrame, -6/*GWLP_HINSTANCE*/) : null;
    }

    unsafe internal static void NotifyMdiClientState(bool bOpened)
    {
        // Returns without effect until the frame instance has been set.
        if (null == frameInstance)
        {
            return;
        }

        SetDocumentControlVisible(frameInstance, bOpened);
    }

    unsafe internal static void SetDocumentControlVisible(AdImpApplicationFrame* c, bool bOpened)
    {
        AdDocumentControl* documentControl = GetDocumentControl(c);
        if (documentControl != null)
        {
            SetVisible(documentControl, bOpened);
            // After the strip is shown or hidden, the frame re-lays out its elements.
            InvalidateFrameLayout(c); // the buttons take their place at the menu bar's right
        }
    }

    unsafe internal static bool SetMainMenu(AdImpApplicationFrame* c, HMENU__* hMainMenu)
    {
        // Stores the handle and returns true unconditionally.
        c->m_hMainMenu = hMainMenu;
        return true;
    }

    unsafe internal static bool SetMainFrameWindow(AdImpApplicationFrame* c, HWND__* hWndMainFrame)
    {
        c->m_hWndMainFrame = hWndMainFrame;
        return true;
    }

    /// <summary>
    /// Makes a same-size DIB-section copy. The frame keeps the copy, and the caller's bitmap stays
    /// the caller's.
    /// </summary>
    unsafe internal static HBITMAP__* CopyBitmap(AdImpApplicationFrame* c, HBITMAP__* hSrcBitmap)
    {
        return (HBITMAP__*)CopyImage(hSrcBitmap, 0/*IMAGE_BITMAP*/, 0, 0, 0x2000/*LR_CREATEDIBSECTION*/);
    }

    unsafe internal static bool SetAuxBitmap(AdImpApplicationFrame* c, HBITMAP__* hBitmap)
    {
        // The stored handle is the copy. On failure the field becomes null and false is returned.
        c->m_hApplicationDocumentsBmp = CopyBitmap(c, hBitmap);
        if (null == c->m_hApplicationDocumentsBmp)
        {
            return false;
        }

        return true;
    }

    unsafe internal static bool SetBackBitmap(AdImpApplicationFrame* c, HBITMAP__* hBitmap)
    {
        c->m_hSpeedModelAppDocumentsBmp = CopyBitmap(c, hBitmap);
        if (null == c->m_hSpeedModelAppDocumentsBmp)
        {
            return false;
        }

        return true;
    }

    unsafe internal static bool SetFrameIcon(AdImpApplicationFrame* c, HICON__* hIcon)
    {
        // Copies the icon at its own size, so the frame keeps its own icon handle.
        c->m_hAppIcon = (HICON__*)CopyImage(hIcon, 1/*IMAGE_ICON*/, 0, 0, 0x2000/*LR_CREATEDIBSECTION*/);
        if (null == c->m_hAppIcon)
        {
            return false;
        }

        return true;
    }

    unsafe internal static void SetSkipProductNameUpdate(AdImpApplicationFrame* c, bool bSkipProductNameUpdate)
    {
        c->m_bSkipProductNameUpdate = bSkipProductNameUpdate;
    }

    unsafe internal static bool SetCharacterSet(AdImpApplicationFrame* c, AdApplicationFrame.Ad_Product_Character_Set nCharSet)
    {
        c->m_nCharSet = nCharSet;
        return true;
    }

    unsafe internal static bool SetButtonBitmaps(AdImpApplicationFrame* c, HBITMAP__* hBitmap, HBITMAP__* hHotBitmap,
        HBITMAP__* hSelectedBitmap)
    {
        // All three copies are made before any is checked. A single failure returns false but
        // leaves the successful copies in the back-button context.
        c->m_BackButtonContext.m_hBitmap = CopyBitmap(c, hBitmap);
        c->m_BackButtonContext.m_hHotBitmap = CopyBitmap(c, hHotBitmap);
        c->m_BackButtonContext.m_hSelectedBitmap = CopyBitmap(c, hSelectedBitmap);
        if (c->m_BackButtonContext.m_hBitmap == null ||
            c->m_BackButtonContext.m_hHotBitmap == null || c->m_BackButtonContext.m_hSelectedBitmap == null)
        {
            return false;
        }

        return true;
    }

    unsafe internal static bool SetRibbonBitmaps(AdImpApplicationFrame* c, HBITMAP__* hBitmap, HBITMAP__* hHotBitmap,
        HBITMAP__* hSelectedBitmap)
    {
        // Same as SetButtonBitmaps, but the three copies go to the forward-button context.
        c->m_ForwardButtonContext.m_hBitmap = CopyBitmap(c, hBitmap);
        c->m_ForwardButtonContext.m_hHotBitmap = CopyBitmap(c, hHotBitmap);
        c->m_ForwardButtonContext.m_hSelectedBitmap = CopyBitmap(c, hSelectedBitmap);
        if (c->m_ForwardButtonContext.m_hBitmap == null ||
            c->m_ForwardButtonContext.m_hHotBitmap == null ||
            c->m_ForwardButtonContext.m_hSelectedBitmap == null)
        {
            return false;
        }

        return true;
    }

    unsafe internal static void RestoreWndProc(AdImpApplicationFrame* c)
    {
        if (null != c->m_hWndMDIClient)
        {
            // Puts back the procedure saved in m_wpMDIClientProc, so the MDI client stops going
            // through MDIClientWndProc.
            SetWindowLongW(c->m_hWndMDIClient, -4/*GWLP_WNDPROC*/, c->m_wpMDIClientProc);
        }
    }

    unsafe internal static int TranslateMessageFilter(AdImpApplicationFrame* c, tagMSG* pMsg)
    {
        // The handler's result is discarded, and this method returns 0 in every case.
        if (null != c->m_pExceptionHandler)
        {
            InvokeMessageFilter(c->m_pExceptionHandler, pMsg);
        }

        return 0;
    }

    //*****************************************************
    // The handler is a C++ object: its first virtual function
    // filters the message.
    //*****************************************************
    unsafe internal static int InvokeMessageFilter(void* pHandler, tagMSG* pMsg)
    {
        // Reads the object's first pointer as its vtable, calls entry 0 with the object as this,
        // and returns that entry's int result.
        return ((delegate* unmanaged[Thiscall]<void*, tagMSG*, int>)(**(void***)pHandler))(pHandler, pMsg);
    }

    unsafe internal static AdImpMenuBar* GetImpMenuBar(AdImpApplicationFrame* c)
    {
        // Looks up the menu-bar element in the frame and casts it. The wrappers below treat a null
        // result as no menu bar.
        return (AdImpMenuBar*)GetFrameElement(c, ElementMenuBar);
    }

    unsafe internal static bool IsMenuBarTracking(AdImpApplicationFrame* c)
    {
        AdImpMenuBar* menubar = GetImpMenuBar(c);
        if (menubar != null)
        {
            // With no menu bar, these queries report false.
            return IsModalLoopActive(menubar);
        }

        return false;
    }

    unsafe internal static bool IsMenuBarActive(AdImpApplicationFrame* c)
    {
        AdImpMenuBar* menubar = GetImpMenuBar(c);
        if (menubar != null)
        {
            return HasSelectedItem(menubar);
        }

        return false;
    }

    unsafe internal static bool SetMenuBarFocusState(AdImpApplicationFrame* c, bool onFocus)
    {
        AdImpMenuBar* menubar = GetImpMenuBar(c);
        if (menubar != null)
        {
            return SetFocusState(menubar, onFocus);
        }

        return false;
    }

    unsafe internal static void SetMenuBarVisible(AdImpApplicationFrame* c, bool bShow)
    {
        AdImpMenuBar* menubar = GetImpMenuBar(c);
        if (menubar != null)
        {
            SetImpMenuBarVisible(menubar, bShow);
        }
    }

    unsafe internal static bool IsMenuBarFocusable(AdImpApplicationFrame* c)
    {
        AdImpMenuBar* menubar = GetImpMenuBar(c);
        if (menubar != null)
        {
            // The focusable answer is whatever IsPopupSuppressed returns for the menu bar.
            return IsPopupSuppressed(menubar);
        }

        return false;
    }

    unsafe internal static bool ActivateMenuItem(AdImpApplicationFrame* c, int index)
    {
        // A popup opens only when the frame is initialized, its main window is in the foreground
        // and a menu bar exists. Otherwise the result is false.
        if (!IsFrameInitialized(c))
        {
            return false;
        }

        if (c->m_hWndMainFrame != GetForegroundWindow())
        {
            return false;
        }

        AdImpMenuBar* menubar = GetImpMenuBar(c);
        if (null == menubar)
        {
            return false;
        }

        // Opens the popup for item index and reports success without checking the index.
        ShowItemPopup(menubar, index);
        return true;
    }

    unsafe internal static void CloseMenuBarMode(AdImpApplicationFrame* c)
    {
        AdImpMenuBar* menubar = GetImpMenuBar(c);
        if (null == menubar)
        {
            return;
        }

        // Clears the menu bar's selection. Without a menu bar the call does nothing.
        ClearSelectionState(menubar);
    }

    unsafe internal static bool CreateBackBuffer(AdImpApplicationFrame* c, HDC__* hdcWindow,
        int cx, int cy)
    {
        // Any previous buffer is deleted before a new one is made, so repeated calls replace it
        // rather than keep both.
        if (null != c->m_hOriginalContentBmp)
        {
            DeleteObject(c->m_hOriginalContentBmp);
            c->m_hOriginalContentBmp = null;
        }

        // The bitmap matches hdcWindow's format at cx by cy. On failure the field is null and
        // false is returned.
        c->m_hOriginalContentBmp = CreateCompatibleBitmap(hdcWindow, cx, cy);
        return c->m_hOriginalContentBmp != null;
    }

    unsafe internal static void ResetButtonContext(AdImpApplicationFrame* c)
    {
        // Refreshes whichever of the two application buttons in m_context exist.
        RefreshApplicationButtons(&c->m_context);
    }

    unsafe internal static void RefreshApplicationButtons(AdImpApplicationFrame.ApplicationButtonContext* c)
    {
        if (c->m_NamedApplicationButton != null)
        {
            RefreshButton(c->m_NamedApplicationButton);
        }

        if (c->m_AnonymousApplicationButton != null)
        {
            RefreshButton(c->m_AnonymousApplicationButton);
        }
    }

    unsafe internal static void ResetApplicationButtonFocus(AdImpApplicationFrame* c)
    {
        AdApplicationButton* button = GetApplicationButton(&c->m_context);
        if (button != null)
        {
            // Clears the button's top-most and left-button-down state and repaints it before focus
            // moves away.
            SetButtonTopMost(button, false);
            SetMouseLeftDown(button, false);
            InvalidateButtonWindow(button, false);
        }

        //***********************************
        // Set focus to the frame's main window
        if (frameInstance != null)
        {
            // Focus goes to the main window of the global frame instance, not of c.
            SetFocus(GetFrameMainWindow(frameInstance));
        }
    }

    unsafe internal static void OnMouseWheelScroll(AdImpApplicationFrame* c, int nOffset)
    {
        //*******************************************************************
        // Tell the info center host whether the offset is positive.
        //*******************************************************************
        if (c->m_pAdInfoCenterHost != null)
        {
            // Only the sign reaches the host: any positive offset passes true, and zero or
            // negative passes false.
            SetFrameHostOffset(c->m_pAdInfoCenterHost, (nOffset > 0) ? true : false);
        }
    }

    /// <summary>
    /// Releases the helper's resources, then frees the object itself only when bit 0 of e is set.
    /// After a freeing call the returned pointer must not be dereferenced.
    /// </summary>
    unsafe internal static void* DestroyVistaHelper(AdVistaAPIHelper* c, uint e)
    {
        ReleaseVistaHelper(c);
        if ((e & 1/*delete_flag*/) != 0)
        {
            delete(c);
        }

        return c;
    }
    unsafe internal static void* DestroyApplicationFrameHost(AdApplicationFrameHost* c, uint e)
    {
        // Same release-then-optional-free pattern as DestroyVistaHelper, for the frame host.
        ReleaseFrameHost(c);

        if ((e & 1/*delete_flag*/) != 0)
        {
            delete(c);
        }

        return c;
    }

    unsafe internal static void PaintBackgroundBuffer(AdImpApplicationFrame* c, tagPAINTSTRUCT* ps)
    {
        // An empty or inverted content area means nothing to paint.
        if (c->m_rcArea_content.bottom <= c->m_rcArea_content.top)
        {
            return;
        }

        // Painting happens only when a content bitmap exists. Otherwise this method draws nothing.
        bool bContentBackground = (null != c->m_hContentBmp);
        if (bContentBackground)
        {
            //*************************************************
            // The original application document area bitmap is available, then
            // draw the offscreen background.
            //*************************************************
            HDC__* hCompatibleDC = CreateCompatibleDC(ps->hdc);
            int nSaveDC = SaveDC(hCompatibleDC);

            // The buffer spans from 0,0 to the content area's right and bottom, so content
            // coordinates serve in both DCs unchanged.
            HBITMAP__* hBitmap = CreateCompatibleBitmap(ps->hdc,
                c->m_rcArea_content.right,
                c->m_rcArea_content.bottom);
            HBITMAP__* hOldBitmap = (HBITMAP__*)SelectObject(hCompatibleDC, hBitmap);

            // First the saved content from m_hdcContent is copied into the buffer as the
            // background.
            BitBlt(hCompatibleDC,
                c->m_rcArea_content.left,
                c->m_rcArea_content.top,
                c->m_rcArea_content.right - c->m_rcArea_content.left,
                c->m_rcArea_content.bottom - c->m_rcArea_content.top,
                c->m_hdcContent,
                c->m_rcArea_content.left,
                c->m_rcArea_content.top,
                0xCC0020/*SRCCOPY*/);

            // The elements then draw over that background off screen, and the result is copied to
            // the window in a single blit.
            PaintVisualElements(c, hCompatibleDC, ps->rcPaint);

            BitBlt(ps->hdc,
                c->m_rcArea_content.left,
                c->m_rcArea_content.top,
                c->m_rcArea_content.right - c->m_rcArea_content.left,
                c->m_rcArea_content.bottom - c->m_rcArea_content.top,
                hCompatibleDC,
                c->m_rcArea_content.left,
                c->m_rcArea_content.top,
                0xCC0020/*SRCCOPY*/);

            // The old bitmap is selected back before the buffer is deleted, because a bitmap still
            // selected into a DC cannot be deleted.
            SelectObject(hCompatibleDC, hOldBitmap);
            DeleteObject(hBitmap);

            // RestoreDC undoes any DC changes the elements made before the memory DC is destroyed.
            RestoreDC(hCompatibleDC, nSaveDC);
            DeleteDC(hCompatibleDC);
        }
    }

    unsafe internal static void PaintVisualElements(AdImpApplicationFrame* c, HDC__* hdc, tagRECT rcPaint)
    {
        //*************************************************
        // Each visible element that the paint rectangle
        // touches draws itself into hdc.
        //*************************************************
        for (uint i = 0; i < GetVectorSize(&c->_visualElements); i++)
        {
            AdVisualElementBase* element = *GetVectorElementAt(&c->_visualElements, i);
            // The overlap test is strict, so edges that only touch are skipped. An element at
            // 0..10 and a paint rectangle at 10..20 fail 10 < 10 and are not drawn.
            if (element != null && IsVisible(element) &&
                element->m_rcBounds.left < rcPaint.right && rcPaint.left < element->m_rcBounds.right &&
                element->m_rcBounds.top < rcPaint.bottom && rcPaint.top < element->m_rcBounds.bottom)
            {
                OnParentDcChanged(element, hdc);
            }
        }
    }

    unsafe internal static uint GetFrameStates(AdImpApplicationFrame* c)
    {
        // The states are stored as an int. Bit 0 (value 1) is mini-exit and bit 1 (value 2) is
        // exit, as the checks above read them.
        return (uint)(c->m_dwFrameStates);
    }

    /// <summary>
    /// Replaces every state bit at once and returns the previous value so the caller can restore
    /// it.
    /// </summary>
    unsafe internal static uint SetFrameStates(AdImpApplicationFrame* c, uint dwFrameStates)
    {
        uint dwOldState = (uint)(c->m_dwFrameStates);
        c->m_dwFrameStates = (int)dwFrameStates;

        return dwOldState;
    }
}
