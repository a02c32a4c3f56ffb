/*
 * Reserves a 284-byte native struct; Size sets its layout beyond the int field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

  [StructLayout(LayoutKind.Sequential, Size = 284)]
  [NativeCppClass]
  [UnsafeValueType]
  unsafe struct _OSVERSIONINFOEXW
  {
    private int cib;
  }
