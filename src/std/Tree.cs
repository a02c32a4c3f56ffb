using System.Runtime.InteropServices;

// The red-black trees (std::map, _Tree) of the VS2008 SP1 C++ library, 32-bit. A tree is
// +0 _Myownedaux, +4 _Alaux, +8 comp (_Tmap_traits), +12 _Alnod (_Tree_nod), +16 _Alptr
// (_Tree_ptr), +20 _Alval (_Tree_val), +24 _Myhead, +28 _Mysize. Its head node's _Left is the
// leftmost node, _Parent the root, _Right the rightmost. A node is +0 _Left, +4 _Parent, +8 _Right,
// +12 _Myval, then _Color (0 red, 1 black) and _Isnil.
namespace std
{
    // The map from a button's window to its AdApplicationButtonWnd (map<HWND__*, AdApplicationButtonWnd*>).
    [StructLayout(LayoutKind.Explicit, Size = 32)]
    struct TreeContainer
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct const_iterator
        {
        }

        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct iterator
        {
        }
    }

    // The std::map over TreeContainer.
    [StructLayout(LayoutKind.Explicit, Size = 32)]
    struct ButtonWindowMap
    {
    }

    // _Tree_val, _Tree_ptr, _Tree_nod and _Tmap_traits of TreeContainer.
    [StructLayout(LayoutKind.Explicit, Size = 24)]
    struct TreeStorage
    {
    }

    /// <summary>
    /// _Tree_ptr, 20 bytes, adds _Alptr at +16. TreeStorage, the _Tree_val, adds _Alval to reach
    /// 24.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 20)]
    struct TreeValue
    {
    }

    /// <summary>
    /// _Tree_nod, 16 bytes, is the 12 bytes of _Tmap_traits plus _Alnod at +12. Its node is 24
    /// bytes: links 12, value 8, _Color and _Isnil 2, padding 2.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    struct NodeTraits
    {
        // +12 _Myval (NodeValue), +20 _Color, +21 _Isnil.
        [StructLayout(LayoutKind.Explicit, Size = 24)]
        internal struct _Node
        {
        }
    }

    /// <summary>
    /// _Tmap_traits, 12 bytes: _Myownedaux and _Alaux, then the comparer at +8, padded to 4.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 12)]
    struct TreeNodeStorage
    {
    }

    // pair<HWND__* const, AdApplicationButtonWnd*>: +0 the window, +4 the button window.
    [StructLayout(LayoutKind.Explicit, Size = 8)]
    struct NodeValue
    {
    }

    // The pair that a node's value is made from: +0 the window, +4 the button window.
    [StructLayout(LayoutKind.Explicit, Size = 8)]
    struct ValueSource
    {
    }

    // less<HWND__*>.
    [StructLayout(LayoutKind.Explicit, Size = 1)]
    struct NodeComparer
    {
    }

    // allocator<_Node>, allocator<_Node*> and allocator<NodeValue> of TreeContainer.
    [StructLayout(LayoutKind.Explicit, Size = 1)]
    struct NodeAllocator
    {
    }

    /// <summary>
    /// Size 1: an empty C++ class still takes a byte, which the tree pads to a 4-byte slot.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 1)]
    struct NodeAllocatorHolder
    {
    }

    [StructLayout(LayoutKind.Explicit, Size = 1)]
    struct NativeSwappable
    {
    }

    // The iterator bases of TreeContainer's iterators: +0 _Myaux.
    [StructLayout(LayoutKind.Explicit, Size = 4)]
    struct TreeIteratorBase
    {
    }

    [StructLayout(LayoutKind.Explicit, Size = 4)]
    struct TreeIteratorBaseAux
    {
    }

    // The tool tip texts: map<TIP_MAP_KEY, TIP_MAP_VALUE, TIP_KEY_COMP> (the _Tree).
    [StructLayout(LayoutKind.Explicit, Size = 32)]
    unsafe struct StringList
    {
        /// <summary>
        /// The head is a sentinel: begin is its _Left, and end is the head itself.
        /// </summary>
        [FieldOffset(24)] public StringTreeNodes._Node* _Myhead;

        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct const_iterator
        {
            /// <summary>
            /// The node pointer is at +4 because +0 holds _Myaux from the iterator base.
            /// </summary>
            [FieldOffset(4)] public StringTreeNodes._Node* _Ptr;
        }

        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct iterator
        {
        }
    }

    // The std::map over StringList.
    [StructLayout(LayoutKind.Explicit, Size = 32)]
    struct TipTextMap
    {
    }

    // _Tree_val, _Tree_ptr, _Tree_nod and _Tmap_traits of StringList.
    [StructLayout(LayoutKind.Explicit, Size = 24)]
    struct StringListTreeVal
    {
    }

    [StructLayout(LayoutKind.Explicit, Size = 20)]
    struct StringListTreePtr
    {
    }

    /// <summary>
    /// Its node is 68 bytes. TipMapPair's 53 bytes run from +12 to +65, so _Color is at 65 and
    /// _Isnil at 66, and one padding byte follows.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    struct StringTreeNodes
    {
        // +12 _Myval (TipMapPair), +65 _Color, +66 _Isnil.
        [StructLayout(LayoutKind.Explicit, Size = 68)]
        internal struct _Node
        {
        }
    }

    [StructLayout(LayoutKind.Explicit, Size = 12)]
    struct StringListTraits
    {
    }

    // pair<const TIP_MAP_KEY, TIP_MAP_VALUE>, the value of a StringList node.
    [StructLayout(LayoutKind.Explicit, Size = 53)]
    struct TipMapPair
    {
        /// <summary>
        /// Bytes before +8 belong to the key and any padding after it.
        /// </summary>
        [FieldOffset(8)] public TIP_MAP_VALUE second;
    }

    [StructLayout(LayoutKind.Explicit, Size = 53)]
    struct NativeLargeValue
    {
        [FieldOffset(8)] public TIP_MAP_VALUE second;
    }

    // allocator<_Node>, allocator<_Node*> and allocator<TipMapPair> of StringList.
    [StructLayout(LayoutKind.Explicit, Size = 1)]
    struct StringListNodeAllocator
    {
    }

    [StructLayout(LayoutKind.Explicit, Size = 1)]
    struct AllocatorPointerSlot
    {
    }

    [StructLayout(LayoutKind.Explicit, Size = 1)]
    struct NativeSlotValue
    {
    }

    // The iterator bases of StringList's iterators: +0 _Myaux.
    [StructLayout(LayoutKind.Explicit, Size = 4)]
    struct StringListIteratorBase
    {
    }

    [StructLayout(LayoutKind.Explicit, Size = 4)]
    struct IteratorBaseHolder
    {
    }

    // A map with unsigned int keys (the _Tree).
    [StructLayout(LayoutKind.Explicit, Size = 32)]
    unsafe struct OrderedMap
    {
        [FieldOffset(24)] public NodeBase._Node* _Myhead;
        /// <summary>
        /// Counts value nodes only; the head is not included, so an empty map has 0 with a head
        /// still allocated.
        /// </summary>
        [FieldOffset(28)] public uint _Mysize;

        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct const_iterator
        {
            /// <summary>
            /// When this equals _Myhead, the iterator is end.
            /// </summary>
            [FieldOffset(4)] public NodeBase._Node* _Ptr;
        }

        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct iterator
        {
        }
    }

    // _Tree_val, _Tree_ptr, _Tree_nod and _Tmap_traits of OrderedMap.
    [StructLayout(LayoutKind.Explicit, Size = 24)]
    struct OrderedMapTreeVal
    {
    }

    [StructLayout(LayoutKind.Explicit, Size = 20)]
    struct OrderedMapTreePtr
    {
    }

    /// <summary>
    /// Its node is 28 bytes: links 12, MapValue 12, _Color at 24 and _Isnil at 25, then 2 padding
    /// bytes.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    struct NodeBase
    {
        // +12 _Myval (MapValue), +24 _Color, +25 _Isnil.
        [StructLayout(LayoutKind.Explicit, Size = 28)]
        internal struct _Node
        {
        }
    }

    [StructLayout(LayoutKind.Explicit, Size = 12)]
    struct OrderedMapTraits
    {
    }

    // pair<const unsigned int, …>: +0 the key.
    [StructLayout(LayoutKind.Explicit, Size = 12)]
    struct MapValue
    {
    }

    // less<unsigned int>.
    [StructLayout(LayoutKind.Explicit, Size = 1)]
    struct KeyComparer
    {
    }

    // allocator<_Node>, allocator<_Node*> and allocator<MapValue> of OrderedMap.
    [StructLayout(LayoutKind.Explicit, Size = 1)]
    struct OrderedMapNodeAllocator
    {
    }

    [StructLayout(LayoutKind.Explicit, Size = 1)]
    struct OrderedMapNodePointerAllocator
    {
    }

    [StructLayout(LayoutKind.Explicit, Size = 1)]
    struct NativeRefMovable
    {
    }

    // The iterator bases of OrderedMap's iterators: +0 _Myaux.
    [StructLayout(LayoutKind.Explicit, Size = 4)]
    struct IteratorAux
    {
    }

    [StructLayout(LayoutKind.Explicit, Size = 4)]
    struct IteratorAuxBase
    {
    }

    // A map with an 8-byte value (the _Tree).
    [StructLayout(LayoutKind.Explicit, Size = 32)]
    struct MapContainer
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct const_iterator
        {
        }

        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct iterator
        {
        }
    }

    // _Tree_nod of MapContainer.
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    struct MapTreeNodes
    {
        // +12 _Myval (MapContainerValue), +20 _Color, +21 _Isnil.
        [StructLayout(LayoutKind.Explicit, Size = 24)]
        internal struct _Node
        {
        }
    }

    // The value of a MapContainer node.
    [StructLayout(LayoutKind.Explicit, Size = 8)]
    struct MapContainerValue
    {
    }
}
