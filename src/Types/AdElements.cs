using System.Runtime.InteropServices;

// The frame's visual elements. Each one starts with AdVisualElementBase's 44 bytes (vtable, window,
// main frame window at +8, bounds, state, AdImpApplicationFrame* at +40), so it can be cast to it.

[StructLayout(LayoutKind.Explicit, Size = 44)]
unsafe struct AdVisualElementBase
{
    [FieldOffset(4)] public HWND__* m_hWnd;
    [FieldOffset(12)] public tagRECT m_rcBounds;
    [FieldOffset(28)] public int m_nState;
}

[StructLayout(LayoutKind.Explicit, Size = 20)]
struct _ADVE_CREATESTRUCT
{
}

[StructLayout(LayoutKind.Explicit, Size = 24)]
struct AdApplicationButtonWnd
{
}

// AdApplicationButtonWnd lies at +96.
[StructLayout(LayoutKind.Explicit, Size = 124)]
unsafe struct AdApplicationButton
{
    [FieldOffset(4)] public HWND__* m_hWnd;
    [FieldOffset(12)] public tagRECT m_rcBounds;
    [FieldOffset(28)] public int m_nState;
}

[StructLayout(LayoutKind.Explicit, Size = 8)]
struct AdApplicationButtonTooltipTimer
{
}

[StructLayout(LayoutKind.Explicit, Size = 12)]
unsafe struct _AD_AB_BITMAPS
{
    [FieldOffset(0)] public HBITMAP__* hBmp16;
    [FieldOffset(4)] public HBITMAP__* hBmp24;
    [FieldOffset(8)] public HBITMAP__* hBmp32;
}

[StructLayout(LayoutKind.Explicit, Size = 64)]
unsafe struct AdSystemButtonGroup
{
    [FieldOffset(4)] public HWND__* m_hWnd;
    [FieldOffset(12)] public tagRECT m_rcBounds;
    [FieldOffset(28)] public int m_nState;
}

// Laid out as AdSystemButtonGroup (highlight 44, pressed 48, button size 52/56, bitmap 60): its
// buttons' window and rectangle are the element's own and its document manager is the element's frame.
[StructLayout(LayoutKind.Explicit, Size = 68)]
unsafe struct AdDocumentControl
{
    [FieldOffset(4)] public HWND__* m_hWnd;
    [FieldOffset(4)] public HWND__* m_hSpeedModelButtons;
    [FieldOffset(12)] public tagRECT m_rcBounds;
    [FieldOffset(12)] public tagRECT m_rect;
    [FieldOffset(28)] public int m_nState;
    [FieldOffset(40)] public AdImpApplicationFrame* m_hwndAdDocumentManager;
    [FieldOffset(44)] public int m_nButtonHighlight;
    [FieldOffset(48)] public int m_nButtonPressed;
    [FieldOffset(52)] public int m_cxButton;
    [FieldOffset(56)] public int m_cyButton;
    [FieldOffset(60)] public HBITMAP__* m_hbmBackground;
    [FieldOffset(64)] public uint m_dwFlags;
}

// m_hWndMainFrame is the element's main frame window and m_strDocument holds the element's frame.
[StructLayout(LayoutKind.Explicit, Size = 120)]
unsafe struct AdDocumentName
{
    [StructLayout(LayoutKind.Explicit, Size = 4)]
    internal struct FramePointer
    {
        [FieldOffset(0)] public AdImpApplicationFrame* m__myptr;
    }

    [FieldOffset(4)] public HWND__* m_hWnd;
    [FieldOffset(8)] public HWND__* m_hWndMainFrame;
    [FieldOffset(12)] public tagRECT m_rcBounds;
    [FieldOffset(28)] public int m_nState;
    [FieldOffset(40)] public FramePointer m_strDocument;
    [FieldOffset(44)] public std.TextBuffer m_strProductName;
    [FieldOffset(72)] public std.TextBuffer m_strDocumentName;
    [FieldOffset(100)] public HFONT__* m_hFont;
    [FieldOffset(104)] public void* m_hThemeTabBackground;
    [FieldOffset(108)] public int m_cxExitButton;
    [FieldOffset(112)] public int m_cxLeftPortion;
    [FieldOffset(116)] public int m_cxRightPortion;
}

// +44 the hosted control's window, +48 its AdApplicationFrameHost*, +52 expanded, +56 extra width.
[StructLayout(LayoutKind.Explicit, Size = 64)]
unsafe struct AdInfoCenterHost
{
    [FieldOffset(4)] public HWND__* m_hWnd;
    [FieldOffset(12)] public tagRECT m_rcBounds;
    [FieldOffset(28)] public int m_nState;
    [FieldOffset(60)] public int m_cxLogicalMaxWidth;
}

// +44 the AdApplicationFrameHost*, +48 the width.
[StructLayout(LayoutKind.Explicit, Size = 56)]
unsafe struct AdImpQuickAccessToolbar
{
    [FieldOffset(4)] public HWND__* m_hWnd;
    [FieldOffset(12)] public tagRECT m_rcBounds;
    [FieldOffset(28)] public int m_nState;
    [FieldOffset(52)] public int m_iForegroundMinMax;
}

// Its access key text (std.TextBuffer) lies at +144.
[StructLayout(LayoutKind.Explicit, Size = 172)]
unsafe struct AdImpMenuBar
{
    [FieldOffset(4)] public HWND__* m_hWnd;
    [FieldOffset(12)] public tagRECT m_rcBounds;
    [FieldOffset(28)] public int m_nState;
}

[StructLayout(LayoutKind.Explicit, Size = 8)]
unsafe struct AdMenuBar
{
    [FieldOffset(4)] public AdImpMenuBar* m_pImp;
}

[StructLayout(LayoutKind.Explicit, Size = 20)]
struct AdVistaAPIHelper
{
}

[StructLayout(LayoutKind.Explicit, Size = 4)]
struct AdPopupMenu
{
}
