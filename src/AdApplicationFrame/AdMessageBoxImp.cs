/*
 * Reserves a 32-byte native C++ object; its Size attribute fixes the layout.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


  [StructLayout(LayoutKind.Sequential, Size = 32)]
  [NativeCppClass]
  unsafe struct AdMessageBoxImp
  {
    private long cjc;
  }
