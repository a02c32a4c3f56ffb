using System.Runtime.InteropServices;

// The doubly linked lists (std::list) of the VS2008 SP1 C++ library, 32-bit. A list is
// +0 _Myownedaux, +4 _Alaux, +8 _Alnod (_List_nod), +12 _Alptr (_List_ptr), +16 _Alval (_List_val),
// +20 _Myhead, +24 _Mysize. A node is +0 _Next, +4 _Prev, +8 _Myval; the head node's _Next is the
// first node and its _Prev the last.
namespace std
{
    // The registered frame reactors (list<AdApplicationFrameReactor*>).
    [StructLayout(LayoutKind.Explicit, Size = 28)]
    struct ReactorList
    {
        /// <summary>
        /// 8 bytes: _Myaux at +0 from the iterator base, then the node pointer at +4.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct const_iterator
        {
        }

        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct iterator
        {
        }
    }

    // _List_nod of ReactorList.
    [StructLayout(LayoutKind.Explicit, Size = 12)]
    struct ReactorListNodes
    {
        // +8 _Myval (AdApplicationFrameReactor*).
        [StructLayout(LayoutKind.Explicit, Size = 12)]
        internal struct _Node
        {
        }
    }

    // The iterator bases of ReactorList's iterators: +0 _Myaux.
    [StructLayout(LayoutKind.Explicit, Size = 4)]
    struct ListBidirectionalIterator
    {
    }

    [StructLayout(LayoutKind.Explicit, Size = 4)]
    struct ListIteratorBase
    {
    }

    // A list of frame reactors (list<AdApplicationFrameReactor*>).
    [StructLayout(LayoutKind.Explicit, Size = 28)]
    struct NodeSet
    {
        /// <summary>
        /// Same 8-byte shape as ReactorList's iterators: _Myaux, then the node pointer.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct ConstIterator
        {
        }
    }

    // _List_val, _List_ptr and _List_nod of NodeSet.
    [StructLayout(LayoutKind.Explicit, Size = 20)]
    struct SetStorage
    {
    }

    /// <summary>
    /// 16 bytes is _List_ptr: the 12 bytes of _List_nod plus _Alptr at +12. SetStorage, the
    /// _List_val, adds _Alval to reach 20.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    struct SetValueBase
    {
    }

    /// <summary>
    /// _List_nod: 8 bytes of _Myownedaux and _Alaux, then _Alnod at +8, padded to 12.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 12)]
    struct SetNodeHolder
    {
        // +8 _Myval (AdApplicationFrameReactor*).
        [StructLayout(LayoutKind.Explicit, Size = 12)]
        internal struct _Node
        {
        }
    }

    // allocator<_Node>, allocator<_Node*> and allocator<AdApplicationFrameReactor*> of NodeSet.
    [StructLayout(LayoutKind.Explicit, Size = 1)]
    struct SetNodeAllocator
    {
    }

    [StructLayout(LayoutKind.Explicit, Size = 1)]
    struct SetNodePointerAllocator
    {
    }

    /// <summary>
    /// Size 1: an empty C++ class still takes a byte, which the list pads to a 4-byte slot.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 1)]
    struct NativeMovable
    {
    }

    // A list of visual elements (list<AdVisualElementBase*>).
    [StructLayout(LayoutKind.Explicit, Size = 28)]
    struct NodeMap
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct ConstIterator
        {
        }

        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct Iterator
        {
        }
    }

    // _List_val, _List_ptr and _List_nod of NodeMap.
    [StructLayout(LayoutKind.Explicit, Size = 20)]
    struct MapStorage
    {
    }

    [StructLayout(LayoutKind.Explicit, Size = 16)]
    struct MapValueBase
    {
    }

    /// <summary>
    /// Its node is 12 bytes: _Next and _Prev (8 bytes) plus one 4-byte pointer.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 12)]
    struct MapNodeHolder
    {
        // +8 _Myval (AdVisualElementBase*).
        [StructLayout(LayoutKind.Explicit, Size = 12)]
        internal struct _Node
        {
        }
    }

    // allocator<_Node> and allocator<_Node*> of NodeMap.
    [StructLayout(LayoutKind.Explicit, Size = 1)]
    struct MapNodeAllocator
    {
    }

    [StructLayout(LayoutKind.Explicit, Size = 1)]
    struct MapNodePointerAllocator
    {
    }

    // The iterator bases of NodeMap's (and MapContainer's) iterators: +0 _Myaux.
    [StructLayout(LayoutKind.Explicit, Size = 4)]
    struct MapIteratorBase
    {
    }

    [StructLayout(LayoutKind.Explicit, Size = 4)]
    struct MapIteratorCore
    {
    }

    // A list of ints (list<int>).
    [StructLayout(LayoutKind.Explicit, Size = 28)]
    struct NodeList
    {
        // The const_iterator.
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct ContainerBase
        {
        }

        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct Iterator
        {
        }
    }

    // _List_val, _List_ptr and _List_nod of NodeList.
    [StructLayout(LayoutKind.Explicit, Size = 20)]
    struct ListStorage
    {
    }

    /// <summary>
    /// Each layer adds one 4-byte slot: _List_nod is 12, _List_ptr 16 and _List_val 20, and the
    /// list's _Myhead and _Mysize make 28.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    struct ListValueBase
    {
    }

    /// <summary>
    /// Its node is 12 bytes: _Next, _Prev and the 4-byte int.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 12)]
    struct ListNodeHolder
    {
        // +8 _Myval (int).
        [StructLayout(LayoutKind.Explicit, Size = 12)]
        internal struct _Node
        {
        }
    }

    // allocator<_Node>, allocator<_Node*> and allocator<int> of NodeList.
    [StructLayout(LayoutKind.Explicit, Size = 1)]
    struct ListNodeAllocator
    {
    }

    [StructLayout(LayoutKind.Explicit, Size = 1)]
    struct ListNodePointerAllocator
    {
    }

    [StructLayout(LayoutKind.Explicit, Size = 1)]
    struct NativeRefCopyable
    {
    }

    // The iterator bases of NodeList's iterators: +0 _Myaux.
    [StructLayout(LayoutKind.Explicit, Size = 4)]
    struct IteratorBase
    {
    }

    [StructLayout(LayoutKind.Explicit, Size = 4)]
    struct IteratorBaseCore
    {
    }
}
