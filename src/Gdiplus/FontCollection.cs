/*
 * Gives managed code a 24-byte sequential block sized for a native C++ type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Gdiplus
{
  [StructLayout(LayoutKind.Sequential, Size = 24)]
  [NativeCppClass]
  unsafe struct FontCollection
  {
    private long cdk;
  }
}
