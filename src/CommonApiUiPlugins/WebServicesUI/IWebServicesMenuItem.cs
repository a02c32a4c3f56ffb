/*
 * Reserves an 8-byte native C++ object in the Autodesk.WebServicesUI namespace.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.WebServicesUI
{
  [StructLayout(LayoutKind.Sequential, Size = 8)]
  [NativeCppClass]
  unsafe struct IWebServicesMenuItem
  {
    private long cjz;
  }
}
