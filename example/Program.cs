using System;
using System.Runtime.InteropServices;

// Plays the host of the application frame on the Windows stand-in: makes its main window, the frame
// host and the frame, names the product and the document, gives the frame its main menu and lays it
// out, then clicks the window buttons and double-clicks the application button through the frame
// window's messages, and prints what the frame did.
internal static unsafe class Program
{
    /// <summary>
    /// Sequential layout so the fields lie in the order PeekMessageW fills them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct MSG
    {
        public IntPtr hwnd;
        public uint message, wParam;
        public int lParam;
        public uint time;
        public int x, y;
    }

    [DllImport("libadwin32.so")]
    private static extern int PeekMessageW(MSG* msg, HWND__* hWnd, uint min, uint max, uint remove);

    /// <summary>
    /// _exit ends the process at once, without the runtime's shutdown or flushing any stdio
    /// buffers.
    /// </summary>
    [DllImport("libc.so.6")]
    private static extern void _exit(int status);

    private static readonly string[] elements =
    {
        "application button", "quick access toolbar", "caption names", "info center",
        "window buttons", "menu bar", "document buttons",
    };

    private static void Main()
    {
        HWND__* main;
        // STATIC is a predefined window class, so nothing has to be registered for the main
        // window.
        fixed (char* cls = "STATIC")
        fixed (char* title = "Example")
        {
            // WS_OVERLAPPEDWINDOW | WS_VISIBLE at (100, 50), 1000 x 700.
            main = Module1.CreateWindowExW(0, cls, title, 0x10CF0000u, 100, 50, 1000, 700, null, null, null, null);
        }
        // The frame host has to exist first: CreateApplicationFrame takes GetFrameHost as it is,
        // and that is null until CreateFrameHost has run.
        Module1.CreateFrameHost();
        AdApplicationFrame* frame = Module1.CreateApplicationFrame(main);
        var menu = Module1.CreatePopupMenu();
        foreach (var item in new[] { "&File", "&Edit", "&View", "&Insert", "&Format", "&Tools", "&Window", "&Help" })
        {
            fixed (char* text = item)
            {
                // With MF_POPUP the item's id is the submenu's handle; each submenu stays empty.
                Module1.AppendMenuW(menu, 0x10u, (uint)Module1.CreatePopupMenu(), text); // MF_POPUP
            }
        }
        fixed (char* product = "AdApplicationFrame Example")
        fixed (char* document = "Drawing1.dwg")
        {
            Module1.SetFrameName(frame, product);
            Module1.SetDocumentName(frame, document);
        }
        Module1.SetMainMenu(frame, menu);
        var screen = Module1.GetDC(null);
        // The bitmap only needs the screen DC to be made, so the DC is released straight after.
        var bitmap = Module1.CreateCompatibleBitmap(screen, 40, 24);
        Module1.ReleaseDC(null, screen);
        // The same bitmap serves the normal, hot and selected states.
        Module1.SetButtonBitmaps(Module1.GetApplicationButton(&frame->m_pImp->m_context), &bitmap, &bitmap, &bitmap);
        tagRECT rcMain;
        Module1.GetWindowRect(main, &rcMain);
        Module1.SetMainFrameRect(frame, rcMain);

        Console.WriteLine("The frame over the main window ({0}, {1}, {2}, {3}), {4} px high:", rcMain.left, rcMain.top, rcMain.right, rcMain.bottom, Module1.GetFrameHeight(frame));
        for (uint i = 0; i < elements.Length; i++)
        {
            var r = Module1.GetFrameElement(frame->m_pImp, i)->m_rcBounds;
            Console.WriteLine("  {0,-21} ({1}, {2}, {3}, {4})", elements[i], r.left, r.top, r.right, r.bottom);
        }

        var frameWindow = Module1.GetFrameWindowHandle(frame);
        var buttons = Module1.GetFrameElement(frame->m_pImp, Module1.ElementSystemButtons)->m_rcBounds;
        // The system buttons share their bounds in three equal columns. For example, 138 px wide
        // gives 46 px each, so the clicks land at left + 23, 69 and 115.
        var third = (buttons.right - buttons.left) / 3;
        foreach (var name in new[] { "minimize", "maximize", "close" })
        {
            // Mouse messages carry y in the high word and x in the low word. This point is 10 px
            // below the top, in the middle of the current column.
            var point = (buttons.top + 10) << 16 | (buttons.left + third / 2);
            Console.WriteLine("Click on the {0} button:", name);
            Module1.SendMessageW(frameWindow, 0x0201, 1, point); // WM_LBUTTONDOWN
            Module1.SendMessageW(frameWindow, 0x0202, 0, point); // WM_LBUTTONUP
            PrintPosted(main);
            // Moves on to the next column for the next button.
            buttons.left += third;
        }

        Console.WriteLine("Double click on the application button (the host's application menu opens on the first press):");
        Module1.SendMessageW(frameWindow, 0x0201, 1, 10 << 16 | 10);
        // The host's menu is opened between the first press and its release, so the double click
        // that follows arrives while it is open.
        Autodesk.Windows.ComponentManager.ApplicationMenu.IsOpen = true;
        Module1.SendMessageW(frameWindow, 0x0202, 0, 10 << 16 | 10);
        Module1.SendMessageW(frameWindow, 0x0203, 1, 10 << 16 | 10); // WM_LBUTTONDBLCLK
        Module1.SendMessageW(frameWindow, 0x0202, 0, 10 << 16 | 10);
        PrintPosted(main);

        // Flushed here because _exit skips the flush that a normal exit would do.
        Console.Out.Flush();
        _exit(0);
    }

    // The WM_SYSCOMMANDs that the frame posted to the main window.
    private static void PrintPosted(HWND__* main)
    {
        MSG msg;
        // A remove value of 1 (PM_REMOVE) drains every queued message for the main window. Only
        // WM_SYSCOMMAND is printed; the rest are dropped.
        while (PeekMessageW(&msg, main, 0, 0, 1) != 0)
        {
            if (msg.message == 0x0112)
            {
                var command = msg.wParam == 0xF020 ? "SC_MINIMIZE" : msg.wParam == 0xF030 ? "SC_MAXIMIZE" : msg.wParam == 0xF120 ? "SC_RESTORE" : msg.wParam == 0xF060 ? "SC_CLOSE" : "0x" + msg.wParam.ToString("X4");
                Console.WriteLine("  posted to the main window: WM_SYSCOMMAND {0}", command);
            }
        }
    }
}
