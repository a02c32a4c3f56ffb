internal unsafe partial class Module1
{
    /// <summary>
    /// Does nothing until the frame has elements. Then it forwards the point to the application
    /// button context, lets the document control recompute from its parent rectangle, and lets the
    /// info center host show its context menu at xPos, yPos.
    /// </summary>
    internal static void HandleContextMenuAt(AdImpApplicationFrame* c, int xPos, int yPos)
    {
        if (0UL == GetVectorSize(&c->_visualElements))
        {
        }
        else
        {
            ForwardButtonContextMouse(&c->_applicationButtonContext, xPos, yPos);
            var documentControl = GetDocumentControl(c);
            if (!(null == documentControl))
            {
                OnParentRectChanged(documentControl, null);
            }
            var infoCenterHost = GetInfoCenterHost(c);
            if (!(null == infoCenterHost))
            {
                ShowInfoCenterContextMenu(infoCenterHost, xPos, yPos);
            }
        }
    }

    internal static void RecalculateLayout(AdImpApplicationFrame* c)
    {
        // The width passed is the frame width less the resizing border, at sizing stage 0.
        LayoutFrameElements(c, c->_nApplicationFrameWidth - c->_nResizingBorderWidth, 0);
        GetRibbonHeight(c);
    }

    // The scaled metrics, each measured once (bit 0 of its flags: measured).
    internal static int captionBarHeight;
    internal static uint captionBarHeightFlags;
    internal static int iconSize;
    internal static uint iconSizeFlags;
    internal static int menuBarHeight;
    internal static uint menuBarHeightFlags;
    internal static int noOffset;
    internal static uint noOffsetFlags;
    internal static int tabHeight;
    internal static uint tabHeightFlags;
    internal static int rowHeight;
    internal static uint rowHeightFlags;

    // The resize cursors, each loaded once (bits 0 to 3 of resizeCursorFlags).
    internal static uint resizeCursorFlags;
    internal static HICON__* sizeNsCursor;
    internal static HICON__* sizeNeswCursor;
    internal static HICON__* sizeNwseCursor;
    internal static HICON__* sizeWeCursor;

    internal static int GetCaptionBarHeight()
    {
        var needsInit = !(0 != (captionBarHeightFlags & 1));
        if (needsInit)
        {
            // The scale factor is read only on the first call; a later change to it does not reach
            // the cached value. The bit is set before the computation and cleared in finally if it
            // throws, so a failed first call is retried.
            captionBarHeightFlags |= 1;
            var initialized = false;
            try
            {
                captionBarHeight = (int)(24.0 * GetScaleFactor());
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    captionBarHeightFlags = captionBarHeightFlags & 0xFFFFFFFE;
                }
            }
        }
        int height;
        // Never below SM_CYCAPTION (4): at scale 1.5, 24 * 1.5 = 36 is returned unless the system
        // caption is taller.
        if (captionBarHeight > GetSystemMetrics(4))
        {
            height = captionBarHeight;
        }
        else
        {
            height = GetSystemMetrics(4);
        }
        return height;
    }

    internal static int GetScaledIconSize()
    {
        var needsInit = !(0 != (iconSizeFlags & 1));
        if (needsInit)
        {
            iconSizeFlags |= 1;
            var initialized = false;
            try
            {
                // The cast truncates: at scale 1.1, 24 * 1.1 = 26.4 becomes 26.
                iconSize = (int)(24.0 * GetScaleFactor());
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    iconSizeFlags = iconSizeFlags & 0xFFFFFFFE;
                }
            }
        }
        return iconSize;
    }

    internal static int GetMenuBarHeight()
    {
        var needsInit = !(0 != (menuBarHeightFlags & 1));
        if (needsInit)
        {
            menuBarHeightFlags |= 1;
            var initialized = false;
            try
            {
                menuBarHeight = (int)(21.0 * GetScaleFactor());
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    menuBarHeightFlags = menuBarHeightFlags & 0xFFFFFFFE;
                }
            }
        }
        int height;
        // Never below SM_CYMENU (15): at scale 1.25, 21 * 1.25 = 26.25 truncates to 26.
        if (menuBarHeight > GetSystemMetrics(15))
        {
            height = menuBarHeight;
        }
        else
        {
            height = GetSystemMetrics(15);
        }
        return height;
    }

    internal static int GetScaledNoOffset()
    {
        var needsInit = !(0 != (noOffsetFlags & 1));
        if (needsInit)
        {
            noOffsetFlags |= 1;
            var initialized = false;
            try
            {
                // 0.0 times any finite scale factor is 0, so this stays 0.
                noOffset = (int)(0.0 * GetScaleFactor());
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    noOffsetFlags = noOffsetFlags & 0xFFFFFFFE;
                }
            }
        }
        return noOffset;
    }

    internal static int GetScaledTabHeight()
    {
        var needsInit = !(0 != (tabHeightFlags & 1));
        if (needsInit)
        {
            tabHeightFlags |= 1;
            var initialized = false;
            try
            {
                // At scale 1.5, 17 * 1.5 = 25.5 truncates to 25.
                tabHeight = (int)(17.0 * GetScaleFactor());
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    tabHeightFlags = tabHeightFlags & 0xFFFFFFFE;
                }
            }
        }
        return tabHeight;
    }

    internal static int GetScaledRowHeight()
    {
        var needsInit = !(0 != (rowHeightFlags & 1));
        if (needsInit)
        {
            rowHeightFlags |= 1;
            var initialized = false;
            try
            {
                rowHeight = (int)(15.0 * GetScaleFactor());
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    rowHeightFlags = rowHeightFlags & 0xFFFFFFFE;
                }
            }
        }
        return rowHeight;
    }

    /// <summary>
    /// Shows the main frame's system menu at ptScreen (screen coordinates), with its items enabled
    /// for the window state and the frame's state bits, and posts the chosen command back to the
    /// main frame. Always returns true, also when the window or menu is missing and nothing is
    /// shown.
    /// </summary>
    internal static bool ShowSystemMenu(AdImpApplicationFrame* c, HWND__* hWndMainFrame, HWND__* hWndAppFrame, tagPOINT* ptScreen)
    {
        HMENU__* systemMenu;
        uint command;
        uint states;

        var skip = IsWindow(hWndMainFrame) == 0;
        if (!skip)
        {
            systemMenu = GetSystemMenu(hWndMainFrame, 0);
            skip = IsMenu(systemMenu) == 0;
            if (!skip)
            {
                // Not maximized: SC_MOVE (61456), SC_SIZE (61440), SC_MINIMIZE (61472) and
                // SC_MAXIMIZE (61488) are enabled, and SC_RESTORE (61728) is grayed (3: MF_GRAYED
                // | MF_DISABLED). The frame's state bits may then gray some of them again.
                skip = IsZoomed(hWndMainFrame) == 0;
                if (skip)
                {
                    EnableMenuItem(systemMenu, 61456, 0);
                    EnableMenuItem(systemMenu, 61440, 0);
                    EnableMenuItem(systemMenu, 61472, 0);
                    EnableMenuItem(systemMenu, 61488, 0);
                    EnableMenuItem(systemMenu, 61728, 3);
                    states = GetFrameStates(c);
                    // Bit 1 of the frame states grays move, and bit 0 grays size and maximize.
                    // Everything is enabled first because the system menu keeps item states from
                    // one call to the next.
                    var notSet = (states & 2) == 0;
                    if (!notSet)
                    {
                        EnableMenuItem(systemMenu, 61456, 3);
                    }
                    notSet = (states & 1) == 0;
                    if (!notSet)
                    {
                        EnableMenuItem(systemMenu, 61440, 3);
                        EnableMenuItem(systemMenu, 61488, 3);
                    }
                }
                else
                {
                    // Maximized: restore is enabled unless bit 0 of the frame states is set.
                    // Minimize stays available, and move, size and maximize are grayed.
                    EnableMenuItem(systemMenu, 61728, 0);
                    states = GetFrameStates(c);
                    skip = (states & 1) == 0;
                    if (!skip)
                    {
                        EnableMenuItem(systemMenu, 61728, 3);
                    }
                    EnableMenuItem(systemMenu, 61472, 0);
                    EnableMenuItem(systemMenu, 61456, 3);
                    EnableMenuItem(systemMenu, 61440, 3);
                    EnableMenuItem(systemMenu, 61488, 3);
                }
                // 384 is TPM_RETURNCMD | TPM_RIGHTBUTTON. The chosen item's id comes back as the
                // return value instead of being sent as a message, and 0 means the menu was
                // dismissed.
                command = (uint)TrackPopupMenu(systemMenu, 384, ptScreen->x, ptScreen->y, 0, hWndMainFrame, null);
                skip = command == 0;
                if (!skip)
                {
                    // Only ids from 3840 up are posted, as WM_SYSCOMMAND (274), so the main frame
                    // runs the command after the menu has closed.
                    if (command >= 3840)
                    {
                        PostMessageW(hWndMainFrame, 274, command, 0);
                    }
                }
                else
                {
                    // If the menu was dismissed while Alt (VK_MENU, 18) is down (high bit 32768 of
                    // GetAsyncKeyState), the menu bar leaves its focus state.
                    skip = (GetAsyncKeyState(18) & 32768) == 0;
                    if (!skip)
                    {
                        SetMenuBarFocusState(c, false);
                    }
                }
            }
        }
        return true;
    }

    internal static bool IsFrameInitialized(AdImpApplicationFrame* c)
    {
        return 0 != c->_bInitialized;
    }

    /// <summary>
    /// Returns 1 only when _pAppButton exists and its application menu is open, else 0.
    /// </summary>
    internal static int IsDocumentActive(AdImpApplicationFrame* c)
    {
        int result;
        if (c->_pAppButton != null)
        {
            result = IsApplicationMenuOpen(c->_pAppButton) ? 1 : 0;
        }
        else
        {
            result = 0;
        }
        return result;
    }

    internal static int GetStatusBarHeight(AdImpApplicationFrame* c)
    {
        return QueryFrameValue(c, 9, null);
    }

    internal static int GetRibbonHeight(AdImpApplicationFrame* c)
    {
        return QueryFrameValue(c, 11, null);
    }

    internal static HWND__* GetClientWindowHandle(AdImpApplicationFrame* c)
    {
        return (HWND__*)QueryFrameValue(c, 13, null);
    }

    internal static HWND__* GetMaximizedClientHandle(AdImpApplicationFrame* c, int* pbMaximized)
    {
        return (HWND__*)QueryFrameValue(c, 14, pbMaximized);
    }

    internal static int GetRedrawState(AdImpApplicationFrame* c, int* pbErase)
    {
        return QueryFrameValue(c, 15, pbErase);
    }

    internal static HWND__* GetHostWindowHandle(AdImpApplicationFrame* c)
    {
        HWND__* result;
        if (GetVectorSize(&c->_visualElements) <= ElementInfoCenterHost)
        {
            result = null;
        }
        else
        {
            var infoCenterHost = GetInfoCenterHost(c);
            if (infoCenterHost == null)
            {
                result = null;
            }
            else
            {
                result = GetHostWindowHandle(infoCenterHost);
            }
        }
        return result;
    }

    internal static void SetHostEnabled(AdImpApplicationFrame* c, int bEnable)
    {
        var tooFew = GetVectorSize(&c->_visualElements) <= ElementInfoCenterHost;

        if (!tooFew)
        {
            var infoCenterHost = GetInfoCenterHost(c);
            var missing = null == infoCenterHost;
            if (!missing)
            {
                SetHostEnabled(infoCenterHost, bEnable);
            }
        }
    }

    internal static void RedrawHost(AdImpApplicationFrame* c)
    {
        var infoCenterHost = GetInfoCenterHost(c);
        var missing = infoCenterHost == null;
        if (!missing)
        {
            RefreshInfoCenter(infoCenterHost);
            InvalidateRect(c->_hWindow, null, 1);
        }
    }

    /// <summary>
    /// Returns the MDI client's active document window, maximized or not, or the main frame window
    /// when there is none.
    /// </summary>
    internal static HWND__* GetActiveWindowHandle(AdImpApplicationFrame* c)
    {
        var clientHandle = GetMaximizedClientHandle(c, null);
        var missing = clientHandle == null;

        HWND__* result;
        if (missing)
        {
            result = c->_hWndMainFrame;
        }
        else
        {
            result = clientHandle;
        }
        return result;
    }

    internal static void MarkFrameDirty(AdImpApplicationFrame* c)
    {
        // The layout and repaint run before _bSupressOnSize is set, so they see the flag as it
        // was.
        InvalidateFrameLayout(c);
        c->_bSupressOnSize = 1;
    }

    internal static void OnLButtonDown(AdImpApplicationFrame* c, uint nFlags, tagPOINT point)
    {
        HandleLButtonDown(c, nFlags, point);
    }

    internal static void OnLButtonUp(AdImpApplicationFrame* c, uint nFlags, tagPOINT point)
    {
        HandleLButtonUp(c, nFlags, point);
    }

    internal static void OnRButtonDown(AdImpApplicationFrame* c, uint nFlags, tagPOINT point)
    {
        HandleRButtonDown(c, nFlags, point);
    }

    internal static void OnRButtonUp(AdImpApplicationFrame* c, uint nFlags, tagPOINT point)
    {
        HandleRButtonUp(c, nFlags, point);
    }

    internal static void OnMouseMove(AdImpApplicationFrame* c, uint nFlags, tagPOINT point)
    {
        HandleMouseMove(c, nFlags, point);
    }

    internal static void OnMouseLeave(AdImpApplicationFrame* c)
    {
        HandleMouseLeave(c);
    }

    internal static void OnPaintNonClient(AdImpApplicationFrame* c)
    {
        PaintNonClientArea(c);
    }

    internal static void OnLButtonDblClk(AdImpApplicationFrame* c, uint nFlags, tagPOINT point)
    {
        HandleLButtonDblClk(c, nFlags, point);
    }

    internal static int OnNotify(AdImpApplicationFrame* c, uint id, tagNMHDR* pHeader, int* pResult)
    {
        return HandleNotify(c, id, pHeader, pResult);
    }

    // The frame's visual elements, by their index in _visualElements (the frame creates them in this order).
    internal const uint ElementApplicationButton = 0;
    internal const uint ElementQuickAccessToolbar = 1;
    internal const uint ElementCaptionBar = 2;
    internal const uint ElementInfoCenterHost = 3;
    internal const uint ElementSystemButtons = 4;
    internal const uint ElementMenuBar = 5;
    internal const uint ElementDocumentControl = 6;

    /// <summary>
    /// Returns null for an index at or past the element count, so every typed getter is null when
    /// the frame has fewer elements. A slot itself may also hold null.
    /// </summary>
    internal static AdVisualElementBase* GetFrameElement(AdImpApplicationFrame* c, uint nIndex)
    {
        if (GetVectorSize(&c->_visualElements) <= nIndex)
        {
            return null;
        }
        return *GetVectorElementAt(&c->_visualElements, nIndex);
    }

    internal static AdDocumentName* GetCaptionBar(AdImpApplicationFrame* c)
    {
        return (AdDocumentName*)GetFrameElement(c, ElementCaptionBar);
    }

    internal static AdDocumentControl* GetDocumentControl(AdImpApplicationFrame* c)
    {
        return (AdDocumentControl*)GetFrameElement(c, ElementDocumentControl);
    }

    internal static AdInfoCenterHost* GetInfoCenterHost(AdImpApplicationFrame* c)
    {
        return (AdInfoCenterHost*)GetFrameElement(c, ElementInfoCenterHost);
    }

    internal static AdImpQuickAccessToolbar* GetQuickAccessToolbar(AdImpApplicationFrame* c)
    {
        return (AdImpQuickAccessToolbar*)GetFrameElement(c, ElementQuickAccessToolbar);
    }

    internal static bool IsQuickAccessEnabled(AdImpApplicationFrame* c)
    {
        var toolbar = GetQuickAccessToolbar(c);
        return toolbar != null && IsEnabled((AdVisualElementBase*)toolbar);
    }

    internal static void RefreshCaption(AdDocumentName* c)
    {
        if (c != null)
        {
            InvalidateBounds((AdVisualElementBase*)c, 0, 0);
        }
    }

    // One of the frame's values. Its MDI client's active document window (14: WM_MDIGETACTIVE,
    // *pValue: whether it is maximized) the frame knows; for the others (9 the status bar's height,
    // 11 the ribbon's, 13 the MDI client, 15 the redraw state) it asks the main frame window (the host),
    // which answers the registered message "AdApplicationFrameQuery" (wParam: nQuery, lParam: pValue).
    internal static int QueryFrameValue(AdImpApplicationFrame* c, int nQuery, int* pValue)
    {
        if (nQuery == 14)
        {
            // 0x0229 is WM_MDIGETACTIVE. It goes straight to the MDI client, not to the host.
            return SendMessage(c->m_hWndMDIClient, 0x0229, 0, (int)pValue);
        }
        // RegisterWindowMessageW returns the same id for the same name within the session, so host
        // and frame agree on the message without sharing a constant.
        fixed (char* name = "AdApplicationFrameQuery")
        {
            return SendMessage(c->_hWndMainFrame, RegisterWindowMessageW(name), (uint)nQuery, (int)pValue);
        }
    }

    // Lays the elements out in the width cx: on the caption bar row, the application button and the
    // quick access toolbar from the left, the window buttons and the info center host from the right
    // and the names in between; below it, the menu bar and, at its right, the document window buttons.
    internal static void LayoutFrameElements(AdImpApplicationFrame* c, int cx, int nSizingStage)
    {
        // Worked example with cx = 800: a 40-wide application button and a 120-wide toolbar put
        // left at 160. Three 36-wide window buttons put right at 692. An info center host of
        // logical width 300 at scale 1.5 takes min(450, 532) = 450, leaving right at 242. The
        // caption bar then spans 160 to 242, width 82.
        var cyCaption = GetCaptionBarHeight();
        var left = 0;
        var right = cx;
        int width;
        tagSIZE size;
        var button = GetFrameElement(c, ElementApplicationButton);
        // The button is placed only when CanFitButtonSize reports that it fits and fills size.
        // Otherwise left stays 0 and the toolbar starts at the edge.
        if (button != null && IsVisible(button) && CanFitButtonSize((AdApplicationButton*)button, &size, null, nSizingStage))
        {
            SetElementBounds(button, left, 0, size.cx, size.cy, 0);
            left += size.cx;
        }
        var toolbar = GetQuickAccessToolbar(c);
        if (toolbar != null && IsVisible((AdVisualElementBase*)toolbar))
        {
            // The toolbar's width is read at byte offset 48 and is not limited, so left can pass
            // right here. The Max(0, …) below absorbs that.
            width = *(int*)((byte*)toolbar + 48);
            SetElementBounds((AdVisualElementBase*)toolbar, left, 0, width, cyCaption, 0);
            left += width;
        }
        var buttons = (AdSystemButtonGroup*)GetFrameElement(c, ElementSystemButtons);
        if (buttons != null && IsVisible((AdVisualElementBase*)buttons))
        {
            // The three window buttons, each SM_CXSIZE (30) wide, are taken from the right before
            // the info center host, so the host only gets what is left.
            width = 3 * GetSystemMetrics(30);
            right -= width;
            LayoutButtonGroup(buttons, right, 0, width, cyCaption, 0);
        }
        var infoCenterHost = GetInfoCenterHost(c);
        if (infoCenterHost != null && IsVisible((AdVisualElementBase*)infoCenterHost))
        {
            // The host's logical maximum width is scaled, then limited to the gap between left and
            // right. Max(0, …) keeps it from going negative when the fixed parts already overlap.
            width = System.Math.Max(0, System.Math.Min((int)(infoCenterHost->m_cxLogicalMaxWidth * GetScaleFactor()), right - left));
            right -= width;
            SetElementBounds((AdVisualElementBase*)infoCenterHost, right, 0, width, cyCaption, 0);
        }
        var captionBar = GetCaptionBar(c);
        if (captionBar != null)
        {
            // The caption bar takes whatever remains between the left and right groups, 0 wide
            // when nothing does. It is placed whether or not it is visible.
            SetElementBounds((AdVisualElementBase*)captionBar, left, 0, System.Math.Max(0, right - left), cyCaption, 0);
        }
        // The second row starts again at the full width. When bit 0 of the document control's
        // m_dwFlags is set, its three SM_CXMENUSIZE (54) buttons sit at the right, and the menu
        // bar gets the width left of them.
        right = cx;
        var documentControl = GetDocumentControl(c);
        if (documentControl != null && (documentControl->m_dwFlags & 1) != 0)
        {
            width = 3 * GetSystemMetrics(54);
            right -= width;
            ResizeDocumentControl(documentControl, right, cyCaption, width, GetMenuBarHeight(), 0);
        }
        var menuBar = GetImpMenuBar(c);
        if (menuBar != null && IsVisible((AdVisualElementBase*)menuBar))
        {
            SetMenuBarBounds(menuBar, 0, cyCaption, right, GetMenuBarHeight(), 0);
        }
        // +200: the frame's height, to the menu bar's bottom (GetFrameHeight).
        *(int*)((byte*)c + 200) = menuBar != null && IsVisible((AdVisualElementBase*)menuBar) ? menuBar->m_rcBounds.bottom : cyCaption;
    }

    internal static void InvalidateFrameLayout(AdImpApplicationFrame* c)
    {
        RecalculateLayout(c);
        InvalidateRect(c->_hWindow, null, 1);
    }

    // The main frame window was minimized, maximized or restored: each registered reactor hears
    // whether it is maximized, and the frame lays its elements out again.
    internal static void UpdateFrameState(AdImpApplicationFrame* c)
    {
        var maximized = (byte)(IsZoomed(c->_hWndMainFrame) != 0 ? 1 : 0);
        std.ReactorList.iterator reactor;
        std.ReactorList.iterator end;
        GetListBegin(&c->_frameReactors, &reactor);
        GetListEnd(&c->_frameReactors, &end);
        // Reactors are called in list order and each gets 1 or 0, all before the layout is redone.
        for (; ListIteratorNotEqual((std.ReactorList.const_iterator*)&reactor, (std.ReactorList.const_iterator*)&end); IncrementListIterator(&reactor))
        {
            var pReactor = *DereferenceListIterator(&reactor);
            pReactor->vfptr->OnApplicationFrameMaximizedChanged(pReactor, maximized);
        }
        InvalidateFrameLayout(c);
    }

    // The index of the visible element under point (frame window coordinates), or -1.
    internal static int HitTestElements(AdImpApplicationFrame* c, tagPOINT point)
    {
        // Elements are tried in index order, so where bounds overlap the lower index wins. Null
        // and hidden elements never match.
        for (uint i = 0; i < GetVectorSize(&c->_visualElements); i++)
        {
            var element = *GetVectorElementAt(&c->_visualElements, i);
            if (element != null && IsVisible(element) && PtInRect(&element->m_rcBounds, point) != 0)
            {
                return (int)i;
            }
        }
        return -1;
    }

    // Hands a mouse message to the element at nIndex, in the element's own coordinates: to the
    // element kind's own handler, else to the base member. Bit 2 of m_nState: the mouse is over it.
    internal static void DispatchElementMouse(AdImpApplicationFrame* c, uint nIndex, uint message, tagPOINT point)
    {
        // Callers pass only an index whose element is not null (from HitTestElements or a
        // hover-state check). The point is made element-relative: a click at (130, 10) on an
        // element at left 100, top 0 arrives as (30, 10).
        var element = *GetVectorElementAt(&c->_visualElements, nIndex);
        var x = point.x - element->m_rcBounds.left;
        var y = point.y - element->m_rcBounds.top;
        switch (message)
        {
            case 0x0201: // WM_LBUTTONDOWN
            case 0x0203: // WM_LBUTTONDBLCLK
            {
                // A double click on the caption bar maximizes or restores. On every other element
                // it is handled as a plain button down.
                if (nIndex == ElementCaptionBar && message == 0x0203)
                {
                    HandleMaximizeRestoreClick((AdDocumentName*)element, x, y);
                }
                else if (nIndex == ElementCaptionBar)
                {
                    BeginCaptionDrag((AdDocumentName*)element, x, y);
                }
                else if (nIndex == ElementSystemButtons)
                {
                    HandleButtonPress((AdSystemButtonGroup*)element, x, y);
                }
                else if (nIndex == ElementDocumentControl)
                {
                    SetPressedSegment((AdDocumentControl*)element, x, y);
                }
                else if (nIndex == ElementApplicationButton)
                {
                    // The application button only records the press here. Its click fires on the
                    // button up, which reaches it only if the release is over it.
                    SetMouseLeftDown((AdApplicationButton*)element, true);
                }
                else
                {
                    OnMouseDown(element, x, y);
                }
                break;
            }
            case 0x0202: // WM_LBUTTONUP
            {
                if (nIndex == ElementSystemButtons)
                {
                    HandleButtonRelease((AdSystemButtonGroup*)element, x, y);
                }
                else if (nIndex == ElementDocumentControl)
                {
                    HandleSegmentClick((AdDocumentControl*)element, x, y);
                }
                else if (nIndex == ElementApplicationButton)
                {
                    SetMouseLeftDown((AdApplicationButton*)element, false);
                    HandleButtonClick((AdApplicationButton*)element);
                }
                else
                {
                    OnMouseUp(element, x, y);
                }
                break;
            }
            case 0x0200: // WM_MOUSEMOVE
            {
                // The first move over an element sets the hover bit and sends enter before the
                // move, so an element hears enter once per stay.
                if ((element->m_nState & 2) == 0)
                {
                    element->m_nState |= 2;
                    OnMouseEnter(element, x, y);
                }
                if (nIndex == ElementSystemButtons)
                {
                    HandleButtonHover((AdSystemButtonGroup*)element, x, y);
                }
                else if (nIndex == ElementDocumentControl)
                {
                    UpdateHoverSegment((AdDocumentControl*)element, x, y);
                }
                else
                {
                    OnMouseMove(element, x, y);
                }
                break;
            }
            case 0x02A3: // WM_MOUSELEAVE
            {
                // The hover bit is cleared before the element's own leave handling runs.
                element->m_nState &= ~2;
                if (nIndex == ElementSystemButtons)
                {
                    ClearButtonState((AdSystemButtonGroup*)element);
                }
                else if (nIndex == ElementDocumentControl)
                {
                    ClearHoverState((AdDocumentControl*)element);
                }
                else
                {
                    OnMouseLeave(element, x, y);
                }
                break;
            }
        }
    }

    internal static void HandleLButtonDown(AdImpApplicationFrame* c, uint nFlags, tagPOINT point)
    {
        // Any left press ends the menu bar's focus state first, even one that hits no element.
        ClearMenuBarHighlight(c);
        var index = HitTestElements(c, point);
        if (index >= 0)
        {
            DispatchElementMouse(c, (uint)index, 0x0201, point);
        }
    }

    internal static void HandleLButtonUp(AdImpApplicationFrame* c, uint nFlags, tagPOINT point)
    {
        var index = HitTestElements(c, point);
        if (index >= 0)
        {
            DispatchElementMouse(c, (uint)index, 0x0202, point);
        }
    }

    internal static void HandleLButtonDblClk(AdImpApplicationFrame* c, uint nFlags, tagPOINT point)
    {
        var index = HitTestElements(c, point);
        if (index >= 0)
        {
            DispatchElementMouse(c, (uint)index, 0x0203, point);
        }
    }

    internal static void HandleRButtonDown(AdImpApplicationFrame* c, uint nFlags, tagPOINT point)
    {
        ClearMenuBarHighlight(c);
    }

    // A right click on the caption bar (or on no element) shows the main frame's system menu there.
    internal static void HandleRButtonUp(AdImpApplicationFrame* c, uint nFlags, tagPOINT point)
    {
        var index = HitTestElements(c, point);
        // index is compared with the uint ElementCaptionBar as long, so -1 is caught only by index
        // < 0.
        if (index < 0 || index == ElementCaptionBar)
        {
            // The client point of _hWindow becomes a screen point, which TrackPopupMenu expects.
            ClientToScreen(c->_hWindow, &point);
            ShowSystemMenu(c, c->_hWndMainFrame, c->_hWindow, &point);
        }
    }

    // The element under the mouse hears the move; one that the mouse left hears that it left.
    internal static void HandleMouseMove(AdImpApplicationFrame* c, uint nFlags, tagPOINT point)
    {
        var index = HitTestElements(c, point);
        for (uint i = 0; i < GetVectorSize(&c->_visualElements); i++)
        {
            var element = *GetVectorElementAt(&c->_visualElements, i);
            // i is uint and index is int, so they are compared as long. Index -1 matches no i, and
            // every hovered element hears leave when the mouse is over no element.
            if (i != index && element != null && (element->m_nState & 2) != 0)
            {
                DispatchElementMouse(c, i, 0x02A3, point);
            }
        }
        if (index >= 0)
        {
            // TME_LEAVE (2) asks for one WM_MOUSELEAVE when the cursor leaves _hWindow; 16 is the
            // structure's size with 4-byte handles. The request is one-shot, so it is renewed on
            // every move over an element.
            tagTRACKMOUSEEVENT track;
            track.cbSize = 16;
            track.dwFlags = 2;
            track.hwndTrack = c->_hWindow;
            track.dwHoverTime = 0;
            TrackMouseEvent(&track);
            DispatchElementMouse(c, (uint)index, 0x0200, point);
        }
    }

    internal static void HandleMouseLeave(AdImpApplicationFrame* c)
    {
        tagPOINT point;
        // (-1, -1) lies outside the window, so leave handlers receive coordinates above and to the
        // left of the element's origin.
        point.x = -1;
        point.y = -1;
        for (uint i = 0; i < GetVectorSize(&c->_visualElements); i++)
        {
            var element = *GetVectorElementAt(&c->_visualElements, i);
            if (element != null && (element->m_nState & 2) != 0)
            {
                DispatchElementMouse(c, i, 0x02A3, point);
            }
        }
    }

    // WM_NCPAINT: the elements draw into the frame window's whole DC.
    internal static void PaintNonClientArea(AdImpApplicationFrame* c)
    {
        tagRECT rcWindow;
        GetWindowRect(c->_hWindow, &rcWindow);
        // The DC from GetWindowDC has the window's top-left at (0, 0), so the rectangle is moved
        // there: a window at (100, 50)–(900, 650) becomes (0, 0)–(800, 600).
        OffsetRect(&rcWindow, -rcWindow.left, -rcWindow.top);
        var hdc = GetWindowDC(c->_hWindow);
        PaintVisualElements(c, hdc, rcWindow);
        // Every GetWindowDC needs this ReleaseDC, after the elements have painted.
        ReleaseDC(c->_hWindow, hdc);
    }

    // WM_NOTIFY: the first element that handles the notification ends it.
    internal static int HandleNotify(AdImpApplicationFrame* c, uint id, tagNMHDR* pHeader, int* pResult)
    {
        for (uint i = 0; i < GetVectorSize(&c->_visualElements); i++)
        {
            // An element returning true stops the loop. Later elements never see the notification,
            // and pResult is left as it was.
            if (OnNotify(*GetVectorElementAt(&c->_visualElements, i), pHeader))
            {
                return 1;
            }
        }
        return 0;
    }

    internal static void ClearMenuBarHighlight(AdImpApplicationFrame* c)
    {
        var menuBar = GetImpMenuBar(c);
        if (menuBar != null)
        {
            SetFocusState(menuBar, false);
        }
    }

    /// <summary>
    /// Sets a resize cursor for the frame's left, right and top edges and returns 1 when it did, 0
    /// when the caller should choose the cursor. Nothing is set while bit 0 of _lChildWindowFlags
    /// is set or while the main frame is maximized.
    /// </summary>
    internal static int UpdateResizeCursor(AdImpApplicationFrame* c, uint nHitTest, uint message)
    {
        var noChildFlag = (c->_lChildWindowFlags & 1) == 0;
        int result;
        if (noChildFlag)
        {
            // Each system cursor is loaded on first need. Its bit is set before the load and
            // cleared in finally if the load throws, so the next call tries again. With a null
            // instance LoadCursorW returns a shared cursor, which is kept and never destroyed.
            if ((resizeCursorFlags & 1) == 0u)
            {
                resizeCursorFlags = resizeCursorFlags | 1;
                var loaded = false;
                try
                {
                    sizeNsCursor = LoadCursorW(null, (char*)32645);
                    loaded = true;
                }
                finally
                {
                    if (!loaded)
                    {
                        resizeCursorFlags = resizeCursorFlags & 0xFFFFFFFE;
                    }
                }
            }
            if ((resizeCursorFlags & 2) == 0u)
            {
                resizeCursorFlags = resizeCursorFlags | 2;
                var loaded = false;
                try
                {
                    sizeNeswCursor = LoadCursorW(null, (char*)32643);
                    loaded = true;
                }
                finally
                {
                    if (!loaded)
                    {
                        resizeCursorFlags = resizeCursorFlags & 0xFFFFFFFD;
                    }
                }
            }
            if ((resizeCursorFlags & 4) == 0u)
            {
                resizeCursorFlags = resizeCursorFlags | 4;
                var loaded = false;
                try
                {
                    sizeNwseCursor = LoadCursorW(null, (char*)32642);
                    loaded = true;
                }
                finally
                {
                    if (!loaded)
                    {
                        resizeCursorFlags = resizeCursorFlags & 0xFFFFFFFB;
                    }
                }
            }
            if ((resizeCursorFlags & 8) == 0u)
            {
                resizeCursorFlags = resizeCursorFlags | 8;
                var loaded = false;
                try
                {
                    sizeWeCursor = LoadCursorW(null, (char*)32644);
                    loaded = true;
                }
                finally
                {
                    if (!loaded)
                    {
                        resizeCursorFlags = resizeCursorFlags & 0xFFFFFFF7;
                    }
                }
            }
            var notZoomed = 0 == IsZoomed(c->_hWndMainFrame);
            if (notZoomed)
            {
                // The hit-test code is read from c->_nHitTest. Subtracting 10 in unsigned
                // arithmetic maps HTLEFT (10) to 0 through HTTOPRIGHT (14) to 4. Any code below 10
                // wraps to a large value and falls to default, and bottom edges and corners get no
                // cursor here.
                var hitTestIndex = (uint)c->_nHitTest - 10;
                switch (hitTestIndex)
                {
                    case 0:
                    case 1:
                    {
                        SetCursor(sizeWeCursor);
                        result = 1;
                        break;
                    }
                    case 2:
                    {
                        SetCursor(sizeNsCursor);
                        result = 1;
                        break;
                    }
                    case 3:
                    {
                        SetCursor(sizeNwseCursor);
                        result = 1;
                        break;
                    }
                    case 4:
                    {
                        SetCursor(sizeNeswCursor);
                        result = 1;
                        break;
                    }
                    default:
                    {
                        result = 0;
                        break;
                    }
                }
            }
            else
            {
                result = 0;
            }
        }
        else
        {
            result = 0;
        }

        return result;
    }

    internal static void SetMinMaxTrackSize(AdImpApplicationFrame* c, tagMINMAXINFO* lpInfo)
    {
        // Only the minimum tracking size, 150 × 100, is set. The maximum fields stay as Windows
        // filled them.
        lpInfo->ptMinTrackSize.x = 150;
        lpInfo->ptMinTrackSize.y = 100;
    }

    internal static void RefreshFrameCaption(AdImpApplicationFrame* c)
    {
        RefreshCaption(GetCaptionBar(c));
    }

    internal static void UpdateQuickAccessState(AdImpApplicationFrame* c)
    {
        var value = IsQuickAccessEnabled(c);
        if (c->_pQuickAccessToolbar != null)
        {
            SetFrameHostSecondaryEnabled(c->_pQuickAccessToolbar, value);
        }
    }

    internal static void HandleSystemCommand(AdImpApplicationFrame* c, uint wParam)
    {
        // wParam - 1 is unsigned, so wParam 0 wraps and matches nothing. Only wParam 1, 3, 5 and 8
        // refresh the frame state and then the quick access state.
        var index = wParam - 1;
        switch (index)
        {
            case 0:
            case 2:
            case 4:
            case 7:
            {
                UpdateFrameState(c);
                UpdateQuickAccessState(c);
                break;
            }
        }
    }

    internal static void SwapBitmapBuffers(AdImpApplicationFrame* c, _AD_AB_BITMAPS* bitmaps)
    {
        // Order matters: hBmp16 takes hBmp24 after it has become hBmp32, so all three end as
        // hBmp32.
        bitmaps->hBmp24 = bitmaps->hBmp32;
        bitmaps->hBmp16 = bitmaps->hBmp24;
    }

    internal static void SetQuickAccessVisible(AdImpApplicationFrame* c, bool bVisible)
    {
        if (c->_pQuickAccessToolbar != null)
        {
            SetFrameHostVisibleState(c->_pQuickAccessToolbar, bVisible);
        }
    }

    internal static HWND__* GetQuickAccessWindowHandle(AdImpApplicationFrame* c)
    {
        HWND__* result;
        if (GetVectorSize(&c->_visualElements) <= ElementQuickAccessToolbar)
        {
            result = null;
        }
        else
        {
            var toolbar = GetQuickAccessToolbar(c);
            if (toolbar == null)
            {
                result = null;
            }
            else
            {
                result = GetToolbarHandle(toolbar);
            }
        }
        return result;
    }

    internal static void SetQuickAccessShown(AdImpApplicationFrame* c, bool bShow)
    {
        if (c->_pQuickAccessToolbar != null)
        {
            SetFrameHostPanelVisible(c->_pQuickAccessToolbar, bShow);
        }
    }

    internal static void SetApplicationButtonEnabled(AdImpApplicationFrame* c, bool bEnable)
    {
        var button = GetApplicationButton(&c->m_context);
        if (button != null)
        {
            EnableButton(button, bEnable);
        }
        if (c->_pQuickAccessToolbar != null)
        {
            SetFrameHostPrimaryEnabled(c->_pQuickAccessToolbar, bEnable);
        }
    }

    internal static bool IsApplicationMenuOpen(AdImpApplicationFrame* c)
    {
        return IsButtonEnabled(&c->_applicationButtonContext);
    }

    internal static void SetApplicationMenuEnabled(AdImpApplicationFrame* c, bool bEnable)
    {
        SetButtonEnabled(&c->_applicationButtonContext, bEnable);
        if (c->_pQuickAccessToolbar != null)
        {
            SetFrameHostEnabled(c->_pQuickAccessToolbar, bEnable);
        }
    }

    internal static void SetCollapsedState(AdImpApplicationFrame* c, uint wParam)
    {
        if (c->_pQuickAccessToolbar != null)
        {
            SetFrameHostActive(c->_pQuickAccessToolbar, wParam != 0);
        }
    }

    internal static int* GetListIteratorPointer(std.NodeList.Iterator* c)
    {
        return GetListElementPointer((std.NodeList.ContainerBase*)c);
    }

    internal static std.NodeList.Iterator* MakeListIteratorFromIndex(std.NodeList* c, std.NodeList.Iterator* e)
    {
        // Begin is the node held in the head's first link field (offset 0). MakeListHeadIterator
        // gives the head itself, which is the end position.
        InitListIterator(e, *CastToNodePointer(*(std.ListNodeHolder._Node**)((ulong)c + 20)), c);
        return e;
    }

    internal static std.NodeList.Iterator* MakeListHeadIterator(std.NodeList* c, std.NodeList.Iterator* e)
    {
        InitListIterator(e, *(std.ListNodeHolder._Node**)((ulong)c + 20), c);
        return e;
    }

    internal static std.VectorIterator* MakeVectorBeginIterator(std.ElementVector* c, std.VectorIterator* e)
    {
        MakeVectorRange(e, *(AdVisualElementBase***)((ulong)c + 12), (std._Container_base_aux*)c);
        return e;
    }

    internal static std.VectorIterator* MakeVectorEndIterator(std.ElementVector* c, std.VectorIterator* e)
    {
        MakeVectorRange(e, *(AdVisualElementBase***)((ulong)c + 16), (std._Container_base_aux*)c);
        return e;
    }

    /// <summary>
    /// The element count comes from the begin (+12) and end (+16) pointers, 4 bytes a slot: begin
    /// 0x1000 and end 0x101C give 28 &gt;&gt; 2 = 7.
    /// </summary>
    internal static uint GetVectorSize(std.ElementVector* c)
    {
        return (uint)(*(int*)((ulong)c + 16) - *(int*)((ulong)c + 12) >> 2);
    }

    internal static AdVisualElementBase** GetVectorElementAt(std.ElementVector* c, uint _Pos)
    {
        // An index at or past the count is reported through _invalid_parameter_noinfo.
        var outOfRange = _Pos >= GetVectorSize(c);
        if (outOfRange)
        {
            _invalid_parameter_noinfo();
        }
        return *(AdVisualElementBase***)((ulong)c + 12) + _Pos;
    }

    internal static uint GetTreeSize(std.NodeSet* c)
    {
        // The element count is stored at +24 of the container.
        return (uint)*(int*)((ulong)c + 24);
    }

    internal static std.VectorIterator* ResetVector(std.VectorIterator* c)
    {
        ResetIteratorState((std.VectorConstIterator*)c);
        return c;
    }

    internal static AdVisualElementBase** GetVectorElementPointer(std.VectorIterator* c)
    {
        return GetIteratorCurrent((std.VectorConstIterator*)c);
    }

    internal static bool IsIteratorNotEqual(std.VectorConstIterator* c, std.VectorConstIterator* _Right)
    {
        return !IsIteratorEqual(c, _Right);
    }

    internal static std.NodeMap.Iterator* MakeMapBeginIterator(std.NodeMap* c, std.NodeMap.Iterator* e)
    {
        // Begin is the node held in the head's first link field. MakeMapEndIterator gives the head
        // itself.
        MakeMapNodeIterator(e, *CastToMapNodePointer(*(std.MapNodeHolder._Node**)((ulong)c + 20)), c);
        return e;
    }

    internal static std.NodeMap.Iterator* MakeMapEndIterator(std.NodeMap* c, std.NodeMap.Iterator* e)
    {
        MakeMapNodeIterator(e, *(std.MapNodeHolder._Node**)((ulong)c + 20), c);
        return e;
    }

    internal static uint GetTreeCount(std.NodeMap* c)
    {
        return *(uint*)((ulong)c + 24);
    }

    internal static bool IsListIteratorNotEqual(std.NodeList.ContainerBase* c, std.NodeList.ContainerBase* _Right)
    {
        return !IsListIteratorEqual(c, _Right);
    }

    internal static std.NodeMap.Iterator* ResetMapIterator(std.NodeMap.Iterator* c)
    {
        ResetMapRange((std.NodeMap.ConstIterator*)c);
        return c;
    }

    internal static AdVisualElementBase** GetMapIteratorPointer(std.NodeMap.Iterator* c)
    {
        return GetMapElementPointer((std.NodeMap.ConstIterator*)c);
    }

    internal static bool IsTreeIteratorEqual(std.NodeMap.ConstIterator* c, std.NodeMap.ConstIterator* _Right)
    {
        var valid = HasContainer((std._Iterator_base_aux*)c);
        if (valid)
        {
            valid = HasSameContainer((std._Iterator_base_aux*)c, (std._Iterator_base_aux*)_Right);
        }
        if (!valid)
        {
            _invalid_parameter_noinfo();
        }
        int equal;
        if (*(int*)((ulong)c + 4) == *(int*)((ulong)_Right + 4))
        {
            equal = 1;
        }
        else
        {
            equal = 0;
        }
        return 0 != equal;
    }

    internal static bool IsTreeIteratorNotEqual(std.NodeMap.ConstIterator* c, std.NodeMap.ConstIterator* _Right)
    {
        return !IsTreeIteratorEqual(c, _Right);
    }

    internal static void DestroyDequeBuffer(std.ListStorage* c)
    {
        DestroyListNode((std.ListValueBase*)c);
    }

    internal static void DestroyNodeChain(std.TreeStorage* c)
    {
        DestroyTreeAllocator((std.TreeAllocatorBase*)c);
    }

    internal static void DestroyQueueNode(std.SetStorage* c)
    {
        DestroyRangeNode((std.SetValueBase*)c);
    }

    internal static void DestroyDequeNode(std.MapStorage* c)
    {
        DestroyMapNode((std.MapValueBase*)c);
    }

    internal static void DestroyListNode(std.ListValueBase* c)
    {
        DestroyHeaderNode((std.ListNodeHolder*)c);
    }

    internal static void DestroyRangeNode(std.SetValueBase* c)
    {
        DestroySetNode((std.SetNodeHolder*)c);
    }

    internal static void DestroyMapNode(std.MapValueBase* c)
    {
        DestroyTreeNode((std.MapNodeHolder*)c);
    }

    internal static void DestroyHeaderNode(std.ListNodeHolder* c)
    {
        DestroyListAllocator((std.ListAllocatorBase*)c);
    }

    internal static void DestroySetNode(std.SetNodeHolder* c)
    {
        DestroySetAllocator((std.SetAllocatorBase*)c);
    }

    internal static void DestroyTreeNode(std.MapNodeHolder* c)
    {
        DestroyTreeAllocator((std.TreeAllocatorBase*)c);
    }

    internal static std.ListNodeHolder._Node** CastToNodePointer(std.ListNodeHolder._Node* _Pnode)
    {
        return (std.ListNodeHolder._Node**)_Pnode;
    }

    internal static void ClearListContainer(std.NodeList* c)
    {
        // After the nodes are gone, the head's two links are destroyed and the head itself is
        // freed. +20 is null afterwards, so the list must be rebuilt before use.
        ClearListNodes(c);
        DestroyListNodeRange((std.ListNodePointerAllocator*)((ulong)c + 12), CastToNodePointer(*(std.ListNodeHolder._Node**)((ulong)c + 20)));
        DestroyListNodeRange((std.ListNodePointerAllocator*)((ulong)c + 12), GetNodeNextLink(*(std.ListNodeHolder._Node**)((ulong)c + 20)));
        FreeListNode((std.ListNodeAllocator*)((ulong)c + 8), *(std.ListNodeHolder._Node**)((ulong)c + 20), 1u);
        *(std.ListNodeHolder._Node**)((ulong)c + 20) = null;
    }

    internal static std.NativeRefCopyable* AsSelf(std.NativeRefCopyable* c)
    {
        return c;
    }

    internal static std.NativeRefCopyable* AssignFromSelf(std.NativeRefCopyable* c, std.NativeRefCopyable* e)
    {
        return c;
    }

    /// <summary>
    /// Counts the slots allocated, from begin (+12) to the capacity end (+20), not the elements
    /// held; 0 when there is no buffer.
    /// </summary>
    internal static uint GetVectorCount(std.ElementVector* c)
    {
        int result;
        if (*(int*)((ulong)c + 12) == 0)
        {
            result = 0;
        }
        else
        {
            result = *(int*)((ulong)c + 20) - *(int*)((ulong)c + 12) >> 2;
        }
        return (uint)result;
    }

    internal static bool ReserveVector(std.ElementVector* c, uint _Capacity)
    {
        *(int*)((ulong)c + 12) = 0;
        *(int*)((ulong)c + 16) = 0;
        *(int*)((ulong)c + 20) = 0;
        // The vector starts empty. A capacity of 0 returns false and allocates nothing.
        bool result = _Capacity != 0;
        if (result)
        {
            // More than GetDequeCapacity throws a length error. Otherwise end equals begin and the
            // capacity end is begin + 4 * _Capacity: 7 slots give begin + 28.
            if (GetDequeCapacity(c) < _Capacity)
            {
                ThrowLengthError();
            }
            else
            {
                *(AdVisualElementBase***)((ulong)c + 12) = AllocateVectorBuffer((std.NativeCopyable*)((ulong)c + 8), _Capacity);
                *(int*)((ulong)c + 16) = *(int*)((ulong)c + 12);
                *(int*)((ulong)c + 20) = *(int*)((ulong)c + 12) + (int)_Capacity * 4;
            }
        }
        return result;
    }

    internal static void FreeVectorRange(std.ElementVector* c, AdVisualElementBase** _First, AdVisualElementBase** _Last)
    {
        var allocator = (std.NativeCopyable*)((ulong)c + 8);
        DestroyElementRange(_First, _Last, allocator);
    }

    internal static void ClearVector(std.ElementVector* c)
    {
        // Destroys the elements in [begin, end) and frees the buffer sized by its capacity. The
        // three pointers are zeroed in either case, also when the vector was already empty.
        var empty = *(int*)((ulong)c + 12) == 0;
        if (!empty)
        {
            var first = *(AdVisualElementBase***)((ulong)c + 12);
            var last = *(AdVisualElementBase***)((ulong)c + 16);
            var allocator = (std.NativeCopyable*)((ulong)c + 8);
            FreeVectorRange(c, first, last);
            var buffer = *(AdVisualElementBase***)((ulong)c + 12);
            var count = (uint)(*(int*)((ulong)c + 20) - *(int*)((ulong)c + 12) >> 2);
            FreeVectorBuffer(allocator, buffer, count);
        }
        *(int*)((ulong)c + 12) = 0;
        *(int*)((ulong)c + 16) = 0;
        *(int*)((ulong)c + 20) = 0;
    }

    internal static AdVisualElementBase** CopyVectorRange(std.ElementVector* c, AdVisualElementBase** _Ptr, uint _Count, AdVisualElementBase** _Val)
    {
        var allocator = (std.NativeCopyable*)((ulong)c + 8);
        FillVectorRange(_Ptr, _Count, _Val, allocator);
        return _Ptr + _Count;
    }

    internal static std.NativeCopyable* CastToAllocator(std.NativeCopyable* c)
    {
        return c;
    }

    internal static void ClearSetContainer(std.NodeSet* c)
    {
        // Like ClearListContainer, this frees the head and leaves +20 null.
        ClearTreeNodes(c);

        ReleaseNodeSlot((std.SetNodePointerAllocator*)((ulong)c + 12), GetSetNodeFirstLink(*(std.SetNodeHolder._Node**)((ulong)c + 20)));
        ReleaseNodeSlot((std.SetNodePointerAllocator*)((ulong)c + 12), GetTreeNodeLink(*(std.SetNodeHolder._Node**)((ulong)c + 20)));

        FreeTreeNode((std.SetNodeAllocator*)((ulong)c + 8), *(std.SetNodeHolder._Node**)((ulong)c + 20), 1u);
        *(std.SetNodeHolder._Node**)((ulong)c + 20) = null;
    }

    internal static std.NativeMovable* CastToOrderedBase(std.NativeMovable* c)
    {
        return c;
    }

    internal static std.VectorIterator* MakeVectorRange(std.VectorIterator* c, AdVisualElementBase** _Ptr, std._Container_base_aux* _Pvector)
    {
        ConstructIterator((std.VectorConstIterator*)c, _Ptr, _Pvector);
        return c;
    }

    internal static std.VectorIterator* ClearVectorAndReturn(std.VectorIterator* c)
    {
        AdvanceIterator((std.VectorConstIterator*)c);
        return c;
    }

    internal static std.VectorConstIterator* ResetIteratorState(std.VectorConstIterator* c)
    {
        // After the base reset, the pointer at +4 is zeroed, so the iterator points at nothing.
        ResetDequeIterator((std.VectorIteratorBase*)c);
        *(int*)((ulong)c + 4) = 0;
        return c;
    }

    internal static AdVisualElementBase** GetIteratorCurrent(std.VectorConstIterator* c)
    {
        var valid = HasContainer((std._Iterator_base_aux*)c);
        if (!valid)
        {
            _invalid_parameter_noinfo();
        }
        // Dereferencing at or past the container's end pointer (+16) is reported through
        // _invalid_parameter_noinfo.
        var pastEnd = *(uint*)((ulong)c + 4) >= *(uint*)((ulong)GetIteratorContainer((std._Iterator_base_aux*)c) + 16);
        if (pastEnd)
        {
            _invalid_parameter_noinfo();
        }
        return *(AdVisualElementBase***)((ulong)c + 4);
    }

    internal static bool IsIteratorEqual(std.VectorConstIterator* c, std.VectorConstIterator* _Right)
    {
        var valid = HasContainer((std._Iterator_base_aux*)c);
        if (valid)
        {
            valid = HasSameContainer((std._Iterator_base_aux*)c, (std._Iterator_base_aux*)_Right);
        }
        if (!valid)
        {
            _invalid_parameter_noinfo();
        }
        int equal;
        // Equality compares only the pointer at +4, after both iterators are checked to belong to
        // the same container.
        if (*(int*)((ulong)c + 4) == *(int*)((ulong)_Right + 4))
        {
            equal = 1;
        }
        else
        {
            equal = 0;
        }
        return 0 != equal;
    }

    internal static std.MapNodeHolder._Node** CastToMapNodePointer(std.MapNodeHolder._Node* _Pnode)
    {
        return (std.MapNodeHolder._Node**)_Pnode;
    }

    internal static void ClearMapContainer(std.NodeMap* c)
    {
        // Like ClearListContainer, this frees the head and leaves +20 null.
        ClearTree(c);
        DestroyNodePointer((std.MapNodePointerAllocator*)((ulong)c + 12), CastToMapNodePointer(*(std.MapNodeHolder._Node**)((ulong)c + 20)));
        DestroyNodePointer((std.MapNodePointerAllocator*)((ulong)c + 12), GetNodeLeftLink(*(std.MapNodeHolder._Node**)((ulong)c + 20)));
        FreeNode((std.MapNodeAllocator*)((ulong)c + 8), *(std.MapNodeHolder._Node**)((ulong)c + 20), 1u);
        *(std.MapNodeHolder._Node**)((ulong)c + 20) = null;
    }

    internal static std.NodeList.Iterator* InitListIterator(std.NodeList.Iterator* c, std.ListNodeHolder._Node* _Pnode, std.NodeList* _Plist)
    {
        ConstructListIterator((std.NodeList.ContainerBase*)c, _Pnode, _Plist);
        return c;
    }

    internal static std.NodeList.Iterator* ResetListIterator(std.NodeList.Iterator* c)
    {
        AdvanceListIterator((std.NodeList.ContainerBase*)c);
        return c;
    }

    internal static std.NodeList.Iterator* ClearListNodeIterator(std.NodeList.Iterator* c)
    {
        RetreatListIterator((std.NodeList.ContainerBase*)c);
        return c;
    }

    internal static int* GetListElementPointer(std.NodeList.ContainerBase* c)
    {
        var valid = HasContainer((std._Iterator_base_aux*)c);
        if (!valid)
        {
            _invalid_parameter_noinfo();
        }
        // The head sentinel is the end position and holds no value, so dereferencing it is
        // reported. A node's value sits at node + 8, after its two links.
        var atHead = *(int*)((ulong)c + 4) == *(int*)((ulong)GetIteratorContainer((std._Iterator_base_aux*)c) + 20);
        if (atHead)
        {
            _invalid_parameter_noinfo();
        }
        return GetNodeValueAddress(*(std.ListNodeHolder._Node**)((ulong)c + 4));
    }

    internal static bool IsListIteratorEqual(std.NodeList.ContainerBase* c, std.NodeList.ContainerBase* _Right)
    {
        var valid = HasContainer((std._Iterator_base_aux*)c);
        if (valid)
        {
            valid = HasSameContainer((std._Iterator_base_aux*)c, (std._Iterator_base_aux*)_Right);
        }
        if (!valid)
        {
            _invalid_parameter_noinfo();
        }
        int equal;
        if (*(int*)((ulong)c + 4) == *(int*)((ulong)_Right + 4))
        {
            equal = 1;
        }
        else
        {
            equal = 0;
        }
        return 0 != equal;
    }

    internal static std.NodeMap.Iterator* MakeMapNodeIterator(std.NodeMap.Iterator* c, std.MapNodeHolder._Node* _Pnode, std.NodeMap* _Plist)
    {
        ConstructTreeIterator((std.NodeMap.ConstIterator*)c, _Pnode, _Plist);
        return c;
    }

    internal static std.NodeMap.Iterator* ResetMapIteratorState(std.NodeMap.Iterator* c)
    {
        AdvanceTreeIterator((std.NodeMap.ConstIterator*)c);
        return c;
    }

    internal static std.NodeMap.Iterator* ClearMapIterator(std.NodeMap.Iterator* c)
    {
        RetreatTreeIterator((std.NodeMap.ConstIterator*)c);
        return c;
    }

    internal static std.NodeMap.ConstIterator* ResetMapRange(std.NodeMap.ConstIterator* c)
    {
        ResetSetIterator((std.MapIteratorBase*)c);
        *(int*)((ulong)c + 4) = 0;
        return c;
    }

    internal static AdVisualElementBase** GetMapElementPointer(std.NodeMap.ConstIterator* c)
    {
        var valid = HasContainer((std._Iterator_base_aux*)c);
        if (!valid)
        {
            _invalid_parameter_noinfo();
        }
        // As for lists, the head holds no value, and dereferencing it is reported.
        var atHead = *(int*)((ulong)c + 4) == *(int*)((ulong)GetIteratorContainer((std._Iterator_base_aux*)c) + 20);
        if (atHead)
        {
            _invalid_parameter_noinfo();
        }
        return GetNodeValueSlot(*(std.MapNodeHolder._Node**)((ulong)c + 4));
    }

    internal static std.VectorIteratorBase* ResetDequeIterator(std.VectorIteratorBase* c)
    {
        ResetStackIterator((std.VectorIteratorCore*)c);
        return c;
    }

    internal static std.MapIteratorBase* ResetSetIterator(std.MapIteratorBase* c)
    {
        ResetQueueIterator((std.MapIteratorCore*)c);
        return c;
    }

    internal static std.VectorIteratorCore* ResetStackIterator(std.VectorIteratorCore* c)
    {
        ResetIteratorBase((std._Iterator_base_aux*)c);
        return c;
    }

    internal static std.MapIteratorCore* ResetQueueIterator(std.MapIteratorCore* c)
    {
        ResetIteratorBase((std._Iterator_base_aux*)c);
        return c;
    }

    internal static std.ListNodeHolder._Node** GetNodeNextLink(std.ListNodeHolder._Node* _Pnode)
    {
        return (std.ListNodeHolder._Node**)((ulong)_Pnode + 4);
    }

    internal static int* GetNodeValueAddress(std.ListNodeHolder._Node* _Pnode)
    {
        return (int*)((ulong)_Pnode + 8);
    }

    internal static void ClearListNodes(std.NodeList* c)
    {
        // The head sentinel (+20) is made to point at itself and the size (+24) is set to 0 before
        // any node is freed, so the list reads as empty throughout. The detached chain is then
        // walked until it reaches the head; an empty list skips the loop.
        var node = *CastToNodePointer(*(std.ListNodeHolder._Node**)((ulong)c + 20));
        *CastToNodePointer(*(std.ListNodeHolder._Node**)((ulong)c + 20)) = *(std.ListNodeHolder._Node**)((ulong)c + 20);
        *GetNodeNextLink(*(std.ListNodeHolder._Node**)((ulong)c + 20)) = *(std.ListNodeHolder._Node**)((ulong)c + 20);
        *(uint*)((ulong)c + 24) = 0;
        while (node != *(std.ListNodeHolder._Node**)((ulong)c + 20))
        {
            var next = *CastToNodePointer(node);
            DestroyListNode((std.ListNodeAllocator*)((ulong)c + 8), node);
            FreeListNode((std.ListNodeAllocator*)((ulong)c + 8), node, 1u);
            node = next;
        }
    }

    internal static void FreeListNode(std.ListNodeAllocator* c, std.ListNodeHolder._Node* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    internal static std.ListNodeHolder._Node* AllocateListNode(std.ListNodeAllocator* c, uint _Count)
    {
        return AllocateListNodes(_Count, null);
    }

    internal static void ConstructListNodeRange(std.ListNodePointerAllocator* c, std.ListNodeHolder._Node** _Ptr, std.ListNodeHolder._Node** _Val)
    {
        PlacementConstructListNodePointer(_Ptr, _Val);
    }

    internal static void DestroyListNodeRange(std.ListNodePointerAllocator* c, std.ListNodeHolder._Node** _Ptr)
    {
        DestroyListNodePointer(_Ptr);
    }

    internal static uint GetDequeCapacity(std.ElementVector* c)
    {
        return GetMaxElementCount((std.NativeCopyable*)((ulong)c + 8));
    }

    internal static void FreeVectorBuffer(std.NativeCopyable* c, AdVisualElementBase** _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    internal static AdVisualElementBase** AllocateVectorBuffer(std.NativeCopyable* c, uint _Count)
    {
        return AllocateElementPointers(_Count, null);
    }

    internal static std.SetNodeHolder._Node** GetTreeNodeLink(std.SetNodeHolder._Node* _Pnode)
    {
        return (std.SetNodeHolder._Node**)((ulong)_Pnode + 4);
    }

    internal static void ClearTreeNodes(std.NodeSet* c)
    {
        // Same order as for the list: the head's links are reset and the count zeroed first, then
        // the detached nodes are destroyed and freed.
        var node = *GetSetNodeFirstLink(*(std.SetNodeHolder._Node**)((ulong)c + 20));
        *GetSetNodeFirstLink(*(std.SetNodeHolder._Node**)((ulong)c + 20)) = *(std.SetNodeHolder._Node**)((ulong)c + 20);
        *GetTreeNodeLink(*(std.SetNodeHolder._Node**)((ulong)c + 20)) = *(std.SetNodeHolder._Node**)((ulong)c + 20);
        *(uint*)((ulong)c + 24) = 0;
        while (node != *(std.SetNodeHolder._Node**)((ulong)c + 20))
        {
            var next = *GetSetNodeFirstLink(node);
            DestroyTreeNodeEntry((std.SetNodeAllocator*)((ulong)c + 8), node);
            FreeTreeNode((std.SetNodeAllocator*)((ulong)c + 8), node, 1u);
            node = next;
        }
    }

    internal static void FreeTreeNode(std.SetNodeAllocator* c, std.SetNodeHolder._Node* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    internal static std.SetNodeHolder._Node* AllocateTreeNode(std.SetNodeAllocator* c, uint _Count)
    {
        return AllocateSetNodes(_Count, null);
    }

    internal static void DestroyTreeNodeEntry(std.SetNodeAllocator* c, std.SetNodeHolder._Node* _Ptr)
    {
        DestroyUnusedNode(_Ptr);
    }

    internal static void ConstructTreeNodeRange(std.SetNodePointerAllocator* c, std.SetNodeHolder._Node** _Ptr, std.SetNodeHolder._Node** _Val)
    {
        PlacementConstructNode(_Ptr, _Val);
    }
}
