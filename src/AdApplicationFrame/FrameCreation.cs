using System.Runtime.InteropServices;

// The frame's creation through the AdApplicationFrame facade: the frame, its window over the top of
// the host's main window, and its visual elements in the order of the Element* indexes.
internal unsafe partial class Module1
{
    /// <summary>
    /// StdCall, as Win32 calls window procedures.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate int FrameWindowProcedure(HWND__* hWnd, uint message, uint wParam, int lParam);

    // The frame window class's procedure, kept alive as long as the class lives.
    internal static FrameWindowProcedure frameWindowProc;

    // MDIClientWndProc as the MDI clients' window procedure: one delegate for them all, kept alive.
    internal static FrameWindowProcedure mdiClientWndProc;

    // The WH_CBT hook of the frames' thread (set by the first frame) and its procedure.
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate int FrameHookProcedure(int nCode, uint wParam, int lParam);
    internal static FrameHookProcedure frameCbtHookProc;
    internal static HHOOK__* frameCbtHook;

    [DllImport("user32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "SetWindowsHookExW")]
    internal static extern HHOOK__* SetWindowsHookExW(int idHook, FrameHookProcedure lpfn, HINSTANCE__* hmod, uint dwThreadId);

    // Creates the frame on the host's main frame window: the facade (+4 the frame, +8 the menu bar),
    // the frame's window, its elements and its reactor list; the frame becomes frameInstance.
    internal static AdApplicationFrame* CreateApplicationFrame(HWND__* hWndMainFrame)
    {
        // All 268 bytes start at zero, so every flag, handle and pointer not set below is false or
        // null.
        var c = (AdImpApplicationFrame*)memset(@new(268u), 0, 268u);
        c->_hWndMainFrame = hWndMainFrame;
        ConstructAuxContainer((std._Container_base_aux*)&c->_frameReactors);
        // The reactor list's head node gets both links aimed back at itself, which makes it an
        // empty list.
        var head = AllocateTreeNode((std.SetNodeAllocator*)((byte*)&c->_frameReactors + 8), 1u);
        ConstructTreeNodeRange((std.SetNodePointerAllocator*)((byte*)&c->_frameReactors + 12), GetSetNodeFirstLink(head), &head);
        ConstructTreeNodeRange((std.SetNodePointerAllocator*)((byte*)&c->_frameReactors + 12), GetTreeNodeLink(head), &head);
        *(std.SetNodeHolder._Node**)((byte*)&c->_frameReactors + 20) = head;
        ConstructAuxContainer((std._Container_base_aux*)&c->_visualElements);
        // Room for all seven pushes below, so PushFrameElement never reallocates. The anonymous
        // application button is not pushed, so the element indexes follow the order of the pushes.
        ReserveVector(&c->_visualElements, 7u);

        tagRECT rcMain;
        GetWindowRect(hWndMainFrame, &rcMain);
        // The class is registered once per process; later frames reuse it. The static delegate
        // keeps its native thunk valid.
        if (frameWindowProc == null)
        {
            frameWindowProc = FrameWindowProc;
            tagWNDCLASSEXW wc = default;
            // 48 is the size of WNDCLASSEXW with 4-byte pointers, matching the int casts of
            // handles in this file.
            wc.cbSize = 48u;
            // Without CS_DBLCLKS, Windows sends a second click as WM_LBUTTONDOWN, and the
            // WM_LBUTTONDBLCLK case would never see a real double click.
            wc.style = 8u; // CS_DBLCLKS
            wc.lpfnWndProc = (void*)Marshal.GetFunctionPointerForDelegate(frameWindowProc);
            fixed (char* className = "AdApplicationFrame")
            {
                wc.lpszClassName = className;
                RegisterClassExW(&wc);
            }
        }
        fixed (char* className = "AdApplicationFrame")
        {
            // WS_POPUP, WS_VISIBLE with its main frame window, owned by it.
            c->_hWindow = CreateWindowExW(0u, className, null, IsWindowVisible(hWndMainFrame) != 0 ? 0x90000000u : 0x80000000u, rcMain.left, rcMain.top, rcMain.right - rcMain.left, GetCaptionBarHeight() + GetMenuBarHeight(), hWndMainFrame, null, null, null);
        }
        // User data is set only after creation, so messages sent during CreateWindowExW find it
        // zero and go to DefWindowProcW.
        SetWindowLongW(c->_hWindow, -21, (int)c); // GWLP_USERDATA

        // Each element is created with the host's main frame window at +4.
        _ADVE_CREATESTRUCT cs = default;
        *(HWND__**)((byte*)&cs + 4) = hWndMainFrame;
        var button = (AdApplicationButton*)memset(@new(124u), 0, 124u);
        // The results are combined with &=, so every element is still created after a failure.
        // _bInitialized ends up 0 if any of them failed.
        var ok = InitializeButton(button, &cs, c);
        c->m_context.m_NamedApplicationButton = button;
        PushFrameElement(c, (AdVisualElementBase*)button);
        c->m_context.m_AnonymousApplicationButton = (AdApplicationButton*)memset(@new(124u), 0, 124u);
        ok &= InitializeButton(c->m_context.m_AnonymousApplicationButton, &cs, c);
        *(int*)((byte*)&cs + 12) = 0;
        *(int*)((byte*)&cs + 16) = 0;
        // +12 and +16 of cs go back to zero for the toolbar and the elements after it, whatever
        // the two buttons' creation left there.
        var toolbar = (AdImpQuickAccessToolbar*)memset(@new(56u), 0, 56u);
        ok &= OnCreateToolbar(toolbar, &cs, c);
        PushFrameElement(c, (AdVisualElementBase*)toolbar);
        var caption = (AdDocumentName*)memset(@new(120u), 0, 120u);
        // Both strings are made valid before the caption is created. SetDocumentName and
        // SetFrameName assign into them later.
        ResetBuffer(&caption->m_strProductName);
        ResetBuffer(&caption->m_strDocumentName);
        ok &= CreateVisualElement((AdVisualElementBase*)caption, &cs, c);
        PushFrameElement(c, (AdVisualElementBase*)caption);
        var infoCenterHost = (AdInfoCenterHost*)memset(@new(64u), 0, 64u);
        ok &= CreateHostElement(infoCenterHost, &cs, c);
        PushFrameElement(c, (AdVisualElementBase*)infoCenterHost);
        var buttons = (AdSystemButtonGroup*)memset(@new(64u), 0, 64u);
        ok &= CreateButtonGroup(buttons, &cs, c);
        PushFrameElement(c, (AdVisualElementBase*)buttons);
        var menuBar = (AdImpMenuBar*)memset(@new(172u), 0, 172u);
        // The menu bar's text buffer at +144 is readied before its creation, as the caption's
        // strings are.
        ResetBuffer((std.TextBuffer*)((byte*)menuBar + 144));
        ok &= CreateVisualElement((AdVisualElementBase*)menuBar, &cs, c);
        *(int*)((byte*)menuBar + 44) = -1; // no item selected, highlighted or pending
        *(int*)((byte*)menuBar + 48) = -1;
        *(int*)((byte*)menuBar + 52) = -1;
        *(int*)((byte*)menuBar + 88) = -1;
        *(int*)((byte*)menuBar + 92) = -1;
        *(int*)((byte*)menuBar + 56) = GetMenuBarHeight(); // the row height
        PushFrameElement(c, (AdVisualElementBase*)menuBar);
        var documentControl = (AdDocumentControl*)memset(@new(68u), 0, 68u);
        ok &= CreateVisualElement((AdVisualElementBase*)documentControl, &cs, c);
        PushFrameElement(c, (AdVisualElementBase*)documentControl);

        // The process's application menu, and its frame host when the host made it first.
        c->_pAppButton = CreateApplicationMenu();
        // Null if CreateFrameHost was not called first; the frame, toolbar and info center host
        // then keep null.
        var host = GetFrameHost();
        c->_pQuickAccessToolbar = host;
        c->m_pAdInfoCenterHost = host;
        *(AdApplicationFrameHost**)((byte*)toolbar + 44) = host;
        *(AdApplicationFrameHost**)((byte*)infoCenterHost + 48) = host;

        // The facade's 12 bytes hold +4 the frame and +8 the menu bar, which is where the facade
        // functions in Module.cs read them.
        var frame = (AdApplicationFrame*)memset(@new(12u), 0, 12u);
        frame->m_pImp = c;
        frame->m_pMenuBar = (AdMenuBar*)memset(@new(8u), 0, 8u);
        frame->m_pMenuBar->m_pImp = menuBar;
        c->_bInitialized = ok ? 1 : 0;
        // Only the latest frame is kept. The CBT hook and UpdateFrameHostLayout act on it alone.
        frameInstance = c;

        // The host's MDI client (its answer to GetClientWindowHandle) goes through MDIClientWndProc
        // until RestoreWndProc gives it its own procedure back.
        c->m_hWndMDIClient = GetClientWindowHandle(c);
        if (c->m_hWndMDIClient != null)
        {
            // One delegate serves every MDI client; the static field keeps it from being collected
            // while native code holds its pointer.
            mdiClientWndProc = mdiClientWndProc ?? MDIClientWndProc;
            // SetWindowLongW returns the previous procedure, kept in m_wpMDIClientProc for
            // RestoreWndProc.
            c->m_wpMDIClientProc = SetWindowLongW(c->m_hWndMDIClient, -4, (int)Marshal.GetFunctionPointerForDelegate(mdiClientWndProc));
        }
        // Sized last, once all seven elements exist, so the layout covers them all.
        SetMainFrameRect(c, rcMain);
        if (frameCbtHook == null)
        {
            // Installed once, for this thread only: a null module and the current thread id. The
            // delegate goes into frameCbtHookProc first so it outlives the call.
            frameCbtHook = SetWindowsHookExW(5, frameCbtHookProc = FrameCbtHookProc, null, GetCurrentThreadId()); // WH_CBT
        }
        return frame;
    }

    // A CBT hook runs before the change it announces: its code goes to the frame's window (as
    // MDIClientWndProc finds the frame), whose procedure hands it to HandleSystemCommand once the
    // main window has changed.
    internal static int FrameCbtHookProc(int nCode, uint wParam, int lParam)
    {
        // Negative codes go to the next hook untouched, as CBT hooks require.
        if (nCode >= 0 && frameInstance != null)
        {
            // Only the code is posted; the hook's wParam and lParam are not passed on.
            PostMessageW(frameInstance->_hWindow, 0x0401u, (uint)nCode, 0); // WM_USER + 1
        }
        return CallNextHookEx(frameCbtHook, nCode, wParam, lParam);
    }

    // A container's _Myownedaux: the _Aux_cont (from its _Alaux at +4) that its checked iterators name.
    internal static void ConstructAuxContainer(std._Container_base_aux* c)
    {
        *(std._Aux_cont**)c = SetContainerOwner(AllocateRaw((std.Allocator*)((byte*)c + 4), 1u), c);
    }

    // push_back into the frame's elements (ReserveVector gave them room for all seven).
    internal static void PushFrameElement(AdImpApplicationFrame* c, AdVisualElementBase* element)
    {
        // +16 is the vector's end pointer; CopyVectorRange returns the new end after the one
        // copied element.
        var last = (AdVisualElementBase***)((byte*)&c->_visualElements + 16);
        *last = CopyVectorRange(&c->_visualElements, *last, 1u, &element);
    }

    // The frame window's procedure: each message to the frame's handler for it.
    internal static int FrameWindowProc(HWND__* hWnd, uint message, uint wParam, int lParam)
    {
        // Zero until CreateApplicationFrame has stored the frame, and then every message falls
        // through to DefWindowProcW.
        var c = (AdImpApplicationFrame*)GetWindowLongW(hWnd, -21);
        tagPOINT point;
        // The short casts keep the sign of each coordinate. For example, lParam 0xFFF6000A gives x
        // 10 and y -10.
        point.x = (short)lParam;
        point.y = (short)(lParam >> 16);
        if (c != null)
        {
            switch (message)
            {
                case 0x0020: // WM_SETCURSOR
                    // For WM_SETCURSOR the low word is the hit-test code and the high word the
                    // mouse message.
                    c->_nHitTest = (short)lParam;
                    // Returning 1 ends cursor handling; otherwise DefWindowProcW sets the default
                    // cursor.
                    if (UpdateResizeCursor(c, (uint)(short)lParam, (uint)(lParam >> 16)) != 0)
                    {
                        return 1;
                    }
                    break;
                case 0x0024: // WM_GETMINMAXINFO
                    SetMinMaxTrackSize(c, (tagMINMAXINFO*)lParam);
                    return 0;
                case 0x004E: // WM_NOTIFY
                    var result = 0;
                    // A nonzero return means the notification was handled, and result is its
                    // reply.
                    if (OnNotify(c, wParam, (tagNMHDR*)lParam, &result) != 0)
                    {
                        return result;
                    }
                    break;
                case 0x0085: // WM_NCPAINT
                    OnPaintNonClient(c);
                    return 0;
                case 0x0200: // WM_MOUSEMOVE
                    OnMouseMove(c, wParam, point);
                    return 0;
                case 0x0201: // WM_LBUTTONDOWN
                    OnLButtonDown(c, wParam, point);
                    return 0;
                case 0x0202: // WM_LBUTTONUP
                    OnLButtonUp(c, wParam, point);
                    return 0;
                case 0x0203: // WM_LBUTTONDBLCLK
                    OnLButtonDblClk(c, wParam, point);
                    return 0;
                case 0x0204: // WM_RBUTTONDOWN
                    OnRButtonDown(c, wParam, point);
                    return 0;
                case 0x0205: // WM_RBUTTONUP
                    OnRButtonUp(c, wParam, point);
                    return 0;
                case 0x02A3: // WM_MOUSELEAVE
                    OnMouseLeave(c);
                    return 0;
                case 0x0401: // WM_USER + 1: a code of the frame's CBT hook (FrameCbtHookProc)
                    HandleSystemCommand(c, wParam);
                    return 0;
            }
        }
        return DefWindowProcW(hWnd, message, wParam, lParam);
    }
}
