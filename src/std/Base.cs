using System.Runtime.InteropServices;

// The VS2008 SP1 C++ library (32-bit, checked iterators, no iterator debugging): the pieces that
// every container shares. A container starts with _Container_base_aux_alloc_real: +0 _Myownedaux
// (the _Aux_cont that it owns), +4 _Alaux (its allocator); the container's own allocators and
// data follow from +8. An iterator is _Iterator_base_aux: +0 _Myaux (the container's _Aux_cont),
// then +4 _Ptr (node or element).
namespace std
{
    // +0 _Mycontainer: the _Container_base_aux that owns it.
    [StructLayout(LayoutKind.Explicit, Size = 4)]
    struct _Aux_cont
    {
    }

    // +0 _Myownedaux.
    [StructLayout(LayoutKind.Explicit, Size = 4)]
    struct _Container_base_aux
    {
    }

    // +0 _Myaux.
    [StructLayout(LayoutKind.Explicit, Size = 4)]
    struct _Iterator_base_aux
    {
    }

    // _Container_base_aux_alloc_real of a tree (or of the list of visual elements): +0 _Myownedaux, +4 _Alaux.
    [StructLayout(LayoutKind.Explicit, Size = 8)]
    struct TreeAllocatorBase
    {
    }

    // _Container_base_aux_alloc_real of the list of ints.
    [StructLayout(LayoutKind.Explicit, Size = 8)]
    struct ListAllocatorBase
    {
    }

    // _Container_base_aux_alloc_real of the list of frame reactors.
    [StructLayout(LayoutKind.Explicit, Size = 8)]
    struct SetAllocatorBase
    {
    }

    // Iterator category and dispatch tags: empty.
    [StructLayout(LayoutKind.Explicit, Size = 1)]
    struct random_access_iterator_tag
    {
    }

    [StructLayout(LayoutKind.Explicit, Size = 1)]
    struct _Range_checked_iterator_tag
    {
    }

    [StructLayout(LayoutKind.Explicit, Size = 1)]
    struct _Scalar_ptr_iterator_tag
    {
    }

    [StructLayout(LayoutKind.Explicit, Size = 1)]
    struct _Unchanged_checked_iterator_base_type_tag
    {
    }

    [StructLayout(LayoutKind.Explicit, Size = 1)]
    struct _Undefined_move_tag
    {
    }

    // The allocator of the _Aux_cont that a container owns (_Alaux): empty.
    [StructLayout(LayoutKind.Explicit, Size = 1)]
    struct Allocator
    {
    }

    // std::wstring (basic_string<wchar_t>), 28 bytes as the frame's structs hold it (AdDocumentName's
    // two names 28 bytes apart): only the C++ library's entries read and write it.
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    struct TextBuffer
    {
    }

    // std::logic_error: +0 vtable, +4 the exception's message and +8 whether to free it, +12 _Str.
    [StructLayout(LayoutKind.Explicit, Size = 40)]
    struct logic_error
    {
    }
}
