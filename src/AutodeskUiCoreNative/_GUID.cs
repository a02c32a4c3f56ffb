/*
 * Reserves 16 bytes; the Size attribute, not the single int field, sets the layout.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

  [StructLayout(LayoutKind.Sequential, Size = 16)]
  [NativeCppClass]
  [UnsafeValueType]
  unsafe struct _GUID
  {
    private int cfl;
  }
