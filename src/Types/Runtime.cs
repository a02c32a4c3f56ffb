using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// std::exception of the VS2008 C++ library (32-bit): vtable, message, whether to free it.
[StructLayout(LayoutKind.Explicit, Size = 12)]
[NativeCppClass]
unsafe struct exception
{
    /// <summary>
    /// +0 holds the vtable pointer, so the message pointer starts at +4. A non-zero _m_doFree means
    /// the exception owns the message.
    /// </summary>
    [FieldOffset(4)] public sbyte* _m_what;
    [FieldOffset(8)] public int _m_doFree;
}

// The C++ throw information (ehdata.h) that _CxxThrowException takes.
[StructLayout(LayoutKind.Explicit, Size = 16)]
[NativeCppClass]
unsafe struct _s__ThrowInfo
{
    [FieldOffset(0)] public uint attributes;
    [FieldOffset(4)] public void* pmfnUnwind;
    [FieldOffset(8)] public void* pForwardCompat;
    [FieldOffset(12)] public void* pCatchableTypeArray;
}

// The C++/CLI startup's <CrtImplementationDetails>: TriBool::State (DefaultDomain::hasNative) and
// the module's initialization progress.
namespace CrtImplementationDetails
{
    static class TriBool
    {
        internal enum State
        {
            True = -1,
            False = 0,
            /// <summary>
            /// Unknown is 2, not 0, so a zeroed field reads as False.
            /// </summary>
            Unknown = 2
        }
    }

    static class Progress
    {
        internal enum State
        {
            NotStarted = 0,
            Started = 1,
            Completed = 2
        }
    }
}
