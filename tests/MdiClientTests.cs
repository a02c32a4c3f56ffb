using System.Collections.Generic;
using Xunit;

// The host's MDI client and main window.
public unsafe class MdiClientTests
{
    private static readonly List<uint> heard = new List<uint>();
    private static int maximized, ownProc;

    // The host: a main window of instance 0x400000 that answers the frame's query 13 with its MDI
    // client, whose own procedure records its messages and answers WM_MDIGETACTIVE with its
    // document, maximized or not; the frame created on it.
    private static AdImpApplicationFrame* Create(out HWND__* main, out HWND__* mdiClient, out HWND__* document)
    {
        fixed (char* cls = "STATIC")
        {
            // 0x400000 is the instance that GetInstanceHandle must report.
            main = Module1.CreateWindowExW(0, cls, null, 0x10CF0000u, 100, 100, 800, 600, null, null, (HINSTANCE__*)0x400000, null);
        }
        // The client starts at y 45, under the frame.
        var client = mdiClient = Win32.CreateWindow(0, 45, 800, 555, main);
        var doc = document = Win32.CreateWindow(0, 0, 400, 300, client);
        uint query;
        fixed (char* name = "AdApplicationFrameQuery")
        {
            query = Module1.RegisterWindowMessageW(name);
        }
        // Query 13 returns the MDI client, the same query whose answer the frame reads as its
        // client window.
        Win32.SetWindowProc(main, (h, msg, wParam, lParam) => msg == query && wParam == 13 ? (int)client : 0);
        Win32.SetWindowProc(client, (h, msg, wParam, lParam) =>
        {
            heard.Add(msg);
            if (msg == 0x0229 && lParam != 0) // WM_MDIGETACTIVE
            {
                *(int*)lParam = maximized;
            }
            // Every message is answered with the document, so each send returns it only if the
            // frame passes it on.
            return (int)doc;
        });
        // -4 is GWL_WNDPROC, read before the frame is made, so RestoreWndProc can be checked
        // against it.
        ownProc = Module1.GetWindowLongW(client, -4);
        // Messages from setup are dropped.
        heard.Clear();
        return Module1.CreateApplicationFrame(main)->m_pImp;
    }

    // The MDI client goes through the frame: its own procedure answers each message, and after
    // WM_MDIMAXIMIZE, WM_MDIACTIVATE, WM_MDIRESTORE and WM_MDIDESTROY the frame asks it for the
    // active document and shows the document buttons while that one is maximized; other messages
    // only pass. Given back its own procedure, the frame no longer hears it: the host tells it.
    public void MdiClientGoesThroughTheFrame()
    {
        var c = Create(out var main, out var mdiClient, out var document);
        Module1.SetMainWindowHandle(c, main);
        var menuBar = Module1.GetImpMenuBar(c); // the document buttons, shown, take the menu bar's right end
        // WM_MDIMAXIMIZE, WM_MDIACTIVATE, WM_MDIRESTORE, WM_SIZE and WM_MDIDESTROY; WM_SIZE keeps
        // the state left by the message before it.
        foreach (var (msg, max, shown) in new[] { (0x0225u, 1, true), (0x0222u, 0, false), (0x0223u, 1, true), (0x0005u, 0, true), (0x0221u, 0, false) })
        {
            maximized = max;
            Assert.Equal((int)document, Module1.SendMessageW(mdiClient, msg, (uint)document, 0));
            // The document buttons take 800 - 743 = 57 px of the menu bar.
            Assert.Equal((msg, shown ? 743 : 800), (msg, menuBar->m_rcBounds.right));
        }
        // WM_MDIGETACTIVE (0x0229) follows each of the four MDI messages but not WM_SIZE.
        Assert.Equal(new uint[] { 0x0225, 0x0229, 0x0222, 0x0229, 0x0223, 0x0229, 0x0005, 0x0221, 0x0229 }, heard);

        Module1.RestoreWndProc(c);
        Assert.Equal(ownProc, Module1.GetWindowLongW(mdiClient, -4));
        heard.Clear();
        maximized = 1;
        Module1.SendMessageW(mdiClient, 0x0225, (uint)document, 0);
        Assert.Equal(new uint[] { 0x0225 }, heard);
        Assert.Equal(800, menuBar->m_rcBounds.right);
        // With the procedure given back, only the host's call shows the buttons.
        Module1.NotifyMdiClientState(true);
        Assert.Equal(743, menuBar->m_rcBounds.right);
        Module1.NotifyMdiClientState(false);
    }

    // The main window's instance while the window lives, none after; the application button's focus
    // reset takes it off the top and gives the focus to the main window.
    public void MainWindowInstanceAndButtonFocus()
    {
        var c = Create(out var main, out var mdiClient, out var document);
        Module1.RestoreWndProc(c);
        Assert.True(Module1.GetInstanceHandle(c) == (HINSTANCE__*)0x400000);
        var button = c->m_context.m_NamedApplicationButton;
        var buttonWindow = Module1.GetButtonWindow((AdApplicationButtonWnd*)((byte*)button + 96));
        Module1.SetButtonTopMost(button, true);
        Module1.SetFocus(buttonWindow);
        Module1.ResetApplicationButtonFocus(c);
        // -20 is GWL_EXSTYLE.
        Assert.Equal(0, Module1.GetWindowLongW(buttonWindow, -20) & 8); // WS_EX_TOPMOST
        Assert.True(Module1.GetFocus() == main);
        Module1.DestroyWindow(main);
        Assert.True(Module1.GetInstanceHandle(c) == null);
    }
}
