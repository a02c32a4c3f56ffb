/*
 * Manages an application button: a Win32 popup static control that shows the button's bitmap, is
 * sized from that bitmap, and is shown, hidden, moved and ordered by z-order to follow its parent
 * window. Every helper reads or writes native objects through fixed byte offsets, so each offset
 * must match the layout of the object it casts to. A double-click check posts a close command to
 * the owner window. One shared tooltip timer is stored in a static field, and Win32 timer id 1 is
 * tracked as active or not. The same code has thin GDI+ wrappers that keep the first failure
 * status, checked list iterators over frame reactors, and red-black tree helpers for a map keyed
 * by window handle.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Hands the block back to GDI+ through GdipFree, the same call ReleaseMemory makes; memory
    /// from AllocateGdiplusMemory must come back through one of the two.
    /// </summary>
    internal static unsafe void FreeMemory(void* in_pVoid)
    {
        GdipFree(in_pVoid);
    }

    /// <summary>
    /// The block comes from the GDI+ allocator, so it must be returned with FreeMemory or
    /// ReleaseMemory and not to another heap.
    /// </summary>
    internal static unsafe void* AllocateGdiplusMemory(uint in_size)
    {
        return GdipAlloc(in_size);
    }

    internal static unsafe void ReleaseMemory(void* in_pVoid)
    {
        GdipFree(in_pVoid);
    }

    /// <summary>
    /// Writes the four ints of the GDI+ Rect in the order X, Y, Width, Height and returns the same
    /// pointer so calls can be chained; for example (2, 3, 10, 20) covers x 2 to 12 and y 3 to 23.
    /// </summary>
    internal static unsafe Gdiplus.Rect* SetRectBounds(Gdiplus.Rect* c, int x, int y, int width, int height)
    {
        int* bounds = (int*)c;
        bounds[0] = x;
        bounds[1] = y;
        bounds[2] = width;
        bounds[3] = height;
        return c;
    }

    /// <summary>
    /// Records only failures, at offset 8, so a later Ok never overwrites an earlier error; the
    /// status is returned unchanged either way so callers can pass it on.
    /// </summary>
    internal static unsafe Gdiplus.Status SetImageStatus(Gdiplus.Image* c, Gdiplus.Status status)
    {
        if (status != Gdiplus.Status.Ok)
        {
            *(Gdiplus.Status*)((byte*)c + 8) = status;
        }
        return status;
    }

    /// <summary>
    /// Same sticky-error rule as SetImageStatus, with the status at offset 4.
    /// </summary>
    internal static unsafe Gdiplus.Status SetPathStatus(Gdiplus.GraphicsPath* c, Gdiplus.Status status)
    {
        if (status != Gdiplus.Status.Ok)
        {
            *(Gdiplus.Status*)((byte*)c + 4) = status;
        }
        return status;
    }

    /// <summary>
    /// The native graphics handle is the first word of the wrapper, the same slot SetGraphicsHandle
    /// writes and FillRectangle reads.
    /// </summary>
    internal static unsafe void DeleteGraphics(Gdiplus.Graphics* c)
    {
        GdipDeleteGraphics(*(Gdiplus.GpGraphics**)c);
    }

    internal static unsafe void SetGraphicsHandle(Gdiplus.Graphics* c, Gdiplus.GpGraphics* graphics)
    {
        *(Gdiplus.GpGraphics**)c = graphics;
    }

    /// <summary>
    /// Same sticky-error rule, at offset 4 just after the handle; FillRectangle routes every GDI+
    /// result through here.
    /// </summary>
    internal static unsafe Gdiplus.Status SetGraphicsStatus(Gdiplus.Graphics* c, Gdiplus.Status status)
    {
        if (status != Gdiplus.Status.Ok)
        {
            *(Gdiplus.Status*)((byte*)c + 4) = status;
        }
        return status;
    }

    /// <summary>
    /// The image keeps its native handle at offset 4, which DestroyImage later disposes.
    /// </summary>
    internal static unsafe void SetImageHandle(Gdiplus.Image* c, Gdiplus.GpImage* nativeImage)
    {
        *(Gdiplus.GpImage**)((byte*)c + 4) = nativeImage;
    }

    internal static unsafe void DestroyImage(Gdiplus.Image* c)
    {
        GdipDisposeImage(*(Gdiplus.GpImage**)((byte*)c + 4));
    }

    /// <summary>
    /// A bitmap is torn down through its image base, so disposal goes through the same handle slot
    /// at offset 4.
    /// </summary>
    internal static unsafe void ConvertBitmapToImage(Gdiplus.Bitmap* c)
    {
        DestroyImage((Gdiplus.Image*)c);
    }

    /// <summary>
    /// Copies only the int at offset 4; the first word of the target is left as it was.
    /// </summary>
    internal static unsafe AdToolTip* AssignToolTip(AdToolTip* c, AdToolTip* e)
    {
        *(int*)((byte*)c + 4) = *(int*)((byte*)e + 4);
        return c;
    }

    /// <summary>
    /// Reads the window handle that CreateButtonWindow stores at offset 20; it stays null until
    /// creation succeeds.
    /// </summary>
    internal static unsafe HWND__* GetButtonWindow(AdApplicationButtonWnd* c)
    {
        return *(HWND__**)((byte*)c + 20);
    }

    // The button window: a popup static control (WS_POPUP | SS_BITMAP) of the create struct's size,
    // owned by its parent window; it shows the button's bitmap.
    internal static unsafe int CreateButtonWindow(AdApplicationButtonWnd* c, _ADVE_CREATESTRUCT* lpCreateStruct)
    {
        // Extended style 0x80 is WS_EX_TOOLWINDOW. Width and height come from the create struct at
        // offsets 12 and 16, which InitializeButton fills from the button size, and the owner is
        // the handle at offset 4.
        fixed (char* className = "STATIC")
        {
            *(HWND__**)((byte*)c + 20) = CreateWindowExW(0x80u, className, null, 0x8000000Eu, 0, 0, *(int*)((byte*)lpCreateStruct + 12), *(int*)((byte*)lpCreateStruct + 16), *(HWND__**)((byte*)lpCreateStruct + 4), null, null, null);
        }
        // Only a created window is registered and subclassed. InsertButtonWindow links it to this
        // object, then GWL_WNDPROC (-4) swaps in ButtonWndProc and keeps the previous procedure in
        // staticWindowProc. The delegate sits in a static field so it stays reachable while native
        // code holds its pointer, and ??= creates it once for all buttons.
        if (GetButtonWindow(c) != null)
        {
            InsertButtonWindow(GetButtonWindow(c), c);
            staticWindowProc = SetWindowLongW(GetButtonWindow(c), -4, (int)Marshal.GetFunctionPointerForDelegate(buttonWindowProc ??= ButtonWndProc));
        }
        // Returns 1 on success and 0 when CreateWindowExW failed.
        return GetButtonWindow(c) != null ? 1 : 0;
    }

    /// <summary>
    /// Copies the two ints at offsets 4 and 8; the first word is left untouched.
    /// </summary>
    internal static unsafe AdApplicationFrame* AssignFrame(AdApplicationFrame* c, AdApplicationFrame* e)
    {
        *(int*)((byte*)c + 4) = *(int*)((byte*)e + 4);
        *(int*)((byte*)c + 8) = *(int*)((byte*)e + 8);
        return c;
    }

    /// <summary>
    /// The frame keeps its menu at offset 264, its main window at 16 and its own window at 8; the
    /// tooltip timer attaches to the window at 8.
    /// </summary>
    internal static unsafe AdApplicationMenu* GetFrameMenu(AdImpApplicationFrame* c)
    {
        return *(AdApplicationMenu**)((byte*)c + 264);
    }

    internal static unsafe HWND__* GetFrameMainWindow(AdImpApplicationFrame* c)
    {
        return *(HWND__**)((byte*)c + 16);
    }

    internal static unsafe HWND__* GetFrameWindow(AdImpApplicationFrame* c)
    {
        return *(HWND__**)((byte*)c + 8);
    }

    /// <summary>
    /// The reactor helpers have no state to reset or copy: the get, assign and copy helpers return
    /// their first argument unchanged.
    /// </summary>
    internal static unsafe void ResetReactor(AdApplicationFrameReactor* c)
    {
    }

    internal static unsafe AdApplicationFrameReactor* GetReactor(AdApplicationFrameReactor* c)
    {
        return c;
    }

    [SpecialName]
    internal static unsafe AdApplicationFrameReactor* AssignReactor(AdApplicationFrameReactor* c, AdApplicationFrameReactor* e)
    {
        return c;
    }

    internal static unsafe AdApplicationFrameReactor* CopyReactor(AdApplicationFrameReactor* c, AdApplicationFrameReactor* e)
    {
        return c;
    }

    /// <summary>
    /// First copies the button's stored width and height (offsets 64 and 68) into the create
    /// struct, so the popup is created at the bitmap's size. Returns false at the first step that
    /// fails.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitializeButton(AdApplicationButton* c, _ADVE_CREATESTRUCT* lpCreateStruct, AdImpApplicationFrame* pAppFrame)
    {
        *(int*)((byte*)lpCreateStruct + 12) = *(int*)((byte*)c + 64);
        *(int*)((byte*)lpCreateStruct + 16) = *(int*)((byte*)c + 68);
        // The button window object is embedded at offset 96 of the button.
        AdApplicationButtonWnd* buttonWnd = (AdApplicationButtonWnd*)((byte*)c + 96);
        if (CreateButtonWindow(buttonWnd, lpCreateStruct) == 0)
        {
            return false;
        }
        // Links the window object back to this button, then stores the parent handle at offset 8,
        // which later visibility and z-order calls read.
        SetWindowOwner(buttonWnd, c);
        HWND__* parentWindow = *(HWND__**)((byte*)lpCreateStruct + 4);
        *(HWND__**)((byte*)c + 8) = parentWindow;
        // The popup is shown only if the parent is visible and the show flag at offset 57 is set;
        // 8 is SW_SHOWNA, which shows without activating, and 0 is SW_HIDE.
        bool show = IsWindowVisible(parentWindow) != 0 && *((byte*)c + 57) != 0;
        ShowWindow(GetButtonWindow(buttonWnd), show ? 8 : 0);
        if (!CreateVisualElement((AdVisualElementBase*)c, lpCreateStruct, pAppFrame))
        {
            return false;
        }
        // After the visual element is set up, a tooltip timer with a 1000 ms elapse is created on
        // the window of the frame stored at offset 40.
        CreateTooltipTimer(GetFrameWindow(*(AdImpApplicationFrame**)((byte*)c + 40)), 1000u);
        return true;
    }

    /// <summary>
    /// Frees the normal, hot and selected bitmaps (offsets 44, 48, 52) before destroying the popup
    /// window and disposing the element.
    /// </summary>
    internal static unsafe void DestroyButton(AdApplicationButton* c)
    {
        ReleaseBitmap((HBITMAP__**)((byte*)c + 44));
        ReleaseBitmap((HBITMAP__**)((byte*)c + 48));
        ReleaseBitmap((HBITMAP__**)((byte*)c + 52));
        DestroyWindow(GetButtonWindow((AdApplicationButtonWnd*)((byte*)c + 96)));
        NoOpElementDispose((AdVisualElementBase*)c);
    }

    /// <summary>
    /// Deletes the GDI object and nulls the slot, so a second release of the same slot, or a null
    /// slot, does nothing.
    /// </summary>
    private static unsafe void ReleaseBitmap(HBITMAP__** bitmap)
    {
        if (*bitmap != null)
        {
            DeleteObject(*bitmap);
            *bitmap = null;
        }
    }

    /// <summary>
    /// Sets bit 0 of the flags at offset 28 first, then clears it if the button is hidden or its
    /// rectangle at offset 12 has no width (left &gt;= right); for example left 10 and right 10
    /// clear it. The frame's quick access visibility follows the final result.
    /// </summary>
    internal static unsafe void SetButtonShown(AdApplicationButton* c, [MarshalAs(UnmanagedType.U1)] bool bShow)
    {
        int* flags = (int*)((byte*)c + 28);
        *flags |= 1;
        bool shown = true;
        if (!bShow || *(int*)((byte*)c + 12) >= *(int*)((byte*)c + 20))
        {
            *flags &= ~1;
            shown = false;
        }
        SetQuickAccessVisible(*(AdImpApplicationFrame**)((byte*)c + 40), shown);
    }

    /// <summary>
    /// Always reports the button's own size as the preferred size. It fits when no given size is
    /// passed or the given width is at least that width: preferred 32 fits a given 40 but not 30.
    /// Height and sizing stage are not checked.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CanFitButtonSize(AdApplicationButton* c, tagSIZE* pPreferredSize, tagSIZE* pGivenSize, int nSizingStage)
    {
        int* preferred = (int*)pPreferredSize;
        preferred[0] = *(int*)((byte*)c + 64);
        preferred[1] = *(int*)((byte*)c + 68);
        return pGivenSize == null || preferred[0] <= *(int*)pGivenSize;
    }

    /// <summary>
    /// Clears the byte at offset 56, stops the shared tooltip timer when the frame's document is
    /// not active, and repaints the button rectangle in the host window at offset 4 with erase.
    /// </summary>
    internal static unsafe void RefreshButton(AdApplicationButton* c)
    {
        *((byte*)c + 56) = 0;
        AdImpApplicationFrame* frame = *(AdImpApplicationFrame**)((byte*)c + 40);
        if (frame != null && IsDocumentActive(frame) == 0)
        {
            StopTooltipTimer(GetTooltipTimer());
        }
        InvalidateRect(*(HWND__**)((byte*)c + 4), (tagRECT*)((byte*)c + 12), 1);
    }

    /// <summary>
    /// Repaints the whole popup without erasing its background; the flag argument plays no part in
    /// the call.
    /// </summary>
    internal static unsafe void InvalidateButtonWindow(AdApplicationButton* c, [MarshalAs(UnmanagedType.U1)] bool bForceDefault)
    {
        InvalidateRect(GetButtonWindow((AdApplicationButtonWnd*)((byte*)c + 96)), null, 0);
    }

    /// <summary>
    /// Handles only state 10 and returns false for any other, so the caller can treat those as
    /// unhandled. For state 10 it returns true even when nothing changes. The popup is shown for a
    /// nonzero wParam and a rectangle with width, but only while the show flag at offset 57 is set
    /// and the window still exists.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HandleButtonMessage(AdApplicationButton* c, uint nState, uint wParam, int lParam)
    {
        if (nState != 10u)
        {
            return false;
        }
        AdApplicationButtonWnd* buttonWnd = (AdApplicationButtonWnd*)((byte*)c + 96);
        if (*((byte*)c + 57) != 0 && IsWindow(GetButtonWindow(buttonWnd)) != 0)
        {
            bool show = wParam != 0u && *(int*)((byte*)c + 12) < *(int*)((byte*)c + 20);
            ShowWindow(GetButtonWindow(buttonWnd), show ? 8 : 0);
        }
        return true;
    }

    /// <summary>
    /// Places the popup at the button rectangle shifted by (x, y): rectangle (10, 5, 42, 37) with x
    /// 100 and y 50 moves it to (110, 55), sized 32 by 32. Flags 20 are SWP_NOZORDER |
    /// SWP_NOACTIVATE, so the insert-after handle is ignored and focus stays where it is.
    /// </summary>
    internal static unsafe void MoveButtonWindow(AdApplicationButton* c, int x, int y)
    {
        int left = *(int*)((byte*)c + 12);
        int top = *(int*)((byte*)c + 16);
        int right = *(int*)((byte*)c + 20);
        int bottom = *(int*)((byte*)c + 24);
        SetWindowPos(GetButtonWindow((AdApplicationButtonWnd*)((byte*)c + 96)), *(HWND__**)((byte*)c + 4), left + x, top + y, right - left, bottom - top, 20u);
    }

    /// <summary>
    /// All three bitmaps must be non-null, or nothing changes and false is returned. On success the
    /// old bitmaps are deleted and the button takes over the new handles, which DestroyButton or
    /// the next call will delete.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SetButtonBitmaps(AdApplicationButton* c, HBITMAP__** hBitmap, HBITMAP__** hHotBitmap, HBITMAP__** hSelectedBitmap)
    {
        if (*hBitmap == null || *hHotBitmap == null || *hSelectedBitmap == null)
        {
            return false;
        }
        ReleaseBitmap((HBITMAP__**)((byte*)c + 44));
        ReleaseBitmap((HBITMAP__**)((byte*)c + 48));
        ReleaseBitmap((HBITMAP__**)((byte*)c + 52));
        *(HBITMAP__**)((byte*)c + 44) = *hBitmap;
        *(HBITMAP__**)((byte*)c + 48) = *hHotBitmap;
        *(HBITMAP__**)((byte*)c + 52) = *hSelectedBitmap;
        int* bitmap = stackalloc int[6]; // BITMAP: the button takes the size of its bitmap
        // GetObject fills the 24-byte BITMAP; ints 1 and 2 are bmWidth and bmHeight. They become
        // the stored size, and the rectangle's right and bottom move to left plus width and top
        // plus height: left 10 and width 32 give right 42.
        GetObject(*hBitmap, 24, bitmap);
        *(int*)((byte*)c + 64) = bitmap[1];
        *(int*)((byte*)c + 68) = bitmap[2];
        *(int*)((byte*)c + 24) = *(int*)((byte*)c + 16) + *(int*)((byte*)c + 68);
        *(int*)((byte*)c + 20) = *(int*)((byte*)c + 12) + *(int*)((byte*)c + 64);
        // Only the normal bitmap is sent to the popup window here; the hot and selected handles
        // are only stored.
        SetWindowBitmap((AdApplicationButtonWnd*)((byte*)c + 96), *(HBITMAP__**)((byte*)c + 44));
        return true;
    }

    internal static unsafe void SetButtonTopMost(AdApplicationButton* c, [MarshalAs(UnmanagedType.U1)] bool bIsTopMost)
    {
        HWND__* buttonWindow = GetButtonWindow((AdApplicationButtonWnd*)((byte*)c + 96));
        // Topmost uses HWND_TOPMOST (-1) with flags 83, which are no size, no move, no activate
        // and show window.
        if (bIsTopMost)
        {
            SetWindowPos(buttonWindow, unchecked((HWND__*)(-1)), 0, 0, 0, 0, 83u);
        }
        else
        {
            // Leaving topmost uses HWND_NOTOPMOST (-2) with flags 531, which add
            // SWP_NOOWNERZORDER. Then GW_HWNDPREV (3) finds the window just above the parent, and
            // the popup is placed right behind it, so it sits directly above the parent.
            SetWindowPos(buttonWindow, unchecked((HWND__*)(-2)), 0, 0, 0, 0, 531u);
            HWND__* previousWindow = GetWindow(*(HWND__**)((byte*)c + 8), 3u);
            if (previousWindow != null)
            {
                SetWindowPos(buttonWindow, previousWindow, 0, 0, 0, 0, 19u);
            }
            // The frame's button context is reset only on this non-topmost path.
            ResetButtonContext(*(AdImpApplicationFrame**)((byte*)c + 40));
        }
        // Both paths end by painting any pending update at once.
        UpdateWindow(buttonWindow);
    }

    /// <summary>
    /// Does nothing until the popup window exists. The wanted state is stored in the show flag at
    /// offset 57 and is true only if the parent at offset 8 is visible.
    /// </summary>
    internal static unsafe void UpdatePopupState(AdApplicationButton* c, [MarshalAs(UnmanagedType.U1)] bool bShowPop)
    {
        AdApplicationButtonWnd* buttonWnd = (AdApplicationButtonWnd*)((byte*)c + 96);
        if (GetButtonWindow(buttonWnd) == null)
        {
            return;
        }
        bool show = IsWindowVisible(*(HWND__**)((byte*)c + 8)) != 0 && bShowPop;
        *(bool*)((byte*)c + 57) = show;
        HWND__* buttonWindow = GetButtonWindow(buttonWnd);
        bool isVisible = IsWindowVisible(buttonWindow) != 0;
        // ShowWindow is called only when the wanted state differs from the current one, and even
        // then a rectangle with no width hides the popup.
        if (show != isVisible)
        {
            ShowWindow(buttonWindow, show && *(int*)((byte*)c + 12) < *(int*)((byte*)c + 20) ? 8 : 0);
        }
        // The host area is always invalidated with erase, and UpdateWindow paints at once only
        // when the popup is shown.
        InvalidateRect(*(HWND__**)((byte*)c + 4), (tagRECT*)((byte*)c + 12), 1);
        if (show)
        {
            UpdateWindow(buttonWindow);
        }
    }

    /// <summary>
    /// Detects a double click from the tick count at offset 60 and from whether the document was
    /// active at the previous click (the byte at 120). A stored time of 0 means no earlier click,
    /// so the time and state are recorded and false is returned.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HandleButtonClick(AdApplicationButton* c)
    {
        int* lastClickTime = (int*)((byte*)c + 60);
        byte* documentWasActive = (byte*)c + 120;
        if (*lastClickTime == 0)
        {
            *lastClickTime = (int)GetTickCount();
            *documentWasActive = (byte)(IsDocumentActive(*(AdImpApplicationFrame**)((byte*)c + 40)) != 0 ? 1 : 0);
            return false;
        }
        // Unsigned subtraction keeps the interval right across tick-count wraparound: previous
        // 1000, now 1300 and a 500 ms double-click time give 300, which counts as a double click.
        uint now = GetTickCount();
        if (now - (uint)*lastClickTime < GetDoubleClickTime())
        {
            *lastClickTime = (int)now;
            HWND__* ownerWindow = *(HWND__**)((byte*)c + 8);
            // A double click closes only if an owner window exists and the document was active at
            // the earlier click. The popup is then hidden and WM_SYSCOMMAND (274) with SC_CLOSE
            // (61536) is posted to the owner, returning true.
            if (ownerWindow != null && *documentWasActive != 0)
            {
                ShowWindow(GetButtonWindow((AdApplicationButtonWnd*)((byte*)c + 96)), 0);
                PostMessageW(ownerWindow, 274u, 61536u, 0);
                return true;
            }
            *documentWasActive = (byte)(IsDocumentActive(*(AdImpApplicationFrame**)((byte*)c + 40)) != 0 ? 1 : 0);
            return false;
        }
        *documentWasActive = (byte)(IsDocumentActive(*(AdImpApplicationFrame**)((byte*)c + 40)) != 0 ? 1 : 0);
        *lastClickTime = (int)now;
        return false;
    }

    /// <summary>
    /// The enabled state changes only while the popup is visible; a hidden popup keeps the state it
    /// had.
    /// </summary>
    internal static unsafe void EnableButton(AdApplicationButton* c, [MarshalAs(UnmanagedType.U1)] bool bEnable)
    {
        AdApplicationButtonWnd* buttonWnd = (AdApplicationButtonWnd*)((byte*)c + 96);
        if (IsWindowVisible(GetButtonWindow(buttonWnd)) != 0)
        {
            EnableWindow(GetButtonWindow(buttonWnd), bEnable ? 1 : 0);
        }
    }

    /// <summary>
    /// Stores the left mouse button state as a byte at offset 88.
    /// </summary>
    internal static unsafe void SetMouseLeftDown(AdApplicationButton* c, [MarshalAs(UnmanagedType.U1)] bool bMouseLBDown)
    {
        *(bool*)((byte*)c + 88) = bMouseLBDown;
    }

    /// <summary>
    /// The list's sentinel head node is at offset 20. Begin is the node after the head, end is the
    /// head itself, and each iterator is bound to this list.
    /// </summary>
    internal static unsafe std.ReactorList.iterator* GetListBegin(std.ReactorList* c, std.ReactorList.iterator* e)
    {
        ConstructListIterator(e, *GetNextNode(*(std.ReactorListNodes._Node**)((byte*)c + 20)), c);
        return e;
    }

    internal static unsafe std.ReactorList.iterator* GetListEnd(std.ReactorList* c, std.ReactorList.iterator* e)
    {
        ConstructListIterator(e, *(std.ReactorListNodes._Node**)((byte*)c + 20), c);
        return e;
    }

    internal static unsafe std.ReactorList.iterator* ConstructListIterator(std.ReactorList.iterator* c)
    {
        ConstructListConstIterator((std.ReactorList.const_iterator*)c);
        return c;
    }

    /// <summary>
    /// The non-const iterator shares the const iterator's layout, so these calls only forward the
    /// cast pointer.
    /// </summary>
    internal static unsafe AdApplicationFrameReactor** DereferenceListIterator(std.ReactorList.iterator* c)
    {
        return DereferenceListConstIterator((std.ReactorList.const_iterator*)c);
    }

    internal static unsafe std.ReactorList.iterator* IncrementListIterator(std.ReactorList.iterator* c)
    {
        IncrementListConstIterator((std.ReactorList.const_iterator*)c);
        return c;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ListIteratorNotEqual(std.ReactorList.const_iterator* c, std.ReactorList.const_iterator* _Right)
    {
        return !ListConstIteratorEqual(c, _Right);
    }

    [SpecialName]
    internal static unsafe std.NativeCopyable* CastToAllocator(std.NativeCopyable* c, std.NativeCopyable* e)
    {
        return c;
    }

    /// <summary>
    /// A node's first word is its next link, so the node pointer is also the address of that link.
    /// </summary>
    internal static unsafe std.ReactorListNodes._Node** GetNextNode(std.ReactorListNodes._Node* _Pnode)
    {
        return (std.ReactorListNodes._Node**)_Pnode;
    }

    [SpecialName]
    internal static unsafe std.NativeMovable* CastToOrderedBase(std.NativeMovable* c, std.NativeMovable* e)
    {
        return c;
    }

    internal static unsafe std.ReactorList.iterator* ConstructListIterator(std.ReactorList.iterator* c, std.ReactorListNodes._Node* _Pnode, std.ReactorList* _Plist)
    {
        ConstructListConstIterator((std.ReactorList.const_iterator*)c, _Pnode, _Plist);
        return c;
    }

    /// <summary>
    /// A default iterator has no container (word 0) and no node (word 4), so the checked operations
    /// below reject it until it is bound.
    /// </summary>
    internal static unsafe std.ReactorList.const_iterator* ConstructListConstIterator(std.ReactorList.const_iterator* c)
    {
        ConstructBidirectionalIterator((std.ListBidirectionalIterator*)c);
        *(std.ReactorListNodes._Node**)((byte*)c + 4) = null;
        return c;
    }

    /// <summary>
    /// Checked dereference: an iterator with no container, or one on the head node (end), raises
    /// _invalid_parameter_noinfo before the value at node offset 8 is returned.
    /// </summary>
    internal static unsafe AdApplicationFrameReactor** DereferenceListConstIterator(std.ReactorList.const_iterator* c)
    {
        if (!HasContainer((std._Iterator_base_aux*)c))
        {
            _invalid_parameter_noinfo();
        }
        std.ReactorListNodes._Node* node = *(std.ReactorListNodes._Node**)((byte*)c + 4);
        if (node == *(std.ReactorListNodes._Node**)((byte*)GetIteratorContainer((std._Iterator_base_aux*)c) + 20))
        {
            _invalid_parameter_noinfo();
        }
        return GetListNodeValue(node);
    }

    /// <summary>
    /// Same checks as dereference, so advancing past end is rejected; otherwise the node becomes
    /// its next link.
    /// </summary>
    internal static unsafe std.ReactorList.const_iterator* IncrementListConstIterator(std.ReactorList.const_iterator* c)
    {
        if (!HasContainer((std._Iterator_base_aux*)c))
        {
            _invalid_parameter_noinfo();
        }
        std.ReactorListNodes._Node** node = (std.ReactorListNodes._Node**)((byte*)c + 4);
        if (*node == *(std.ReactorListNodes._Node**)((byte*)GetIteratorContainer((std._Iterator_base_aux*)c) + 20))
        {
            _invalid_parameter_noinfo();
        }
        *node = *GetNextNode(*node);
        return c;
    }

    /// <summary>
    /// Only bound iterators of the same container may be compared; equal then means on the same
    /// node.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ListConstIteratorEqual(std.ReactorList.const_iterator* c, std.ReactorList.const_iterator* _Right)
    {
        if (!HasContainer((std._Iterator_base_aux*)c) || !HasSameContainer((std._Iterator_base_aux*)c, (std._Iterator_base_aux*)_Right))
        {
            _invalid_parameter_noinfo();
        }
        return *(std.ReactorListNodes._Node**)((byte*)c + 4) == *(std.ReactorListNodes._Node**)((byte*)_Right + 4);
    }

    internal static unsafe std.ListBidirectionalIterator* ConstructBidirectionalIterator(std.ListBidirectionalIterator* c)
    {
        ConstructIteratorBase((std.ListIteratorBase*)c);
        return c;
    }

    internal static unsafe std.ListIteratorBase* ConstructIteratorBase(std.ListIteratorBase* c)
    {
        ResetIteratorBase((std._Iterator_base_aux*)c);
        return c;
    }

    internal static unsafe AdApplicationFrameReactor** GetListNodeValue(std.ReactorListNodes._Node* _Pnode)
    {
        return (AdApplicationFrameReactor**)((byte*)_Pnode + 8);
    }

    /// <summary>
    /// The node is stored first, then a null list is rejected, then the iterator adopts the list's
    /// container word so HasSameContainer can match it with others.
    /// </summary>
    internal static unsafe std.ReactorList.const_iterator* ConstructListConstIterator(std.ReactorList.const_iterator* c, std.ReactorListNodes._Node* _Pnode, std.ReactorList* _Plist)
    {
        ConstructBidirectionalIterator((std.ListBidirectionalIterator*)c);
        *(std.ReactorListNodes._Node**)((byte*)c + 4) = _Pnode;
        if (_Plist == null)
        {
            _invalid_parameter_noinfo();
        }
        AdoptContainer((std._Iterator_base_aux*)c, (std._Container_base_aux*)_Plist);
        return c;
    }

    /// <summary>
    /// Copies the container's first word into the iterator's container slot, so iterators of the
    /// same list hold the same value.
    /// </summary>
    internal static unsafe void AdoptContainer(std._Iterator_base_aux* c, std._Container_base_aux* _Pcont)
    {
        *(void**)c = *(void**)_Pcont;
    }

    /// <summary>
    /// The message text lives in the buffer at offset 12 of the error object.
    /// </summary>
    internal static unsafe sbyte* GetErrorMessage(std.logic_error* c)
    {
        return GetBufferData((std.TextBuffer*)((byte*)c + 12));
    }

    internal static unsafe std._Iterator_base_aux* ResetIteratorBase(std._Iterator_base_aux* c)
    {
        *(void**)c = null;
        return c;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasSameContainer(std._Iterator_base_aux* c, std._Iterator_base_aux* _Other)
    {
        return *(void**)c == *(void**)_Other;
    }

    internal static unsafe std._Container_base_aux* GetAuxContainer(std._Aux_cont* c)
    {
        return *(std._Container_base_aux**)c;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasContainer(std._Iterator_base_aux* c)
    {
        return *(void**)c != null;
    }

    /// <summary>
    /// Forwards to GetObjectW, which copies up to c bytes describing the GDI object into pv.
    /// </summary>
    internal static unsafe int GetObject(void* h, int c, void* pv)
    {
        return GetObjectW(h, c, pv);
    }

    internal static unsafe void ReleaseTooltipTimer(AdApplicationButtonTooltipTimer* c)
    {
    }

    /// <summary>
    /// Returns the single shared tooltip timer, which is null after ResetTooltipTimer.
    /// </summary>
    internal static unsafe AdApplicationButtonTooltipTimer* GetTooltipTimer()
    {
        return tooltipTimer;
    }

    /// <summary>
    /// Frees the shared timer object if there is one and clears the field, so a second call does
    /// nothing.
    /// </summary>
    internal static unsafe void ResetTooltipTimer()
    {
        AdApplicationButtonTooltipTimer* timer = tooltipTimer;
        if (timer != null)
        {
            DeleteTooltipTimer(timer, 1u);
        }
        tooltipTimer = null;
    }

    /// <summary>
    /// Bit 0 of flags decides whether the memory is freed after release; the pointer is returned in
    /// both cases.
    /// </summary>
    internal static unsafe void* DeleteTooltipTimer(AdApplicationButtonTooltipTimer* c, uint flags)
    {
        ReleaseTooltipTimer(c);
        if ((flags & 1u) != 0u)
        {
            delete(c);
        }
        return c;
    }

    /// <summary>
    /// Stores the target window in word 0 and the elapse in word 4; no Win32 timer is started here.
    /// </summary>
    internal static unsafe AdApplicationButtonTooltipTimer* InitializeTooltipTimer(AdApplicationButtonTooltipTimer* c, HWND__* hWnd, uint uElapse)
    {
        *(HWND__**)c = hWnd;
        *(uint*)((byte*)c + 4) = uElapse;
        return c;
    }

    /// <summary>
    /// Kills Win32 timer id 1 only while it is recorded as active, then always sends message 1026
    /// with lParam 0; OnTooltipTimerElapsed sends the same message with lParam 1.
    /// </summary>
    internal static unsafe void StopTooltipTimer(AdApplicationButtonTooltipTimer* c)
    {
        HWND__* timerWindow = *(HWND__**)c;
        if (activeTooltipTimerId == 1u)
        {
            KillTimer(timerWindow, 1u);
            activeTooltipTimerId = 0u;
        }
        SendMessage(timerWindow, 1026u, 0u, 0);
    }

    /// <summary>
    /// Has the TIMERPROC shape. On elapse it sends message 1026 with lParam 1, then kills timer 1
    /// so it fires once, and clears the active id.
    /// </summary>
    internal static unsafe void OnTooltipTimerElapsed(HWND__* hwnd, uint uMsg, uint idEvent, uint dwTime)
    {
        SendMessage(hwnd, 1026u, 0u, 1);
        KillTimer(hwnd, 1u);
        activeTooltipTimerId = 0u;
    }

    internal static unsafe int SendMessage(HWND__* hWnd, uint Msg, uint wParam, int lParam)
    {
        return SendMessageW(hWnd, Msg, wParam, lParam);
    }

    /// <summary>
    /// A GDI+ Color is one 32-bit ARGB value, written and read whole.
    /// </summary>
    internal static unsafe Gdiplus.Color* SetColorArgb(Gdiplus.Color* c, uint argb)
    {
        *(uint*)c = argb;
        return c;
    }

    internal static unsafe uint GetColorArgb(Gdiplus.Color* c)
    {
        return *(uint*)c;
    }

    /// <summary>
    /// The brush keeps its handle at offset 4 and its sticky status at offset 8, the same layout as
    /// Image.
    /// </summary>
    internal static unsafe void SetBrushHandle(Gdiplus.Brush* c, Gdiplus.GpBrush* nativeBrush)
    {
        *(Gdiplus.GpBrush**)((byte*)c + 4) = nativeBrush;
    }

    internal static unsafe Gdiplus.Status SetBrushStatus(Gdiplus.Brush* c, Gdiplus.Status status)
    {
        if (status != Gdiplus.Status.Ok)
        {
            *(Gdiplus.Status*)((byte*)c + 8) = status;
        }
        return status;
    }

    internal static unsafe void DeleteBrush(Gdiplus.Brush* c)
    {
        GdipDeleteBrush(*(Gdiplus.GpBrush**)((byte*)c + 4));
    }

    internal static unsafe void DeleteSolidBrush(Gdiplus.SolidBrush* c)
    {
        DeleteBrush((Gdiplus.Brush*)c);
    }

    /// <summary>
    /// Unpacks X, Y, Width, Height in the order SetRectBounds writes them.
    /// </summary>
    internal static unsafe Gdiplus.Status FillRectangle(Gdiplus.Graphics* c, Gdiplus.Brush* brush, Gdiplus.Rect* rect)
    {
        int* bounds = (int*)rect;
        return FillRectangle(c, brush, bounds[0], bounds[1], bounds[2], bounds[3]);
    }

    /// <summary>
    /// Failures are recorded on the graphics object through SetGraphicsStatus, not on the brush.
    /// </summary>
    internal static unsafe Gdiplus.Status FillRectangle(Gdiplus.Graphics* c, Gdiplus.Brush* brush, int x, int y, int width, int height)
    {
        return SetGraphicsStatus(c, GdipFillRectangleI(*(Gdiplus.GpGraphics**)c, *(Gdiplus.GpBrush**)((byte*)brush + 4), x, y, width, height));
    }

    internal static unsafe void DestroyButtonWindowMap(std.ButtonWindowMap* c)
    {
        DestroyTree((std.TreeContainer*)c);
    }

    /// <summary>
    /// Stores the bitmap at offset 4 of the window object and sends it to the window at once.
    /// </summary>
    internal static unsafe void SetWindowBitmap(AdApplicationButtonWnd* c, HBITMAP__* img)
    {
        *(HBITMAP__**)((byte*)c + 4) = img;
        UpdateWindowBitmap(c);
    }

    // STM_SETIMAGE: the button window shows its bitmap (IMAGE_BITMAP).
    internal static unsafe void UpdateWindowBitmap(AdApplicationButtonWnd* c)
    {
        SendMessage(GetButtonWindow(c), 370u, 0u, *(int*)((byte*)c + 4));
    }

    /// <summary>
    /// The back-pointer at offset 16 lets the window object reach its button.
    /// </summary>
    internal static unsafe void SetWindowOwner(AdApplicationButtonWnd* c, AdApplicationButton* pApplicationButton)
    {
        *(AdApplicationButton**)((byte*)c + 16) = pApplicationButton;
    }

    /// <summary>
    /// The tree's head node is at offset 24; end iterators point at the head.
    /// </summary>
    internal static unsafe std.TreeContainer.iterator* GetTreeEnd(std.TreeContainer* c, std.TreeContainer.iterator* e)
    {
        ConstructTreeIterator(e, *(std.NodeTraits._Node**)((byte*)c + 24), c);
        return e;
    }

    internal static unsafe std.TreeContainer.iterator* ConstructTreeIterator(std.TreeContainer.iterator* c)
    {
        ResetIterator((std.TreeContainer.const_iterator*)c);
        return c;
    }

    internal static unsafe std.NodeValue* DereferenceTreeIterator(std.TreeContainer.iterator* c)
    {
        return GetIteratorValue(c);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TreeIteratorEqual(std.TreeContainer.const_iterator* c, std.TreeContainer.const_iterator* _Right)
    {
        if (!HasContainer((std._Iterator_base_aux*)c) || !HasSameContainer((std._Iterator_base_aux*)c, (std._Iterator_base_aux*)_Right))
        {
            _invalid_parameter_noinfo();
        }
        return *(std.NodeTraits._Node**)((byte*)c + 4) == *(std.NodeTraits._Node**)((byte*)_Right + 4);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TreeIteratorNotEqual(std.TreeContainer.const_iterator* c, std.TreeContainer.const_iterator* _Right)
    {
        return !TreeIteratorEqual(c, _Right);
    }

    /// <summary>
    /// Pairs a window handle, the key, with its button window object.
    /// </summary>
    internal static unsafe std.ValueSource* ConstructValueSource(std.ValueSource* c, HWND__** _Val1, AdApplicationButtonWnd** _Val2)
    {
        *(HWND__**)c = *_Val1;
        *(AdApplicationButtonWnd**)((byte*)c + 4) = *_Val2;
        return c;
    }

    /// <summary>
    /// Destruction passes down through the base layers to the allocator, one layer per call.
    /// </summary>
    internal static unsafe void DestroyTreeStorage(std.TreeStorage* c)
    {
        DestroyTreeValue((std.TreeValue*)c);
    }

    internal static unsafe void DestroyTreeValue(std.TreeValue* c)
    {
        DestroyNodeTraits((std.NodeTraits*)c);
    }

    internal static unsafe void DestroyNodeTraits(std.NodeTraits* c)
    {
        DestroyTreeNodeStorage((std.TreeNodeStorage*)c);
    }

    internal static unsafe void DestroyTreeNodeStorage(std.TreeNodeStorage* c)
    {
        DestroyTreeAllocator((std.TreeAllocatorBase*)c);
    }

    /// <summary>
    /// Node layout: left link at 0, parent at 4, right at 8, a color byte at 20 and a nil byte at
    /// 21; nil nodes stop the min, max and rotation walks.
    /// </summary>
    internal static unsafe sbyte* GetNodeColor(std.NodeTraits._Node* _Pnode)
    {
        return (sbyte*)((byte*)_Pnode + 20);
    }

    internal static unsafe sbyte* GetNodeIsNil(std.NodeTraits._Node* _Pnode)
    {
        return (sbyte*)((byte*)_Pnode + 21);
    }

    internal static unsafe HWND__** GetNodeKey(std.NodeTraits._Node* _Pnode)
    {
        return GetValueKey(GetNodeValue(_Pnode));
    }

    internal static unsafe std.NodeTraits._Node** GetLeftNode(std.NodeTraits._Node* _Pnode)
    {
        return (std.NodeTraits._Node**)_Pnode;
    }

    internal static unsafe std.NodeTraits._Node** GetParentNode(std.NodeTraits._Node* _Pnode)
    {
        return (std.NodeTraits._Node**)((byte*)_Pnode + 4);
    }

    internal static unsafe std.NodeTraits._Node** GetRightNode(std.NodeTraits._Node* _Pnode)
    {
        return (std.NodeTraits._Node**)((byte*)_Pnode + 8);
    }

    /// <summary>
    /// The head node's left link holds the leftmost (smallest) node, its parent link the root and
    /// its right link the rightmost, so begin needs no search.
    /// </summary>
    internal static unsafe std.TreeContainer.iterator* GetTreeBegin(std.TreeContainer* c, std.TreeContainer.iterator* e)
    {
        ConstructTreeIterator(e, *GetLeftmostNode(c), c);
        return e;
    }

    /// <summary>
    /// The iterator is built on the node that FindInsertPosition returns for the key.
    /// </summary>
    internal static unsafe std.TreeContainer.iterator* LowerBound(std.TreeContainer* c, std.TreeContainer.iterator* e, HWND__** _Keyval)
    {
        ConstructTreeIterator(e, FindInsertPosition(c, _Keyval), c);
        return e;
    }

    internal static unsafe std.NodeTraits._Node** GetLeftmostNode(std.TreeContainer* c)
    {
        return GetLeftNode(*(std.NodeTraits._Node**)((byte*)c + 24));
    }

    /// <summary>
    /// Left rotation: the right child becomes the subtree's top and its left subtree moves under
    /// the old node. A nil child's parent link is not written, and the root in the head is replaced
    /// when the rotated node was the root.
    /// </summary>
    internal static unsafe void RotateLeft(std.TreeContainer* c, std.NodeTraits._Node* _Wherenode)
    {
        std.NodeTraits._Node* pivot = *GetRightNode(_Wherenode);
        *GetRightNode(_Wherenode) = *GetLeftNode(pivot);
        if (*GetNodeIsNil(*GetLeftNode(pivot)) == 0)
        {
            *GetParentNode(*GetLeftNode(pivot)) = _Wherenode;
        }
        *GetParentNode(pivot) = *GetParentNode(_Wherenode);
        if (_Wherenode == *GetRootNode(c))
        {
            *GetRootNode(c) = pivot;
        }
        else if (_Wherenode == *GetLeftNode(*GetParentNode(_Wherenode)))
        {
            *GetLeftNode(*GetParentNode(_Wherenode)) = pivot;
        }
        else
        {
            *GetRightNode(*GetParentNode(_Wherenode)) = pivot;
        }
        *GetLeftNode(pivot) = _Wherenode;
        *GetParentNode(_Wherenode) = pivot;
    }

    /// <summary>
    /// Follows right links until the next one is nil; the start node itself is taken as non-nil.
    /// </summary>
    internal static unsafe std.NodeTraits._Node* GetMaxNode(std.NodeTraits._Node* _Pnode)
    {
        while (*GetNodeIsNil(*GetRightNode(_Pnode)) == 0)
        {
            _Pnode = *GetRightNode(_Pnode);
        }
        return _Pnode;
    }

    internal static unsafe std.NodeTraits._Node* GetMinNode(std.NodeTraits._Node* _Pnode)
    {
        while (*GetNodeIsNil(*GetLeftNode(_Pnode)) == 0)
        {
            _Pnode = *GetLeftNode(_Pnode);
        }
        return _Pnode;
    }

    internal static unsafe std.NodeTraits._Node** GetRightmostNode(std.TreeContainer* c)
    {
        return GetRightNode(*(std.NodeTraits._Node**)((byte*)c + 24));
    }

    internal static unsafe std.NodeTraits._Node** GetRootNode(std.TreeContainer* c)
    {
        return GetParentNode(*(std.NodeTraits._Node**)((byte*)c + 24));
    }

    /// <summary>
    /// Mirror of RotateLeft with left and right swapped.
    /// </summary>
    internal static unsafe void RotateRight(std.TreeContainer* c, std.NodeTraits._Node* _Wherenode)
    {
        std.NodeTraits._Node* pivot = *GetLeftNode(_Wherenode);
        *GetLeftNode(_Wherenode) = *GetRightNode(pivot);
        if (*GetNodeIsNil(*GetRightNode(pivot)) == 0)
        {
            *GetParentNode(*GetRightNode(pivot)) = _Wherenode;
        }
        *GetParentNode(pivot) = *GetParentNode(_Wherenode);
        if (_Wherenode == *GetRootNode(c))
        {
            *GetRootNode(c) = pivot;
        }
        else if (_Wherenode == *GetRightNode(*GetParentNode(_Wherenode)))
        {
            *GetRightNode(*GetParentNode(_Wherenode)) = pivot;
        }
        else
        {
            *GetLeftNode(*GetParentNode(_Wherenode)) = pivot;
        }
        *GetRightNode(pivot) = _Wherenode;
        *GetParentNode(_Wherenode) = pivot;
    }

    internal static unsafe HWND__** GetValueKey(std.NodeValue* _Val)
    {
        return (HWND__**)_Val;
    }

    internal static unsafe std.NativeSwappable* AssignSize(std.NativeSwappable* c)
    {
        return c;
    }

    /// <summary>
    /// Keys are ordered by the numeric value of the window handle, so map order follows handle
    /// values.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CompareKeys(std.NodeComparer* c, HWND__** _Left, HWND__** _Right)
    {
        return *_Left < *_Right;
    }

    /// <summary>
    /// Frees one node; count is not used.
    /// </summary>
    internal static unsafe void DeallocateNode(std.NodeAllocator* c, std.NodeTraits._Node* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    internal static unsafe void DestroyAllocatedNode(std.NodeAllocator* c, std.NodeTraits._Node* _Ptr)
    {
        DestroyNode(_Ptr);
    }

    internal static unsafe std.TreeContainer.iterator* ConstructTreeIterator(std.TreeContainer.iterator* c, std.NodeTraits._Node* _Pnode, std.TreeContainer* _Plist)
    {
        InitIterator((std.TreeContainer.const_iterator*)c, _Pnode, _Plist);
        return c;
    }

    internal static unsafe std.NodeValue* GetIteratorValue(std.TreeContainer.iterator* c)
    {
        return DereferenceIterator((std.TreeContainer.const_iterator*)c);
    }
}
