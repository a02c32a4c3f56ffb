using System;
using System.Runtime.InteropServices;

// The Windows API of the stand-in, called as a Windows program would, to observe what the library did.
internal static unsafe class Win32
{
    private const string Lib = "libadwin32.so";

    /// <summary>
    /// The layout follows the native MSG: hwnd, message, wParam, lParam, time, then the point.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MSG { public IntPtr hwnd; public uint message; public uint wParam; public int lParam; public uint time; public int x, y; }

    [DllImport(Lib)] public static extern int PeekMessageW(MSG* msg, IntPtr hWnd, uint min, uint max, uint remove);
    [DllImport(Lib)] public static extern int DispatchMessageW(MSG* msg);
    [DllImport(Lib)] public static extern int GetWindowRect(IntPtr hWnd, tagRECT* rect);
    [DllImport(Lib)] public static extern int IsWindowVisible(IntPtr hWnd);
    [DllImport(Lib)] public static extern int GetUpdateRect(IntPtr hWnd, tagRECT* rect, int erase);
    [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] public static extern void stub_set_track_popup_result(int id);

    // A top-level window of the stand-in with the default window procedure.
    public static HWND__* CreateWindow(int x, int y, int cx, int cy, HWND__* parent = null)
    {
        fixed (char* cls = "STATIC")
        {
            // 0x10CF0000 is WS_VISIBLE with WS_OVERLAPPEDWINDOW. 0x50000000 is WS_CHILD with
            // WS_VISIBLE.
            return Module1.CreateWindowExW(0, cls, null, parent == null ? 0x10CF0000u : 0x50000000u, x, y, cx, cy, parent, null, null, null);
        }
    }

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate int WndProc(IntPtr hWnd, uint msg, uint wParam, int lParam);

    /// <summary>
    /// Holding the delegates keeps them from being collected. Otherwise the native function pointer
    /// would outlive its target.
    /// </summary>
    private static readonly System.Collections.Generic.List<WndProc> procs = new System.Collections.Generic.List<WndProc>();

    // Gives hWnd the test's own window procedure, kept alive for the run.
    public static void SetWindowProc(HWND__* hWnd, WndProc proc)
    {
        procs.Add(proc);
        // -4 is GWL_WNDPROC. The cast to int holds the pointer only where pointers are 32 bits.
        Module1.SetWindowLongW(hWnd, -4, (int)Marshal.GetFunctionPointerForDelegate(proc));
    }

    // The host's message loop: dispatches each message (a due timer's too) until the queue is empty
    // and at least ms milliseconds have passed.
    public static void RunMessageLoop(int ms)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        MSG msg;
        while (true)
        {
            // A zero window means any window of the thread. 1 is PM_REMOVE.
            if (PeekMessageW(&msg, IntPtr.Zero, 0, 0, 1) != 0)
            {
                DispatchMessageW(&msg);
            }
            else if (clock.ElapsedMilliseconds >= ms)
            {
                return;
            }
            else
            {
                // A short sleep when the queue is empty avoids spinning until the time is up.
                System.Threading.Thread.Sleep(5);
            }
        }
    }

    // The messages posted to hWnd, taken off the queue.
    public static System.Collections.Generic.List<MSG> TakePosted(HWND__* hWnd)
    {
        var list = new System.Collections.Generic.List<MSG>();
        MSG msg;
        // Filtering on hWnd leaves other windows' messages queued.
        while (PeekMessageW(&msg, (IntPtr)hWnd, 0, 0, 1) != 0)
        {
            list.Add(msg);
        }
        return list;
    }
}
