using System.Runtime.InteropServices;

// The vector (std::vector) of the VS2008 SP1 C++ library, 32-bit.
namespace std
{
    // The frame's visual elements (vector<AdVisualElementBase*>): +0 _Myownedaux, +4 _Alaux,
    // +8 _Alval, +12 _Myfirst, +16 _Mylast, +20 _Myend.
    [StructLayout(LayoutKind.Explicit, Size = 24)]
    struct ElementVector
    {
    }

    // allocator<AdVisualElementBase*>.
    [StructLayout(LayoutKind.Explicit, Size = 1)]
    struct NativeCopyable
    {
    }

    // The iterators: +0 _Myaux, +4 _Myptr (AdVisualElementBase**).
    [StructLayout(LayoutKind.Explicit, Size = 8)]
    struct VectorConstIterator
    {
    }

    [StructLayout(LayoutKind.Explicit, Size = 8)]
    struct VectorIterator
    {
    }

    // The iterator bases: +0 _Myaux.
    [StructLayout(LayoutKind.Explicit, Size = 4)]
    struct VectorIteratorBase
    {
    }

    [StructLayout(LayoutKind.Explicit, Size = 4)]
    struct VectorIteratorCore
    {
    }
}
