/*
 * Reserves a 276-byte native struct; Size sets its layout beyond the int field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

  [StructLayout(LayoutKind.Sequential, Size = 276)]
  [NativeCppClass]
  [UnsafeValueType]
  unsafe struct _OSVERSIONINFOW
  {
    private int cic;
  }
