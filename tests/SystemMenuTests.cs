using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Xunit;

// The host of the system menu, window button, caption and menu bar tests: an 800 x 600 main
// window at (100, 100) whose procedure records the WM_SYSCOMMANDs sent to it, and the frame
// created on it. Laid out: the window buttons at 692-800 (36 each) and the names at 0-692 on the
// caption row (0-24), the menu bar below it (24-45).
internal static unsafe class TestFrame
{
    /// <summary>
    /// This list is static and shared by every frame created here.
    /// </summary>
    public static readonly List<uint> Sent = new List<uint>();

    [DllImport("libadwin32.so")] public static extern int SendMessageW(HWND__* hWnd, uint msg, uint wParam, int lParam);
    [DllImport("libadwin32.so")] public static extern int ShowWindow(HWND__* hWnd, int cmd);
    [DllImport("libadwin32.so")] public static extern int UpdateWindow(HWND__* hWnd);
    [DllImport("libadwin32.so", CallingConvention = CallingConvention.Cdecl)] public static extern HMENU__* stub_last_track_popup(tagPOINT* at);
    [DllImport("libadwin32.so", CallingConvention = CallingConvention.Cdecl)] public static extern void stub_add_bitmap_resource(void* inst, uint id, int cx, int cy, int bpp);
    [DllImport("libadwin32.so")] public static extern int GetObjectW(void* h, int cb, void* p);

    public static AdApplicationFrame* Create(out HWND__* main)
    {
        main = Win32.CreateWindow(100, 100, 800, 600);
        Win32.SetWindowProc(main, (hWnd, msg, wParam, lParam) =>
        {
            // 0x0112 is WM_SYSCOMMAND. Every message returns 0, with no default handling.
            if (msg == 0x0112)
            {
                Sent.Add(wParam);
            }
            return 0;
        });
        // The list is cleared before the frame is created, so it holds only what this frame sends.
        Sent.Clear();
        return Module1.CreateApplicationFrame(main);
    }

    // A mouse message to the frame window at (x, y).
    public static void Mouse(AdApplicationFrame* frame, uint msg, int x, int y)
    {
        // The low word is x and the high word is y. For example, (300, 110) gives 0x006E012C. A
        // negative x would spill into y.
        SendMessageW(Module1.GetFrameWindowHandle(frame), msg, 0, (y << 16) | x);
    }

    public static void Click(AdApplicationFrame* frame, int x, int y)
    {
        // 0x0201 is WM_LBUTTONDOWN and 0x0202 is WM_LBUTTONUP.
        Mouse(frame, 0x0201, x, y);
        Mouse(frame, 0x0202, x, y);
    }

    // The WM_SYSCOMMANDs (and, as 0x10000 + id, the WM_COMMANDs) posted to hWnd.
    public static List<uint> Posted(HWND__* hWnd)
    {
        // 0x0111 is WM_COMMAND. Adding 0x10000 keeps a command id from matching a system command
        // value. Any other message appears as its number.
        return Win32.TakePosted(hWnd).ConvertAll(m => m.message == 0x0112 ? m.wParam : m.message == 0x0111 ? 0x10000 + m.wParam : m.message);
    }

    // Whether hWnd was invalidated since it last painted; it paints now.
    public static bool Invalidated(HWND__* hWnd, tagRECT* rect = null)
    {
        tagRECT r;
        // Passing 0 reads the update region without erasing it.
        var dirty = Win32.GetUpdateRect((IntPtr)hWnd, &r, 0) != 0;
        if (rect != null)
        {
            *rect = r;
        }
        // Painting validates the window, so the next check sees only new invalidations.
        UpdateWindow(hWnd);
        return dirty;
    }
}

public unsafe class SystemMenuTests
{
    /// <summary>
    /// These are SC_RESTORE, SC_MOVE, SC_SIZE, SC_MINIMIZE and SC_MAXIMIZE.
    /// </summary>
    private static readonly uint[] items = { 0xF120, 0xF010, 0xF000, 0xF020, 0xF030 }; // restore, move, size, minimize, maximize

    // The chosen system command goes to the main frame window; a greyed or no choice, nothing.
    // The frame follows the CBT codes 1 (min/max), 3, 5 and 8 (system command) only.
    public void ShowSystemMenuPostsTheChosenCommand()
    {
        var frame = TestFrame.Create(out var main);
        var c = frame->m_pImp;
        var at = new tagPOINT { x = 300, y = 110 };
        // 0 means dismissed with no choice. Restore (0xF120) is greyed in this state, so neither 0
        // nor 0xF120 posts anything.
        foreach (var choice in new uint[] { 0xF000, 0xF020, 0xF120, 0 })
        {
            // The popup reports this id as the item chosen.
            Win32.stub_set_track_popup_result((int)choice);
            // The call reports true even when nothing is posted.
            Assert.True(Module1.ShowSystemMenu(c, main, c->_hWindow, &at));
        }
        Assert.Equal(new[] { 0xF000u, 0xF020u }, TestFrame.Posted(main));
        tagPOINT tracked;
        Assert.True(Module1.GetSystemMenu(main, 0) == TestFrame.stub_last_track_popup(&tracked));
        Assert.Equal(300, tracked.x);
        Assert.Equal(110, tracked.y);

        var frameWindow = c->_hWindow;
        // Pending invalidation is cleared first, so each code's result stands alone.
        TestFrame.Invalidated(frameWindow);
        for (uint code = 0; code < 10; code++)
        {
            Module1.HandleSystemCommand(c, code);
            // Only codes 1, 3, 5 and 8 repaint the frame window. Codes 0 to 9 are all tried.
            Assert.Equal(code == 1 || code == 3 || code == 5 || code == 8, TestFrame.Invalidated(frameWindow));
        }
    }

    // Restore only when maximized, move not in the exit state, size and maximize neither maximized
    // nor in the mini-exit state, restore not maximized in the mini-exit state.
    public void SystemMenuItemsGreyedInEachFrameState()
    {
        var frame = TestFrame.Create(out var main);
        var c = frame->m_pImp;
        var at = new tagPOINT();
        var cases = new (bool maximized, uint states, uint[] greyed)[]
        {
            (false, 0, new uint[] { 0xF120 }),
            (false, 1, new uint[] { 0xF120, 0xF000, 0xF030 }),
            (false, 2, new uint[] { 0xF120, 0xF010 }),
            (true, 0, new uint[] { 0xF010, 0xF000, 0xF030 }),
            (true, 1, new uint[] { 0xF120, 0xF010, 0xF000, 0xF030 }),
        };
        foreach (var (maximized, states, greyed) in cases)
        {
            // 3 is SW_SHOWMAXIMIZED and 9 is SW_RESTORE.
            TestFrame.ShowWindow(main, maximized ? 3 : 9);
            Module1.SetFrameStates(frame, states);
            Module1.ShowSystemMenu(c, main, c->_hWindow, &at);
            var menu = Module1.GetSystemMenu(main, 0);
            // 3 is MF_GRAYED together with MF_DISABLED. An item counts as greyed only when both
            // are set.
            Assert.Equal(greyed, Array.FindAll(items, id => (Module1.GetMenuState(menu, id, 0) & 3) == 3));
        }
    }

    // Dismissing the system menu with Alt held takes the focus state off the menu bar.
    public void SystemMenuDismissedWithAlt()
    {
        var frame = TestFrame.Create(out var main);
        var c = frame->m_pImp;
        var menuBar = Module1.GetImpMenuBar(c);
        var at = new tagPOINT();
        Module1.SetFocus(c->_hWindow);
        foreach (var alt in new[] { false, true })
        {
            Module1.SetFocusState(menuBar, true);
            // 0x12 is VK_MENU (Alt).
            stub_set_key_state(0x12, alt ? 1 : 0);
            Module1.ShowSystemMenu(c, main, c->_hWindow, &at);
            Assert.Equal(!alt, Module1.IsMenuBarFocused(menuBar));
        }
        // Alt is released again, so the held state does not carry into later tests.
        stub_set_key_state(0x12, 0);
        Assert.Empty(TestFrame.Posted(main));
    }

    [DllImport("libadwin32.so", CallingConvention = CallingConvention.Cdecl)] private static extern void stub_set_key_state(int vk, int down);
}
