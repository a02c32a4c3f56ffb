/*
 * Reserves a 16-byte native C++ object holding one private field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

  [StructLayout(LayoutKind.Sequential, Size = 16)]
  [NativeCppClass]
  unsafe struct __std_exception_data
  {
    private long cjy;
  }
