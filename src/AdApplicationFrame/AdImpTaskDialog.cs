/*
 * Reserves a 472-byte native C++ object, marked as an unsafe value type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Internal.Windows;

[StructLayout(LayoutKind.Sequential, Size = 472)]
[UnsafeValueType]
[NativeCppClass]
unsafe struct AdImpTaskDialog
{
    private long chv;
}
