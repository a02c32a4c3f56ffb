/*
 * Reserves a 36-byte native struct; Size sets its layout beyond the int field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

  [StructLayout(LayoutKind.Sequential, Size = 36)]
  [NativeCppClass]
  unsafe struct _s__RTTICompleteObjectLocator2
  {
    private int cff;
  }
