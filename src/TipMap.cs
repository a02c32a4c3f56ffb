using System.Runtime.InteropServices;

// The tool tip's text map (std.StringList): its key, value and key order, packed (a node's
// value is 53 bytes, its _Color at +65).

// An item and its sub-item.
[StructLayout(LayoutKind.Explicit, Size = 8)]
struct TIP_MAP_KEY
{
    /// <summary>
    /// Keys sort by ItemNumber first; SubItemNumber only breaks ties.
    /// </summary>
    [FieldOffset(0)] public int ItemNumber;
    [FieldOffset(4)] public int SubItemNumber;
}

// +0 the tip's text.
[StructLayout(LayoutKind.Explicit, Size = 45)]
struct TIP_MAP_VALUE
{
    [FieldOffset(0)] public std.TextBuffer tooltipContent;
}

// Orders the keys by item, then sub-item (TipKeyLess).
[StructLayout(LayoutKind.Explicit, Size = 1)]
struct TIP_KEY_COMP
{
}
