/*
 * Reserves a 16-byte native C++ object in the Autodesk.UICore namespace.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.UICore
{
  [StructLayout(LayoutKind.Sequential, Size = 16)]
  [NativeCppClass]
  unsafe struct AdMessageBox
  {
    private long cje;
  }
}
