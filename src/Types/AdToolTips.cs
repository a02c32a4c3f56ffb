using System.Runtime.InteropServices;

// The tool tip and the handles through which native structs hold managed objects.

[StructLayout(LayoutKind.Explicit, Size = 8)]
unsafe struct AdToolTip
{
    [FieldOffset(4)] public AdImpToolTip* m_pImp;
}

// +60 activate, +64 always tip, +68 the AdToolTipContentProvider*.
[StructLayout(LayoutKind.Explicit, Size = 72)]
struct AdImpToolTip
{
    [FieldOffset(4)] public ToolTipHandle toolTip;
    [FieldOffset(8)] public TimerHandle timerMgr;
    [FieldOffset(12)] public std.StringList tooltipTimeCache;
    [FieldOffset(44)] public uint uOverwriteShowDelay;
}

// A C++ interface of the host; used here only through pointers.
[StructLayout(LayoutKind.Explicit, Size = 4)]
struct AdToolTipContentProvider
{
}

// C++/CLI gcroot<T>: a GCHandle (IntPtr) to the managed object.
[StructLayout(LayoutKind.Explicit, Size = 4)]
struct ToolTipHandle
{
}

[StructLayout(LayoutKind.Explicit, Size = 4)]
struct TimerHandle
{
}

[StructLayout(LayoutKind.Explicit, Size = 4)]
struct ObjectHandle
{
}

[StructLayout(LayoutKind.Explicit, Size = 4)]
struct MenuBarHost
{
}

[StructLayout(LayoutKind.Explicit, Size = 4)]
struct FrameRootHost
{
}

[StructLayout(LayoutKind.Explicit, Size = 4)]
struct FrameWindowHost
{
}

[StructLayout(LayoutKind.Explicit, Size = 4)]
struct EventHandlerHandle
{
}

[StructLayout(LayoutKind.Explicit, Size = 4)]
struct OperationHandle
{
}

[StructLayout(LayoutKind.Explicit, Size = 4)]
struct TraySourceHandle
{
}

// +0 the wchar_t buffer, +4 a GCHandle.
[StructLayout(LayoutKind.Explicit, Size = 8)]
struct StringToWchar
{
}
