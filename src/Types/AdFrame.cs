/*
 * Gives fixed 32-bit layouts for native application frame objects, so unsafe code can read their
 * fields by offset. The AdApplicationFrame facade holds an m_pImp that points to
 * AdImpApplicationFrame, which carries the windows, the element vector, three button contexts,
 * bitmaps, reactors and the application menu. Host and menu types hold a single pointer to their
 * implementation. Interfaces are called by reading a vtable slot and casting it to a thiscall
 * function pointer with the object as the first argument. Each FieldOffset and Size must match the
 * native object exactly, because pointer arithmetic and embedded structs depend on it.
 */
using System.Runtime.InteropServices;

// The application frame, its facade, host, menu, reactors and colour theme: 32-bit layouts.

[StructLayout(LayoutKind.Explicit, Size = 268)]
unsafe struct AdImpApplicationFrame
{
    // The application button context: the named and anonymous buttons, their enabled state and bitmaps.
    [StructLayout(LayoutKind.Explicit, Size = 24)]
    internal struct ApplicationButtonContext
    {
        [FieldOffset(0)] public AdApplicationButton* m_NamedApplicationButton;
        [FieldOffset(4)] public AdApplicationButton* m_AnonymousApplicationButton;
        /// <summary>
        /// A one-byte bool, followed by three bytes of padding before the pointer at 12.
        /// </summary>
        [FieldOffset(8)] public bool m_bEnabled;
        [FieldOffset(12)] public HBITMAP__* m_hBitmap;
        [FieldOffset(16)] public HBITMAP__* m_hHotBitmap;
        [FieldOffset(20)] public HBITMAP__* m_hSelectedBitmap;
    }

    // +4: a byte that hides the frame (its height is then 0), +200: the frame height.
    [FieldOffset(8)] public HWND__* _hWindow;
    [FieldOffset(12)] public HWND__* m_hWndMain;
    [FieldOffset(16)] public HWND__* _hWndMainFrame;
    /// <summary>
    /// Shares offset 16 with _hWndMainFrame: both names read the same window handle.
    /// </summary>
    [FieldOffset(16)] public HWND__* m_hWndMainFrame;
    /// <summary>
    /// The element vector occupies 20 to 43, ending where the button context at 44 begins.
    /// </summary>
    [FieldOffset(20)] public std.ElementVector _visualElements;
    // One context under its two names.
    [FieldOffset(44)] public ApplicationButtonContext _applicationButtonContext;
    [FieldOffset(44)] public ApplicationButtonContext m_context;
    /// <summary>
    /// Each context is 24 bytes, so the three contexts sit at 44, 44 + 24 = 68 and 68 + 24 = 92,
    /// and end at 116.
    /// </summary>
    [FieldOffset(68)] public ApplicationButtonContext m_BackButtonContext;
    [FieldOffset(92)] public ApplicationButtonContext m_ForwardButtonContext;
    [FieldOffset(116)] public AdApplicationFrameHost* _pQuickAccessToolbar;
    [FieldOffset(120)] public AdApplicationFrameHost* m_pAdInfoCenterHost;
    [FieldOffset(124)] public HMENU__* m_hMainMenu;
    [FieldOffset(128)] public HWND__* m_hWndMDIClient;
    /// <summary>
    /// A procedure address held as a 32-bit int; calling it needs a cast to an unmanaged function
    /// pointer, as ButtonWndProc does with staticWindowProc.
    /// </summary>
    [FieldOffset(132)] public int m_wpMDIClientProc;
    [FieldOffset(136)] public HICON__* m_hAppIcon;
    [FieldOffset(140)] public HBITMAP__* m_hApplicationDocumentsBmp;
    [FieldOffset(144)] public HBITMAP__* m_hSpeedModelAppDocumentsBmp;
    [FieldOffset(148)] public HBITMAP__* m_hContentBmp;
    [FieldOffset(152)] public HBITMAP__* m_hOriginalContentBmp;
    [FieldOffset(156)] public HDC__* m_hdcContent;
    /// <summary>
    /// The 16-byte rectangle fills 160 to 175.
    /// </summary>
    [FieldOffset(160)] public tagRECT m_rcArea_content;
    [FieldOffset(176)] public int m_dwFrameStates;
    /// <summary>
    /// An enum with no members still has an int base, so it takes 4 bytes and holds whatever value
    /// the native side stores.
    /// </summary>
    [FieldOffset(180)] public AdApplicationFrame.Ad_Product_Character_Set m_nCharSet;
    [FieldOffset(184)] public void* m_pExceptionHandler;
    [FieldOffset(188)] public int _nApplicationFrameWidth;
    [FieldOffset(192)] public int _nResizingBorderWidth;
    [FieldOffset(196)] public int _nHitTest;
    [FieldOffset(204)] public int _lChildWindowFlags;
    [FieldOffset(208)] public int _bInitialized;
    [FieldOffset(212)] public int _bSupressOnSize;
    /// <summary>
    /// One byte; 217 to 219 are padding before the reactor list.
    /// </summary>
    [FieldOffset(216)] public bool m_bSkipProductNameUpdate;
    // The registered AdApplicationFrameReactor* (RegisterFrameReactor / UnregisterFrameReactor).
    [FieldOffset(220)] public std.ReactorList _frameReactors;
    [FieldOffset(264)] public AdApplicationMenu* _pAppButton;
}

// The facade that the host holds.
[StructLayout(LayoutKind.Explicit, Size = 12)]
unsafe struct AdApplicationFrame
{
    /// <summary>
    /// No named values: values reach C# only as casts from int.
    /// </summary>
    internal enum Ad_Product_Character_Set
    {
    }

    /// <summary>
    /// The facade's implementation lives behind this pointer at +4.
    /// </summary>
    [FieldOffset(4)] public AdImpApplicationFrame* m_pImp;
    [FieldOffset(8)] public AdMenuBar* m_pMenuBar;
}

[StructLayout(LayoutKind.Explicit, Size = 4)]
unsafe struct AdApplicationFrameHost
{
    /// <summary>
    /// The host is nothing but this pointer, so a host pointer can be followed straight to its
    /// 32-byte implementation.
    /// </summary>
    [FieldOffset(0)] public AdApplicationFrameHostImp* m_pImp;
}

// gcroot handles: +0 FrameRootHost (tool bar tray), +4 FrameWindowHost (its HwndSource),
// +8 MenuBarHost (quick access tool bar source), +16 EventHandlerHandle; +24 the
// IAdApplicationFrameService*, +28 the ribbon's OffsetTabs.
[StructLayout(LayoutKind.Explicit, Size = 32)]
struct AdApplicationFrameHostImp
{
}

// C++ interfaces called through their vtables (thiscall). A slot is a void* that its method of the
// same name calls: the 32-bit Mono cannot load a struct that has function pointer fields.
[StructLayout(LayoutKind.Explicit, Size = 4)]
unsafe struct AdApplicationFrameReactor
{
    /// <summary>
    /// Three 4-byte slots in declaration order, 12 bytes in all: slot offset is 4 × slot index.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 12)]
    internal struct Vtbl
    {
        [FieldOffset(0)] public void* pfnOnApplicationFrameMaximizedChanged;
        [FieldOffset(4)] public void* pfnOnApplicationFrameShownChanged;
        [FieldOffset(8)] public void* pfnOnAccessKeyInvoked;

        /// <summary>
        /// The object itself is passed as this. bMaximized is a byte because a C++ bool is one byte
        /// wide.
        /// </summary>
        public void OnApplicationFrameMaximizedChanged(AdApplicationFrameReactor* c, byte bMaximized)
        {
            ((delegate* unmanaged[Thiscall]<AdApplicationFrameReactor*, byte, void>)pfnOnApplicationFrameMaximizedChanged)(c, bMaximized);
        }

        public void OnApplicationFrameShownChanged(AdApplicationFrameReactor* c, byte bShown)
        {
            ((delegate* unmanaged[Thiscall]<AdApplicationFrameReactor*, byte, void>)pfnOnApplicationFrameShownChanged)(c, bShown);
        }

        /// <summary>
        /// The access key is a ushort, the width of a wchar_t.
        /// </summary>
        public void OnAccessKeyInvoked(AdApplicationFrameReactor* c, HWND__* hWnd, int x, int y, int nMaxHeight, byte bShowToUpper, ushort accessKey)
        {
            ((delegate* unmanaged[Thiscall]<AdApplicationFrameReactor*, HWND__*, int, int, int, byte, ushort, void>)pfnOnAccessKeyInvoked)(c, hWnd, x, y, nMaxHeight, bShowToUpper, accessKey);
        }
    }

    /// <summary>
    /// To call a method, go through the object's first field and pass the object back, as in
    /// c-&gt;vfptr-&gt;OnAccessKeyInvoked(c, ...).
    /// </summary>
    [FieldOffset(0)] public Vtbl* vfptr;
}

[StructLayout(LayoutKind.Explicit, Size = 4)]
public unsafe struct IAdApplicationFrameService
{
    [StructLayout(LayoutKind.Explicit, Size = 4)]
    public struct Vtbl
    {
        /// <summary>
        /// The only slot. InfoCenter_SizeChanged reaches this same slot by reading the vtable
        /// pointer directly instead of going through this struct.
        /// </summary>
        [FieldOffset(0)] public void* pfnOnInfoCenterSizeChanged;

        public void OnInfoCenterSizeChanged(IAdApplicationFrameService* c)
        {
            ((delegate* unmanaged[Thiscall]<IAdApplicationFrameService*, void>)pfnOnInfoCenterSizeChanged)(c);
        }
    }

    [FieldOffset(0)] public Vtbl* vfptr;
}

[StructLayout(LayoutKind.Explicit, Size = 4)]
unsafe struct AdApplicationMenu
{
    /// <summary>
    /// The menu is reached only through this implementation pointer.
    /// </summary>
    [FieldOffset(0)] public AdApplicationMenuImp* m_pImp;
}

[StructLayout(LayoutKind.Explicit, Size = 4)]
struct AdApplicationMenuImp
{
}

// +0 the tool type, +4 the button text (wchar_t*).
[StructLayout(LayoutKind.Explicit, Size = 8)]
struct AdCallDataTooltipInfo
{
}

[StructLayout(LayoutKind.Explicit, Size = 4)]
struct AdTaskDialogVerificationHandler
{
}

// +4 + 4 * element: the 33 colours (0xAARRGGBB), +140: use the high contrast colours.
[StructLayout(LayoutKind.Explicit, Size = 144)]
struct AdColorTheme
{
    // Two names for one slot where applicationframe.cs and Forms/.../Module1.cs give the same
    // element the same default colour (ApplyDefaultTheme / InitializeDefaultTheme, in order):
    // 0..11 and 19..31 pair one to one. In between, the four mouse-down and first three short-cut
    // colours take 12..18; the last four short-cut colours (all white, like the others) share 32.
    internal enum AdThemeElement
    {
        kADMenu_SelectedBkgrdColor = 0,
        kADMenu_SelectedBorderColor = 1,
        kADMenu_GrayTextLineColor = 2,
        kADMenu_SquareShadow1Color = 3,
        kADMenu_SquareShadow2Color = 4,
        kADMenu_SquareShadow3Color = 5,
        kADMenu_ArrowColor = 6,
        kADMenu_ArrowSelectedColor = 7,
        kADMenu_ControlOuterBorderColor = 8,
        kADMenu_SeparatorColor = 9,
        kADMenu_SideBarColor = 10,
        kADMenu_BackColorTop = 11,
        kADMenu_BackColorMiddle = 12,
        kADMenu_BackColorBottom = 13,
        kADMenu_BackColorBackLayer1 = 14,
        kADMenu_BackColorBackLayer2 = 15,
        kADMenu_BackText = 16,
        kADMenu_BackText_Shadow = 17,
        kADMenu_BackText_Highligh = 18,
        kADMenu_SquareHint1Color = 19,
        kADMenu_SquareHint2Color = 20,
        kADMenu_SquareHint3Color = 21,
        kADMenu_SquareHint4Color = 22,
        kADMenu_SideBarTextColor = 23,
        kADMenu_SelectedCheckColor = 24,
        kADMenu_SelectedCheckBackColor = 25,
        kADMenu_LabelHighlightBackground = 26,
        kADMenu_LabelHighlightBackgroundBorder = 27,
        kADMenu_LabelHighlightText = 28,
        kADMenu_PressedLabelHighlightBackground = 29,
        kADMenu_PressedLabelHighlightBackgroundBorder = 30,
        kADMenu_PressedLabelHighlightBorder = 31,

        /// <summary>
        /// Because each value below is shared with a name above, a switch cannot have cases for
        /// both names, and Enum.ToString of such a value may return either name.
        /// </summary>
        AdElementDefaultTabAreaShadowLight = 0,
        AdElementDefaultTabAreaShadowDark = 1,
        AdElementDefaultTabAreaShadowTop = 2,
        AdElementDefaultTabAreaShadowBottom = 3,
        AdElementDefaultRightPartButtonLight = 4,
        AdElementDefaultRightPartButtonDark = 5,
        AdElementDefaultRightPartButtonOutline = 6,
        AdElementDefaultRightPartButtonSelectedLight = 7,
        AdElementDefaultRightPartButtonMouseOverHighlight = 8,
        AdElementDefaultRightPartButtonMouseOverShadow = 9,
        AdElementDefaultRightPartButtonMouseOverOutline = 10,
        AdElementDefaultRightPartButtonMouseOverBk = 11,
        AdElementDefaultRightPartButtonMouseDownHighlight = 12,
        AdElementDefaultRightPartButtonMouseDownShadow = 13,
        AdElementDefaultRightPartButtonMouseDownOutline = 14,
        AdElementDefaultRightPartButtonMouseDownBk = 15,
        AdElementDefaultRightPartButtonShortCutPage = 16,
        AdElementDefaultRightPartButtonShortCutNext = 17,
        AdElementDefaultRightPartButtonShortCutRefresh = 18,
        /// <summary>
        /// By the theme's formula, index 32 is stored at 4 + 4 × 32 = 132, the last slot before the
        /// high contrast flag at 140. Index 19 is at 4 + 76 = 80.
        /// </summary>
        AdElementDefaultRightPartButtonShortCutViewEditor = 32,
        AdElementDefaultRightPartButtonShortCutMiniToolbox = 32,
        AdElementDefaultRightPartButtonShortCutCachedViewer = 32,
        AdElementDefaultRightPartButtonShortCutHelp = 32,
        AdElementDefaultRightPartButtonShowMoreInner = 19,
        AdElementDefaultRightPartButtonShowMoreInnerGradient = 20,
        AdElementDefaultRightPartButtonShowMoreOuter = 21,
        AdElementDefaultRightPartButtonShowMoreOuterGradient = 22,
        AdElementDefaultCaptionBarLeftBottomShadow = 23,
        AdElementDefaultCaptionBarRightBottomShadow = 24,
        AdElementDefaultCaptionBarInnerBorder = 25,
        AdElementDefaultNotionalMonitorTableItem = 26,
        AdElementDefaultNotionalMonitorTableItemHotTrack = 27,
        AdElementDefaultNotionalMonitorTableItemSelectedFrame = 28,
        AdElementSpeedModelSystemButtonHot = 29,
        AdElementSpeedModelSystemButtonChecked = 30,
        AdElementSpeedModelSystemButtonFrame = 31,
    }
}
