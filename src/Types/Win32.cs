/*
 * Mirrors Windows SDK handle and struct types for a 32-bit process, so they can be passed to Win32
 * calls and read through pointers. Each handle is an empty struct used only as a pointer type,
 * which keeps window, DC, bitmap and other handles apart at compile time. Structs use explicit
 * offsets in which pointers, WPARAM and LPARAM are all 4 bytes, so their sizes hold only in a
 * 32-bit process. Structs that begin with a size field must have it set to their Size before
 * Windows reads them.
 */
using System.Runtime.InteropServices;

// Windows SDK handles (STRICT DECLARE_HANDLE): opaque, only ever used through pointers.
struct HWND__ { }
/// <summary>
/// Distinct empty types, so an HDC__* cannot stand where an HWND__* is expected without an explicit
/// cast.
/// </summary>
struct HDC__ { }
struct HBITMAP__ { }
struct HMENU__ { }
struct HICON__ { }
struct HFONT__ { }
struct HBRUSH__ { }
struct HPEN__ { }
struct HRGN__ { }
struct HHOOK__ { }
struct HMONITOR__ { }
struct HPALETTE__ { }
struct HINSTANCE__ { }

// Windows SDK structs, 32-bit layout and SDK field names.

[StructLayout(LayoutKind.Explicit, Size = 16)]
struct tagRECT
{
    [FieldOffset(0)] public int left;
    [FieldOffset(4)] public int top;
    /// <summary>
    /// GDI treats right and bottom as exclusive: left 10 and right 30 give a width of 20.
    /// </summary>
    [FieldOffset(8)] public int right;
    [FieldOffset(12)] public int bottom;
}

[StructLayout(LayoutKind.Explicit, Size = 8)]
struct tagPOINT
{
    [FieldOffset(0)] public int x;
    [FieldOffset(4)] public int y;
}

[StructLayout(LayoutKind.Explicit, Size = 8)]
struct tagSIZE
{
    [FieldOffset(0)] public int cx;
    [FieldOffset(4)] public int cy;
}

/// <summary>
/// 28 bytes: four 4-byte fields, the time and an 8-byte point.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 28)]
unsafe struct tagMSG
{
    [FieldOffset(0)] public HWND__* hwnd;
    [FieldOffset(4)] public uint message;
    [FieldOffset(8)] public uint wParam;
    [FieldOffset(12)] public int lParam;
    [FieldOffset(16)] public uint time;
    [FieldOffset(20)] public tagPOINT pt;
}

[StructLayout(LayoutKind.Explicit, Size = 12)]
unsafe struct tagNMHDR
{
    [FieldOffset(0)] public HWND__* hwndFrom;
    [FieldOffset(4)] public uint idFrom;
    /// <summary>
    /// Common-control notification codes are negative ints, so comparing them with this uint needs
    /// an unchecked cast.
    /// </summary>
    [FieldOffset(8)] public uint code;
}

[StructLayout(LayoutKind.Explicit, Size = 64)]
unsafe struct tagPAINTSTRUCT
{
    [FieldOffset(0)] public HDC__* hdc;
    [FieldOffset(4)] public int fErase;
    [FieldOffset(8)] public tagRECT rcPaint;
    [FieldOffset(24)] public int fRestore;
    [FieldOffset(28)] public int fIncUpdate;
    /// <summary>
    /// The 32 reserved bytes fill 32 to 63, up to the declared 64.
    /// </summary>
    [FieldOffset(32)] public fixed byte rgbReserved[32];
}

/// <summary>
/// Five 8-byte points, 40 bytes in all.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 40)]
struct tagMINMAXINFO
{
    [FieldOffset(0)] public tagPOINT ptReserved;
    [FieldOffset(8)] public tagPOINT ptMaxSize;
    [FieldOffset(16)] public tagPOINT ptMaxPosition;
    [FieldOffset(24)] public tagPOINT ptMinTrackSize;
    [FieldOffset(32)] public tagPOINT ptMaxTrackSize;
}

[StructLayout(LayoutKind.Explicit, Size = 48)]
unsafe struct tagMENUITEMINFOW
{
    /// <summary>
    /// Must be 48 here, the size that includes hbmpItem.
    /// </summary>
    [FieldOffset(0)] public uint cbSize;
    [FieldOffset(4)] public uint fMask;
    [FieldOffset(8)] public uint fType;
    [FieldOffset(12)] public uint fState;
    [FieldOffset(16)] public uint wID;
    [FieldOffset(20)] public HMENU__* hSubMenu;
    [FieldOffset(24)] public HBITMAP__* hbmpChecked;
    [FieldOffset(28)] public HBITMAP__* hbmpUnchecked;
    [FieldOffset(32)] public uint dwItemData;
    /// <summary>
    /// Wide text, since a C# char is 2 bytes; cch counts characters, not bytes.
    /// </summary>
    [FieldOffset(36)] public char* dwTypeData;
    [FieldOffset(40)] public uint cch;
    [FieldOffset(44)] public HBITMAP__* hbmpItem;
}

[StructLayout(LayoutKind.Explicit, Size = 92)]
unsafe struct tagLOGFONTW
{
    [FieldOffset(0)] public int lfHeight;
    [FieldOffset(4)] public int lfWidth;
    [FieldOffset(8)] public int lfEscapement;
    [FieldOffset(12)] public int lfOrientation;
    [FieldOffset(16)] public int lfWeight;
    [FieldOffset(20)] public byte lfItalic;
    [FieldOffset(21)] public byte lfUnderline;
    [FieldOffset(22)] public byte lfStrikeOut;
    [FieldOffset(23)] public byte lfCharSet;
    [FieldOffset(24)] public byte lfOutPrecision;
    [FieldOffset(25)] public byte lfClipPrecision;
    [FieldOffset(26)] public byte lfQuality;
    [FieldOffset(27)] public byte lfPitchAndFamily;
    /// <summary>
    /// 32 wide characters including the terminator: 28 + 32 × 2 = 92 bytes.
    /// </summary>
    [FieldOffset(28)] public fixed char lfFaceName[32];
}

[StructLayout(LayoutKind.Explicit, Size = 16)]
unsafe struct tagTRACKMOUSEEVENT
{
    /// <summary>
    /// Must be 16 before the struct is passed to TrackMouseEvent.
    /// </summary>
    [FieldOffset(0)] public uint cbSize;
    [FieldOffset(4)] public uint dwFlags;
    [FieldOffset(8)] public HWND__* hwndTrack;
    [FieldOffset(12)] public uint dwHoverTime;
}

[StructLayout(LayoutKind.Explicit, Size = 40)]
struct tagMONITORINFO
{
    /// <summary>
    /// Must be 40 before GetMonitorInfo fills the struct.
    /// </summary>
    [FieldOffset(0)] public uint cbSize;
    [FieldOffset(4)] public tagRECT rcMonitor;
    [FieldOffset(20)] public tagRECT rcWork;
    [FieldOffset(36)] public uint dwFlags;
}

[StructLayout(LayoutKind.Explicit, Size = 40)]
struct tagBITMAPINFOHEADER
{
    [FieldOffset(0)] public uint biSize;
    [FieldOffset(4)] public int biWidth;
    /// <summary>
    /// A positive height gives a bottom-up bitmap and a negative height a top-down one.
    /// </summary>
    [FieldOffset(8)] public int biHeight;
    [FieldOffset(12)] public ushort biPlanes;
    [FieldOffset(14)] public ushort biBitCount;
    [FieldOffset(16)] public uint biCompression;
    [FieldOffset(20)] public uint biSizeImage;
    [FieldOffset(24)] public int biXPelsPerMeter;
    [FieldOffset(28)] public int biYPelsPerMeter;
    [FieldOffset(32)] public uint biClrUsed;
    [FieldOffset(36)] public uint biClrImportant;
}

[StructLayout(LayoutKind.Explicit, Size = 4)]
struct tagRGBQUAD
{
    /// <summary>
    /// Stored as blue, green, red, reserved, so a little-endian read as a uint gives 0x00RRGGBB.
    /// </summary>
    [FieldOffset(0)] public byte rgbBlue;
    [FieldOffset(1)] public byte rgbGreen;
    [FieldOffset(2)] public byte rgbRed;
    [FieldOffset(3)] public byte rgbReserved;
}

// bmiColors[1]: the first of a variable-length colour table.
[StructLayout(LayoutKind.Explicit, Size = 44)]
struct tagBITMAPINFO
{
    [FieldOffset(0)] public tagBITMAPINFOHEADER bmiHeader;
    /// <summary>
    /// Only the first entry is declared; larger colour tables extend past the struct's 44 bytes.
    /// </summary>
    [FieldOffset(40)] public tagRGBQUAD bmiColors;
}

[StructLayout(LayoutKind.Explicit, Size = 48)]
unsafe struct tagWNDCLASSEXW
{
    /// <summary>
    /// Must be 48 before the struct is passed to RegisterClassExW.
    /// </summary>
    [FieldOffset(0)] public uint cbSize;
    [FieldOffset(4)] public uint style;
    [FieldOffset(8)] public void* lpfnWndProc; // WNDPROC: Mono cannot load a function-pointer field
    [FieldOffset(12)] public int cbClsExtra;
    [FieldOffset(16)] public int cbWndExtra;
    [FieldOffset(20)] public HINSTANCE__* hInstance;
    [FieldOffset(24)] public HICON__* hIcon;
    [FieldOffset(28)] public HICON__* hCursor;
    [FieldOffset(32)] public HBRUSH__* hbrBackground;
    [FieldOffset(36)] public char* lpszMenuName;
    [FieldOffset(40)] public char* lpszClassName;
    [FieldOffset(44)] public HICON__* hIconSm;
}

[StructLayout(LayoutKind.Explicit, Size = 4)]
struct _BLENDFUNCTION
{
    [FieldOffset(0)] public byte BlendOp;
    [FieldOffset(1)] public byte BlendFlags;
    [FieldOffset(2)] public byte SourceConstantAlpha;
    /// <summary>
    /// AC_SRC_ALPHA (1) makes AlphaBlend use per-pixel alpha, which must be premultiplied.
    /// </summary>
    [FieldOffset(3)] public byte AlphaFormat;
}

[StructLayout(LayoutKind.Explicit, Size = 36)]
unsafe struct _AppBarData
{
    /// <summary>
    /// 36 bytes in a 32-bit process, with lParam as a 4-byte LPARAM.
    /// </summary>
    [FieldOffset(0)] public uint cbSize;
    [FieldOffset(4)] public HWND__* hWnd;
    [FieldOffset(8)] public uint uCallbackMessage;
    [FieldOffset(12)] public uint uEdge;
    [FieldOffset(16)] public tagRECT rc;
    [FieldOffset(32)] public int lParam;
}

[StructLayout(LayoutKind.Explicit, Size = 64)]
unsafe struct _DTTOPTS
{
    [FieldOffset(0)] public uint dwSize;
    /// <summary>
    /// Selects which of the following members DrawThemeTextEx honours; members whose flag is unset
    /// are ignored.
    /// </summary>
    [FieldOffset(4)] public uint dwFlags;
    [FieldOffset(8)] public uint crText;
    [FieldOffset(12)] public uint crBorder;
    [FieldOffset(16)] public uint crShadow;
    [FieldOffset(20)] public int iTextShadowType;
    [FieldOffset(24)] public tagPOINT ptShadowOffset;
    [FieldOffset(32)] public int iBorderSize;
    [FieldOffset(36)] public int iFontPropId;
    [FieldOffset(40)] public int iColorPropId;
    [FieldOffset(44)] public int iStateId;
    [FieldOffset(48)] public int fApplyOverlay;
    [FieldOffset(52)] public int iGlowSize;
    [FieldOffset(56)] public void* pfnDrawTextCallback;
    [FieldOffset(60)] public int lParam;
}

// EXCEPTION_RECORD and CONTEXT are not read here: kept as plain pointers.
[StructLayout(LayoutKind.Explicit, Size = 8)]
unsafe struct _EXCEPTION_POINTERS
{
    /// <summary>
    /// Untyped, so reading either record needs its own cast.
    /// </summary>
    [FieldOffset(0)] public void* ExceptionRecord;
    [FieldOffset(4)] public void* ContextRecord;
}
