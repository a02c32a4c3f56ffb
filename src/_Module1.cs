/*
 * Gathers the native entry points the rest of the program calls through one partial class: Win32
 * window, painting, menu, hook and monitor functions, the GDI+ flat API, theme drawing, the
 * msvcr90 C runtime and members of the msvcp90 wide string. Callers pass raw handles and pointers
 * and keep ownership of them, so allocations made through these calls must be matched by the
 * caller with their release, such as GetDC with ReleaseDC or GdipAlloc with GdipFree. The string
 * and exception members use the ThisCall convention, so their first parameter is the object being
 * worked on. Pinned static fields hold module-wide state that native code can address directly. A
 * few small managed helpers compute a display scale, test a bitmap handle, write trace errors and
 * register a shutdown handler.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Gdiplus;
using CrtImplementationDetails;
using std;

#nullable disable
internal partial class Module1
{
    /// <summary>
    /// FixedAddressValueType keeps this static at one address for the life of the application
    /// domain, so native code can hold a pointer to it; every field declared before the imports
    /// carries the same attribute for the same reason.
    /// </summary>
    [FixedAddressValueType]
    internal static TriBool.State StateHandle;

    /// <summary>
    /// Integer state kept at a fixed address so that native code can read or update it in place
    /// rather than through a managed copy.
    /// </summary>
    [FixedAddressValueType]
    internal static int ErrorCode;

    /// <summary>
    /// One of four Progress.State fields in this class; each is a separate static, so changing one
    /// stage's state leaves the other three as they were.
    /// </summary>
    [FixedAddressValueType]
    internal static Progress.State ModuleState;

    /// <summary>
    /// A managed bool occupies one byte, so native code that reads this field through its fixed
    /// address must read a single byte, not a four-byte BOOL.
    /// </summary>
    [FixedAddressValueType]
    internal static bool AppDomainReady;

    [FixedAddressValueType]
    internal static Progress.State LoaderState;

    /// <summary>
    /// A plain int; changes from several threads need outside synchronization, since the field
    /// gives none by itself.
    /// </summary>
    [FixedAddressValueType]
    internal static int RetryCount;

    [FixedAddressValueType]
    internal static Progress.State ReadState;

    [FixedAddressValueType]
    internal static Progress.State ShutdownState;

    /// <summary>
    /// Unsigned count stored beside the two function-pointer fields that follow, so it cannot hold
    /// a negative value.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;

    /// <summary>
    /// Points at a slot holding a parameterless native function pointer; paired with
    /// __onexitend_app_domain, the two pointers can bound a table of such slots.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// Untyped native pointer at a fixed address; void* carries no type, so readers must cast it to
    /// whatever type was stored there.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* ManagedHandle;

    /// <summary>
    /// Depth counter as a plain int; it is not atomic, so nested or concurrent updates from several
    /// threads need outside synchronization.
    /// </summary>
    [FixedAddressValueType]
    internal static int InitDepth;

    /// <summary>
    /// With ThisCall, p0 is the object the runtime member works on; this export constructs a copy
    /// of the exception p1 in the storage at p0 and returns p0. SuppressUnmanagedCodeSecurity here
    /// and on the imports below skips the security stack walk on each call, and SetLastError makes
    /// the marshaler save the thread's last error for Marshal.GetLastWin32Error.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "??0exception@std@@QAE@ABV01@@Z")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe exception* AssignException(exception* p0, exception* p1);

    /// <summary>
    /// Constructs a copy of the wide string p1 in the storage at p0, so p0 must be raw memory
    /// rather than a live string, or the buffer that string already owns is lost.
    /// </summary>
    [DllImport("msvcp90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "??0?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QAE@ABV01@@Z")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe TextBuffer* AssignBuffer(TextBuffer* p0, TextBuffer* p1);

    /// <summary>
    /// Frees what the exception object at p0 owns; it is the cleanup counterpart of the two
    /// exception constructors in this class.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "?_Tidy@exception@std@@AAEXXZ")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void ReleaseException(exception* p0);

    [DllImport("msvcp90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "?_Tidy@?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@AAEXI@Z")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void ReleaseBuffer(TextBuffer* p0);

    [DllImport("msvcp90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "?_C@?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QBEPB_WXZ")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe sbyte* GetBufferData(TextBuffer* p0);

    /// <summary>
    /// Invokes the runtime's invalid parameter handler, which by default ends the process, so
    /// callers reach it only after an argument check has already failed.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "?_invalid_parameter_noinfo@@YAXXZ")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void _invalid_parameter_noinfo();

    /// <summary>
    /// p1 nonzero enables the window and zero disables it; the return is the previous state
    /// (nonzero if it was disabled before), not a success flag.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "EnableWindow")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int EnableWindow(HWND__* p0, int p1);

    /// <summary>
    /// Queues the message and returns at once, so any pointer passed through p2 or p3 must stay
    /// valid until the target window handles the message, unlike SendMessageW, which waits for the
    /// result.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "PostMessageW")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int PostMessageW(HWND__* p0, uint p1, uint p2, int p3);

    /// <summary>
    /// An interval in milliseconds; comparing it with the unsigned difference of two GetTickCount
    /// values, such as 10400 - 10000 = 400 against a 500 ms setting, tells whether two clicks fell
    /// within it.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetDoubleClickTime")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern uint GetDoubleClickTime();

    /// <summary>
    /// Milliseconds since the system started, wrapping to zero after about 49.7 days; unsigned
    /// subtraction still gives the right elapsed time across one wrap, for example 5 - 4294967291 =
    /// 10 in uint arithmetic.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetTickCount")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern uint GetTickCount();

    /// <summary>
    /// Sends WM_PAINT straight to the window procedure, bypassing the queue, but only when the
    /// update region is not empty, so it usually follows InvalidateRect.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "UpdateWindow")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int UpdateWindow(HWND__* p0);

    /// <summary>
    /// p1 selects the relationship to follow, such as first child, next sibling or owner; the
    /// result is null when no window has that relationship.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetWindow")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe HWND__* GetWindow(HWND__* p0, uint p1);

    /// <summary>
    /// Nonzero when the handle names an existing window; handles are reused after a window is
    /// destroyed, so a nonzero result does not prove it is the same window as before.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "IsWindow")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int IsWindow(HWND__* p0);

    /// <summary>
    /// p1 is the byte size of the buffer at p2; the return is the number of bytes stored, zero on
    /// failure, which is what IsBitmapValid relies on.
    /// </summary>
    [DllImport("gdi32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetObjectW")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int GetObjectW(void* p0, int p1, void* p2);

    /// <summary>
    /// The cbSize member of the structure at p1 must be set before the call, otherwise it fails and
    /// leaves the structure unfilled.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetMonitorInfoW")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int GetMonitorInfoW(HMONITOR__* p0, tagMONITORINFO* p1);

    /// <summary>
    /// p1 chooses the result when the window lies on no monitor: null, the primary monitor or the
    /// nearest one.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "MonitorFromWindow")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe HMONITOR__* MonitorFromWindow(HWND__* p0, uint p1);

    /// <summary>
    /// p0 is the action; what p1 and p2 mean depends on it, and p3 holds flags that save or
    /// broadcast a change, zero when only reading a setting.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "SystemParametersInfoW")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int SystemParametersInfoW(uint p0, uint p1, void* p2, uint p3);

    /// <summary>
    /// Returns zero for an unknown index, which cannot be told apart from a metric whose real value
    /// is zero.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetSystemMetrics")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern int GetSystemMetrics(int p0);

    /// <summary>
    /// p0 must be the same window that was passed to GetDC (null for the screen); the return is 1
    /// when the DC was released and 0 when it was not.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "ReleaseDC")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int ReleaseDC(HWND__* p0, HDC__* p1);

    /// <summary>
    /// p1 is a capability index; GetScaleFactor passes 88, LOGPIXELSX, the horizontal dots per
    /// inch.
    /// </summary>
    [DllImport("gdi32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetDeviceCaps")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int GetDeviceCaps(HDC__* p0, int p1);

    /// <summary>
    /// A null p0 returns a DC for the whole screen; every DC obtained here needs a matching
    /// ReleaseDC, since common DCs are a limited system resource.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetDC")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe HDC__* GetDC(HWND__* p0);

    /// <summary>
    /// A null p1 invalidates the whole client area and a nonzero p2 erases the background on
    /// repaint; the call only marks the area, painting happens later on WM_PAINT.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "InvalidateRect")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int InvalidateRect(HWND__* p0, tagRECT* p1, int p2);

    /// <summary>
    /// p1 sets the z-order position; flags in p6 such as no-move or no-size make the matching
    /// coordinate arguments ignored.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "SetWindowPos")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int SetWindowPos(HWND__* p0, HWND__* p1, int p2, int p3, int p4, int p5, uint p6);

    /// <summary>
    /// Converts the point in place: client point (10,20) of a window whose client origin is at
    /// screen (100,200) becomes (110,220).
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "ClientToScreen")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int ClientToScreen(HWND__* p0, tagPOINT* p1);

    /// <summary>
    /// Must be called on the thread that created the window; it sends WM_DESTROY and destroys the
    /// child windows too.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "DestroyWindow")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int DestroyWindow(HWND__* p0);

    /// <summary>
    /// Frees pens, brushes, fonts, bitmaps and regions; an object still selected into a DC should
    /// first be swapped out with SelectObject.
    /// </summary>
    [DllImport("gdi32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "DeleteObject")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int DeleteObject(void* p0);

    /// <summary>
    /// The return reports whether the window was visible before the call, not whether the call
    /// succeeded.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "ShowWindow")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int ShowWindow(HWND__* p0, int p1);

    /// <summary>
    /// Checks the visible style of the window and its parents; a window reported visible can still
    /// be fully covered by others.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "IsWindowVisible")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int IsWindowVisible(HWND__* p0);

    /// <summary>
    /// On Ok, *p2 holds a new GDI+ bitmap that is released with GdipDisposeImage; p1 may be null
    /// for a bitmap without a palette, and *p2 should be read only after an Ok status.
    /// </summary>
    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipCreateBitmapFromHBITMAP")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipCreateBitmapFromHBITMAP(HBITMAP__* p0, HPALETTE__* p1, GpBitmap** p2);

    /// <summary>
    /// The clone in *p1 is an independent image with its own lifetime, released through its own
    /// GdipDisposeImage call.
    /// </summary>
    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipCloneImage")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipCloneImage(GpImage* p0, GpImage** p1);

    /// <summary>
    /// Graphics built on a DC with GdipCreateFromHDC should be deleted before that DC is released
    /// or EndPaint is called.
    /// </summary>
    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipDeleteGraphics")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipDeleteGraphics(GpGraphics* p0);

    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipCreateFromHDC")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipCreateFromHDC(HDC__* p0, GpGraphics** p1);

    /// <summary>
    /// Also releases bitmaps, since a GpBitmap is a kind of GpImage.
    /// </summary>
    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipDisposeImage")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipDisposeImage(GpImage* p0);

    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "??3@YAXPAX@Z")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void ReleaseRawMemory(void* p0);

    /// <summary>
    /// Same export as ReleaseRawMemory; in C++ operator delete given a null pointer does nothing.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "??3@YAXPAX@Z")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void delete(void* p0);

    /// <summary>
    /// p0 is a byte count and the result is null on failure; the block is released with GdipFree,
    /// not with delete.
    /// </summary>
    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipAlloc")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void* GdipAlloc(uint p0);

    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipFree")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void GdipFree(void* p0);

    /// <summary>
    /// Blocks until the target window procedure returns and gives back its result; for a window on
    /// another thread the calling thread waits for that thread to handle the message.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "SendMessageW")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int SendMessageW(HWND__* p0, uint p1, uint p2, int p3);

    /// <summary>
    /// p1 must match the id the timer was set with on the same window; WM_TIMER messages already
    /// queued are not removed.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "KillTimer")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int KillTimer(HWND__* p0, uint p1);

    /// <summary>
    /// The verbatim identifier is needed because new is a C# keyword; p0 is a size in bytes, not an
    /// element count.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "??2@YAPAXI@Z")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void* @new(uint p0);

    [DllImport("msvcp90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "??0?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QAE@PB_WABV?$allocator@_W@1@@Z")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe TextBuffer* AssignAnsiText(TextBuffer* p0, sbyte* p1);

    /// <summary>
    /// The returned narrow text is owned by the exception at p0 and stays valid only while that
    /// object lives, so copy it before releasing the exception.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "?what@exception@std@@UBEPBDXZ")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe sbyte* GetExceptionMessage(exception* p0);

    /// <summary>
    /// p1 is the address of the message pointer, not the message itself, because this constructor
    /// takes the pointer by reference; the object is built in p0's storage.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "??0exception@std@@QAE@ABQBD@Z")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe exception* SetExceptionMessage(exception* p0, sbyte** p1);

    /// <summary>
    /// Undoes __CxxRegisterExceptionObject for the same storage block once handling of the
    /// exception ends.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "__CxxUnregisterExceptionObject")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

    /// <summary>
    /// Size of the storage block the register and unregister helpers expect, so it must be queried
    /// before that block is set aside.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "__CxxQueryExceptionSize")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern int __CxxQueryExceptionSize();

    /// <summary>
    /// Nonzero when the exception now being raised is a rethrow of the one already being handled.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "__CxxDetectRethrow")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int __CxxDetectRethrow(void* p0);

    /// <summary>
    /// Records the pending C++ exception in the storage at p1 so that a rethrow can find it; each
    /// successful registration is undone with __CxxUnregisterExceptionObject.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "__CxxRegisterExceptionObject")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

    /// <summary>
    /// Returns the filter result that tells whether a C++ catch clause accepts the pending
    /// exception.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "__CxxExceptionFilter")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    /// <summary>
    /// Throws the object at p0 as a C++ exception described by the throw info at p1; the call does
    /// not return normally.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "_CxxThrowException")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    /// <summary>
    /// Frees DCs made by CreateCompatibleDC; DCs from GetDC or GetWindowDC go back through
    /// ReleaseDC instead.
    /// </summary>
    [DllImport("gdi32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "DeleteDC")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int DeleteDC(HDC__* p0);

    /// <summary>
    /// The structure's cbSize must be set; tracking ends after one hover or leave message is
    /// generated, so it has to be requested again to get the next one.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "TrackMouseEvent")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int TrackMouseEvent(tagTRACKMOUSEEVENT* p0);

    /// <summary>
    /// p0 and p3 are the extended and normal styles, p1 the class name, p2 the title, p4 to p7 x,
    /// y, width and height, p8 the parent, p9 a menu or child id, and p11 is handed to the window
    /// as its creation parameter; the result is null on failure and SetLastError lets the caller
    /// read why.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "CreateWindowExW")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe HWND__* CreateWindowExW(uint p0, char* p1, char* p2, uint p3, int p4, int p5, int p6, int p7, HWND__* p8, HMENU__* p9, HINSTANCE__* p10, void* p11);

    /// <summary>
    /// Returns the class atom, or zero on failure, for example when a class of that name is already
    /// registered; cbSize must be set first.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "RegisterClassExW")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe ushort RegisterClassExW(tagWNDCLASSEXW* p0);

    /// <summary>
    /// Stock objects belong to the system, so they need no DeleteObject when the caller is done
    /// with them.
    /// </summary>
    [DllImport("gdi32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetStockObject")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void* GetStockObject(int p0);

    /// <summary>
    /// With a null p0 and a system cursor id in p1 it loads a shared system cursor, which is not
    /// destroyed afterwards.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "LoadCursorW")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe HICON__* LoadCursorW(HINSTANCE__* p0, char* p1);

    /// <summary>
    /// Default handling for messages the window procedure does not handle itself; dropping it for
    /// WM_NCCREATE, for example, makes window creation fail.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "DefWindowProcW")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int DefWindowProcW(HWND__* p0, uint p1, uint p2, int p3);

    /// <summary>
    /// Must follow each BeginPaint for the same window; it ends the paint session and releases its
    /// DC.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "EndPaint")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int EndPaint(HWND__* p0, tagPAINTSTRUCT* p1);

    /// <summary>
    /// Left and top come back as 0, so right and bottom are the client width and height.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetClientRect")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int GetClientRect(HWND__* p0, tagRECT* p1);

    /// <summary>
    /// Belongs in WM_PAINT handling; it validates the update region, fills the paint structure at
    /// p1 and returns a DC valid until EndPaint.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "BeginPaint")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe HDC__* BeginPaint(HWND__* p0, tagPAINTSTRUCT* p1);

    /// <summary>
    /// On success the system owns the region, so the caller must neither use nor delete it
    /// afterwards; a nonzero p2 redraws the window.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "SetWindowRgn")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int SetWindowRgn(HWND__* p0, HRGN__* p1, int p2);

    /// <summary>
    /// The region includes left and top but excludes right and bottom; it is freed with
    /// DeleteObject unless ownership has passed to SetWindowRgn.
    /// </summary>
    [DllImport("gdi32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "CreateRectRgnIndirect")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe HRGN__* CreateRectRgnIndirect(tagRECT* p0);

    /// <summary>
    /// Moves the rectangle in place: (0,0,10,10) offset by (5,-2) becomes (5,-2,15,8).
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "OffsetRect")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int OffsetRect(tagRECT* p0, int p1, int p2);

    /// <summary>
    /// Screen coordinates including the frame and caption, unlike GetClientRect, which gives the
    /// client area from (0,0).
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetWindowRect")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int GetWindowRect(HWND__* p0, tagRECT* p1);

    /// <summary>
    /// Takes x, y, width and height, not right and bottom, so RECT (10,20,110,70) becomes 10, 20,
    /// 100, 50.
    /// </summary>
    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipFillRectangleI")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipFillRectangleI(Gdiplus.GpGraphics* p0, Gdiplus.GpBrush* p1, int p2, int p3, int p4, int p5);

    /// <summary>
    /// p0 is ARGB with alpha in the high byte: 0xFF0000FF is opaque blue and 0x80FF0000
    /// half-transparent red; the brush is freed with GdipDeleteBrush.
    /// </summary>
    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipCreateSolidFill")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipCreateSolidFill(uint p0, GpSolidFill** p1);

    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipCloneBrush")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipCloneBrush(GpBrush* p0, GpBrush** p1);

    /// <summary>
    /// Frees solid, texture and gradient brushes alike, since each is a kind of GpBrush.
    /// </summary>
    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipDeleteBrush")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipDeleteBrush(GpBrush* p0);

    /// <summary>
    /// p0 is a null-terminated wide path; each successful call raises the module's reference count
    /// and is balanced by one FreeLibrary.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "LoadLibraryW")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe HINSTANCE__* LoadLibraryW(char* p0);

    /// <summary>
    /// p1 is the destination size in characters including the terminator: "abc" needs 4; if the
    /// destination is too small the copy fails, the destination is set to empty and the invalid
    /// parameter handler runs.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "wcscpy_s")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int wcscpy_s(char* p0, uint p1, char* p2);

    /// <summary>
    /// Counts the characters before the terminating null: "abc" gives 3.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "wcslen")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe uint wcslen(char* p0);

    // new[] of the project's own code: operator new.
    public static unsafe void* AllocateMemory(uint p0)
    {
        // p0 is in bytes, so a wide string of 10 characters plus its terminator needs 22; the
        // block must be released with ReleaseRawMemory or delete, not GdipFree.
        return @new(p0);
    }

    /// <summary>
    /// The return is marshaled as one byte because a C++ bool is one byte; the default four-byte
    /// BOOL marshaling could read stray upper bytes.
    /// </summary>
    [DllImport("msvcp90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "?empty@?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QBE_NXZ")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool IsBufferEmpty(TextBuffer* p0);

    // Whether p0 is a bitmap: its BITMAP can be read.
    public static unsafe bool IsBitmapValid(HBITMAP__* p0)
    {
        // Six ints make 24 bytes, the size of a BITMAP whose pointer member is 32 bits wide;
        // stackalloc memory goes away on return, so there is nothing to free.
        int* bitmap = stackalloc int[6];
        // GetObjectW returns the number of bytes written and zero when the handle cannot be read,
        // such as for a null handle; only whether that count is nonzero decides the result, the
        // filled buffer is never read.
        return GetObjectW(p0, 24, bitmap) != 0;
    }

    /// <summary>
    /// p2 is the image type, p3 and p4 the wanted size and p5 load flags; the handle returned is
    /// released in the way its type needs, such as DeleteObject for a bitmap.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "LoadImageW")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void* LoadImageW(HINSTANCE__* p0, char* p1, uint p2, int p3, int p4, uint p5);

    /// <summary>
    /// Once removed, the hook handle should no longer be passed to CallNextHookEx.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "UnhookWindowsHookEx")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int UnhookWindowsHookEx(HHOOK__* p0);

    /// <summary>
    /// Identifies the calling thread while it runs; ids can be handed to new threads after this one
    /// exits.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetCurrentThreadId")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern uint GetCurrentThreadId();

    /// <summary>
    /// The returned pointer includes the terminator and stays valid only until the string at p0 is
    /// changed or destroyed.
    /// </summary>
    [DllImport("msvcp90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "?c_str@?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QBEPB_WXZ")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe char* GetBufferChars(TextBuffer* p0);

    /// <summary>
    /// Has no DllImport: MethodCodeType.Native means the body is native code inside this module
    /// rather than an export of a named DLL.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe TextBuffer* LoadBufferFromModule(TextBuffer* p0, HINSTANCE__* p1, int p2, int p3);

    /// <summary>
    /// The rectangle and size are passed by value, so the native body works on copies and cannot
    /// change the caller's structures.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DrawBitmapFrame(HDC__* p0, HBITMAP__* p1, tagRECT p2, tagSIZE p3, int p4, int p5, [MarshalAs(UnmanagedType.U1)] bool p6);

    /// <summary>
    /// Passing the same code and parameters on lets later hooks see the event; a hook procedure
    /// normally returns this result.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "CallNextHookEx")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int CallNextHookEx(HHOOK__* p0, int p1, uint p2, int p3);

    /// <summary>
    /// Runs the string destructor; afterwards p0 is raw memory again, so each constructed string
    /// must be destroyed exactly once and only reused after constructing it anew.
    /// </summary>
    [DllImport("msvcp90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "??1?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QAE@XZ")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void DisposeBuffer(TextBuffer* p0);

    /// <summary>
    /// Replaces the contents with the null-terminated text at p1 and returns p0 so calls can be
    /// chained.
    /// </summary>
    [DllImport("msvcp90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "?assign@?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QAEAAV12@PB_W@Z")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe TextBuffer* AssignChars(TextBuffer* p0, char* p1);

    /// <summary>
    /// Appending can reallocate the buffer, which invalidates any pointer obtained earlier from
    /// GetBufferChars.
    /// </summary>
    [DllImport("msvcp90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "?append@?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QAEAAV12@PB_W@Z")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe TextBuffer* AppendChars(TextBuffer* p0, char* p1);

    /// <summary>
    /// Counts characters, not bytes, and excludes the terminator: "abc" gives 3, occupying 6 bytes.
    /// </summary>
    [DllImport("msvcp90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "?length@?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QBEIXZ")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe uint GetBufferLength(TextBuffer* p0);

    /// <summary>
    /// p1 is the total destination size in characters including existing text and terminator: "ab"
    /// plus "cd" needs 5.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "wcscat_s")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int wcscat_s(char* p0, uint p1, char* p2);

    /// <summary>
    /// p1 to p8 are buffer and size pairs for drive, directory, file name and extension:
    /// "C:\dir\name.txt" yields "C:", "\dir\", "name" and ".txt"; a null buffer with size 0 skips
    /// that part.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "_wsplitpath_s")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int _wsplitpath_s(char* p0, char* p1, uint p2, char* p3, uint p4, char* p5, uint p6, char* p7, uint p8);

    /// <summary>
    /// Returns a pointer to the last occurrence of p1, or null when absent: in "a\b\c" the search
    /// for a backslash points at index 3; U2 marshals the char as a 16-bit wide character.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "wcsrchr")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe char* FindLastCharacter(char* p0, [MarshalAs(UnmanagedType.U2)] char p1);

    /// <summary>
    /// Same export as AppendBuffer: appends the contents of p1 to p0, returns p0 and leaves p1
    /// unchanged.
    /// </summary>
    [DllImport("msvcp90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "?append@?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QAEAAV12@ABV12@@Z")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe TextBuffer* ConcatBuffers(TextBuffer* p0, TextBuffer* p1);

    /// <summary>
    /// Nonzero when the p1 bytes starting at p0 cannot all be written.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "IsBadWritePtr")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int IsBadWritePtr(void* p0, uint p1);

    /// <summary>
    /// Nonzero when the p1 bytes starting at p0 cannot all be read.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "IsBadReadPtr")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int IsBadReadPtr(void* p0, uint p1);

    /// <summary>
    /// Returns the index of the first match of p1 at or after position p2, or npos (4294967295 as a
    /// 32-bit uint) when none: in "abcabc", "ca" from 0 gives 2 and from 3 gives npos.
    /// </summary>
    [DllImport("msvcp90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "?find@?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QBEIPB_WI@Z")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe uint FindChars(TextBuffer* p0, char* p1, uint p2);

    /// <summary>
    /// Mode 1 (TRANSPARENT) leaves the background behind text untouched and mode 2 (OPAQUE) fills
    /// it; the return is the previous mode, to put back later.
    /// </summary>
    [DllImport("gdi32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "SetBkMode")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int SetBkMode(HDC__* p0, int p1);

    /// <summary>
    /// Same export as FindLastCharacter; searching for the null character returns a pointer to the
    /// terminator.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "wcsrchr")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe char* wcsrchr(char* p0, [MarshalAs(UnmanagedType.U2)] char p1);

    /// <summary>
    /// p1 to p4 are the destination x, y, width and height, p6 and p7 the source origin and p8 the
    /// raster operation; it copies without scaling.
    /// </summary>
    [DllImport("gdi32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "BitBlt")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int BitBlt(HDC__* p0, int p1, int p2, int p3, int p4, HDC__* p5, int p6, int p7, uint p8);

    /// <summary>
    /// p0 is a theme handle from OpenThemeData, p2 and p3 the part and state, p5 the character
    /// count or -1 for null-terminated text, and the options structure at p8 needs its size set.
    /// </summary>
    [DllImport("uxtheme.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "DrawThemeTextEx")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int DrawThemeTextEx(void* p0, HDC__* p1, int p2, int p3, char* p4, int p5, uint p6, tagRECT* p7, _DTTOPTS* p8);

    /// <summary>
    /// *p3 receives a pointer to the pixel memory, which belongs to the bitmap and goes away with
    /// DeleteObject; the result is null on failure.
    /// </summary>
    [DllImport("gdi32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "CreateDIBSection")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe HBITMAP__* CreateDIBSection(HDC__* p0, tagBITMAPINFO* p1, uint p2, void** p3, void* p4, uint p5);

    /// <summary>
    /// A new memory DC starts with a 1x1 monochrome bitmap selected, so a real bitmap must be
    /// selected before drawing, and the original put back before DeleteDC.
    /// </summary>
    [DllImport("gdi32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "CreateCompatibleDC")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe HDC__* CreateCompatibleDC(HDC__* p0);

    /// <summary>
    /// p2 of -1 means null-terminated text; the return is the text height, and with the
    /// calculate-rectangle flag the call only measures into p3.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "DrawTextW")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int DrawTextW(HDC__* p0, char* p1, int p2, tagRECT* p3, uint p4);

    /// <summary>
    /// p1 is a COLORREF laid out 0x00BBGGRR, so 0x000000FF is red, the reverse of GDI+ ARGB; the
    /// previous color is returned for restoring.
    /// </summary>
    [DllImport("gdi32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "SetTextColor")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe uint SetTextColor(HDC__* p0, uint p1);

    /// <summary>
    /// Returns the object of the same kind that was selected before; keeping it and selecting it
    /// back lets the new object be deleted once it is no longer selected.
    /// </summary>
    [DllImport("gdi32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "SelectObject")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void* SelectObject(HDC__* p0, void* p1);

    /// <summary>
    /// Returns a negative, zero or positive value by character code order: "abc" against "abd" is
    /// negative.
    /// </summary>
    [DllImport("msvcp90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "?compare@?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QBEHABV12@@Z")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int CompareBuffers(TextBuffer* p0, TextBuffer* p1);

    /// <summary>
    /// Nonzero when the window is maximized.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "IsZoomed")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int IsZoomed(HWND__* p0);

    /// <summary>
    /// Releases a handle obtained from OpenThemeData.
    /// </summary>
    [DllImport("uxtheme.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "CloseThemeData")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int CloseThemeData(void* p0);

    /// <summary>
    /// p1 is a semicolon-separated list of theme class names; the result is null when themes are
    /// off or no class matches, so callers must handle a null handle.
    /// </summary>
    [DllImport("uxtheme.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "OpenThemeData")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void* OpenThemeData(HWND__* p0, char* p1);

    /// <summary>
    /// The font is freed with DeleteObject once it is no longer selected into any DC.
    /// </summary>
    [DllImport("gdi32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "CreateFontIndirectW")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe HFONT__* CreateFontIndirectW(tagLOGFONTW* p0);

    /// <summary>
    /// Builds an empty string in the raw storage at p0; it must run before any other string call on
    /// that memory and be balanced by DisposeBuffer.
    /// </summary>
    [DllImport("msvcp90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "??0?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QAE@XZ")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe TextBuffer* ResetBuffer(TextBuffer* p0);

    /// <summary>
    /// Same export as ConcatBuffers: appends the contents of p1 to p0 and returns p0.
    /// </summary>
    [DllImport("msvcp90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "?append@?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QAEAAV12@ABV12@@Z")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe TextBuffer* AppendBuffer(TextBuffer* p0, TextBuffer* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ShowAdMenu(AdPopupMenu* p0, uint p1, uint p2, int p3, int* p4);

    /// <summary>
    /// Returns the previous cursor; the system sets the class cursor again when the mouse moves
    /// unless WM_SETCURSOR is handled.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "SetCursor")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe HICON__* SetCursor(HICON__* p0);

    /// <summary>
    /// p0 comes from BeginDeferWindowPos; the call returns the handle to use for the next call, and
    /// a null result means the whole batch was dropped.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "DeferWindowPos")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void* DeferWindowPos(void* p0, HWND__* p1, HWND__* p2, int p3, int p4, int p5, int p6, uint p7);

    /// <summary>
    /// Nonzero only when all four coordinates of both rectangles are equal.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "EqualRect")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int EqualRect(tagRECT* p0, tagRECT* p1);

    /// <summary>
    /// Inverse of ClientToScreen: screen (110,220) with client origin (100,200) becomes (10,20).
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "ScreenToClient")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int ScreenToClient(HWND__* p0, tagPOINT* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe Brush* CreateBrushFromBitmap(HBITMAP__* p0, Color* p1, int p2, int p3);

    /// <summary>
    /// The high bit is set while the key is down, so the short is negative then: 0x8000 read as a
    /// short is -32768.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetAsyncKeyState")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern short GetAsyncKeyState(int p0);

    /// <summary>
    /// With the return-command flag the chosen item id is returned, 0 when dismissed, instead of
    /// posting WM_COMMAND; p4 must be 0.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "TrackPopupMenu")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int TrackPopupMenu(HMENU__* p0, uint p1, int p2, int p3, int p4, HWND__* p5, tagRECT* p6);

    /// <summary>
    /// p2 combines by-command or by-position with enabled, grayed or disabled; the return is the
    /// previous state, or 0xFFFFFFFF when the item does not exist.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "EnableMenuItem")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int EnableMenuItem(HMENU__* p0, uint p1, uint p2);

    /// <summary>
    /// Nonzero when the handle names an existing menu.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "IsMenu")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int IsMenu(HMENU__* p0);

    /// <summary>
    /// With p1 zero it returns a copy of the window menu to modify; nonzero resets the menu to the
    /// default and returns null.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetSystemMenu")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe HMENU__* GetSystemMenu(HWND__* p0, int p1);

    /// <summary>
    /// Inside means left &lt;= x &lt; right and top &lt;= y &lt; bottom: in (0,0,10,10) the point
    /// (9,9) is inside and (10,5) is not.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "PtInRect")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int PtInRect(tagRECT* p0, tagPOINT p1);

    /// <summary>
    /// Returns a COLORREF, or CLR_INVALID (0xFFFFFFFF) when the pixel lies outside the clipping
    /// region.
    /// </summary>
    [DllImport("gdi32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetPixel")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe uint GetPixel(HDC__* p0, int p1, int p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void RefreshWindow(HWND__* p0);

    /// <summary>
    /// p0 is the token from GdiplusStartup; GDI+ objects should be deleted before this call.
    /// </summary>
    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdiplusShutdown")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void GdiplusShutdown(uint p0);

    /// <summary>
    /// Balances one LoadLibraryW; once the count reaches zero, code from that module can no longer
    /// be called.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "FreeLibrary")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int FreeLibrary(HINSTANCE__* p0);

    /// <summary>
    /// p0 is the style, p1 the width and p2 a COLORREF; width 0 draws one pixel wide whatever the
    /// mapping mode.
    /// </summary>
    [DllImport("gdi32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "CreatePen")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe HPEN__* CreatePen(int p0, int p1, uint p2);

    /// <summary>
    /// Outlines with the selected pen and fills with the selected brush; the right and bottom edges
    /// are excluded.
    /// </summary>
    [DllImport("gdi32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "Rectangle")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int Rectangle(HDC__* p0, int p1, int p2, int p3, int p4);

    /// <summary>
    /// Takes a COLORREF in 0x00BBGGRR order; the brush is freed with DeleteObject.
    /// </summary>
    [DllImport("gdi32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "CreateSolidBrush")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe HBRUSH__* CreateSolidBrush(uint p0);

    /// <summary>
    /// The DC keeps its own copy of the region, so the caller may delete it after this call; a null
    /// p1 removes clipping.
    /// </summary>
    [DllImport("gdi32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "SelectClipRgn")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int SelectClipRgn(HDC__* p0, HRGN__* p1);

    /// <summary>
    /// The destination p0 must already exist; p3 picks AND, OR, XOR, DIFF or COPY and the return is
    /// the region's complexity, 0 on error.
    /// </summary>
    [DllImport("gdi32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "CombineRgn")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int CombineRgn(HRGN__* p0, HRGN__* p1, HRGN__* p2, int p3);

    /// <summary>
    /// Right and bottom are excluded; the region is freed with DeleteObject unless handed to
    /// SetWindowRgn.
    /// </summary>
    [DllImport("gdi32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "CreateRectRgn")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe HRGN__* CreateRectRgn(int p0, int p1, int p2, int p3);

    /// <summary>
    /// Covers the whole window including frame and caption; released with ReleaseDC.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetWindowDC")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe HDC__* GetWindowDC(HWND__* p0);

    /// <summary>
    /// Returns the previously focused window, or null when it fails; the window must belong to the
    /// calling thread's message queue.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "SetFocus")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe HWND__* SetFocus(HWND__* p0);

    /// <summary>
    /// p1 is the offset of the virtual table pointer, p2 and p3 the source and target type
    /// descriptors; a nonzero p4 makes a failed cast throw bad_cast instead of returning null.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "__RTDynamicCast")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void* __RTDynamicCast(void* p0, int p1, void* p2, void* p3, int p4);

    /// <summary>
    /// Unlike BitBlt it scales the source rectangle to the destination; the blend structure is
    /// passed by value, with a constant alpha of 255 for opaque and 128 for about half.
    /// </summary>
    [DllImport("msimg32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "AlphaBlend")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int AlphaBlend(HDC__* p0, int p1, int p2, int p3, int p4, HDC__* p5, int p6, int p7, int p8, int p9, _BLENDFUNCTION p10);

    /// <summary>
    /// p1 is a number from SaveDC or a negative offset, -1 for the most recent save; restoring also
    /// drops the states saved after it.
    /// </summary>
    [DllImport("gdi32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "RestoreDC")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int RestoreDC(HDC__* p0, int p1);

    /// <summary>
    /// Returns a positive number for the saved state, zero on failure, for use with RestoreDC.
    /// </summary>
    [DllImport("gdi32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "SaveDC")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int SaveDC(HDC__* p0);

    /// <summary>
    /// Takes the format of DC p0, so passing a fresh memory DC yields a monochrome bitmap because
    /// of its default 1x1 bitmap; a window or screen DC gives a color one.
    /// </summary>
    [DllImport("gdi32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "CreateCompatibleBitmap")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe HBITMAP__* CreateCompatibleBitmap(HDC__* p0, int p1, int p2);

    /// <summary>
    /// The cbSize member of p1 must be set; what the return means depends on the message in p0.
    /// </summary>
    [DllImport("shell32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "SHAppBarMessage")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe uint SHAppBarMessage(uint p0, _AppBarData* p1);

    /// <summary>
    /// In C, the argument must be EOF or a value an unsigned char can hold.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "tolower")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern int tolower(int p0);

    /// <summary>
    /// Returns the parent of a child window or the owner of a popup, and null for a top-level
    /// window without an owner.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetParent")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe HWND__* GetParent(HWND__* p0);

    /// <summary>
    /// p1 is the destination size in bytes and p3 the count; the areas may overlap, and a count
    /// larger than the destination makes the call fail with a nonzero result.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "memmove_s")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int memmove_s(void* p0, uint p1, void* p2, uint p3);

    /// <summary>
    /// The export is max_size: the largest length the string type allows, not the capacity
    /// currently allocated.
    /// </summary>
    [DllImport("msvcp90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "?max_size@?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QBEIXZ")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe uint GetBufferCapacity(TextBuffer* p0);

    /// <summary>
    /// Makes a new image handle of type p1; p2 and p3 of 0 keep the size, and p4 flags can delete
    /// the original, after which only the copy may be used.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "CopyImage")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void* CopyImage(void* p0, uint p1, int p2, int p3, uint p4);

    // The screen's dots per inch over the 96 of a scale factor of 1.
    public static unsafe float GetScaleFactor()
    {
        // A null window gives a DC for the whole screen, so the value read is the display's
        // setting rather than a window's.
        HDC__* hdc = GetDC(null);
        // Index 88 is LOGPIXELSX, the horizontal dots per inch.
        int dpi = GetDeviceCaps(hdc, 88);
        // Released with the same null window it was obtained with; skipping this leaks a common DC
        // on each call.
        ReleaseDC(null, hdc);
        // Float division keeps the fraction: 96 gives 1.0, 120 gives 1.25 and 144 gives 1.5, where
        // integer division would give 1 for 120.
        return dpi / 96f;
    }

    /// <summary>
    /// Returns the previous value, which can legitimately be 0, so failure is only told apart by
    /// reading Marshal.GetLastWin32Error after the call.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "SetWindowLongW")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int SetWindowLongW(HWND__* p0, int p1, int p2);

    /// <summary>
    /// *p0 receives the token later passed to GdiplusShutdown; startup must succeed before any
    /// other GDI+ call.
    /// </summary>
    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdiplusStartup")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdiplusStartup(uint* p0, GdiplusStartupInput* p1, GdiplusStartupOutput* p2);

    /// <summary>
    /// Reads a 32-bit window value at index p1, such as the style.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetWindowLongW")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int GetWindowLongW(HWND__* p0, int p1);

    /// <summary>
    /// Grows each side by the amounts given: (10,10,20,20) inflated by (2,3) becomes (8,7,22,23);
    /// negative amounts shrink it.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "InflateRect")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int InflateRect(tagRECT* p0, int p1, int p2);

    /// <summary>
    /// Nonzero when the window is minimized.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "IsIconic")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int IsIconic(HWND__* p0);

    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "IsWindowEnabled")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int IsWindowEnabled(HWND__* p0);

    /// <summary>
    /// Can be null while activation is changing and may belong to another process.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetForegroundWindow")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe HWND__* GetForegroundWindow();

    /// <summary>
    /// The same string gives the same message id in every process, in the range 0xC000 to 0xFFFF,
    /// and 0 on failure.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "RegisterWindowMessageW")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe uint RegisterWindowMessageW(char* p0);

    /// <summary>
    /// Fills the interior of the path using its fill mode; GdipDrawPath strokes the outline with a
    /// pen instead.
    /// </summary>
    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipFillPath")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipFillPath(Gdiplus.GpGraphics* p0, Gdiplus.GpBrush* p1, GpPath* p2);

    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipDrawPath")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipDrawPath(Gdiplus.GpGraphics* p0, GpPen* p1, GpPath* p2);

    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipDrawLineI")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipDrawLineI(Gdiplus.GpGraphics* p0, GpPen* p1, int p2, int p3, int p4, int p5);

    /// <summary>
    /// Takes x, y, width and height, not right and bottom.
    /// </summary>
    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipAddPathRectangleI")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipAddPathRectangleI(GpPath* p0, int p1, int p2, int p3, int p4);

    /// <summary>
    /// Lines added one after another join into the current figure of the path.
    /// </summary>
    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipAddPathLineI")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipAddPathLineI(GpPath* p0, int p1, int p2, int p3, int p4);

    /// <summary>
    /// Empties the path so it can be rebuilt without creating a new one.
    /// </summary>
    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipResetPath")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipResetPath(GpPath* p0);

    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipDeletePath")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipDeletePath(GpPath* p0);

    /// <summary>
    /// p0 is alternate or winding fill mode; the path is freed with GdipDeletePath.
    /// </summary>
    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipCreatePath")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipCreatePath(Gdiplus.FillMode p0, GpPath** p1);

    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipDeletePen")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipDeletePen(GpPen* p0);

    /// <summary>
    /// p0 is an ARGB color and p1 the width measured in the unit p2; the pen is freed with
    /// GdipDeletePen.
    /// </summary>
    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipCreatePen1")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipCreatePen1(uint p0, float p1, Unit p2, GpPen** p3);

    /// <summary>
    /// p3 is the angle in degrees measured clockwise from the x axis, p4 whether the angle scales
    /// with the transform, and p5 how the gradient repeats beyond the rectangle.
    /// </summary>
    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipCreateLineBrushFromRectWithAngleI")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipCreateLineBrushFromRectWithAngleI(Rect* p0, uint p1, uint p2, float p3, int p4, WrapMode p5, GpLineGradient** p6);

    [DllImport("msvcp90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "?find_last_of@?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QBEIG@Z")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe uint FindCharFrom(TextBuffer* p0, [MarshalAs(UnmanagedType.U2)] char p1, uint p2);

    /// <summary>
    /// Also destroys any submenu of the item; p2 says whether p1 is a command id or a position.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "DeleteMenu")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int DeleteMenu(HMENU__* p0, uint p1, uint p2);

    /// <summary>
    /// A nonzero p2 means p1 is a position rather than a command id; cbSize and fMask in the
    /// structure must be set.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "InsertMenuItemW")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int InsertMenuItemW(HMENU__* p0, uint p1, int p2, tagMENUITEMINFOW* p3);

    /// <summary>
    /// Returns the item's flags, or 0xFFFFFFFF when the item does not exist.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetMenuState")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe uint GetMenuState(HMENU__* p0, uint p1, uint p2);

    /// <summary>
    /// U2 passes the char as a 16-bit wide character, the size the wide string stores.
    /// </summary>
    [DllImport("msvcp90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "?append@?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QAEAAV12@_W@Z")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe TextBuffer* AppendChar(TextBuffer* p0, [MarshalAs(UnmanagedType.U2)] char p1);

    /// <summary>
    /// p2 is a character count, not -1; the size is measured with the font selected into the DC, so
    /// the font must be selected first.
    /// </summary>
    [DllImport("gdi32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetTextExtentPoint32W")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int GetTextExtentPoint32W(HDC__* p0, char* p1, int p2, tagSIZE* p3);

    /// <summary>
    /// Returns the focused window only when it belongs to the calling thread's message queue,
    /// otherwise null.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetFocus")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe HWND__* GetFocus();

    /// <summary>
    /// Reflects the key state as of the message being processed, not right now: the high bit means
    /// down, the low bit toggled, as with Caps Lock.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetKeyState")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern short GetKeyState(int p0);

    /// <summary>
    /// The point is passed by value; p1 chooses what to return when it lies on no monitor.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "MonitorFromPoint")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe HMONITOR__* MonitorFromPoint(tagPOINT p0, uint p1);

    /// <summary>
    /// cbSize and fMask must be set; to read text, the structure needs a buffer and its length in
    /// characters.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetMenuItemInfoW")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int GetMenuItemInfoW(HMENU__* p0, uint p1, int p2, tagMENUITEMINFOW* p3);

    /// <summary>
    /// Hidden and disabled windows are not returned.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "WindowFromPoint")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe HWND__* WindowFromPoint(tagPOINT p0);

    /// <summary>
    /// Returns null when the item at position p1 does not open a submenu.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetSubMenu")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe HMENU__* GetSubMenu(HMENU__* p0, int p1);

    /// <summary>
    /// p3 is the buffer size in characters including the terminator; the return counts copied
    /// characters without it.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetMenuStringW")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int GetMenuStringW(HMENU__* p0, uint p1, char* p2, int p3, uint p4);

    /// <summary>
    /// Returns -1 on failure.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetMenuItemCount")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int GetMenuItemCount(HMENU__* p0);

    /// <summary>
    /// Needed only for menus not attached to a window; an attached menu goes away with its window.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "DestroyMenu")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int DestroyMenu(HMENU__* p0);

    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "AppendMenuW")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int AppendMenuW(HMENU__* p0, uint p1, uint p2, char* p3);

    /// <summary>
    /// Starts empty; it must be destroyed with DestroyMenu unless it is attached to a window or
    /// inserted into another menu.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "CreatePopupMenu")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe HMENU__* CreatePopupMenu();

    /// <summary>
    /// Draws the outline through x + width and y + height, so a one-pixel pen covers width + 1
    /// pixels across.
    /// </summary>
    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipDrawRectangleI")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipDrawRectangleI(Gdiplus.GpGraphics* p0, GpPen* p1, int p2, int p3, int p4, int p5);

    /// <summary>
    /// The position is in screen coordinates.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetCursorPos")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int GetCursorPos(tagPOINT* p0);

    /// <summary>
    /// The smallest int has no positive counterpart, so its absolute value cannot be represented.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "abs")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern int abs(int p0);

    /// <summary>
    /// The bool is marshaled as one byte to match C++ bool.
    /// </summary>
    [DllImport("msvcp90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "@$?__E?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@qbXXZ@Z")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool IsBufferEqual(TextBuffer* p0, TextBuffer* p1);

    /// <summary>
    /// p1 is stored as an unsigned char in each of p2 bytes and p0 is returned: clearing a 24-byte
    /// BITMAP is memset(p, 0, 24).
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "memset")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void* memset(void* p0, int p1, uint p2);

    /// <summary>
    /// p1 is in client coordinates of p0 and p2 skips invisible, disabled or transparent children;
    /// the result is p0 itself when the point is inside it but over no child.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "ChildWindowFromPointEx")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe HWND__* ChildWindowFromPointEx(HWND__* p0, tagPOINT p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe MapIteratorBase* FileStateCopy(MapIteratorBase* p0);

    /// <summary>
    /// *p3 receives ARGB; coordinates outside the bitmap give InvalidParameter.
    /// </summary>
    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipBitmapGetPixel")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipBitmapGetPixel(GpBitmap* p0, int p1, int p2, uint* p3);

    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipRestoreGraphics")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipRestoreGraphics(Gdiplus.GpGraphics* p0, uint p1);

    /// <summary>
    /// *p1 receives a state token; passing it to GdipRestoreGraphics brings back that state and
    /// drops saves made after it.
    /// </summary>
    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipSaveGraphics")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipSaveGraphics(Gdiplus.GpGraphics* p0, uint* p1);

    /// <summary>
    /// p2 to p5 pick the source rectangle inside the image; the texture is freed with
    /// GdipDeleteBrush.
    /// </summary>
    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipCreateTextureIAI")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipCreateTextureIAI(GpImage* p0, GpImageAttributes* p1, int p2, int p3, int p4, int p5, GpTexture** p6);

    /// <summary>
    /// p2 is the ARGB color used for clamped areas and p3 says whether the clamp applies.
    /// </summary>
    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipSetImageAttributesWrapMode")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipSetImageAttributesWrapMode(GpImageAttributes* p0, WrapMode p1, uint p2, int p3);

    /// <summary>
    /// p2 enables or disables the table, p3 is the number of entries and p4 points at the
    /// old-to-new color pairs.
    /// </summary>
    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipSetImageAttributesRemapTable")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipSetImageAttributesRemapTable(GpImageAttributes* p0, ColorAdjustType p1, int p2, uint p3, ColorMap* p4);

    /// <summary>
    /// Colors between the low key p3 and the high key p4 are drawn transparent while p2 is nonzero.
    /// </summary>
    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipSetImageAttributesColorKeys")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipSetImageAttributesColorKeys(GpImageAttributes* p0, ColorAdjustType p1, int p2, uint p3, uint p4);

    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipDisposeImageAttributes")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipDisposeImageAttributes(GpImageAttributes* p0);

    /// <summary>
    /// *p0 receives the new attributes, freed with GdipDisposeImageAttributes.
    /// </summary>
    [DllImport("gdiplus.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "GdipCreateImageAttributes")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe Gdiplus.Status GdipCreateImageAttributes(GpImageAttributes** p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _getFiberPtrId();

    /// <summary>
    /// Reports the runtime error code p0 and ends the process; it does not return.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "_amsg_exit")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void _amsg_exit(int p0);

    /// <summary>
    /// Sets the stack-guard cookie; it must run before any function that checks the cookie.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Native)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void __security_init_cookie();

    /// <summary>
    /// p0 is in milliseconds; 0 gives the rest of the time slice to other ready threads.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "Sleep")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void Sleep(uint p0);

    /// <summary>
    /// The "{0}: {1}" format puts p0 before p1's ToString text, which holds its type, message and
    /// stack trace, e.g. "Load failed: System.IO.IOException: ..."; a null p1 formats as empty.
    /// </summary>
    public static void LogErrorWithException(string p0, Exception p1)
    {
        // Writes at error level to the listeners in Trace.Listeners; nothing is stored when no
        // listener is configured.
        System.Diagnostics.Trace.TraceError("{0}: {1}", p0, p1);
    }

    public static void LogError(string p0)
    {
        // p0 goes out as the message itself, not as a format string, so braces in it need no
        // escaping.
        System.Diagnostics.Trace.TraceError(p0);
    }

    public static void CloseLog()
    {
        // Flushes and closes the trace listeners, so this belongs at the end of logging.
        System.Diagnostics.Trace.Close();
    }

    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "_CallSETranslator")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void ChainExceptions(Exception p0, Exception p1);

    public static void RegisterShutdownHandler(EventHandler p0)
    {
        // Adds the handler to the module uninitializer's list, which decides when the handler
        // runs.
        CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(p0);
    }

    /// <summary>
    /// Runs the registered exit routines and flushes streams without ending the process.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "_cexit")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void _cexit();

    /// <summary>
    /// Filter for the structured exception raised while unwinding a C++ frame.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "__FrameUnwindFilter")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    /// <summary>
    /// Ends the program through the current terminate handler; it does not return.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "terminate")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void terminate();

    /// <summary>
    /// Combines the pointer with a per-process secret; _decode_pointer reverses it, so a round trip
    /// gives back the original pointer.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "_encode_pointer")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void* _encode_pointer(void* p0);

    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "_decode_pointer")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void* _decode_pointer(void* p0);

    /// <summary>
    /// Returns the encoded form of null, so an encoded slot is tested for emptiness against this
    /// value rather than against null.
    /// </summary>
    [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "_encoded_null")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void* _encoded_null();
}
