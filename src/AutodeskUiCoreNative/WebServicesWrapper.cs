/*
 * Reserves a 248-byte public native C++ object, marked as an unsafe value type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

  [StructLayout(LayoutKind.Sequential, Size = 248)]
  [UnsafeValueType]
  [NativeCppClass]
  public unsafe struct WebServicesWrapper
  {
    private long cgo;
  }
