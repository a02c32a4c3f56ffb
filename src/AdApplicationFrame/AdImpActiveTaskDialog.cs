/*
 * Reserves a 24-byte native C++ object, reachable through one private field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


  [StructLayout(LayoutKind.Sequential, Size = 24)]
  [NativeCppClass]
  unsafe struct AdImpActiveTaskDialog
  {
    private long chw;
  }
