/*
 * Gives managed code a 16-byte sequential block sized for a native C++ type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Gdiplus
{
  [StructLayout(LayoutKind.Sequential, Size = 16)]
  [NativeCppClass]
  unsafe struct StringFormat
  {
    private long cdf;
  }
}
