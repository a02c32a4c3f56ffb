/*
 * Connects native frame-host structures to the managed ribbon framework. Each frame call reads or
 * writes fields at fixed byte offsets inside an AdApplicationFrameHostImp and passes the work to
 * ComponentManager and its toolbars. Managed objects that native memory must reach are held
 * through GCHandles stored in the first pointer slot of small native structs. Each kind of handle
 * has Alloc, Set, Get/Read and Free helpers, and Alloc must come before any other call on that
 * struct. The application menu is one lazily built native object whose implementation subscribes
 * to menu and key-tip events when created and unsubscribes when released. A color theme is an
 * array of 33 packed ARGB ints that converts to and from values with red in the low byte.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Media;
using System.Windows.Threading;
using Autodesk.Private.Windows.ToolBars;
using Autodesk.Windows;
using Autodesk.Windows.ToolBars;

internal partial class Module1
{
	/// <summary>
	/// True only when three things hold: the quick access toolbar source held at byte offset 8
	/// exists, it is visible, and the global location setting is AboveRibbon. A missing source
	/// gives false.
	/// </summary>
	internal unsafe static bool IsQatAboveRibbon(AdApplicationFrameHostImp* c)
	{
		bool result = false;
		if (GetToolBarSourceTarget((MenuBarHost*)((byte*)c + 8)) != null)
		{
			result = ReadToolBarSourceTarget((MenuBarHost*)((byte*)c + 8)).IsVisible && Autodesk.Windows.ComponentManager.QuickAccessToolBarLocation == QuickAccessToolBarLocation.AboveRibbon;
		}
		return result;
	}

	/// <summary>
	/// Stores the service pointer at byte offset 24. TrackInfoCenterSizeChanged hands this pointer
	/// to the event handler it creates, so it has to be set before the first tracking call. The
	/// pointer is not released here.
	/// </summary>
	internal unsafe static void SetAppFrameService(AdApplicationFrameHostImp* c, IAdApplicationFrameService* pAppFrameService)
	{
		*(IAdApplicationFrameService**)((byte*)c + 24) = pAppFrameService;
	}

	internal unsafe static IAdApplicationFrameService* GetAppFrameService(AdApplicationFrameHostImp* c)
	{
		return *(IAdApplicationFrameService**)((byte*)c + 24);
	}

	/// <summary>
	/// The flag at offset 28 and the ribbon's OffsetTabs change together, and only while a ribbon
	/// exists. With no ribbon the call does nothing, so GetRibbonOffsetTabs keeps returning the
	/// last value applied while one existed.
	/// </summary>
	internal unsafe static void SetRibbonOffsetTabs(AdApplicationFrameHostImp* c, bool bOffset)
	{
		if (Autodesk.Windows.ComponentManager.Ribbon != null)
		{
			*(bool*)((byte*)c + 28) = bOffset;
			Autodesk.Windows.ComponentManager.Ribbon.OffsetTabs = bOffset;
		}
	}

	/// <summary>
	/// Reads the byte at offset 28 written by SetRibbonOffsetTabs; any nonzero byte counts as true.
	/// </summary>
	internal unsafe static bool GetRibbonOffsetTabs(AdApplicationFrameHostImp* c)
	{
		return *((byte*)c + 28) != 0;
	}

	/// <summary>
	/// Does nothing when no quick access toolbar source has been set in the handle at offset 8.
	/// </summary>
	internal unsafe static void SetMenuBarVisible(AdApplicationFrameHostImp* c, bool bIsVisible)
	{
		if (GetToolBarSourceTarget((MenuBarHost*)((byte*)c + 8)) != null)
		{
			ReadToolBarSourceTarget((MenuBarHost*)((byte*)c + 8)).IsMenuBarVisible = bIsVisible;
		}
	}

	/// <summary>
	/// Colors arrive with red in the low byte, green in bits 8 to 15 and blue in bits 16 to 23. The
	/// top byte is ignored and alpha is forced to 255. For 0x00336699 the brush color is R 0x99, G
	/// 0x66, B 0x33.
	/// </summary>
	internal unsafe static void SetQuickAccessToolBarGradient(AdApplicationFrameHostImp* c, uint topColor, uint bottomColor)
	{
		Autodesk.Windows.ComponentManager.SetQuickAccessToolBarGradientBrush(Color.FromArgb(byte.MaxValue, (byte)(topColor & 0xFF), (byte)((topColor & 0xFF00) >> 8), (byte)((topColor & 0xFF0000) >> 16)), Color.FromArgb(byte.MaxValue, (byte)(bottomColor & 0xFF), (byte)((bottomColor & 0xFF00) >> 8), (byte)((bottomColor & 0xFF0000) >> 16)));
	}

	/// <summary>
	/// Unpacks both colors the same way as SetQuickAccessToolBarGradient.
	/// </summary>
	internal unsafe static void SetInfoCenterGradient(AdApplicationFrameHostImp* c, uint topColor, uint bottomColor)
	{
		Autodesk.Windows.ComponentManager.SetInfoCenterGradientBrush(Color.FromArgb(byte.MaxValue, (byte)(topColor & 0xFF), (byte)((topColor & 0xFF00) >> 8), (byte)((topColor & 0xFF0000) >> 16)), Color.FromArgb(byte.MaxValue, (byte)(bottomColor & 0xFF), (byte)((bottomColor & 0xFF00) >> 8), (byte)((bottomColor & 0xFF0000) >> 16)));
	}

	/// <summary>
	/// Returns the native window handle of the info center host, or null when no host exists.
	/// </summary>
	internal unsafe static HWND__* GetInfoCenterToolBarHandle(AdApplicationFrameHostImp* c)
	{
		HWND__* result;
		if (Autodesk.Windows.ComponentManager.InfoCenterToolBarHost == null)
		{
			result = null;
		}
		else
		{
			result = (HWND__*)Autodesk.Windows.ComponentManager.InfoCenterToolBarHost.Handle.ToPointer();
		}
		return result;
	}

	/// <summary>
	/// The handler in the handle at offset 16 is built on the first call and captures the service
	/// pointer at offset 24 as it stands at that moment. Later calls reuse it and only add or
	/// remove its size-changed subscription. The handle must already be allocated.
	/// </summary>
	internal unsafe static void TrackInfoCenterSizeChanged(AdApplicationFrameHostImp* c, bool bTrack)
	{
		EventHandlerHandle* eventHandlerHandle = (EventHandlerHandle*)((byte*)c + 16);
		if (GetEventHandlerTarget(eventHandlerHandle) == null)
		{
			SetEventHandlerTarget(eventHandlerHandle, new InfoCenterEventHandler(*(IAdApplicationFrameService**)((byte*)c + 24)));
		}
		if (bTrack)
		{
			ReadEventHandlerTarget(eventHandlerHandle).AddSizeChangedEvent();
		}
		else
		{
			ReadEventHandlerTarget(eventHandlerHandle).RemoveSizeChangedEvent();
		}
	}

	/// <summary>
	/// Zeroes *width before looking for the toolbar, so callers read 0 when the result is false;
	/// otherwise *width receives the toolbar's MaxWidth.
	/// </summary>
	internal unsafe static bool TryGetInfoCenterMaxWidth(AdApplicationFrameHostImp* c, double* width)
	{
		ToolBarControl toolBarControl = null;
		unchecked
		{
			*width = 0.0;
		}
		toolBarControl = Autodesk.Windows.ComponentManager.InfoCenterToolBar;
		bool result;
		if (toolBarControl != null)
		{
			unchecked
			{
				*width = toolBarControl.MaxWidth;
			}
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Same pattern as TryGetInfoCenterMaxWidth, reading MinWidth instead.
	/// </summary>
	internal unsafe static bool TryGetInfoCenterMinWidth(AdApplicationFrameHostImp* c, double* width)
	{
		ToolBarControl toolBarControl = null;
		unchecked
		{
			*width = 0.0;
		}
		toolBarControl = Autodesk.Windows.ComponentManager.InfoCenterToolBar;
		bool result;
		if (toolBarControl != null)
		{
			unchecked
			{
				*width = toolBarControl.MinWidth;
			}
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Reads IsEnabled of the last item of the info center source. With no toolbar, no source or an
	/// empty item list it returns false and leaves *bExpanded unwritten. With three items, index 2
	/// is read.
	/// </summary>
	internal unsafe static bool TryGetLastRibbonItemEnabled(AdApplicationFrameHostImp* c, bool* bExpanded)
	{
		ToolBarSource toolBarSource = null;
		toolBarSource = GetInfoCenterToolBarSource(c);
		bool result;
		if (toolBarSource == null || toolBarSource.Items.Count == 0)
		{
			result = false;
		}
		else
		{
			// Count is at least 1 on this branch, so the checked subtraction never yields a
			// negative index.
			RibbonItem ribbonItem = toolBarSource.Items[checked(toolBarSource.Items.Count - 1)];
			unchecked
			{
				*bExpanded = ribbonItem.IsEnabled;
			}
			result = true;
		}
		return result;
	}

	// The info center is expanded while its last item is enabled (see TryGetLastRibbonItemEnabled).
	internal unsafe static void SetInfoCenterExpanded(AdApplicationFrameHostImp* c, bool bExpand)
	{
		ToolBarSource toolBarSource = GetInfoCenterToolBarSource(c);
		// A missing toolbar or an empty item list makes the call a no-op.
		if (toolBarSource != null && toolBarSource.Items.Count > 0)
		{
			toolBarSource.Items[checked(toolBarSource.Items.Count - 1)].IsEnabled = bExpand;
		}
	}

	// The info center toolbar's laid out size (what its SizeChanged reports to the service).
	internal unsafe static bool GetInfoCenterSize(AdApplicationFrameHostImp* c, double* dWidth, double* dHeight)
	{
		ToolBarControl toolBarControl = Autodesk.Windows.ComponentManager.InfoCenterToolBar;
		// Unlike the Try methods, this leaves the outputs untouched when the toolbar is missing.
		// ActualWidth and ActualHeight come from the last layout pass.
		if (toolBarControl == null)
		{
			return false;
		}
		*dWidth = toolBarControl.ActualWidth;
		*dHeight = toolBarControl.ActualHeight;
		return true;
	}

	// The size that the quick access toolbar's tray asks for, within its MaxWidth.
	internal unsafe static bool GetQuickAccessToolBarSize(AdApplicationFrameHostImp* c, double* dWidth, double* dHeight)
	{
		// Reads the tray handle from the very start of the frame host, treating offset 0 as a
		// FrameRootHost.
		ToolBarTrayControl toolBarTrayControl = GetTrayTarget((FrameRootHost*)c);
		if (toolBarTrayControl == null)
		{
			return false;
		}
		// Measuring with unbounded space refreshes DesiredSize from the tray's current content
		// before it is read, so items added since the last layout are counted.
		toolBarTrayControl.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
		*dWidth = toolBarTrayControl.DesiredSize.Width;
		*dHeight = toolBarTrayControl.DesiredSize.Height;
		return true;
	}

	/// <summary>
	/// This setter and the next three write global ComponentManager flags; the frame pointer is not
	/// read.
	/// </summary>
	internal unsafe static void SetApplicationButtonVisible(AdApplicationFrameHostImp* c, bool bVisible)
	{
		Autodesk.Windows.ComponentManager.IsApplicationButtonVisible = bVisible;
	}

	internal unsafe static void SetApplicationButtonEnabled(AdApplicationFrameHostImp* c, bool bEnabled)
	{
		Autodesk.Windows.ComponentManager.IsApplicationButtonEnabled = bEnabled;
	}

	internal unsafe static void SetApplicationFrameEnabled(AdApplicationFrameHostImp* c, bool bEnabled)
	{
		Autodesk.Windows.ComponentManager.IsApplicationFrameEnabled = bEnabled;
	}

	internal unsafe static void SetVistaCompositionEnabled(AdApplicationFrameHostImp* c, bool bEnabled)
	{
		Autodesk.Windows.ComponentManager.IsVistaCompositionEnabled = bEnabled;
	}

	/// <summary>
	/// Used by the info center item methods: returns the toolbar's Source, or null when the toolbar
	/// does not exist.
	/// </summary>
	internal unsafe static ToolBarSource GetInfoCenterToolBarSource(AdApplicationFrameHostImp* c)
	{
		ToolBarControl toolBarControl = null;
		toolBarControl = Autodesk.Windows.ComponentManager.InfoCenterToolBar;
		ToolBarSource result;
		if (toolBarControl != null)
		{
			result = toolBarControl.Source;
		}
		else
		{
			result = null;
		}
		return result;
	}

	/// <summary>
	/// Sets visibility on the source held at offset 8, the same flag that IsQatAboveRibbon reads.
	/// </summary>
	internal unsafe static void SetQuickAccessToolBarVisible(AdApplicationFrameHostImp* c, bool bVisible)
	{
		ReadToolBarSourceTarget((MenuBarHost*)((byte*)c + 8)).IsVisible = bVisible;
	}

	internal unsafe static void SetApplicationActive(AdApplicationFrameHostImp* c, bool bActive)
	{
		Autodesk.Windows.ComponentManager.IsApplicationActive = bActive;
	}

	/// <summary>
	/// Allocates a normal GCHandle with no target and writes its IntPtr into the struct's first
	/// slot; SetOperationTarget later fills in the target. The same Alloc, Free, Set, Get and Read
	/// pattern repeats below for the tray, window source, toolbar source, tray source and event
	/// handler structs.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static OperationHandle* AllocOperationHandle(OperationHandle* c)
	{
		// A normal handle keeps its target reachable by the collector for as long as the handle
		// lives, so native memory can hold the object without a managed reference.
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(IntPtr*)c = intPtr;
		return c;
	}

	/// <summary>
	/// Frees the handle and zeroes the slot; the struct must be allocated again before any further
	/// Set or Get.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void FreeOperationHandle(OperationHandle* c)
	{
		GCHandle handle = (GCHandle)(*(IntPtr*)c);
		handle.Free();
		*(IntPtr*)c = IntPtr.Zero;
	}

	/// <summary>
	/// Replaces the handle's target without reallocating. Null is accepted and makes later Get
	/// calls return null. Returns c so calls can be chained.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static OperationHandle* SetOperationTarget(OperationHandle* c, DispatcherOperation t)
	{
		OperationHandle* result;
		GCHandle handle = (GCHandle)(*(IntPtr*)c);
		handle.Target = t;
		result = c;
		return result;
	}

	/// <summary>
	/// Get and Read behave the same way; the cast throws if an object of another type was stored.
	/// </summary>
	internal unsafe static DispatcherOperation GetOperationTarget(OperationHandle* c)
	{
		GCHandle handle = (GCHandle)(*(IntPtr*)c);
		return (DispatcherOperation)handle.Target;
	}

	internal unsafe static DispatcherOperation ReadOperationTarget(OperationHandle* c)
	{
		GCHandle handle = (GCHandle)(*(IntPtr*)c);
		return (DispatcherOperation)handle.Target;
	}

	/// <summary>
	/// GetQuickAccessToolBarSize reads the frame host's first slot as this handle.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static FrameRootHost* AllocTrayHandle(FrameRootHost* c)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(IntPtr*)c = intPtr;
		return c;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeTrayHandle(FrameRootHost* c)
	{
		GCHandle handle = (GCHandle)(*(IntPtr*)c);
		handle.Free();
		*(IntPtr*)c = IntPtr.Zero;
	}

	[DebuggerStepThrough]
	internal unsafe static FrameRootHost* SetTrayTarget(FrameRootHost* c, ToolBarTrayControl t)
	{
		FrameRootHost* result;
		GCHandle handle = (GCHandle)(*(IntPtr*)c);
		handle.Target = t;
		result = c;
		return result;
	}

	internal unsafe static ToolBarTrayControl GetTrayTarget(FrameRootHost* c)
	{
		GCHandle handle = (GCHandle)(*(IntPtr*)c);
		return (ToolBarTrayControl)handle.Target;
	}

	internal unsafe static ToolBarTrayControl ReadTrayTarget(FrameRootHost* c)
	{
		GCHandle handle = (GCHandle)(*(IntPtr*)c);
		return (ToolBarTrayControl)handle.Target;
	}

	[DebuggerStepThrough]
	internal unsafe static FrameWindowHost* AllocQatSourceHandle(FrameWindowHost* c)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(IntPtr*)c = intPtr;
		return c;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeQatSourceHandle(FrameWindowHost* c)
	{
		GCHandle handle = (GCHandle)(*(IntPtr*)c);
		handle.Free();
		*(IntPtr*)c = IntPtr.Zero;
	}

	[DebuggerStepThrough]
	internal unsafe static FrameWindowHost* SetQatSourceTarget(FrameWindowHost* c, QATHwndSource t)
	{
		FrameWindowHost* result;
		GCHandle handle = (GCHandle)(*(IntPtr*)c);
		handle.Target = t;
		result = c;
		return result;
	}

	internal unsafe static QATHwndSource GetQatSourceTarget(FrameWindowHost* c)
	{
		GCHandle handle = (GCHandle)(*(IntPtr*)c);
		return (QATHwndSource)handle.Target;
	}

	internal unsafe static QATHwndSource ReadQatSourceTarget(FrameWindowHost* c)
	{
		GCHandle handle = (GCHandle)(*(IntPtr*)c);
		return (QATHwndSource)handle.Target;
	}

	/// <summary>
	/// This handle lives at offset 8 of the frame host, and the quick access toolbar methods above
	/// go through it.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static MenuBarHost* AllocToolBarSourceHandle(MenuBarHost* c)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(IntPtr*)c = intPtr;
		return c;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeToolBarSourceHandle(MenuBarHost* c)
	{
		GCHandle handle = (GCHandle)(*(IntPtr*)c);
		handle.Free();
		*(IntPtr*)c = IntPtr.Zero;
	}

	[DebuggerStepThrough]
	internal unsafe static MenuBarHost* SetToolBarSourceTarget(MenuBarHost* c, QuickAccessToolBarSource t)
	{
		MenuBarHost* result;
		GCHandle handle = (GCHandle)(*(IntPtr*)c);
		handle.Target = t;
		result = c;
		return result;
	}

	/// <summary>
	/// Returns null when no source has been set, which lets IsQatAboveRibbon and SetMenuBarVisible
	/// test for a source first.
	/// </summary>
	internal unsafe static QuickAccessToolBarSource GetToolBarSourceTarget(MenuBarHost* c)
	{
		GCHandle handle = (GCHandle)(*(IntPtr*)c);
		return (QuickAccessToolBarSource)handle.Target;
	}

	internal unsafe static QuickAccessToolBarSource ReadToolBarSourceTarget(MenuBarHost* c)
	{
		GCHandle handle = (GCHandle)(*(IntPtr*)c);
		return (QuickAccessToolBarSource)handle.Target;
	}

	[DebuggerStepThrough]
	internal unsafe static TraySourceHandle* AllocTraySourceHandle(TraySourceHandle* c)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(IntPtr*)c = intPtr;
		return c;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeTraySourceHandle(TraySourceHandle* c)
	{
		GCHandle handle = (GCHandle)(*(IntPtr*)c);
		handle.Free();
		*(IntPtr*)c = IntPtr.Zero;
	}

	[DebuggerStepThrough]
	internal unsafe static TraySourceHandle* SetTraySourceTarget(TraySourceHandle* c, QuickAccessToolBarTraySource t)
	{
		TraySourceHandle* result;
		GCHandle handle = (GCHandle)(*(IntPtr*)c);
		handle.Target = t;
		result = c;
		return result;
	}

	internal unsafe static QuickAccessToolBarTraySource GetTraySourceTarget(TraySourceHandle* c)
	{
		GCHandle handle = (GCHandle)(*(IntPtr*)c);
		return (QuickAccessToolBarTraySource)handle.Target;
	}

	internal unsafe static QuickAccessToolBarTraySource ReadTraySourceTarget(TraySourceHandle* c)
	{
		GCHandle handle = (GCHandle)(*(IntPtr*)c);
		return (QuickAccessToolBarTraySource)handle.Target;
	}

	/// <summary>
	/// This handle lives at offset 16 of the frame host and is filled lazily by
	/// TrackInfoCenterSizeChanged.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static EventHandlerHandle* AllocEventHandlerHandle(EventHandlerHandle* c)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(IntPtr*)c = intPtr;
		return c;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeEventHandlerHandle(EventHandlerHandle* c)
	{
		GCHandle handle = (GCHandle)(*(IntPtr*)c);
		handle.Free();
		*(IntPtr*)c = IntPtr.Zero;
	}

	[DebuggerStepThrough]
	internal unsafe static EventHandlerHandle* SetEventHandlerTarget(EventHandlerHandle* c, InfoCenterEventHandler t)
	{
		EventHandlerHandle* result;
		GCHandle handle = (GCHandle)(*(IntPtr*)c);
		handle.Target = t;
		result = c;
		return result;
	}

	/// <summary>
	/// TrackInfoCenterSizeChanged uses a null result here to decide whether to create the handler.
	/// </summary>
	internal unsafe static InfoCenterEventHandler GetEventHandlerTarget(EventHandlerHandle* c)
	{
		GCHandle handle = (GCHandle)(*(IntPtr*)c);
		return (InfoCenterEventHandler)handle.Target;
	}

	internal unsafe static InfoCenterEventHandler ReadEventHandlerTarget(EventHandlerHandle* c)
	{
		GCHandle handle = (GCHandle)(*(IntPtr*)c);
		return (InfoCenterEventHandler)handle.Target;
	}

	internal unsafe static void OnApplicationFrameMaximizedChanged(AdApplicationFrameReactor* c, bool bMaximized)
	{
	}

	internal unsafe static void OnAccessKeyInvoked(AdApplicationFrameReactor* c, HWND__* hWnd, int x, int y, int nMaxHeight, bool bShowToUpper, char accessKey)
	{
	}

	internal unsafe static void OnApplicationFrameShownChanged(AdApplicationFrameReactor* c, bool bShown)
	{
	}

	// The application menu (one for the process).
	internal unsafe static AdApplicationMenu* applicationMenuInstance;

	// Creates the application menu unless it exists; returns it.
	internal unsafe static AdApplicationMenu* CreateApplicationMenu()
	{
		// Repeated calls return the existing menu without subscribing the events again.
		if (applicationMenuInstance == null)
		{
			// Each object is 4 bytes. The menu's only slot holds the implementation pointer, and
			// InitApplicationMenuImpl sets the implementation's slot to 0.
			AdApplicationMenu* menu = (AdApplicationMenu*)@new(4u);
			*(AdApplicationMenuImp**)menu = InitApplicationMenuImpl((AdApplicationMenuImp*)@new(4u));
			applicationMenuInstance = menu;
		}
		return applicationMenuInstance;
	}

	/// <summary>
	/// Deletes the menu and its implementation, then clears the static so a later
	/// CreateApplicationMenu builds a new one. With no menu it only clears the static.
	/// </summary>
	internal unsafe static void ReleaseApplicationMenu()
	{
		AdApplicationMenu* menu = applicationMenuInstance;
		if (menu != null)
		{
			DisposeApplicationMenu(menu, 1u);
		}
		applicationMenuInstance = null;
	}

	/// <summary>
	/// Bit 1 of flags decides whether the memory is deleted after the implementation is released;
	/// without that bit only the teardown runs. The pointer is returned either way.
	/// </summary>
	internal unsafe static void* DisposeApplicationMenu(AdApplicationMenu* c, uint flags)
	{
		ReleaseMenuImpl(c);
		if ((flags & 1u) != 0u)
		{
			delete(c);
		}
		return c;
	}

	/// <summary>
	/// Disposes the implementation with deletion, which unsubscribes its events. It then nulls the
	/// slot, so a second call finds null and skips.
	/// </summary>
	internal unsafe static void ReleaseMenuImpl(AdApplicationMenu* c)
	{
		AdApplicationMenuImp* impl = *(AdApplicationMenuImp**)c;
		if (impl != null)
		{
			DisposeApplicationMenuImpl(impl, 1u);
		}
		*(AdApplicationMenuImp**)c = null;
	}

	/// <summary>
	/// Same flag rule as DisposeApplicationMenu: unsubscribe first, then delete only when bit 1 is
	/// set.
	/// </summary>
	internal unsafe static void* DisposeApplicationMenuImpl(AdApplicationMenuImp* c, uint flags)
	{
		ResetApplicationMenuImpl(c);
		if ((flags & 1u) != 0u)
		{
			delete(c);
		}
		return c;
	}

	internal unsafe static bool IsApplicationMenuOpen(AdApplicationMenu* c)
	{
		return IsApplicationMenuOpenImpl(*(AdApplicationMenuImp**)c);
	}

	internal unsafe static void SetApplicationMenuOpen(AdApplicationMenu* c, bool bShow)
	{
		SetApplicationMenuOpenImpl(*(AdApplicationMenuImp**)c, bShow);
	}

	internal unsafe static void ShowApplicationMenuAt(AdApplicationMenu* c, tagPOINT* pos, tagSIZE* size)
	{
		ShowApplicationMenuAtImpl(*(AdApplicationMenuImp**)c, pos, size);
	}

	internal unsafe static AdApplicationMenuImp* InitApplicationMenuImpl(AdApplicationMenuImp* c)
	{
		*(int*)c = 0;
		// The handlers are static, so ResetApplicationMenuImpl removes exactly these
		// subscriptions. Each Init needs one matching Reset, or the handlers run once per extra
		// subscription.
		Autodesk.Windows.ComponentManager.ApplicationMenu.Opening += OnApplicationMenuOpening;
		Autodesk.Windows.ComponentManager.ApplicationMenu.Closing += OnApplicationMenuClosing;
		Autodesk.Windows.ComponentManager.Settings.ApplicationButtonKeyTipPopup.Opened += OnKeyTipPopupOpened;
		return c;
	}

	// ApplicationMenu.Opening: the frame's application button shows its popup state while the menu is open.
	internal unsafe static void OnApplicationMenuOpening(object sender, EventArgs e)
	{
		// The event is ignored when there is no frame instance or no application button.
		if (frameInstance != null)
		{
			AdApplicationButton* button = GetApplicationButton(&frameInstance->m_context);
			if (button != null)
			{
				UpdatePopupState(button, true);
			}
		}
	}

	// ApplicationMenu.Closing: the application button leaves its popup state.
	internal unsafe static void OnApplicationMenuClosing(object sender, EventArgs e)
	{
		if (frameInstance != null)
		{
			AdApplicationButton* button = GetApplicationButton(&frameInstance->m_context);
			if (button != null)
			{
				UpdatePopupState(button, false);
			}
		}
	}

	// ApplicationButtonKeyTipPopup.Opened: the key tip covers the application button, so its tool tip
	// timer stops and the tool tip closes.
	internal unsafe static void OnKeyTipPopupOpened(object sender, EventArgs e)
	{
		AdApplicationButtonTooltipTimer* timer = GetTooltipTimer();
		if (timer != null)
		{
			StopTooltipTimer(timer);
		}
	}

	internal unsafe static void ResetApplicationMenuImpl(AdApplicationMenuImp* c)
	{
		Autodesk.Windows.ComponentManager.ApplicationMenu.Opening -= OnApplicationMenuOpening;
		Autodesk.Windows.ComponentManager.ApplicationMenu.Closing -= OnApplicationMenuClosing;
		Autodesk.Windows.ComponentManager.Settings.ApplicationButtonKeyTipPopup.Opened -= OnKeyTipPopupOpened;
	}

	/// <summary>
	/// The state lives on the global ApplicationMenu; the implementation pointer is not read.
	/// </summary>
	internal unsafe static bool IsApplicationMenuOpenImpl(AdApplicationMenuImp* c)
	{
		return Autodesk.Windows.ComponentManager.ApplicationMenu.IsOpen;
	}

	internal unsafe static void SetApplicationMenuOpenImpl(AdApplicationMenuImp* c, bool bShow)
	{
		Autodesk.Windows.ComponentManager.ApplicationMenu.IsOpen = bShow;
	}

	// Opens the application menu below the application button at pos (screen) of the given size.
	internal unsafe static void ShowApplicationMenuAtImpl(AdApplicationMenuImp* c, tagPOINT* pos, tagSIZE* size)
	{
		// y is pos.y plus the height, so pos (10, 20) with cy 30 opens the menu at (10, 50); cx is
		// not used.
		Autodesk.Windows.ComponentManager.ApplicationMenu.Show(pos->x, pos->y + size->cy);
	}

	/// <summary>
	/// Copies the 33 color slots at byte offsets 4 through 135. Bytes 0 to 3 and the high-contrast
	/// flag at offset 140 keep the values they had in c.
	/// </summary>
	internal unsafe static AdColorTheme* CopyColorTheme(AdColorTheme* c, AdColorTheme* theme)
	{
		int num = 0;
		while (true)
		{
			if (num < 33)
			{
				*(int*)((byte*)c + 4 + num * 4) = *(int*)((byte*)theme + 4 + num * 4);
				num = checked(num + 1);
				continue;
			}
			return c;
		}
	}

	internal unsafe static uint GetThemeElementColor(AdColorTheme* c, AdColorTheme.AdThemeElement elem)
	{
		// Casting to uint turns negative elements into large values, so one comparison keeps elem
		// within 0 to 32, the 33 slots. Any other value gives 0.
		if (unchecked((uint)(int)elem <= 32u))
		{
			// Stored ints hold alpha, red, green and blue from the high byte to the low; this
			// takes red, green and blue.
			byte b = checked((byte)(*(int*)((byte*)c + 4 + (int)elem * 4) >> 16 & 0xFF));
			byte b2 = checked((byte)(*(int*)((byte*)c + 4 + (int)elem * 4) >> 8 & 0xFF));
			byte b3 = checked((byte)(*(int*)((byte*)c + 4 + (int)elem * 4) & 0xFF));
			// Repacks with red in the low byte and drops alpha. Stored 0xFFB0B2BA (red 176, green
			// 178, blue 186) returns 0x00BAB2B0, which SetThemeElementColor(uint) stores back as
			// the same value.
			return checked((uint)(b | (b2 << 8) | (b3 << 16)));
		}
		return 0u;
	}

	/// <summary>
	/// Returns the stored int unchanged, alpha included, for the same 0 to 32 range.
	/// </summary>
	internal unsafe static uint GetThemeElementRaw(AdColorTheme* c, AdColorTheme.AdThemeElement elem)
	{
		if (unchecked((uint)(int)elem <= 32u))
		{
			return unchecked((uint)(*(int*)((byte*)c + 4 + (int)elem * 4)));
		}
		return 0u;
	}

	/// <summary>
	/// Packs alpha into the top byte, then red, green and blue, so (176, 178, 186, 255) stores
	/// 0xFFB0B2BA. Elements outside 0 to 32 write nothing and return false.
	/// </summary>
	internal unsafe static bool SetThemeElementColor(AdColorTheme* c, AdColorTheme.AdThemeElement elem, byte red, byte green, byte blue, byte alpha)
	{
		bool result;
		if (unchecked((uint)(int)elem <= 32u))
		{
			int num = blue;
			unchecked
			{
				num |= (green << 8) | (red << 16) | (alpha << 24);
			}
			*(int*)((byte*)c + 4 + (int)elem * 4) = num;
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Takes red from the low byte, green from bits 8 to 15 and blue from bits 16 to 23, and always
	/// stores full alpha; the top byte of color is ignored.
	/// </summary>
	internal unsafe static bool SetThemeElementColor(AdColorTheme* c, AdColorTheme.AdThemeElement elem, uint color)
	{
		bool result = SetThemeElementColor(c, elem, (byte)(color & 0xFFu), (byte)((color & 0xFFFFu) >> 8 & 0xFFu), (byte)((color >> 16) & 0xFFu), byte.MaxValue);
		return result;
	}

	internal unsafe static bool IsCustomTheme(AdColorTheme* c)
	{
		return false;
	}

	/// <summary>
	/// The flag sits at byte 140, past the last color slot, so CopyColorTheme does not carry it
	/// over.
	/// </summary>
	internal unsafe static bool GetUseHighContrastColor(AdColorTheme* c)
	{
		return *((byte*)c + 140) != 0;
	}

	internal unsafe static void SetUseHighContrastColor(AdColorTheme* c, bool bToUseHighContrastColor)
	{
		*(bool*)((byte*)c + 140) = bToUseHighContrastColor;
	}

	/// <summary>
	/// Arguments are red, green, blue and alpha, and entries with alpha below 255 are stored as
	/// translucent colors. Elements not listed here keep whatever they held before.
	/// </summary>
	internal unsafe static void ApplyDefaultTheme(AdColorTheme* theme)
	{
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_SelectedBkgrdColor, 176, 178, 186, byte.MaxValue);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_SelectedBorderColor, 106, 107, 116, byte.MaxValue);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_GrayTextLineColor, 214, 215, 219, byte.MaxValue);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_SquareShadow1Color, 176, 178, 186, byte.MaxValue);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_SquareShadow2Color, 245, 245, 245, byte.MaxValue);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_SquareShadow3Color, 185, 185, 185, byte.MaxValue);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_ArrowColor, 209, 209, 209, byte.MaxValue);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_ArrowSelectedColor, 209, 209, 209, byte.MaxValue);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_ControlOuterBorderColor, 255, 255, byte.MaxValue, 51);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_SeparatorColor, 100, 100, 100, byte.MaxValue);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_SideBarColor, 100, 100, 100, byte.MaxValue);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_BackColorTop, 255, 255, byte.MaxValue, 13);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_BackColorMiddle, 48, 48, 48, byte.MaxValue);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_BackColorBottom, 48, 48, 48, byte.MaxValue);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_BackColorBackLayer1, 134, 134, 134, byte.MaxValue);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_BackColorBackLayer2, 134, 134, 134, byte.MaxValue);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_BackText, 31, 31, 31, byte.MaxValue);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_BackText_Shadow, 0, 0, 0, byte.MaxValue);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_BackText_Highligh, 31, 31, 31, byte.MaxValue);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_SquareHint1Color, 0, 0, 0, 178);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_SquareHint2Color, 0, 0, 0, 20);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_SquareHint3Color, 0, 0, 0, 178);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_SquareHint4Color, 0, 0, 0, 20);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_SideBarTextColor, 102, 104, 106, byte.MaxValue);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_SelectedCheckColor, 34, 34, 34, byte.MaxValue);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_SelectedCheckBackColor, 255, 255, byte.MaxValue, 38);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_LabelHighlightBackground, 209, 235, 250, byte.MaxValue);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_LabelHighlightBackgroundBorder, 198, 232, 247, byte.MaxValue);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_LabelHighlightText, 1, 96, 191, byte.MaxValue);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_PressedLabelHighlightBackground, 195, 220, 244, byte.MaxValue);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_PressedLabelHighlightBackgroundBorder, 174, 209, 241, byte.MaxValue);
		SetThemeElementColor(theme, AdColorTheme.AdThemeElement.kADMenu_PressedLabelHighlightBorder, 1, 96, 191, byte.MaxValue);
	}
}
