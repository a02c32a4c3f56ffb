/*
 * Reserves a 104-byte native C++ object, marked as an unsafe value type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

  [StructLayout(LayoutKind.Sequential, Size = 104)]
  [UnsafeValueType]
  [NativeCppClass]
  unsafe struct AdWthToolTipContentProvider
  {
    private long cjs;
  }
