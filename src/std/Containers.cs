using System;

// The members of the C++ library's containers (VS2008 SP1, 32-bit) that the containers' code calls:
// the iterators' container, allocation through operator new, head nodes, destruction, and the
// vector's fill, copy and destroy dispatch.
internal unsafe partial class Module1
{
    // _Iterator_base_aux::_Getmycont: the container that owns the iterator's _Aux_cont; none without one.
    internal static std._Container_base_aux* GetIteratorContainer(std._Iterator_base_aux* c)
    {
        // The iterator's first word, _Myaux, is dereferenced only after HasContainer confirms a
        // container; otherwise the answer is null.
        if (!HasContainer(c))
        {
            return null;
        }
        return GetAuxContainer(*(std._Aux_cont**)c);
    }

    // _Allocate: room for _Count objects of _Size bytes from operator new; more than the address
    // space holds is bad_alloc.
    internal static void* AllocateObjects(uint _Count, uint _Size)
    {
        // Division keeps the test from wrapping: 1,073,741,824 objects of 4 bytes would multiply
        // to 0 in 32 bits and allocate nothing. A zero count skips the test, which avoids dividing
        // by zero, and requests 0 bytes.
        if (_Count != 0 && uint.MaxValue / _Count < _Size)
        {
            throw new OutOfMemoryException();
        }
        return @new(_Count * _Size);
    }

    internal static std._Aux_cont* AllocateAuxContainers(uint _Count, nint _Ty)
    {
        return (std._Aux_cont*)AllocateObjects(_Count, (uint)sizeof(std._Aux_cont));
    }

    internal static std.NodeTraits._Node* AllocateNodeBlock(uint _Count, nint _Ty)
    {
        return (std.NodeTraits._Node*)AllocateObjects(_Count, (uint)sizeof(std.NodeTraits._Node));
    }

    internal static std.StringTreeNodes._Node* AllocateNodeBuffer(uint _Count, nint _Ty)
    {
        return (std.StringTreeNodes._Node*)AllocateObjects(_Count, (uint)sizeof(std.StringTreeNodes._Node));
    }

    internal static std.NodeBase._Node* AllocateOrderedMapNodes(uint _Count, void* _Ty)
    {
        return (std.NodeBase._Node*)AllocateObjects(_Count, (uint)sizeof(std.NodeBase._Node));
    }

    /// <summary>
    /// This allocates room for _Count pointers only; the elements they point to are not allocated
    /// here.
    /// </summary>
    internal static AdVisualElementBase** AllocateElementPointers(uint _Count, AdVisualElementBase** _Ty)
    {
        return (AdVisualElementBase**)AllocateObjects(_Count, (uint)sizeof(AdVisualElementBase*));
    }

    internal static std.ListNodeHolder._Node* AllocateListNodes(uint _Count, std.ListNodeHolder._Node* _Ty)
    {
        return (std.ListNodeHolder._Node*)AllocateObjects(_Count, (uint)sizeof(std.ListNodeHolder._Node));
    }

    internal static std.MapNodeHolder._Node* AllocateMapNodes(uint _Count, std.MapNodeHolder._Node* _Ty)
    {
        return (std.MapNodeHolder._Node*)AllocateObjects(_Count, (uint)sizeof(std.MapNodeHolder._Node));
    }

    internal static std.SetNodeHolder._Node* AllocateSetNodes(uint _Count, std.SetNodeHolder._Node* _Ty)
    {
        return (std.SetNodeHolder._Node*)AllocateObjects(_Count, (uint)sizeof(std.SetNodeHolder._Node));
    }

    // _Tree::_Buynode: a head node with null links, black, not yet nil.
    internal static std.NodeTraits._Node* BuyHeadNode(std.TreeContainer* tree)
    {
        // Node memory comes from _Alnod at +12; the three link slots are built through _Alptr at
        // +16.
        std.NodeTraits._Node* node = AllocateNodes((std.NodeAllocator*)((byte*)tree + 12), 1);
        std.NodeTraits._Node* link = null;
        // Every link is built from the same null pointer, so the new head has no root, leftmost or
        // rightmost yet.
        ConstructNodePointer((std.NodeAllocatorHolder*)((byte*)tree + 16), GetLeftNode(node), &link);
        ConstructNodePointer((std.NodeAllocatorHolder*)((byte*)tree + 16), GetParentNode(node), &link);
        ConstructNodePointer((std.NodeAllocatorHolder*)((byte*)tree + 16), GetRightNode(node), &link);
        *GetNodeColor(node) = 1;
        *GetNodeIsNil(node) = 0;
        return node;
    }

    internal static std.NodeBase._Node* BuyHeadNode(std.OrderedMap* c)
    {
        // Same steps as the TreeContainer head, with OrderedMap's _Alnod at +12 and _Alptr at +16.
        std.NodeBase._Node* node = AllocateNodes((std.OrderedMapNodeAllocator*)((byte*)c + 12), 1);
        std.NodeBase._Node* link = null;
        ConstructPointer((std.OrderedMapNodePointerAllocator*)((byte*)c + 16), GetNodeLeftSlot(node), &link);
        ConstructPointer((std.OrderedMapNodePointerAllocator*)((byte*)c + 16), GetNodeParentSlot(node), &link);
        ConstructPointer((std.OrderedMapNodePointerAllocator*)((byte*)c + 16), GetNodeRightSlot(node), &link);
        *GetNodeColor(node) = 1;
        *GetNodeIsNil(node) = 0;
        return node;
    }

    internal static std.StringTreeNodes._Node* BuildHeadNode(std.StringList* tree)
    {
        std.StringTreeNodes._Node* node = AllocateNodes((std.StringListNodeAllocator*)((byte*)tree + 12), 1);
        std.StringTreeNodes._Node* link = null;
        ConstructNodePointer((std.AllocatorPointerSlot*)((byte*)tree + 16), LeftLinkSlot(node), &link);
        ConstructNodePointer((std.AllocatorPointerSlot*)((byte*)tree + 16), ParentLinkSlot(node), &link);
        ConstructNodePointer((std.AllocatorPointerSlot*)((byte*)tree + 16), RightLinkSlot(node), &link);
        *ColorFlagPointer(node) = 1;
        *NilFlagPointer(node) = 0;
        return node;
    }

    // _Tree::~_Tree (_Tidy): erases every node and frees the head node, then the bases free the
    // _Aux_cont that the tree owns.
    internal static void DestroyTree(std.TreeContainer* tree)
    {
        // Nodes are erased first. The head's _Parent is the root, so freeing the head earlier
        // would leave every other node unreachable.
        ClearTree(tree);
        std.NodeTraits._Node* head = *(std.NodeTraits._Node**)((byte*)tree + 24);
        // Each link slot of the head (+24) is destroyed through _Alptr (+16) before the node's
        // memory goes back through _Alnod (+12).
        FreeNodePointer((std.NodeAllocatorHolder*)((byte*)tree + 16), GetLeftNode(head));
        FreeNodePointer((std.NodeAllocatorHolder*)((byte*)tree + 16), GetParentNode(head));
        FreeNodePointer((std.NodeAllocatorHolder*)((byte*)tree + 16), GetRightNode(head));
        DeallocateNode((std.NodeAllocator*)((byte*)tree + 12), head, 1);
        *(std.NodeTraits._Node**)((byte*)tree + 24) = null;
        *(uint*)((byte*)tree + 28) = 0;
        // By now _Myhead (+24) and _Mysize (+28) are reset, so only the base parts, _Aux_cont
        // among them, remain to release.
        DestroyTreeStorage((std.TreeStorage*)tree);
    }

    // _Container_base_aux_alloc_real's destructor: frees the _Aux_cont (+0) through _Alaux (+4).
    internal static void DestroyTreeAllocator(std.TreeAllocatorBase* c)
    {
        // One _Aux_cont: _Myownedaux points to a single object.
        FreeAllocation((std.Allocator*)((byte*)c + 4), *(std._Aux_cont**)c, 1);
    }

    internal static void DestroyListAllocator(std.ListAllocatorBase* c)
    {
        FreeAllocation((std.Allocator*)((byte*)c + 4), *(std._Aux_cont**)c, 1);
    }

    internal static void DestroySetAllocator(std.SetAllocatorBase* c)
    {
        FreeAllocation((std.Allocator*)((byte*)c + 4), *(std._Aux_cont**)c, 1);
    }

    // list::_Nextnode of a NodeSet node.
    internal static std.SetNodeHolder._Node** GetSetNodeFirstLink(std.SetNodeHolder._Node* _Pnode)
    {
        // _Next sits at +0, so the node's address is also the address of its next link.
        return (std.SetNodeHolder._Node**)_Pnode;
    }

    // vector::_Xlen: a vector asked for more elements than it can hold (length_error).
    internal static void ThrowLengthError()
    {
        // Always throws; no caller continues past it.
        throw new ArgumentOutOfRangeException("_Count", "vector<T> too long");
    }

    // vector::_Ufill (unchecked_uninitialized_fill_n): *_Val into _Count raw slots from _Ptr.
    internal static void FillVectorRange(AdVisualElementBase** _Ptr, uint _Count, AdVisualElementBase** _Val, std.NativeCopyable* _Al)
    {
        // The tag from SelectScalarPtrTag, made from _Ptr alone, chooses which FillElements
        // overload does the work.
        FillElements(_Ptr, _Count, _Val, _Al, SelectScalarPtrTag(&_Ptr, &_Ptr), default(std._Range_checked_iterator_tag));
    }

    // unchecked_fill_n: *_Val into _Count slots from _First.
    internal static void FillElementCount(AdVisualElementBase** _First, uint _Count, AdVisualElementBase** _Val)
    {
        // Forwards with a range-checked tag, which holds no data and only selects the overload.
        FillElementCount(_First, _Count, _Val, default(std._Range_checked_iterator_tag));
    }

    // unchecked_uninitialized_copy: [_First, _Last) into raw slots from _Dest; returns their end.
    internal static AdVisualElementBase** CopyRangeWithAllocator(AdVisualElementBase** _First, AdVisualElementBase** _Last, AdVisualElementBase** _Dest, std.NativeCopyable* _Al)
    {
        return CopyRangeWithAllocator(_First, _Last, _Dest, _Al, SelectScalarPtrTag(&_First, &_Dest), default(std._Range_checked_iterator_tag));
    }

    // _Destroy_range: pointers have nothing to destroy.
    internal static void DestroyElementRange(AdVisualElementBase** _First, AdVisualElementBase** _Last, std.NativeCopyable* _Al)
    {
        DestroyElementRange(_First, _Last, _Al, SelectScalarPtrTag(&_First, &_Last));
    }

    // _Checked_base of an iterator that is its own checked base: a copy of the iterator (_Myaux, _Ptr).
    internal static std.StringList.iterator* MakeUncheckedIterator(std.StringList.iterator* iter, std.StringList.iterator* _It, std._Unchanged_checked_iterator_base_type_tag _Tag)
    {
        *(int*)iter = *(int*)_It;
        *(int*)((byte*)iter + 4) = *(int*)((byte*)_It + 4);
        // Both words are copied, _Myaux at +0 and _Ptr at +4, so the copy refers to the same
        // _Aux_cont and node.
        return iter;
    }

    internal static std.StringList.const_iterator* MakeUncheckedConstIterator(std.StringList.const_iterator* iter, std.StringList.const_iterator* _It, std._Unchanged_checked_iterator_base_type_tag _Tag)
    {
        *(int*)iter = *(int*)_It;
        *(int*)((byte*)iter + 4) = *(int*)((byte*)_It + 4);
        return iter;
    }
}
