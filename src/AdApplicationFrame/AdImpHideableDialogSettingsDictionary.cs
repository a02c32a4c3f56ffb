/*
 * Reserves an 8-byte native C++ object holding one private field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

  [StructLayout(LayoutKind.Sequential, Size = 8)]
  [NativeCppClass]
  unsafe struct AdImpHideableDialogSettingsDictionary
  {
    private long chx;
  }
