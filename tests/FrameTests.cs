using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Xunit;

// The frame through its facade, its reactors, its creation and layout, and the messages
// of its window, on a 1000 x 700 main window at (100, 50) whose procedure records what it is sent.
public unsafe class FrameTests
{
    /// <summary>
    /// Standard window-procedure convention, because its pointer becomes the class's window
    /// procedure.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate int WndProc(IntPtr hWnd, uint msg, uint wParam, int lParam);

    /// <summary>
    /// ThisCall passes the reactor as the hidden this argument, so it arrives as the first
    /// parameter.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.ThisCall)]
    private delegate void MaximizedChanged(AdApplicationFrameReactor* reactor, byte bMaximized);

    /// <summary>
    /// Static fields keep both delegates reachable; native code holds only the function pointers,
    /// and a collected delegate would leave them dangling.
    /// </summary>
    private static readonly WndProc mainProc = MainProc;
    private static readonly MaximizedChanged maximizedChanged = OnMaximizedChanged;
    /// <summary>
    /// These lists are shared by every test, so each test clears them before it reads them.
    /// </summary>
    private static readonly List<uint> sentCommands = new List<uint>();
    private static readonly List<string> heard = new List<string>();

    [DllImport("libadwin32.so")] private static extern int SendMessageW(HWND__* hWnd, uint msg, uint wParam, int lParam);
    [DllImport("libadwin32.so")] private static extern int DefWindowProcW(IntPtr hWnd, uint msg, uint wParam, int lParam);
    [DllImport("libadwin32.so")] private static extern uint RegisterWindowMessageW([MarshalAs(UnmanagedType.LPWStr)] string name);
    [DllImport("libadwin32.so")] private static extern int ShowWindow(HWND__* hWnd, int cmd);
    [DllImport("libadwin32.so")] private static extern HWND__* GetWindow(HWND__* hWnd, uint cmd);
    [DllImport("libadwin32.so")] private static extern IntPtr LoadCursorW(IntPtr inst, IntPtr name);
    [DllImport("libadwin32.so")] private static extern IntPtr SetCursor(IntPtr cursor);
    [DllImport("libadwin32.so")] private static extern IntPtr GetCursor();
    [DllImport("libadwin32.so")] private static extern int SetCursorPos(int x, int y);

    // The host: records the WM_SYSCOMMANDs sent to it and answers the frame's query n with 100 + n.
    private static int MainProc(IntPtr hWnd, uint msg, uint wParam, int lParam)
    {
        if (msg == 0x0112)
        {
            sentCommands.Add(wParam);
        }
        // The registered id is the same for every call with this name, so comparing it on each
        // message finds the frame's query.
        return msg == RegisterWindowMessageW("AdApplicationFrameQuery") ? 100 + (int)wParam : DefWindowProcW(hWnd, msg, wParam, lParam);
    }

    // A reactor is its vtable and, at +4, its number.
    private static void OnMaximizedChanged(AdApplicationFrameReactor* reactor, byte bMaximized)
    {
        // The number is the index stored at creation; "0:1" means reactor 0 heard a maximized
        // state of 1.
        heard.Add(((int*)reactor)[1] + ":" + bMaximized);
    }

    private static AdApplicationFrame* CreateFrame(out HWND__* main)
    {
        fixed (char* name = "FrameTestsMain")
        {
            tagWNDCLASSEXW wc = default;
            // 48 is the WNDCLASSEXW size with 4-byte pointers, the pointer width the reactors here
            // also assume.
            wc.cbSize = 48;
            wc.lpfnWndProc = (void*)Marshal.GetFunctionPointerForDelegate(mainProc);
            wc.lpszClassName = name;
            Module1.RegisterClassExW(&wc);
            main = Module1.CreateWindowExW(0, name, null, 0x10CF0000u, 100, 50, 1000, 700, null, null, null, null);
        }
        // Cleared before the frame is made, so commands from earlier tests never count.
        sentCommands.Clear();
        var host = Module1.frameHostInstance; // no frame host for these frames: its window is WPF
        // Restored right after creation so that other tests keep the frame host.
        Module1.frameHostInstance = null;
        var frame = Module1.CreateApplicationFrame(main);
        Module1.frameHostInstance = host;
        return frame;
    }

    private static int Send(AdApplicationFrame* frame, uint msg, int x, int y)
    {
        // x goes in the low word and y in the high word, e.g. (990, 10) gives 0x000A03DE. This
        // holds only for coordinates from 0 to 65535.
        return SendMessageW(Module1.GetFrameWindowHandle(frame), msg, 0, (y << 16) | x);
    }

    private static string Bounds(AdApplicationFrame* frame, uint element)
    {
        var r = Module1.GetFrameElement(frame->m_pImp, element)->m_rcBounds;
        return r.left + "," + r.top + "," + r.right + "," + r.bottom;
    }

    private static List<uint> PostedCommands(HWND__* main)
    {
        // Other posted messages become 0 instead of being dropped, so an extra post still fails
        // the count.
        return Win32.TakePosted(main).ConvertAll(m => m.message == 0x0112 ? m.wParam : 0u);
    }

    public void FrameSettingsThroughTheFacade()
    {
        var frame = CreateFrame(out var main);
        var menu = Module1.CreatePopupMenu();
        for (uint i = 0; i < 12; i++)
        {
            fixed (char* text = "Item " + (10 + i))
            {
                Module1.AppendMenuW(menu, 0, 100 + i, text);
            }
        }
        fixed (char* product = "Product")
        fixed (char* document = "Drawing1.dwg")
        {
            Assert.True(Module1.SetFrameName(frame, product));
            Module1.SetDocumentName(frame, document);
        }
        Assert.True(Module1.SetMainMenu(frame, menu));
        // At 1000 px the twelve 71-px items fit one 21-px row under the 24-px caption.
        Assert.Equal(24 + 21, Module1.GetFrameHeight(frame));
        Assert.True(Module1.SetMainFrameRect(frame, new tagRECT { left = 100, top = 50, right = 500, bottom = 750 }));
        // At width 400, 5 × 71 = 355 fits and 6 × 71 = 426 does not, so 12 items take 3 rows.
        Assert.Equal(24 + 3 * 21, Module1.GetFrameHeight(frame)); // 12 items of 71 px, 5 a row
        Assert.True(Module1.IsFrameEnabled(frame));
        var frameWindow = Module1.GetFrameWindowHandle(frame);
        // Command 4 is GW_OWNER: the frame window is owned by the main window until the owner is
        // set.
        Assert.True(main == GetWindow(frameWindow, 4));
        var other = Win32.CreateWindow(0, 0, 10, 10);
        Module1.SetFrameWindowOwner(frame, other);
        Assert.True(other == GetWindow(frameWindow, 4));
        Assert.True(Module1.IsControlInFrame(frame, Win32.CreateWindow(0, 0, 10, 10, frameWindow)));
        Assert.False(Module1.IsControlInFrame(frame, main));
        // On a new frame the setter returns 0, and the getter then reads back the 3 that was set.
        Assert.Equal(0u, Module1.SetFrameStates(frame, 3));
        Assert.Equal(3u, Module1.GetFrameStates(frame));
        // 32512 is IDC_ARROW; a loaded cursor handle is accepted as the icon, but null is refused.
        Assert.True(Module1.SetFrameIcon(frame, (HICON__*)LoadCursorW(IntPtr.Zero, (IntPtr)32512)));
        Assert.False(Module1.SetFrameIcon(frame, null));
        var bitmap = Module1.CreateCompatibleBitmap(Module1.GetDC(null), 16, 16);
        Assert.True(Module1.SetFrameBitmap(frame, bitmap));
        Assert.False(Module1.SetButtonImages(frame, bitmap, null, bitmap));
        tagMSG msg = default;
        Assert.Equal(0, Module1.TranslateFrameMessage(frame, &msg));
    }

    public void ReactorsHearTheMaximizedStateInTheirOrder()
    {
        var frame = CreateFrame(out var main);
        // 12 bytes are three 4-byte slots; only slot 0, the maximized handler, is filled.
        var vtbl = (void**)Marshal.AllocHGlobal(12);
        vtbl[0] = (void*)Marshal.GetFunctionPointerForDelegate(maximizedChanged);
        var reactors = new AdApplicationFrameReactor*[3];
        for (int i = 0; i < 3; i++)
        {
            // 8 bytes: the vtable pointer, then the number that OnMaximizedChanged reads at +4.
            var reactor = (int*)Marshal.AllocHGlobal(8);
            reactor[0] = (int)vtbl;
            reactor[1] = i;
            reactors[i] = (AdApplicationFrameReactor*)reactor;
            Assert.True(Module1.RegisterFrameReactor(frame, reactors[i]));
        }
        // A reactor that is already registered is refused, and so is null.
        Assert.False(Module1.RegisterFrameReactor(frame, reactors[2]));
        Assert.False(Module1.RegisterFrameReactor(frame, null));
        Assert.True(Module1.UnregisterFrameReactor(frame, reactors[1]));
        // A reactor can be unregistered only once.
        Assert.False(Module1.UnregisterFrameReactor(frame, reactors[1]));

        // The frame's CBT hook hears the main window change; the host's loop brings it to the frame.
        Win32.RunMessageLoop(0);
        // The first loop drains what was queued before, so only the state change is heard.
        heard.Clear();
        ShowWindow(main, 3);
        Win32.RunMessageLoop(0);
        // Distinct lets a reactor hear a state more than once. Reactor 1 is gone and the others
        // keep their registration order.
        Assert.Equal(new[] { "0:1", "2:1" }, heard.Distinct());
        Assert.True(Module1.UnregisterFrameReactor(frame, reactors[2]));
        heard.Clear();
        // Command 9 restores the window, so the one remaining reactor hears 0.
        ShowWindow(main, 9);
        Win32.RunMessageLoop(0);
        Assert.Equal(new[] { "0:0" }, heard.Distinct());
    }

    // The host moves and sizes its main window: the frame window takes its top-left and width at the
    // frame's height, and the application button's window follows.
    public void FrameFollowsTheMainWindowRect()
    {
        var frame = CreateFrame(out var main);
        var bitmap = Module1.CreateCompatibleBitmap(Module1.GetDC(null), 40, 24);
        var button = Module1.GetApplicationButton(&frame->m_pImp->m_context);
        Assert.True(Module1.SetButtonBitmaps(button, &bitmap, &bitmap, &bitmap));
        Module1.SetWindowPos(main, null, 300, 200, 700, 500, 20u); // SWP_NOZORDER | SWP_NOACTIVATE
        tagRECT r;
        Module1.GetWindowRect(main, &r);
        Assert.True(Module1.SetMainFrameRect(frame, r));
        Win32.GetWindowRect((IntPtr)Module1.GetFrameWindowHandle(frame), &r);
        // The frame keeps the window's top-left (300, 200) and width 700, so right = 1000; bottom
        // = 200 + 45.
        Assert.Equal(new[] { 300, 200, 1000, 245 }, new[] { r.left, r.top, r.right, r.bottom });
        // The button's window object lies 96 bytes into the button; the 40 × 24 bitmap puts it at
        // 300..340, 200..224.
        Win32.GetWindowRect((IntPtr)Module1.GetButtonWindow((AdApplicationButtonWnd*)((byte*)button + 96)), &r);
        Assert.Equal(new[] { 300, 200, 340, 224 }, new[] { r.left, r.top, r.right, r.bottom });
    }

    public void CreationLaysTheFrameOutOverTheMainWindow()
    {
        var frame = CreateFrame(out var main);
        var c = frame->m_pImp;
        tagRECT r;
        Win32.GetWindowRect((IntPtr)Module1.GetFrameWindowHandle(frame), &r);
        // 100 + 1000 = 1100 and 50 + 45 = 95: the frame's 45 px sit on the window's top edge.
        Assert.Equal(new[] { 100, 50, 1100, 95 }, new[] { r.left, r.top, r.right, r.bottom });
        Assert.Equal(new[] { 24, 24, 21, 17, 15, 0 }, new[] { Module1.GetCaptionBarHeight(), Module1.GetScaledIconSize(), Module1.GetMenuBarHeight(), Module1.GetScaledTabHeight(), Module1.GetScaledRowHeight(), Module1.GetScaledNoOffset() });
        // Three system buttons of SM_CXSIZE each take the caption's right end.
        var buttonsLeft = 1000 - 3 * Module1.GetSystemMetrics(30);
        Assert.Equal(buttonsLeft + ",0,1000,24", Bounds(frame, Module1.ElementSystemButtons));
        Assert.Equal("0,0," + buttonsLeft + ",24", Bounds(frame, Module1.ElementCaptionBar));
        Assert.Equal("0,24,1000,45", Bounds(frame, Module1.ElementMenuBar));
        Assert.Equal(45, Module1.GetFrameHeight(frame));
        Module1.SetVisible(Module1.GetFrameElement(c, Module1.ElementMenuBar), false);
        Module1.MarkFrameDirty(c);
        Assert.Equal(24, Module1.GetFrameHeight(frame));
        tagMINMAXINFO info = default;
        // WM_GETMINMAXINFO; passing the pointer as an int assumes 32-bit pointers.
        SendMessageW(Module1.GetFrameWindowHandle(frame), 0x0024, 0, (int)&info);
        Assert.Equal(new[] { 150, 100 }, new[] { info.ptMinTrackSize.x, info.ptMinTrackSize.y });
        int erase;
        // The host answers query n with 100 + n, so these are queries 9, 11, 13 and 15.
        Assert.Equal(new[] { 109, 111, 113, 115 }, new[] { Module1.GetStatusBarHeight(c), Module1.GetRibbonHeight(c), (int)Module1.GetClientWindowHandle(c), Module1.GetRedrawState(c, &erase) });
        Assert.True(Module1.GetActiveWindowHandle(c) == main);
    }

    public void FrameWindowMouseMessages()
    {
        var frame = CreateFrame(out var main);
        // x 990 lies within the three system buttons at the right end.
        Send(frame, 0x0201, 990, 10); // the close button
        Send(frame, 0x0202, 990, 10);
        Send(frame, 0x0201, 400, 10); // a double click on the names
        Send(frame, 0x0202, 400, 10);
        Send(frame, 0x0203, 400, 10);
        Send(frame, 0x0202, 400, 10);
        // The close button posts SC_CLOSE and the double click on the names posts SC_MAXIMIZE.
        Assert.Equal(new[] { 0xF060u, 0xF030u }, PostedCommands(main));
        Assert.Equal(new[] { 0xF011u }, sentCommands); // the caption drag of the first press
        // Once the window is maximized, the same double click posts SC_RESTORE (0xF120).
        ShowWindow(main, 3);
        Send(frame, 0x0203, 400, 10);
        // The stubbed popup returns SC_MINIMIZE, which the frame posts on.
        Win32.stub_set_track_popup_result(0xF020);
        Send(frame, 0x0205, 400, 10); // the system menu
        Assert.Equal(new[] { 0xF120u, 0xF020u }, PostedCommands(main));
        // (1090, 60) on screen is (990, 10) in the frame at (100, 50), the point of the move.
        SetCursorPos(1090, 60);
        Send(frame, 0x0200, 990, 10);
        // With the cursor moved off the frame, leave tracking posts WM_MOUSELEAVE.
        SetCursorPos(0, 0);
        Assert.Contains(Win32.TakePosted(Module1.GetFrameWindowHandle(frame)), m => m.message == 0x02A3u);
        tagNMHDR header = default;
        // WM_NOTIFY with an empty header is answered with 0.
        Assert.Equal(0, SendMessageW(Module1.GetFrameWindowHandle(frame), 0x004E, 1, (int)&header));
    }

    // The first click finds the application menu open: the second, within the double-click time, closes the owner.
    public void DoubleClickOnTheApplicationButtonClosesTheOwner()
    {
        var frame = CreateFrame(out var main);
        var bitmap = Module1.CreateCompatibleBitmap(Module1.GetDC(null), 40, 24);
        var button = Module1.GetApplicationButton(&frame->m_pImp->m_context);
        Assert.True(Module1.SetButtonBitmaps(button, &bitmap, &bitmap, &bitmap));
        // With the bitmaps set, the layout gives the button 40 × 24 at the left.
        Module1.RecalculateLayout(frame->m_pImp);
        Assert.Equal("0,0,40,24", Bounds(frame, Module1.ElementApplicationButton));
        Autodesk.Windows.ComponentManager.ApplicationMenu.IsOpen = true;
        Send(frame, 0x0201, 10, 10);
        Send(frame, 0x0202, 10, 10);
        Autodesk.Windows.ComponentManager.ApplicationMenu.IsOpen = false;
        Send(frame, 0x0203, 10, 10);
        Send(frame, 0x0202, 10, 10);
        // Only the double click posts anything; the first click, with the menu open, posts
        // nothing.
        Assert.Equal(new[] { 0xF060u }, PostedCommands(main));
    }

    public void ResizeCursorForEachBorderHitAndNoneWhenMaximized()
    {
        var frame = CreateFrame(out var main);
        var cursors = new[] { 32644, 32644, 32645, 32642, 32643, 0, 0 }; // HTLEFT .. HTTOPRIGHT: WE, WE, NS, NWSE, NESW
        var hits = new[] { 10, 11, 12, 13, 14, 2, 15 };
        for (int i = 0; i < hits.Length; i++)
        {
            // The cursor is reset each time, so a cursor left by the previous hit cannot pass.
            SetCursor(IntPtr.Zero);
            // WM_SETCURSOR: the low word of lParam is the hit code and the high word is
            // WM_MOUSEMOVE. Codes 2 and 15 set nothing.
            var set = SendMessageW(Module1.GetFrameWindowHandle(frame), 0x0020, 0, hits[i] | 0x02000000);
            Assert.Equal(cursors[i] != 0 ? 1 : 0, set);
            Assert.Equal(cursors[i] != 0 ? LoadCursorW(IntPtr.Zero, (IntPtr)cursors[i]) : IntPtr.Zero, GetCursor());
        }
        ShowWindow(main, 3);
        // Once the window is maximized, even HTTOP (12) sets no cursor and answers 0.
        Assert.Equal(0, SendMessageW(Module1.GetFrameWindowHandle(frame), 0x0020, 0, 12 | 0x02000000));
        Assert.Equal(IntPtr.Zero, GetCursor());
    }
}
