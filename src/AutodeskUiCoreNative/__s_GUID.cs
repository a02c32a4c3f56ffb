/*
 * Gives managed code a 16-byte sequential block sized for a native C++ type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

  [StructLayout(LayoutKind.Sequential, Size = 16)]
  [NativeCppClass]
  [UnsafeValueType]
  unsafe struct __s_GUID
  {
    private int cjx;
  }
