/*
 * Provides the low-level parts behind a menu bar's layout, selection and focus state, together
 * with the checked container plumbing that code relies on. Vector iterators hold a raw element
 * address at offset 4 and check their moves against the bounds the container keeps at offsets 12
 * and 16, where each element is a 4-byte pointer. List and tree iterators hold a node pointer at
 * offset 4 and refuse to step past the container's head node. The copy, move and fill helpers turn
 * byte spans into element counts by shifting right by 2 and use memmove_s for bulk transfer. The
 * AdImpMenuBar functions share a flag word at offset 136 and index fields at 44 and 48: they reset
 * or update these, then repaint the bar's rect through InvalidateRect on the window at offset 4.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1 {
    /// <summary>
    /// Pointer slots need no teardown, so releasing one just forwards to the empty DestroyNodeSlot.
    /// </summary>
    internal static unsafe void ReleaseNodeSlot(std.SetNodePointerAllocator* _This, std.SetNodeHolder._Node** _Ptr) {
        DestroyNodeSlot(_Ptr);
    }

    internal static unsafe std.VectorConstIterator* ConstructIterator(std.VectorConstIterator* _This, AdVisualElementBase** _Ptr,
        std._Container_base_aux* _Pvector) {
        // The base is reset first so the iterator starts detached. A null container is rejected,
        // and so is any _Ptr outside the container's bounds at offsets 12 and 16; the end position
        // itself is allowed.
        ResetDequeIterator((std.VectorIteratorBase*)_This);
        if (_Pvector == (std._Container_base_aux*)null ||
            (uint)*(int*)((byte*)_Pvector + 12) > (nuint)_Ptr ||
            (nuint)_Ptr > *(uint*)((byte*)_Pvector + 16))
            _invalid_parameter_noinfo();
        // The iterator is attached to the container only after validation, and the raw address is
        // then stored at offset 4, the slot the other vector helpers read.
        AdoptContainer((std._Iterator_base_aux*)_This, _Pvector);
        *(int*)((byte*)_This + 4) = (int)_Ptr;
        return _This;
    }

    internal static unsafe std.VectorConstIterator* AdvanceIterator(std.VectorConstIterator* _This) {
        // A detached iterator cannot move.
        if (!HasContainer((std._Iterator_base_aux*)_This))
            _invalid_parameter_noinfo();
        // An iterator already at the upper bound (offset 16) is rejected before it can step past
        // it. Otherwise the step adds 4 bytes, which is one element pointer.
        if ((uint)*(int*)((byte*)_This + 4) >=
            (uint)*(int*)((byte*)GetIteratorContainer((std._Iterator_base_aux*)_This) + 16))
            _invalid_parameter_noinfo();
        *(int*)((byte*)_This + 4) = *(int*)((byte*)_This + 4) + 4;
        return _This;
    }

    internal static unsafe int IteratorDistance(std.VectorConstIterator* _This, std.VectorConstIterator* _Right) {
        // Both iterators must be attached, and to the same container.
        if (!HasContainer((std._Iterator_base_aux*)_This)
            || !HasSameContainer((std._Iterator_base_aux*)_This,
                (std._Iterator_base_aux*)_Right))
            _invalid_parameter_noinfo();
        // Subtraction binds tighter than the shift, so the byte difference is divided by 4.
        // Positions 0x1010 and 0x1000 give 16 >> 2 = 4 elements, and a negative difference stays
        // negative through the arithmetic shift.
        int result = *(int*)((byte*)_This + 4) - *(int*)((byte*)_Right + 4) >>
            2;
        return result;
    }

    /// <summary>
    /// Reads the node pointer the iterator keeps at offset 4.
    /// </summary>
    internal static unsafe std.SetNodeHolder._Node* GetFirstNode(std.NodeSet.ConstIterator* _This) {
        std.SetNodeHolder._Node* result = *(std.SetNodeHolder._Node**)((byte*)_This + 4);
        return result;
    }

    /// <summary>
    /// Returns the node link at byte offset 4. ClearTree writes the head's own address here when it
    /// empties the chain.
    /// </summary>
    internal static unsafe std.MapNodeHolder._Node** GetNodeLeftLink(std.MapNodeHolder._Node* _Pnode) {
        std.MapNodeHolder._Node** result = (std.MapNodeHolder._Node**)((byte*)_Pnode + 4uL);
        return result;
    }

    /// <summary>
    /// The stored element pointer follows the two 4-byte links, at offset 8.
    /// </summary>
    internal static unsafe AdVisualElementBase** GetNodeValueSlot(std.MapNodeHolder._Node* _Pnode) {
        AdVisualElementBase** result =
            (AdVisualElementBase**)((byte*)_Pnode + 8uL);
        return result;
    }

    /// <summary>
    /// Empties the node chain whose sentinel head is stored at offset 20.
    /// </summary>
    internal static unsafe void ClearTree(std.NodeMap* _This) {
        std.MapNodeHolder._Node* _Pnext, _Pnode;
        // The first node is captured before both head links are pointed back at the head and the
        // count at offset 24 is zeroed. This way the container already reads as empty while the
        // old nodes are being freed.
        _Pnode = *CastToMapNodePointer(*(std.MapNodeHolder._Node**)((byte*)_This + 20));
        *CastToMapNodePointer(*(std.MapNodeHolder._Node**)((byte*)_This + 20)) =
            *(std.MapNodeHolder._Node**)((byte*)_This + 20);
        *GetNodeLeftLink(*(std.MapNodeHolder._Node**)((byte*)_This + 20)) =
            *(std.MapNodeHolder._Node**)((byte*)_This + 20);
        *(int*)((byte*)_This + 24) = 0;
        // Each node's forward link is read before the node is destroyed and freed through the
        // allocator at offset 8. The walk ends when it comes back round to the head.
        while (_Pnode != *(std.MapNodeHolder._Node**)((byte*)_This + 20)) {
            _Pnext = *CastToMapNodePointer(_Pnode);
            DestroyNode((std.MapNodeAllocator*)((byte*)_This + 8), _Pnode);
            FreeNode((std.MapNodeAllocator*)((byte*)_This + 8), _Pnode, 1);
            _Pnode = _Pnext;
        }
    }

    /// <summary>
    /// The count is not consulted; each node is released with a single delete.
    /// </summary>
    internal static unsafe void FreeNode(std.MapNodeAllocator* _This, std.MapNodeHolder._Node* _Ptr, uint _Count) {
        delete(_Ptr);
    }

    internal static unsafe std.MapNodeHolder._Node* AllocateNodes(std.MapNodeAllocator* _This, uint _Count) {
        // Allocation goes to AllocateMapNodes with a null hint pointer.
        std.MapNodeHolder._Node* result = AllocateMapNodes(_Count, (std.MapNodeHolder._Node*)null);
        return result;
    }

    internal static unsafe void ConstructNodePointer(std.MapNodePointerAllocator* _This, std.MapNodeHolder._Node** _Ptr,
        std.MapNodeHolder._Node** _Val) {
        ConstructTreeNodePointer(_Ptr, _Val);
    }

    internal static unsafe void DestroyNodePointer(std.MapNodePointerAllocator* _This, std.MapNodeHolder._Node** _Ptr) {
        DestroyTreeNodePointer(_Ptr);
    }

    internal static unsafe std.NodeList.ContainerBase* ConstructListIterator(std.NodeList.ContainerBase* _This, std.ListNodeHolder._Node* _Pnode,
        std.NodeList* _Plist) {
        // The node is stored before the null-list check. A null list reports an invalid parameter;
        // otherwise the iterator is attached to the list.
        InitializeIteratorBase((std.IteratorBase*)_This);
        *(std.ListNodeHolder._Node**)((byte*)_This + 4) = _Pnode;
        if (_Plist == (std.NodeList*)null)
            _invalid_parameter_noinfo();
        AdoptContainer((std._Iterator_base_aux*)_This,
             (std._Container_base_aux*)_Plist);
        return _This;
    }

    internal static unsafe std.NodeList.ContainerBase* AdvanceListIterator(std.NodeList.ContainerBase* _This) {
        if (!HasContainer((std._Iterator_base_aux*)_This))
            _invalid_parameter_noinfo();
        // The head at offset 20 of the list marks end, so advancing from it is rejected. Otherwise
        // the iterator follows the link that CastToNodePointer yields.
        if (*(std.ListNodeHolder._Node**)((byte*)_This + 4) ==
            *(std.ListNodeHolder._Node**)((byte*)GetIteratorContainer((std._Iterator_base_aux*)_This) + 20))
            _invalid_parameter_noinfo();
        *(std.ListNodeHolder._Node**)((byte*)_This + 4) =
            *CastToNodePointer(*(std.ListNodeHolder._Node**)((byte*)_This + 4));
        return _This;
    }

    internal static unsafe std.NodeList.ContainerBase* RetreatListIterator(std.NodeList.ContainerBase* _This) {
        if (!HasContainer((std._Iterator_base_aux*)_This))
            _invalid_parameter_noinfo();
        *(std.ListNodeHolder._Node**)((byte*)_This + 4) =
            *GetNodeNextLink(*(std.ListNodeHolder._Node**)((byte*)_This + 4));
        // Here the check comes after the move, so a step backward that lands on the head is
        // rejected.
        if (*(std.ListNodeHolder._Node**)((byte*)_This + 4) ==
            *(std.ListNodeHolder._Node**)((byte*)GetIteratorContainer((std._Iterator_base_aux*)_This) + 20))
            _invalid_parameter_noinfo();
        return _This;
    }

    internal static unsafe std.NodeMap.ConstIterator* ConstructTreeIterator(std.NodeMap.ConstIterator* _This, std.MapNodeHolder._Node* _Pnode,
        std.NodeMap* _Plist) {
        // Construction follows the same order as the list iterator: reset, store the node, reject
        // a null container, then attach.
        ResetSetIterator((std.MapIteratorBase*)_This);
        *(std.MapNodeHolder._Node**)((byte*)_This + 4) = _Pnode;
        if (_Plist == (std.NodeMap*)null)
            _invalid_parameter_noinfo();
        AdoptContainer((std._Iterator_base_aux*)_This,
             (std._Container_base_aux*)_Plist);
        return _This;
    }

    internal static unsafe std.NodeMap.ConstIterator* AdvanceTreeIterator(std.NodeMap.ConstIterator* _This) {
        if (!HasContainer((std._Iterator_base_aux*)_This))
            _invalid_parameter_noinfo();
        // The map's head node at offset 20 marks end, and moving forward from it is an invalid
        // parameter.
        if (*(std.MapNodeHolder._Node**)((byte*)_This + 4) ==
            *(std.MapNodeHolder._Node**)((byte*)GetIteratorContainer((std._Iterator_base_aux*)_This) + 20))
            _invalid_parameter_noinfo();
        *(std.MapNodeHolder._Node**)((byte*)_This + 4) =
            *CastToMapNodePointer(*(std.MapNodeHolder._Node**)((byte*)_This + 4));
        return _This;
    }

    internal static unsafe std.NodeMap.ConstIterator* RetreatTreeIterator(std.NodeMap.ConstIterator* _This) {
        if (!HasContainer((std._Iterator_base_aux*)_This))
            _invalid_parameter_noinfo();
        *(std.MapNodeHolder._Node**)((byte*)_This + 4) =
            *GetNodeLeftLink(*(std.MapNodeHolder._Node**)((byte*)_This + 4));
        // Moving back through the link at node offset 4 and landing on the head means the iterator
        // was at the first node, so that move is rejected.
        if (*(std.MapNodeHolder._Node**)((byte*)_This + 4) ==
            *(std.MapNodeHolder._Node**)((byte*)GetIteratorContainer((std._Iterator_base_aux*)_This) + 20))
            _invalid_parameter_noinfo();
        return _This;
    }

    /// <summary>
    /// Reads the node pointer at offset 4 without any checks.
    /// </summary>
    internal static unsafe std.MapNodeHolder._Node* GetTreeIteratorNode(std.NodeMap.ConstIterator* _This) {
        std.MapNodeHolder._Node* result = *(std.MapNodeHolder._Node**)((byte*)_This + 4);
        return result;
    }

    /// <summary>
    /// Initialisation is layered: the outer base delegates to the core, which resets the shared
    /// auxiliary iterator state.
    /// </summary>
    internal static unsafe std.IteratorBase* InitializeIteratorBase(std.IteratorBase* _This) {
        InitializeIteratorBaseCore((std.IteratorBaseCore*)_This);
        return _This;
    }

    internal static unsafe std.IteratorBaseCore* InitializeIteratorBaseCore(std.IteratorBaseCore* _This) {
        ResetIteratorBase((std._Iterator_base_aux*)_This);
        return _This;
    }

    internal static unsafe void DestroyListNode(std.ListNodeAllocator* _This, std.ListNodeHolder._Node* _Ptr) {
        DestroyListNodeBody(_Ptr);
    }

    internal static unsafe void ConstructElementAt(std.NativeCopyable* _This, AdVisualElementBase** _Ptr,
        AdVisualElementBase** _Val) {
        ConstructElementSlot(_Ptr, _Val);
    }

    internal static unsafe uint GetMaxElementCount(std.NativeCopyable* _This) {
        // 1073741823 is 0x3FFFFFFF, that is uint.MaxValue divided by 4: the largest count of
        // 4-byte pointers whose byte size fits in 32 bits. The constant is positive, so the first
        // branch is taken and this value is returned; the else branch would give 1 only for a zero
        // maximum.
        uint result = 1073741823;
        uint _Ret;
        if (0 < result) {
            _Ret = result;
        }
        else {
            _Ret = 1;
        }
        uint _Diff = _Ret;
        return _Diff;
    }

    internal static unsafe uint GetMaxSize(std.NodeSet* _This) {
        // The allocator at offset 16 of the set supplies the set's size limit.
        uint result = GetMaxCount((std.NativeMovable*)((byte*)_This + 16uL));
        return result;
    }

    internal static unsafe void ConstructReactorAt(std.NativeMovable* _This, AdApplicationFrameReactor** _Ptr,
        AdApplicationFrameReactor** _Val) {
        ConstructReactorSlot(_Ptr, _Val);
    }

    internal static unsafe std.VectorIterator* OffsetIterator(std.VectorIterator* _This, int _Off) {
        // Delegates to the checked const version and returns the mutable iterator for chaining.
        OffsetIteratorChecked((std.VectorConstIterator*)_This, _Off);
        return _This;
    }

    internal static unsafe uint GetTreeMaxSize(std.NodeMap* _This) {
        // The limit comes from the allocator at offset 16 of the map, so it is also 1073741823.
        uint result = GetMaxElementCount((std.NativeCopyable*)((byte*)_This + 16uL));
        return result;
    }

    internal static unsafe void DestroyNode(std.MapNodeAllocator* _This, std.MapNodeHolder._Node* _Ptr) {
        DestroyTreeNodeBody(_Ptr);
    }

    /// <summary>
    /// Reads the list node stored at offset 4 of the iterator.
    /// </summary>
    internal static unsafe std.ListNodeHolder._Node* GetListIteratorNode(std.NodeList.ContainerBase* _This) {
        std.ListNodeHolder._Node* result = *(std.ListNodeHolder._Node**)((byte*)_This + 4uL);
        return result;
    }

    internal static unsafe uint GetListMaxSize(std.NodeList* _This) {
        // The allocator at offset 16 of the list supplies the same 1073741823 limit.
        uint result = GetMaxAllocCount((std.NativeRefCopyable*)((byte*)_This + 16uL));
        return result;
    }

    internal static unsafe void ConstructInt(std.NativeRefCopyable* _This, int* _Ptr, int* _Val) {
        ConstructIntSlot(_Ptr, _Val);
    }

    internal static unsafe uint GetMaxCount(std.NativeMovable* _This) {
        // Returns the same 1073741823 element limit as GetMaxElementCount, for the movable
        // allocator kind.
        uint result = 1073741823;
        uint _Ret;
        if (0 < result) {
            _Ret = result;
        }
        else {
            _Ret = 1;
        }
        uint _Diff = _Ret;
        return _Diff;
    }

    internal static unsafe std.VectorConstIterator* OffsetIteratorChecked(std.VectorConstIterator* _This, int _Off) {
        if (!HasContainer((std._Iterator_base_aux*)_This))
            _invalid_parameter_noinfo();
        // The target address is checked against both container bounds, as unsigned values, before
        // the iterator moves. Example: first element at 0x1000, end at 0x1010, iterator at 0x1008.
        // An offset of 2 reaches 0x1010, which is end and allowed; -3 gives 0x0FFC, below the
        // start, and is rejected.
        if ((uint)(*(int*)((byte*)_This + 4) + _Off * 4) >
            *(uint*)((byte*)GetIteratorContainer((std._Iterator_base_aux*)_This) + 16) ||
            (uint)(*(int*)((byte*)_This + 4) + _Off * 4) <
            *(uint*)((byte*)GetIteratorContainer((std._Iterator_base_aux*)_This) + 12))
            _invalid_parameter_noinfo();
        *(int*)((byte*)_This + 4) = *(int*)((byte*)_This + 4) + _Off * 4;
        return _This;
    }

    internal static unsafe uint GetMaxAllocCount(std.NativeRefCopyable* _This) {
        // Same 1073741823 limit again, for the list's allocator kind.
        uint result = 1073741823;
        uint _Ret;
        if (0 < result) {
            _Ret = result;
        }
        else {
            _Ret = 1;
        }
        uint _Diff = _Ret;
        return _Diff;
    }

    /// <summary>
    /// Converting between these allocator views is an identity: the same pointer comes back
    /// whatever _Al is.
    /// </summary>
    internal static unsafe std.ListNodePointerAllocator* ReturnAllocatorRef(std.ListNodePointerAllocator* _This, std.NativeRefCopyable* _Al) {
        return _This;
    }

    internal static unsafe void PlacementConstructListNodePointer(std.ListNodeHolder._Node** _Ptr, std.ListNodeHolder._Node** _Val) {
        std.ListNodeHolder._Node** _Val1;
        void* _V = _Ptr;
        // Placement new puts one 4-byte pointer at _Ptr. The value is copied only if the placement
        // returned a non-null address.
        _Val1 = (std.ListNodeHolder._Node**)@new(4u, _V);
        if (_Val1 != (std.ListNodeHolder._Node**)null) {
            *_Val1 = *_Val;
        }
    }

    internal static unsafe void DestroyListNodePointer(std.ListNodeHolder._Node** _Ptr) {
        // Pointers need no destructor, so this does nothing.
        return;
    }

    internal static unsafe AdVisualElementBase** CopyElementRange(std.ElementVector* _This,
        AdVisualElementBase** _First, AdVisualElementBase** _Last,
        AdVisualElementBase** _Ptr) {
        // Copies with the allocator at offset 8 of the vector and returns the address just past
        // the last copied element.
        AdVisualElementBase** result =
            CopyRangeWithAllocator(_First, _Last, _Ptr, (std.NativeCopyable*)((byte*)_This + 8uL));
        return result;
    }

    internal static unsafe std.Allocator* ReturnBufferRef(std.Allocator* _This, std.NativeCopyable* _Al) {
        return _This;
    }

    internal static unsafe std.SetNodePointerAllocator* ReturnAllocHolderRef(std.SetNodePointerAllocator* _This, std.NativeMovable* _Al) {
        return _This;
    }

    internal static unsafe void DestroyUnusedNode(std.SetNodeHolder._Node* _Ptr) {
        return;
    }

    internal static unsafe void PlacementConstructNode(std.SetNodeHolder._Node** _Ptr, std.SetNodeHolder._Node** _Val) {
        std.SetNodeHolder._Node** _Val1;
        void* _V = _Ptr;
        // Placement construction of one node pointer, as in PlacementConstructListNodePointer.
        _Val1 = (std.SetNodeHolder._Node**)@new(4u, _V);
        if (_Val1 != (std.SetNodeHolder._Node**)null) {
            *_Val1 = *_Val;
        }
    }

    internal static unsafe void DestroyNodeSlot(std.SetNodeHolder._Node** _Ptr) {
        return;
    }

    internal static unsafe std.MapNodePointerAllocator* ReturnNodeAllocRef(std.MapNodePointerAllocator* _This, std.NativeCopyable* _Al) {
        return _This;
    }

    internal static unsafe void ConstructTreeNodePointer(std.MapNodeHolder._Node** _Ptr, std.MapNodeHolder._Node** _Val) {
        std.MapNodeHolder._Node** _Val1;
        void* _V = _Ptr;
        // Places a copy of *_Val at _Ptr, but only when placement yields a non-null address.
        _Val1 = (std.MapNodeHolder._Node**)@new(4u, _V);
        if (_Val1 != (std.MapNodeHolder._Node**)null) {
            *_Val1 = *_Val;
        }
    }

    internal static unsafe void DestroyTreeNodePointer(std.MapNodeHolder._Node** _Ptr) {
        return;
    }

    internal static unsafe std.ListNodeAllocator* ReturnWrapperRef(std.ListNodeAllocator* _This, std.NativeRefCopyable* _Al) {
        return _This;
    }

    internal static unsafe void DestroyListNodeBody(std.ListNodeHolder._Node* _Ptr) {
        return;
    }

    internal static unsafe void ConstructElementSlot(AdVisualElementBase** _Ptr,
        AdVisualElementBase** _Val) {
        AdVisualElementBase** _Val1;
        void* _V = _Ptr;
        // Element slots are 4-byte pointers, so constructing one is a placement copy of the
        // pointer value.
        _Val1 = (AdVisualElementBase**)@new(4u, _V);
        if (_Val1 != (AdVisualElementBase**)null) {
            *_Val1 = *_Val;
        }
    }

    internal static unsafe std.SetNodeAllocator* ReturnCompressedRef(std.SetNodeAllocator* _This, std.NativeMovable* _Al) {
        return _This;
    }

    internal static unsafe void ConstructReactorSlot(AdApplicationFrameReactor** _Ptr,
        AdApplicationFrameReactor** _Val) {
        AdApplicationFrameReactor** _Val1;
        void* _V = _Ptr;
        // Same placement copy, for a reactor pointer slot.
        _Val1 = (AdApplicationFrameReactor**)@new(4u, _V);
        if (_Val1 != (AdApplicationFrameReactor**)null) {
            *_Val1 = *_Val;
        }
    }

    internal static unsafe std.MapNodeAllocator* ReturnNodeAllocatorRef(std.MapNodeAllocator* _This, std.NativeCopyable* _Al) {
        return _This;
    }

    internal static unsafe void DestroyTreeNodeBody(std.MapNodeHolder._Node* _Ptr) {
        return;
    }

    internal static unsafe std.Allocator* ReturnBufferAllocRef(std.Allocator* _This, std.NativeRefCopyable* _Al) {
        return _This;
    }

    internal static unsafe void ConstructIntSlot(int* _Ptr, int* _Val) {
        int* _Val1;
        void* _V = _Ptr;
        // Same placement copy, for an int slot.
        _Val1 = (int*)@new(4u, _V);
        if (_Val1 != (int*)null) {
            *_Val1 = *_Val;
        }
    }

    internal static unsafe std.Allocator* ReturnBufferHolderRef(std.Allocator* _This, std.NativeMovable* _Al) {
        return _This;
    }

    internal static unsafe AdVisualElementBase** UnwrapIterator(
        AdVisualElementBase*** _It) {
        AdVisualElementBase** result;
        // Passing the unchanged-base tag selects the overload that simply reads the pointer held
        // by the iterator slot.
        std._Unchanged_checked_iterator_base_type_tag _Tag =
            default(std._Unchanged_checked_iterator_base_type_tag);
        result = UnwrapIterator(_It, _Tag);
        return result;
    }

    internal static unsafe std.random_access_iterator_tag* SelectRandomAccessTag(
        std.random_access_iterator_tag* _Tag,
        AdVisualElementBase*** _First, AdVisualElementBase*** _Last) {
        // Tag helpers only steer overload choice; the category tag goes back unchanged and carries
        // no data.
        std.random_access_iterator_tag* result = _Tag;
        return result;
    }

    internal static unsafe std._Scalar_ptr_iterator_tag SelectScalarPtrTag(
        AdVisualElementBase*** _First,
        AdVisualElementBase*** _Last) {
        std._Scalar_ptr_iterator_tag _Tag = default(std._Scalar_ptr_iterator_tag);
        std._Scalar_ptr_iterator_tag result;
        result = _Tag;
        return result;
    }

    internal static unsafe AdVisualElementBase** MoveRangeForward(
        AdVisualElementBase** _First, AdVisualElementBase** _Last,
        AdVisualElementBase** _Dest,
        std.random_access_iterator_tag _Category,
        std._Scalar_ptr_iterator_tag _PtrTag,
        std._Range_checked_iterator_tag _CheckedTag) {
        // Element count from the byte span: first 0x1000 and last 0x100C give 12 >> 2 = 3.
        int _Count = (int)((byte*)_Last - (byte*)_First >> 2);
        AdVisualElementBase** _Ret;
        // The return value, one past the last written element, is computed before the copy.
        // memmove_s tolerates overlapping ranges, and a span with no elements copies nothing.
        AdVisualElementBase** _Res = (AdVisualElementBase**)((byte*)_Dest +
            _Count * 4);
        if (0 < _Count) {
            memmove_s(_Dest, (uint)(_Count * 4),
                       _First, (uint)(_Count * 4));
        }
        _Ret = _Res;
        return _Ret;
    }

    internal static unsafe void DestroyElementRange(AdVisualElementBase** _First,
        AdVisualElementBase** _Last, std.NativeCopyable* _Al,
        std._Scalar_ptr_iterator_tag _PtrTag) {
        // Raw pointers own nothing here, so destroying a range is a no-op.
        return;
    }

    internal static unsafe void FillElements(AdVisualElementBase** _First, uint _Count,
        AdVisualElementBase** _Val, std.NativeCopyable* _Al,
        std._Scalar_ptr_iterator_tag _PtrTag,
        std._Range_checked_iterator_tag _CheckedTag) {
        // Filling pointer slots needs no allocator work, so the count-based fill does the job.
        FillElementCount(_First, _Count, _Val);
    }

    internal static unsafe void FillRangeWithValue(AdVisualElementBase** _First,
        AdVisualElementBase** _Last, AdVisualElementBase** _Val) {
        // The loop stops only on exact equality, so _Last must be reachable from _First in 4-byte
        // steps.
        while (_First != _Last) {
            *_First = *_Val;
            _First = (AdVisualElementBase**)((byte*)_First + 4uL);
        }
    }

    internal static unsafe std._Undefined_move_tag SelectUndefinedMoveTag(
        AdVisualElementBase*** _It) {
        std._Undefined_move_tag _Tag = default(std._Undefined_move_tag);
        std._Undefined_move_tag result;
        result = _Tag;
        return result;
    }

    internal static unsafe AdVisualElementBase** UnwrapIterator(AdVisualElementBase*** _It,
        std._Unchanged_checked_iterator_base_type_tag _Tag) {
        // A plain pointer iterator unwraps to the pointer it holds.
        AdVisualElementBase** result = *_It;
        return result;
    }

    internal static unsafe AdVisualElementBase** MoveRangeWithAllocator(AdVisualElementBase** _First,
        AdVisualElementBase** _Last, AdVisualElementBase** _Dest,
        std.NativeCopyable* _Al, std._Undefined_move_tag _MoveTag,
        std._Range_checked_iterator_tag _CheckedTag) {
        // Pointer elements have no separate move behaviour, so the move is a plain copy.
        AdVisualElementBase** result = CopyRangeWithAllocator(_First, _Last, _Dest, _Al);
        return result;
    }

    internal static unsafe AdVisualElementBase** MoveRangeBackward(AdVisualElementBase** _First,
        AdVisualElementBase** _Last, AdVisualElementBase** _Dest,
        std.random_access_iterator_tag _Category,
        std._Scalar_ptr_iterator_tag _PtrTag,
        std._Range_checked_iterator_tag _CheckedTag) {
        // _Dest is the end of the destination here, and the block is written so that it finishes
        // there. Example: 3 elements with _Dest at 0x2010 are placed at 0x2004, and 0x2004, the
        // new start, is returned.
        int _Count = (int)((byte*)_Last - (byte*)_First >> 2);
        AdVisualElementBase** _Res = (AdVisualElementBase**)((byte*)_Dest -
            _Count * 4);
        if (0 < _Count) {
            memmove_s(_Res, (uint)(_Count * 4), _First,
                       (uint)(_Count * 4));
        }
        AdVisualElementBase** result = _Res;
        return result;
    }

    internal static unsafe std.random_access_iterator_tag* SelectRandomAccessCategory(
        std.random_access_iterator_tag* _Tag,
        AdVisualElementBase*** _It) {
        std.random_access_iterator_tag* result = _Tag;
        return result;
    }

    internal static unsafe void FillElementCount(AdVisualElementBase** _First, uint _Count,
        AdVisualElementBase** _Val,
        std._Range_checked_iterator_tag _CheckedTag) {
        // Writes the same pointer _Count times, advancing 4 bytes each time; a zero count writes
        // nothing.
        while (0 < _Count) {
            --_Count;
            *_First = *_Val;
            _First = (AdVisualElementBase**)((byte*)_First + 4uL);
        }
    }

    internal static unsafe AdVisualElementBase** CopyRangeWithAllocator(AdVisualElementBase** _First,
        AdVisualElementBase** _Last, AdVisualElementBase** _Dest,
        std.NativeCopyable* _Al, std._Scalar_ptr_iterator_tag _PtrTag,
        std._Range_checked_iterator_tag _CheckedTag) {
        // An unsigned-count form of the forward copy: the result is _Dest advanced by the copied
        // bytes.
        uint _Count = (uint)((byte*)_Last - (byte*)_First >> 2);
        AdVisualElementBase** _Ret;
        AdVisualElementBase** _Res = (AdVisualElementBase**)((byte*)_Dest +
            _Count * 4);
        if (0 < _Count) {
            memmove_s(_Dest, _Count * 4, _First,
                       _Count * 4);
        }
        _Ret = _Res;
        return _Ret;
    }

    internal static unsafe Gdiplus.Status DrawRectangle(Gdiplus.Graphics* _this, Gdiplus.Pen* pen, int x, int y, int width, int height) {
        // The native graphics and pen handles are read from offset 0 of each wrapper. The GDI+
        // status is recorded on the Graphics object through SetGraphicsStatus and also returned.
        Gdiplus.Status res = SetGraphicsStatus(_this, GdipDrawRectangleI(*(Gdiplus.GpGraphics**)_this, *(Gdiplus.GpPen**)pen, x, y, width, height));
        return res;
    }

    internal static unsafe void SetMenuBarBounds(AdImpMenuBar* _this, int x, int y, int cx, int cy, uint uFlags) {
        // Rows needed at the proposed width cx. When this differs from the stored count at offset
        // 60, the count is saved, the frame at offset 40 (if set) is asked for its ribbon height,
        // and the element is invalidated.
        int nOldMenuBarPixelHeight = CountMenuBarRows(_this, cx);
        if (*(int*)((byte*)_this + 60) != nOldMenuBarPixelHeight) {
            *(int*)((byte*)_this + 60) = nOldMenuBarPixelHeight;
            if (*(AdImpApplicationFrame**)((byte*)_this + 40) != (AdImpApplicationFrame*)null) {
                GetRibbonHeight(*(AdImpApplicationFrame**)((byte*)_this + 40));
            }
            ClearFlagAndInvalidate((AdVisualElementBase*)_this);
        }
        // The caller's cy is replaced. Height is rows times the row height at offset 56, so 2 rows
        // of 22 pixels give 44.
        cy = *(int*)((byte*)_this + 60) * *(int*)((byte*)_this + 56);
        SetElementBounds((AdVisualElementBase*)_this, x, y, cx, cy, uFlags);
    }

    /// <summary>
    /// Preferred width is the current rect width: right at offset 20 minus left at 12. Rows are
    /// counted for the given width when a size is supplied, otherwise for that current width, so a
    /// narrower proposal can yield more rows and more height. Always reports success.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CalculatePreferredSize(AdImpMenuBar* _this, tagSIZE* pPreferredSize, tagSIZE* pGivenSize, int nSizingStage) {
        *(int*)pPreferredSize = *(int*)((byte*)_this + 20) - *(int*)((byte*)_this + 12);
        int newNumMenuBarRows = 0;
        if (pGivenSize != (tagSIZE*)null) {
            newNumMenuBarRows = CountMenuBarRows(_this, *(int*)pGivenSize);
        }
        else {
            newNumMenuBarRows = CountMenuBarRows(_this, *(int*)((byte*)_this + 20) - *(int*)((byte*)_this + 12));
        }
        *(int*)((byte*)pPreferredSize + 4) = newNumMenuBarRows * *(int*)((byte*)_this + 56);
        return true;
    }

    internal static unsafe void ResetSelectionAndInvalidate(AdImpMenuBar* _this) {
        // Acts only when the index at offset 44 is set. Then all four index fields return to -1
        // and the rect at offset 12 is repainted with erase.
        if (*(int*)((byte*)_this + 44) != -1) {
            *(int*)((byte*)_this + 48) = -1;
            *(int*)((byte*)_this + 44) = -1;
            *(int*)((byte*)_this + 88) = -1;
            *(int*)((byte*)_this + 92) = -1;
            InvalidateRect(*(HWND__**)((byte*)_this + 4), (tagRECT*)((byte*)_this + 12), 1);
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasSelectedItem(AdImpMenuBar* _this) {
        // A negative index, including -1, means nothing is selected.
        return *(int*)((byte*)_this + 44) >= 0;
    }

    internal static unsafe void DeactivateMenuBar(AdImpMenuBar* _this) {
        // Focus goes back to the window saved at offset 84. If that window is gone or is the bar
        // itself, the window at offset 8 takes its place.
        if (IsWindow(*(HWND__**)((byte*)_this + 84)) == 0 || *(HWND__**)((byte*)_this + 84) == *(HWND__**)((byte*)_this + 4)) {
            *(HWND__**)((byte*)_this + 84) = *(HWND__**)((byte*)_this + 8);
        }
        *(int*)((byte*)_this + 48) = -1;
        *(int*)((byte*)_this + 44) = -1;
        // Focus moves before flag bits 1, 16, 2 and 128 of the word at offset 136 are cleared and
        // the bar is repainted.
        SetFocus(*(HWND__**)((byte*)_this + 84));
        *(int*)((byte*)_this + 136) = *(int*)((byte*)_this + 136) & -2;
        *(int*)((byte*)_this + 136) = *(int*)((byte*)_this + 136) & -17;
        *(int*)((byte*)_this + 136) = *(int*)((byte*)_this + 136) & -3;
        *(int*)((byte*)_this + 136) = *(int*)((byte*)_this + 136) & -129;
        InvalidateRect(*(HWND__**)((byte*)_this + 4), (tagRECT*)((byte*)_this + 12), 1);
    }

    internal static unsafe void ShowItemPopup(AdImpMenuBar* _this, int nIndex) {
        // Without a menu handle at offset 96 there is nothing to show.
        if (*(HMENU__**)((byte*)_this + 96) == (HMENU__*)null) {
            return;
        }
        int nCount = GetMenuItemCount(*(HMENU__**)((byte*)_this + 96));
        // An index outside the range does nothing. Otherwise flag 128 is set before TrackItemPopup
        // runs; DeactivateMenuBar clears it again.
        if (nIndex < 0 || nIndex > nCount) {
        }
        else {
            *(int*)((byte*)_this + 136) = *(int*)((byte*)_this + 136) | 128;
            TrackItemPopup(_this, nIndex);
        }
    }

    internal static unsafe HMENU__* GetMenuHandle(AdImpMenuBar* _this) {
        return *(HMENU__**)((byte*)_this + 96);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SetFocusState(AdImpMenuBar* _this, [MarshalAs(UnmanagedType.U1)] bool onFocus) {
        *(int*)((byte*)_this + 136) = *(int*)((byte*)_this + 136) & -2;
        // Bit 1 of the flags ends up mirroring onFocus.
        if (onFocus) {
            *(int*)((byte*)_this + 136) = *(int*)((byte*)_this + 136) | 1;
        }
        // Gaining focus restores the index at 44 from the one kept at 48, and losing it clears
        // both to -1. The bar is always repainted and true returned.
        if ((*(int*)((byte*)_this + 136) & 1) != 0) {
            *(int*)((byte*)_this + 44) = *(int*)((byte*)_this + 48);
        }
        else {
            *(int*)((byte*)_this + 48) = -1;
            *(int*)((byte*)_this + 44) = -1;
        }
        InvalidateRect(*(HWND__**)((byte*)_this + 4), (tagRECT*)((byte*)_this + 12), 1);
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsMenuBarFocused(AdImpMenuBar* _this) {
        // Requires both the flag bit and real keyboard focus on the bar window at offset 4.
        return ((*(int*)((byte*)_this + 136) & 1) != 0 && (nint)(*(HWND__**)((byte*)_this + 4)) == (nint)GetFocus());
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsModalLoopActive(AdImpMenuBar* _this) {
        // Tests flag bit 2, which DeactivateMenuBar clears and SelectNextMenuItem reads.
        return (*(int*)((byte*)_this + 136) & 2) != 0;
    }

    /// <summary>
    /// Like DeactivateMenuBar but without moving focus, and only bits 1 and 16 are cleared.
    /// </summary>
    internal static unsafe void ClearSelectionState(AdImpMenuBar* _this) {
        *(int*)((byte*)_this + 48) = -1;
        *(int*)((byte*)_this + 44) = -1;
        *(int*)((byte*)_this + 136) = *(int*)((byte*)_this + 136) & -2;
        *(int*)((byte*)_this + 136) = *(int*)((byte*)_this + 136) & -17;
        InvalidateRect(*(HWND__**)((byte*)_this + 4), (tagRECT*)((byte*)_this + 12), 1);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsPopupSuppressed(AdImpMenuBar* _this) {
        // Tests flag bit 64 of the word at offset 136.
        return (*(int*)((byte*)_this + 136) & 64) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SelectNextMenuItem(AdImpMenuBar* _this) {
        int sIndexFound;
        int nIdx;
        // Bit 16 takes priority and is used up here, so the next call falls through to the pending
        // index at offset 52.
        if ((*(int*)((byte*)_this + 136) & 16) != 0) {
            *(int*)((byte*)_this + 136) = *(int*)((byte*)_this + 136) & -17;
            sIndexFound = -1;
            // Scans the text buffer at offset 144 for the first nIdx where FindCharFrom(' ', nIdx)
            // returns more than nIdx. A result equal to nIdx moves on, and -1 sets 0 and stops.
            // Example: results 0, 1, 3 for nIdx 0, 1, 2 give 2. An empty buffer leaves -1.
            for (nIdx = 0; nIdx < (int)GetBufferLength((std.TextBuffer*)((byte*)_this + 144)); ++nIdx)
            {
                sIndexFound = (int)FindCharFrom((std.TextBuffer*)((byte*)_this + 144), ' ', (uint)nIdx);
                if (-1 == sIndexFound)
                {
                    sIndexFound = 0;
                }
                else
                {
                    if (nIdx < sIndexFound)
                    {
                        sIndexFound = nIdx;
                    }
                    else
                    {
                        continue;
                    }
                }
                break;
            }
            *(int*)((byte*)_this + 48) = sIndexFound;
            *(int*)((byte*)_this + 44) = sIndexFound;
            *(int*)((byte*)_this + 136) = *(int*)((byte*)_this + 136) | 1;
            // The chosen index has been stored in both 44 and 48 and bit 1 set. Focus is taken
            // only if the bar window lacks it.
            if ((nint)(*(HWND__**)((byte*)_this + 4)) != (nint)GetFocus())
            {
                SetFocus(*(HWND__**)((byte*)_this + 4));
            }
            InvalidateRect(*(HWND__**)((byte*)_this + 4), (tagRECT*)((byte*)_this + 12), 1);
            return true;
        }
        else if (-1 != *(int*)((byte*)_this + 52))
        {
            *(int*)((byte*)_this + 48) = *(int*)((byte*)_this + 52);
            *(int*)((byte*)_this + 44) = *(int*)((byte*)_this + 48);
            // The pending index at 52 has become the selection. Bit 1 follows bit 2, and the
            // pending value is then reset to -1 so it applies once.
            if ((*(int*)((byte*)_this + 136) & 2) != 0)
            {
                *(int*)((byte*)_this + 136) = *(int*)((byte*)_this + 136) | 1;
            }
            else
            {
                *(int*)((byte*)_this + 136) = *(int*)((byte*)_this + 136) & -2;
            }
            if ((nint)(*(HWND__**)((byte*)_this + 4)) != (nint)GetFocus())
            {
                SetFocus(*(HWND__**)((byte*)_this + 4));
            }
            InvalidateRect(*(HWND__**)((byte*)_this + 4), (tagRECT*)((byte*)_this + 12), 1);
            *(int*)((byte*)_this + 52) = -1;
            return true;
        }
        else
        {
            // With neither bit 16 nor a pending index, nothing changes and false is returned.
            return false;
        }
    }

    internal static unsafe uint GetListSize(std.NodeList* _This) {
        // The list keeps its element count at offset 24.
        uint result = (uint)*(int*)((byte*)_This + 24);
        return result;
    }

    internal static unsafe std.OrderedMap.iterator* GetBeginIterator(std.OrderedMap* _This,
        std.OrderedMap.iterator* result) {
        // Begin is taken through GetRootSlot, the left link of the head node stored at offset 24.
        MakeIterator(result, *GetRootSlot(_This), _This);
        return result;
    }

    internal static unsafe std.OrderedMap.iterator* GetEndIterator(std.OrderedMap* _This,
        std.OrderedMap.iterator* result) {
        // The head node itself serves as end.
        MakeIterator(result, *(std.NodeBase._Node**)((byte*)_This + 24), _This);
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsTreeEmpty(std.OrderedMap* _This) {
        // The map is empty exactly when the count at offset 28 is zero.
        return !(0u < GetTreeSize(_This));
    }

    internal static unsafe void ClearTreeContents(std.OrderedMap* _This) {
        // Frees every real node below the link RootLink yields. It then points that link, the
        // head's left link and the LeftmostLink slot back at the head and zeroes the count, so the
        // head is left alone.
        EraseSubtree(_This, *RootLink(_This));
        *RootLink(_This) = *(std.NodeBase._Node**)((byte*)_This + 24);
        *(int*)((byte*)_This + 28) = 0;
        *GetRootSlot(_This) =
            *(std.NodeBase._Node**)((byte*)_This + 24);
        *LeftmostLink(_This) =
            *(std.NodeBase._Node**)((byte*)_This + 24);
    }

    internal static unsafe std.MapValue* DereferenceIterator(std.OrderedMap.iterator* _This) {
        std.MapValue* result = DerefIterator(_This);
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreIteratorsEqual(std.OrderedMap.const_iterator* _This, std.OrderedMap.const_iterator* _Right) {
        // Both iterators must be attached to the same map; equal node pointers at offset 4 then
        // mean equal positions.
        if (!HasContainer((std._Iterator_base_aux*)_This) || !HasSameContainer((std._Iterator_base_aux*)_This, (std._Iterator_base_aux*)_Right))
            _invalid_parameter_noinfo();
        bool result = *(std.NodeBase._Node**)((byte*)_This + 4) == *(std.NodeBase._Node**)((byte*)_Right + 4);
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreIteratorsNotEqual(std.OrderedMap.const_iterator* _This, std.OrderedMap.const_iterator* _Right) {
        bool result = !AreIteratorsEqual(_This, _Right);
        return result;
    }

    /// <summary>
    /// Only the container link is reset here; no node is stored.
    /// </summary>
    internal static unsafe std.NodeList.Iterator* ConstructReverseIterator(std.NodeList.Iterator* _This) {
        ResetContainer((std.NodeList.ContainerBase*)_This);
        return _This;
    }

    /// <summary>
    /// Node layout used by these accessors: left link at 0, parent at 4, right at 8, colour byte at
    /// 24, nil flag byte at 25.
    /// </summary>
    internal static unsafe sbyte* GetNodeColor(std.NodeBase._Node* _Pnode) {
        sbyte* result = (sbyte*)((byte*)_Pnode + 24uL);
        return result;
    }

    internal static unsafe sbyte* GetNodeIsNil(std.NodeBase._Node* _Pnode) {
        sbyte* result = (sbyte*)((byte*)_Pnode + 25uL);
        return result;
    }

    internal static unsafe uint* GetNodeValuePointer(std.NodeBase._Node* _Pnode) {
        uint* result = ToUintPointer(NodeValue(_Pnode));
        return result;
    }

    internal static unsafe std.NodeBase._Node** GetNodeLeftSlot(std.NodeBase._Node* _Pnode) {
        std.NodeBase._Node** result = (std.NodeBase._Node**)_Pnode;
        return result;
    }

    internal static unsafe std.NodeBase._Node** GetNodeParentSlot(std.NodeBase._Node* _Pnode) {
        std.NodeBase._Node** result = (std.NodeBase._Node**)((byte*)_Pnode + 4uL);
        return result;
    }

    internal static unsafe std.NodeBase._Node** GetNodeRightSlot(std.NodeBase._Node* _Pnode) {
        std.NodeBase._Node** result = (std.NodeBase._Node**)((byte*)_Pnode + 8uL);
        return result;
    }

    internal static unsafe uint GetTreeSize(std.OrderedMap* _This) {
        uint result = (uint)*(int*)((byte*)_This + 28);
        return result;
    }

    internal static unsafe std.OrderedMap.iterator* FindIteratorByKey(std.OrderedMap* _This, std.OrderedMap.iterator* result, uint* _Keyval) {
        // The node FindLowerBound returns is wrapped as is; no key equality check happens at this
        // level.
        MakeIterator(result, FindLowerBound(_This, _Keyval), _This);
        return result;
    }

    internal static unsafe void EraseSubtree(std.OrderedMap* _This, std.NodeBase._Node* _Rootnode) {
        // Recurses into right subtrees but walks left ones in the loop, so recursion depth follows
        // only right links. It stops at a node whose nil byte is set, which leaves the head
        // sentinel alive. The left link is read before the node is destroyed and freed through the
        // allocator at offset 12.
        for (std.NodeBase._Node* _Pnode = _Rootnode; *GetNodeIsNil(_Pnode) == 0;) {
            EraseSubtree(_This, *GetNodeRightSlot(_Pnode));
            _Rootnode = *GetNodeLeftSlot(_Pnode);
            DestroyNode((std.OrderedMapNodeAllocator*)((byte*)_This + 12L), _Pnode);
            DeallocateNode((std.OrderedMapNodeAllocator*)((byte*)_This + 12L), _Pnode, 1);
            _Pnode = _Rootnode;
        }
    }

    internal static unsafe std.NodeBase._Node** GetRootSlot(std.OrderedMap* _This) {
        // This is the head's left link, which GetBeginIterator treats as the first position and
        // ClearTreeContents resets to the head.
        std.NodeBase._Node** result = GetNodeLeftSlot(*(std.NodeBase._Node**)((byte*)_This + 24));
        return result;
    }
}
