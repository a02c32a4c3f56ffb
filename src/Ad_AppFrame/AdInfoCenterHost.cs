/*
 * Supplies the pieces behind an application frame's child elements. Two binary search trees with
 * rotations are reached through raw byte offsets. A head node, whose pointer is at offset 24 and
 * count at 28, acts as the end marker and holds the tree's own links. Checked iterators keep their
 * node at offset 4 and report misuse through _invalid_parameter_noinfo. On top sit thin element
 * helpers: an info-center host tracking a control window, a menu bar reading help strings from
 * item data, a three-button group posting system commands, and tooltip and GDI+ wrappers. Each
 * element's bounds are written by SetElementBounds as left, top, right, bottom at offsets 12 to
 * 24.
 */
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    /// <summary>
    /// Frees a whole subtree. Each pass recurses into the node's RightLinkSlot child, then moves
    /// down its LeftLinkSlot child, so recursion depth follows right links only and left chains run
    /// in the loop. The loop update makes _Rootnode the node freed in the next pass, and the first
    /// nil node ends it, so a nil argument frees nothing.
    /// </summary>
    internal static void EraseSubtree(std.StringList* tree, std.StringTreeNodes._Node* _Rootnode)
    {
        for (var _Pnode = _Rootnode; *NilFlagPointer(_Pnode) == 0; _Rootnode = _Pnode)
        {
            EraseSubtree(tree, *RightLinkSlot(_Pnode));
            // The left link must be read here, before the node is released, because its memory is
            // gone after the next two calls.
            _Pnode = *LeftLinkSlot(_Pnode);
            // The value is destroyed first (DestroyNode reaches ClearStringNode with no delete
            // flag), then DeallocateNode deletes the node itself; swapping them would touch freed
            // memory.
            DestroyNode((std.StringListNodeAllocator*)((byte*)tree + 12), _Rootnode);
            DeallocateNode((std.StringListNodeAllocator*)((byte*)tree + 12), _Rootnode, 1u);
        }
    }

    /// <summary>
    /// Returns the address of the head node's LeftLinkSlot. The head pointer lives at tree offset
    /// 24, so writes through the result change the head itself, as InitTreeContainer does.
    /// </summary>
    internal static std.StringTreeNodes._Node** GetRightmostLink(std.StringList* tree)
    {
        return LeftLinkSlot(*(std.StringTreeNodes._Node**)((byte*)tree + 24));
    }

    /// <summary>
    /// Rotates at _Wherenode. Its RightLinkSlot child _Pnode takes its place under the same parent,
    /// or as root, and _Wherenode becomes _Pnode's LeftLinkSlot child. _Pnode's former LeftLinkSlot
    /// subtree moves across to _Wherenode's RightLinkSlot, so the in-order sequence is unchanged.
    /// _Wherenode's RightLinkSlot child must be a real node.
    /// </summary>
    internal static void RotateLeft(std.StringList* tree, std.StringTreeNodes._Node* _Wherenode)
    {
        var _Pnode = *RightLinkSlot(_Wherenode);
        *RightLinkSlot(_Wherenode) = *LeftLinkSlot(_Pnode);
        // Only a non-nil moved subtree gets its parent link rewritten; a nil node is left as it
        // is.
        if (*NilFlagPointer(*LeftLinkSlot(_Pnode)) == 0)
            *ParentLinkSlot(*LeftLinkSlot(_Pnode)) = _Wherenode;

        *ParentLinkSlot(_Pnode) = *ParentLinkSlot(_Wherenode);
        // The slot that pointed at _Wherenode is redirected: the tree's root link if _Wherenode
        // was root, else whichever of its parent's two links held it.
        if (_Wherenode == *GetRootLink(tree))
            *GetRootLink(tree) = _Pnode;
        else if (_Wherenode == *LeftLinkSlot(*ParentLinkSlot(_Wherenode)))
            *LeftLinkSlot(*ParentLinkSlot(_Wherenode)) = _Pnode;
        else
            *RightLinkSlot(*ParentLinkSlot(_Wherenode)) = _Pnode;

        *LeftLinkSlot(_Pnode) = _Wherenode;
        *ParentLinkSlot(_Wherenode) = _Pnode;
    }

    /// <summary>
    /// Follows RightLinkSlot links from _Pnode until the next one is nil and returns the last real
    /// node; _Pnode itself must not be nil. DecrementNode uses it on a LeftLinkSlot subtree to
    /// reach the predecessor.
    /// </summary>
    internal static std.StringTreeNodes._Node* FindMinNode(std.StringTreeNodes._Node* _Pnode)
    {
        while (*NilFlagPointer(*RightLinkSlot(_Pnode)) == 0)
            _Pnode = *RightLinkSlot(_Pnode);

        return _Pnode;
    }

    /// <summary>
    /// Mirror of FindMinNode along LeftLinkSlot links; AdvanceIterator uses it on a RightLinkSlot
    /// subtree to reach the in-order successor.
    /// </summary>
    internal static std.StringTreeNodes._Node* FindMaxNode(std.StringTreeNodes._Node* _Pnode)
    {
        while (*NilFlagPointer(*LeftLinkSlot(_Pnode)) == 0)
            _Pnode = *LeftLinkSlot(_Pnode);

        return _Pnode;
    }

    /// <summary>
    /// Returns the head node's RightLinkSlot address; this slot, the one GetRightmostLink returns
    /// and the one GetRootLink returns hold tree-wide links rather than children.
    /// </summary>
    internal static std.StringTreeNodes._Node** GetLeftmostLink(std.StringList* tree)
    {
        return RightLinkSlot(*(std.StringTreeNodes._Node**)((byte*)tree + 24));
    }

    /// <summary>
    /// The root is kept in the head's ParentLinkSlot; InitTreeContainer points it back at the head
    /// for an empty tree.
    /// </summary>
    internal static std.StringTreeNodes._Node** GetRootLink(std.StringList* tree)
    {
        return ParentLinkSlot(*(std.StringTreeNodes._Node**)((byte*)tree + 24));
    }

    /// <summary>
    /// Mirror of RotateLeft. The LeftLinkSlot child rises into _Wherenode's place and _Wherenode
    /// becomes its RightLinkSlot child. The child's old RightLinkSlot subtree moves to _Wherenode's
    /// LeftLinkSlot. The LeftLinkSlot child must be a real node.
    /// </summary>
    internal static void RotateRight(std.StringList* tree, std.StringTreeNodes._Node* _Wherenode)
    {
        var _Pnode = *LeftLinkSlot(_Wherenode);
        *LeftLinkSlot(_Wherenode) = *RightLinkSlot(_Pnode);
        if (*NilFlagPointer(*RightLinkSlot(_Pnode)) == 0)
            *ParentLinkSlot(*RightLinkSlot(_Pnode)) = _Wherenode;

        *ParentLinkSlot(_Pnode) = *ParentLinkSlot(_Wherenode);
        if (_Wherenode == *GetRootLink(tree))
            *GetRootLink(tree) = _Pnode;
        else if (_Wherenode == *RightLinkSlot(*ParentLinkSlot(_Wherenode)))
            *RightLinkSlot(*ParentLinkSlot(_Wherenode)) = _Pnode;
        else
            *LeftLinkSlot(*ParentLinkSlot(_Wherenode)) = _Pnode;

        *RightLinkSlot(_Pnode) = _Wherenode;
        *ParentLinkSlot(_Wherenode) = _Pnode;
    }

    /// <summary>
    /// Both ConstructNativeSlot overloads only return the slot; nothing is written.
    /// </summary>
    internal static std.NativeSlotValue* ConstructNativeSlot(std.NativeSlotValue* slot)
    {
        return slot;
    }

    /// <summary>
    /// Deletes the node memory; the allocator and count are not used, so one call releases exactly
    /// the node passed.
    /// </summary>
    internal static void DeallocateNode(std.StringListNodeAllocator* allocator, std.StringTreeNodes._Node* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Destroys only the node's value: DeallocateNodeStorage calls FreeNode with flags 0, which
    /// clears the value but keeps the memory for DeallocateNode.
    /// </summary>
    internal static void DestroyNode(std.StringListNodeAllocator* allocator, std.StringTreeNodes._Node* _Ptr)
    {
        DeallocateNodeStorage(_Ptr);
    }

    /// <summary>
    /// Builds the mutable iterator through the const constructor, relying on both iterator types
    /// sharing one layout with the node pointer at offset 4.
    /// </summary>
    internal static std.StringList.iterator* MakeIterator(std.StringList.iterator* iter, std.StringTreeNodes._Node* _Pnode, std.StringList* _Plist)
    {
        ConstructConstIterator((std.StringList.const_iterator*)iter, _Pnode, _Plist);
        return iter;
    }

    internal static std.TipMapPair* DerefIterator(std.StringList.iterator* iter)
    {
        return GetIteratorValue((std.StringList.const_iterator*)iter);
    }

    /// <summary>
    /// Resets the iterator's container link, stores the node at offset 4, then attaches the
    /// iterator to _Plist. A null list is reported through _invalid_parameter_noinfo before
    /// AdoptContainer receives it.
    /// </summary>
    internal static std.StringList.const_iterator* ConstructConstIterator(std.StringList.const_iterator* iter, std.StringTreeNodes._Node* _Pnode, std.StringList* _Plist)
    {
        ConstructIteratorBase((std.StringListIteratorBase*)iter);
        *(std.StringTreeNodes._Node**)((byte*)iter + 4) = _Pnode;
        if (_Plist == null)
            _invalid_parameter_noinfo();

        AdoptContainer((std._Iterator_base_aux*)iter, (std._Container_base_aux*)_Plist);
        return iter;
    }

    /// <summary>
    /// Checked dereference. An iterator with no container is reported invalid, and so is one whose
    /// node equals the container's head at offset 24, the end position. Otherwise the value 12
    /// bytes into the node is returned.
    /// </summary>
    internal static std.TipMapPair* GetIteratorValue(std.StringList.const_iterator* iter)
    {
        if (!HasContainer((std._Iterator_base_aux*)iter))
            _invalid_parameter_noinfo();

        // Node pointers are compared as 32-bit ints, matching the 4-byte pointer layout all these
        // offsets assume.
        if (*(int*)((byte*)iter + 4) == *(int*)((byte*)GetIteratorContainer((std._Iterator_base_aux*)iter) + 24))
            _invalid_parameter_noinfo();

        return NodeToValue(*(std.StringTreeNodes._Node**)((byte*)iter + 4));
    }

    internal static std.StringList.const_iterator* IncrementConstIterator(std.StringList.const_iterator* iter)
    {
        AdvanceIterator(iter);
        return iter;
    }

    /// <summary>
    /// Reads the node with no container or end check, unlike GetIteratorValue.
    /// </summary>
    internal static std.StringTreeNodes._Node* GetIteratorNode(std.StringList.const_iterator* iter)
    {
        return *(std.StringTreeNodes._Node**)((byte*)iter + 4);
    }

    internal static std.StringListIteratorBase* ConstructIteratorBase(std.StringListIteratorBase* iterBase)
    {
        ResetIteratorBase((std.IteratorBaseHolder*)iterBase);
        return iterBase;
    }

    /// <summary>
    /// Clears the container bookkeeping through the auxiliary overload, so a new iterator starts
    /// unattached.
    /// </summary>
    internal static std.IteratorBaseHolder* ResetIteratorBase(std.IteratorBaseHolder* holder)
    {
        ResetIteratorBase((std._Iterator_base_aux*)holder);
        return holder;
    }

    /// <summary>
    /// The value begins 12 bytes into the node; DestroyNodeValue clears it at the same offset.
    /// </summary>
    internal static std.TipMapPair* NodeToValue(std.StringTreeNodes._Node* _Pnode)
    {
        return (std.TipMapPair*)((byte*)_Pnode + 12);
    }

    /// <summary>
    /// Sets up an empty tree. A new head node is built, marked nil, and made the root, leftmost and
    /// rightmost link at once, and the count at offset 28 is zeroed. Every walk stops on the head's
    /// nil flag, so with no real nodes the searches below return the head.
    /// </summary>
    internal static void InitTreeContainer(std.StringList* tree)
    {
        *(std.StringTreeNodes._Node**)((byte*)tree + 24) = BuildHeadNode(tree);
        *NilFlagPointer(*(std.StringTreeNodes._Node**)((byte*)tree + 24)) = 1;
        *GetRootLink(tree) = *(std.StringTreeNodes._Node**)((byte*)tree + 24);
        *GetRightmostLink(tree) = *(std.StringTreeNodes._Node**)((byte*)tree + 24);
        *GetLeftmostLink(tree) = *(std.StringTreeNodes._Node**)((byte*)tree + 24);
        *(int*)((byte*)tree + 28) = 0;
    }

    /// <summary>
    /// Returns the first node whose key is not less than _Keyval, or the head when every key is
    /// less. From the root, a smaller node key sends the search to RightLinkSlot; otherwise the
    /// node is remembered and the search goes to LeftLinkSlot. Example: keys 5 at the root, 8 on
    /// its right, searching 6. 5 &lt; 6 goes right; 8 is not less, so it is remembered, and its nil
    /// left link ends the loop, giving 8.
    /// </summary>
    internal static std.StringTreeNodes._Node* FindLowerBound(std.StringList* tree, TIP_MAP_KEY* _Keyval)
    {
        var _Pnode = *GetRootLink(tree);
        var _Wherenode = *(std.StringTreeNodes._Node**)((byte*)tree + 24);
        while (*NilFlagPointer(_Pnode) == 0)
        {
            // The comparator sits at tree offset 8. Only less-than is asked, so an equal key
            // counts as not less and is remembered.
            if (TipKeyLess((TIP_KEY_COMP*)((byte*)tree + 8), TipKeyOfNode(_Pnode), _Keyval))
                _Pnode = *RightLinkSlot(_Pnode);
            else
            {
                _Wherenode = _Pnode;
                _Pnode = *LeftLinkSlot(_Pnode);
            }
        }

        return _Wherenode;
    }

    /// <summary>
    /// The key is the pair's first member, so the same address serves both.
    /// </summary>
    internal static TIP_MAP_KEY* ValueToKey(std.TipMapPair* _Val)
    {
        return (TIP_MAP_KEY*)_Val;
    }

    internal static std.NativeSlotValue* ConstructNativeSlot(std.NativeSlotValue* slot, std.NativeSlotValue* other)
    {
        return slot;
    }

    internal static void DestroyNodePointer(std.AllocatorPointerSlot* allocator, std.StringTreeNodes._Node** _Ptr)
    {
        NoOpDestroy(_Ptr);
    }

    /// <summary>
    /// Default iterator with no container and a null node; the checked operations report it invalid
    /// until it is reassigned.
    /// </summary>
    internal static std.StringList.const_iterator* ConstructConstIterator(std.StringList.const_iterator* iter)
    {
        ConstructIteratorBase((std.StringListIteratorBase*)iter);
        *(std.StringTreeNodes._Node**)((byte*)iter + 4) = null;
        return iter;
    }

    internal static std.StringList.const_iterator* DecrementConstIterator(std.StringList.const_iterator* iter)
    {
        DecrementNode(iter);
        return iter;
    }

    /// <summary>
    /// Steps to the in-order successor, and stepping from the head (end) is reported invalid. With
    /// a real RightLinkSlot child, the successor is that subtree's first node through FindMaxNode.
    /// Otherwise the iterator climbs while the current node is its parent's RightLinkSlot child. It
    /// stops at the first parent reached from the other side, or at the head, which makes it end.
    /// </summary>
    internal static void AdvanceIterator(std.StringList.const_iterator* iter)
    {
        if (!HasContainer((std._Iterator_base_aux*)iter))
            _invalid_parameter_noinfo();

        if (*NilFlagPointer(*(std.StringTreeNodes._Node**)((byte*)iter + 4)) != 0)
            _invalid_parameter_noinfo();
        else if (*NilFlagPointer(*RightLinkSlot(*(std.StringTreeNodes._Node**)((byte*)iter + 4))) == 0)
            *(std.StringTreeNodes._Node**)((byte*)iter + 4) = FindMaxNode(*RightLinkSlot(*(std.StringTreeNodes._Node**)((byte*)iter + 4)));
        else
        {
            std.StringTreeNodes._Node* _Pnode;
            while (true)
            {
                _Pnode = *ParentLinkSlot(*(std.StringTreeNodes._Node**)((byte*)iter + 4));
                // Example: 7 is the RightLinkSlot child of 6, and 6 is the LeftLinkSlot child of
                // 9. The loop climbs from 7 to 6, then stops because 6 is not 9's RightLinkSlot
                // child, and the iterator moves to 9.
                if (*NilFlagPointer(_Pnode) != 0 || *(std.StringTreeNodes._Node**)((byte*)iter + 4) != *RightLinkSlot(_Pnode))
                    break;

                *(std.StringTreeNodes._Node**)((byte*)iter + 4) = _Pnode;
            }

            *(std.StringTreeNodes._Node**)((byte*)iter + 4) = _Pnode;
        }
    }

    /// <summary>
    /// Passes the slot at tree offset 20, which ComputeMaxAllocSize does not read, so every tree
    /// gets the same limit.
    /// </summary>
    internal static uint GetMaxSize(std.StringList* tree)
    {
        return ComputeMaxAllocSize((std.NativeSlotValue*)((byte*)tree + 20));
    }

    internal static std.StringList.iterator* DecrementIterator(std.StringList.iterator* iter)
    {
        DecrementConstIterator((std.StringList.const_iterator*)iter);
        return iter;
    }

    /// <summary>
    /// Steps to the in-order predecessor. From the head (end) it moves to the node in the head's
    /// RightLinkSlot, and if that is nil too the tree is empty and the step is reported invalid.
    /// With a real LeftLinkSlot child it takes that subtree's last node through FindMinNode.
    /// Otherwise it climbs while the current node is its parent's LeftLinkSlot child and moves to
    /// the parent where the climb stops.
    /// </summary>
    internal static void DecrementNode(std.StringList.const_iterator* iter)
    {
        if (!HasContainer((std._Iterator_base_aux*)iter))
            _invalid_parameter_noinfo();

        if (*NilFlagPointer(*(std.StringTreeNodes._Node**)((byte*)iter + 4)) != 0)
        {
            *(std.StringTreeNodes._Node**)((byte*)iter + 4) = *RightLinkSlot(*(std.StringTreeNodes._Node**)((byte*)iter + 4));
            if (*NilFlagPointer(*(std.StringTreeNodes._Node**)((byte*)iter + 4)) != 0)
                _invalid_parameter_noinfo();
        }
        else if (*NilFlagPointer(*LeftLinkSlot(*(std.StringTreeNodes._Node**)((byte*)iter + 4))) == 0)
            *(std.StringTreeNodes._Node**)((byte*)iter + 4) = FindMinNode(*LeftLinkSlot(*(std.StringTreeNodes._Node**)((byte*)iter + 4)));
        else
        {
            std.StringTreeNodes._Node* _Pnode;
            while (true)
            {
                _Pnode = *ParentLinkSlot(*(std.StringTreeNodes._Node**)((byte*)iter + 4));
                if (*NilFlagPointer(_Pnode) != 0 || *(std.StringTreeNodes._Node**)((byte*)iter + 4) != *LeftLinkSlot(_Pnode))
                    break;

                *(std.StringTreeNodes._Node**)((byte*)iter + 4) = _Pnode;
            }

            if (*NilFlagPointer(*(std.StringTreeNodes._Node**)((byte*)iter + 4)) != 0)
                _invalid_parameter_noinfo();
            else
                *(std.StringTreeNodes._Node**)((byte*)iter + 4) = _Pnode;
        }
    }

    /// <summary>
    /// Returns 81037118 whatever the slot holds; the branch that turns a zero count into 1 cannot
    /// run for this constant.
    /// </summary>
    internal static uint ComputeMaxAllocSize(std.NativeSlotValue* slot)
    {
        uint maxCount = 81037118u;
        uint _Size_test;
        if (maxCount > 0u)
            _Size_test = maxCount;
        else
            _Size_test = 1u;

        return _Size_test;
    }

    /// <summary>
    /// The allocator is not used; AllocateNodeBuffer gets the count and a zero second argument.
    /// </summary>
    internal static std.StringTreeNodes._Node* AllocateNodes(std.StringListNodeAllocator* allocator, uint _Count)
    {
        return AllocateNodeBuffer(_Count, 0);
    }

    internal static void ConstructNodePointer(std.AllocatorPointerSlot* allocator, std.StringTreeNodes._Node** _Ptr, std.StringTreeNodes._Node** _Val)
    {
        AllocatePointerSlot(_Ptr, _Val);
    }

    internal static void DeallocateNodeStorage(std.StringTreeNodes._Node* _Ptr)
    {
        FreeNode(_Ptr, 0u);
    }

    internal static void NoOpDestroy(std.StringTreeNodes._Node** _Ptr)
    {
    }

    /// <summary>
    /// These allocator conversions return their first argument unchanged and ignore the other one.
    /// </summary>
    internal static std.AllocatorPointerSlot* CastAllocatorBase(std.AllocatorPointerSlot* allocator, std.NativeSlotValue* other)
    {
        return allocator;
    }

    internal static std.StringListNodeAllocator* CastAllocatorRef(std.StringListNodeAllocator* allocator, std.NativeSlotValue* other)
    {
        return allocator;
    }

    internal static void AllocatePointerSlot(std.StringTreeNodes._Node** _Ptr, std.StringTreeNodes._Node** _Val)
    {
        std.StringTreeNodes._Node** _Ptr_base;
        var _Mem = (void*)_Ptr;
        _Ptr_base = (std.StringTreeNodes._Node**)@new(4u, _Mem);
        if (_Ptr_base != null)
        {
            *_Ptr_base = *_Val;
        }
    }

    internal static std.Allocator* ToAllocatorBaseRef(std.Allocator* allocator, std.NativeSlotValue* other)
    {
        return allocator;
    }

    /// <summary>
    /// Clears the node's value, then deletes the node only when bit 0 of flags is set.
    /// DeallocateNodeStorage passes 0, so the memory outlives this call and stays with the caller.
    /// The node address is returned either way.
    /// </summary>
    internal static void* FreeNode(std.StringTreeNodes._Node* node, uint flags)
    {
        DestroyNodeValue(node);
        if ((flags & 1u) != 0u)
            delete(node);

        return node;
    }

    internal static void DestroyNodeValue(std.StringTreeNodes._Node* node)
    {
        ClearStringNode((std.TipMapPair*)((byte*)node + 12));
    }

    internal static std.StringList.iterator* MakeUncheckedIterator(std.StringList.iterator* iter, std.StringList.iterator* _It)
    {
        std.StringList.iterator* _Unchecked_result;
        std._Unchanged_checked_iterator_base_type_tag _Ignored = new std._Unchanged_checked_iterator_base_type_tag();
        MakeUncheckedIterator(iter, _It, _Ignored);
        _Unchecked_result = iter;
        return _Unchecked_result;
    }

    internal static std.StringList.const_iterator* MakeUncheckedConstIterator(std.StringList.const_iterator* iter, std.StringList.const_iterator* _It)
    {
        std.StringList.const_iterator* _Unchecked_result;
        std._Unchanged_checked_iterator_base_type_tag _Ignored = new std._Unchanged_checked_iterator_base_type_tag();
        MakeUncheckedConstIterator(iter, _It, _Ignored);
        _Unchecked_result = iter;
        return _Unchecked_result;
    }

    internal static std.StringList.iterator* IncrementIterator(std.StringList.iterator* iter)
    {
        IncrementConstIterator((std.StringList.const_iterator*)iter);
        return iter;
    }

    /// <summary>
    /// The converter keeps a GCHandle as a 32-bit int at offset 4. It is rebuilt from that int and
    /// freed, and the field is set to 0 to record that no handle is held.
    /// </summary>
    internal static void FreeStringHandle(StringToWchar* converter)
    {
        var handle = (IntPtr)(*((int*)((byte*)converter + 4)));
        var _Jumpvalue = GCHandle.FromIntPtr(handle);
        _Jumpvalue.Free();
        *((int*)((byte*)converter + 4)) = 0;
    }

    /// <summary>
    /// The wide-character buffer pointer is the converter's first field.
    /// </summary>
    internal static char* GetWcharBuffer(StringToWchar* converter)
    {
        return *((char**)converter);
    }

    /// <summary>
    /// The host adds nothing to base creation, so its result is CreateVisualElement's window check.
    /// </summary>
    internal static bool CreateHostElement(AdInfoCenterHost* host, _ADVE_CREATESTRUCT* lpCreateStruct, AdImpApplicationFrame* pAppFrame)
    {
        var bResult = CreateVisualElement((AdVisualElementBase*)host, lpCreateStruct, pAppFrame);
        return bResult;
    }

    /// <summary>
    /// The frame host pointer is at offset 48 and the control window at 44; tracking is turned off
    /// only when both are set, and neither field is cleared.
    /// </summary>
    internal static void HideHostWindow(AdInfoCenterHost* host)
    {
        if (*((int*)((byte*)host + 48)) != 0 && *((int*)((byte*)host + 44)) != 0)
            SetFrameHostTrack(*(AdApplicationFrameHost**)((byte*)host + 48), false);
    }

    /// <summary>
    /// Does nothing until a control window has been stored at offset 44.
    /// </summary>
    internal static void SetHostEnabled(AdInfoCenterHost* host, int bEnable)
    {
        if (*((int*)((byte*)host + 44)) != 0)
            EnableWindow(*(HWND__**)((byte*)host + 44), bEnable);
    }

    /// <summary>
    /// Returns the frame host's own handle, not the stored control, and null when no frame host is
    /// set.
    /// </summary>
    internal static HWND__* GetHostWindowHandle(AdInfoCenterHost* host)
    {
        HWND__* _Result;
        if (*((int*)((byte*)host + 48)) != 0)
            _Result = GetFrameHostHandle(*(AdApplicationFrameHost**)((byte*)host + 48));
        else
            _Result = null;

        return _Result;
    }

    /// <summary>
    /// Only records the flag at offset 52; nothing here redraws or lays out again.
    /// </summary>
    internal static void SetHostExpanded(AdInfoCenterHost* host, bool bExpand)
    {
        *((bool*)((byte*)host + 52)) = bExpand;
    }

    /// <summary>
    /// Stores hControl only when a frame host exists and its handle equals hControl; any other
    /// window is ignored. Tracking is switched off when a stored control is replaced by null. It is
    /// switched on whenever the stored control is non-null afterwards.
    /// </summary>
    internal static void SetHostControl(AdInfoCenterHost* host, HWND__* hControl)
    {
        if (*((int*)((byte*)host + 48)) == 0)
            return;

        var _Result = GetFrameHostHandle(*(AdApplicationFrameHost**)((byte*)host + 48));
        if (_Result == hControl)
        {
            // Runs before the store so it sees the previous control; hControl can be null here
            // only when the frame host's handle is null too.
            if (*((int*)((byte*)host + 44)) != 0 && hControl == null)
                SetFrameHostTrack(*(AdApplicationFrameHost**)((byte*)host + 48), false);

            *(HWND__**)((byte*)host + 44) = hControl;
            if (*((int*)((byte*)host + 44)) != 0)
                SetFrameHostTrack(*(AdApplicationFrameHost**)((byte*)host + 48), true);
        }
    }

    /// <summary>
    /// Width is right (offset 20) minus left (12), plus the extra width at 56. Example: left 10,
    /// right 110 and extra 5 give 105.
    /// </summary>
    internal static int ComputeHostWidth(AdInfoCenterHost* host)
    {
        int _Result = *((int*)((byte*)host + 20)) - *((int*)((byte*)host + 12)) + *((int*)((byte*)host + 56));
        return _Result;
    }

    // The frame moved to (xPos, yPos) on the screen: the host's control window follows its bounds.
    internal static void ShowInfoCenterContextMenu(AdInfoCenterHost* host, int xPos, int yPos)
    {
        // Position is the element's left and top shifted by xPos and yPos, and size is right minus
        // left by bottom minus top. Flags 20 are SWP_NOZORDER and SWP_NOACTIVATE, so z-order and
        // activation stay. Example: left 10, top 4, xPos 100, yPos 50 place the window at 110, 54.
        if (*((int*)((byte*)host + 44)) != 0)
            SetWindowPos(*(HWND__**)((byte*)host + 44), null, *((int*)((byte*)host + 12)) + xPos, *((int*)((byte*)host + 16)) + yPos, *((int*)((byte*)host + 20)) - *((int*)((byte*)host + 12)), *((int*)((byte*)host + 24)) - *((int*)((byte*)host + 16)), 20u);
    }

    internal static void RefreshInfoCenter(AdInfoCenterHost* host)
    {
        // A null rectangle invalidates the whole client area, and the 1 asks for the background to
        // be erased.
        if (*((int*)((byte*)host + 44)) != 0)
            InvalidateRect(*(HWND__**)((byte*)host + 44), null, 1);
    }

    internal static bool GetMenuItemHelpText(AdMenuBar* menuBar, uint nItemID, char** wszHelpString)
    {
        // The AdMenuBar methods forward to the implementation object held at offset 4.
        var bResult = GetImpMenuItemHelpText(*(AdImpMenuBar**)((byte*)menuBar + 4), nItemID, wszHelpString);
        return bResult;
    }

    internal static bool GetMenuItemHelpByHandle(AdMenuBar* menuBar, HMENU__* hMenu, uint nMenuItemId)
    {
        var bResult = GetImpMenuItemHelpByHandle(*(AdImpMenuBar**)((byte*)menuBar + 4), hMenu, nMenuItemId);
        return bResult;
    }

    internal static bool IsMenuBarActive(AdMenuBar* menuBar)
    {
        var bResult = HasSelectedItem(*(AdImpMenuBar**)((byte*)menuBar + 4));
        return bResult;
    }

    internal static void SetMenuBarVisible(AdMenuBar* menuBar, bool bShow)
    {
        SetImpMenuBarVisible(*(AdImpMenuBar**)((byte*)menuBar + 4), bShow);
    }

    internal static bool IsMenuBarShown(AdMenuBar* menuBar)
    {
        var bResult = IsPopupSuppressed(*(AdImpMenuBar**)((byte*)menuBar + 4));
        return bResult;
    }

    // A menu item's help text is the string that its item data points at (MIIM_DATA).
    internal static bool GetImpMenuItemHelpText(AdImpMenuBar* menuBar, uint nItemID, char** wszHelpString)
    {
        // cbSize 48 is the 32-bit MENUITEMINFOW size, and fMask 32 asks only for dwItemData.
        tagMENUITEMINFOW info = default;
        info.cbSize = 48u;
        info.fMask = 32u;
        // The 0 for fByPosition makes nItemID a command identifier rather than a position. A
        // failed lookup or zero item data returns false and leaves *wszHelpString untouched; on
        // success the caller receives the item-data pointer itself, and no string is copied.
        if (GetMenuItemInfoW(*(HMENU__**)((byte*)menuBar + 96), nItemID, 0, &info) == 0 || info.dwItemData == 0u)
            return false;

        *wszHelpString = (char*)info.dwItemData;
        return true;
    }

    /// <summary>
    /// Same lookup as GetImpMenuItemHelpText but on the menu passed in, with menuBar unused; it
    /// only reports whether item data exists.
    /// </summary>
    internal static bool GetImpMenuItemHelpByHandle(AdImpMenuBar* menuBar, HMENU__* hMenu, uint nMenuItemId)
    {
        tagMENUITEMINFOW info = default;
        info.cbSize = 48u;
        info.fMask = 32u;
        var bResult = GetMenuItemInfoW(hMenu, nMenuItemId, 0, &info) != 0 && info.dwItemData != 0u;
        return bResult;
    }

    // Flag 64 of the menu bar: shown (IsMenuBarShown); the frame lays its elements out again.
    internal static void SetImpMenuBarVisible(AdImpMenuBar* menuBar, bool bShow)
    {
        *((int*)((byte*)menuBar + 136)) &= -65;
        // The bit is cleared first, so hiding leaves it off and showing sets it whatever it held
        // before.
        if (bShow)
            *((int*)((byte*)menuBar + 136)) |= 64;

        SetVisible((AdVisualElementBase*)menuBar, bShow);
        // The layout pass runs only when the element knows its frame at offset 40.
        if (*((int*)((byte*)menuBar + 40)) != 0)
            InvalidateFrameLayout(*(AdImpApplicationFrame**)((byte*)menuBar + 40));
    }

    internal static std.MapContainer.iterator* GetBeginIterator(std.MapContainer* map, std.MapContainer.iterator* result)
    {
        // Begin is the node in the head's left link, which GetMapRootLink reads.
        InitMapIterator(result, *GetMapRootLink(map), map);
        return result;
    }

    internal static std.MapContainer.iterator* GetEndIterator(std.MapContainer* map, std.MapContainer.iterator* result)
    {
        // End is the head node at map offset 24.
        InitMapIterator(result, *(std.MapTreeNodes._Node**)((byte*)map + 24), map);
        return result;
    }

    internal static bool IsMapEmpty(std.MapContainer* map)
    {
        var bResult = GetMapSize(map) == 0u ? 1 : 0;
        return bResult != 0;
    }

    internal static std.MapContainerValue* DerefMapIterator(std.MapContainer.iterator* iter)
    {
        return DerefMapConstIterator(iter);
    }

    internal static bool IsMapIteratorNotEqual(std.MapContainer.const_iterator* iter, std.MapContainer.const_iterator* _Right)
    {
        var bResult = IsMapIteratorEqual(iter, _Right) ? 0 : 1;
        return bResult != 0;
    }

    /// <summary>
    /// Map node layout: left link at 0, parent at 4, right at 8, value at 12, and the nil flag byte
    /// at 21.
    /// </summary>
    internal static sbyte* GetNodeNilFlag(std.MapTreeNodes._Node* _Pnode)
    {
        return (sbyte*)((byte*)_Pnode + 21);
    }

    internal static std.MapTreeNodes._Node** GetNodeLeftLink(std.MapTreeNodes._Node* _Pnode)
    {
        return (std.MapTreeNodes._Node**)_Pnode;
    }

    internal static std.MapTreeNodes._Node** GetNodeRightLink(std.MapTreeNodes._Node* _Pnode)
    {
        return (std.MapTreeNodes._Node**)((byte*)_Pnode + 8);
    }

    internal static uint GetMapSize(std.MapContainer* map)
    {
        return (uint)(*((int*)((byte*)map + 28)));
    }

    internal static std.MapTreeNodes._Node** GetMapRootLink(std.MapContainer* map)
    {
        return GetNodeLeftLink(*(std.MapTreeNodes._Node**)((byte*)map + 24));
    }

    internal static std.MapContainer.iterator* InitMapIterator(std.MapContainer.iterator* iter, std.MapTreeNodes._Node* _Pnode, std.MapContainer* _Plist)
    {
        InitMapConstIterator((std.MapContainer.const_iterator*)iter, _Pnode, _Plist);
        return iter;
    }

    internal static std.MapContainerValue* DerefMapConstIterator(std.MapContainer.iterator* iter)
    {
        return GetMapConstValue((std.MapContainer.const_iterator*)iter);
    }

    internal static std.MapContainer.iterator* IncrementMapIterator(std.MapContainer.iterator* iter)
    {
        IncrementMapConstIterator((std.MapContainer.const_iterator*)iter);
        return iter;
    }

    /// <summary>
    /// Both iterators must be attached and belong to the same container, else the comparison is
    /// reported invalid. Equality is then identity of their nodes at offset 4.
    /// </summary>
    internal static bool IsMapIteratorEqual(std.MapContainer.const_iterator* iter, std.MapContainer.const_iterator* _Right)
    {
        if (!HasContainer((std._Iterator_base_aux*)iter) || !HasSameContainer((std._Iterator_base_aux*)iter, (std._Iterator_base_aux*)_Right))
            _invalid_parameter_noinfo();

        var bResult = *((int*)((byte*)iter + 4)) == *((int*)((byte*)_Right + 4)) ? 1 : 0;
        return bResult != 0;
    }

    internal static std.MapTreeNodes._Node** GetNodeParentLink(std.MapTreeNodes._Node* _Pnode)
    {
        return (std.MapTreeNodes._Node**)((byte*)_Pnode + 4);
    }

    internal static std.MapContainerValue* GetNodeValue(std.MapTreeNodes._Node* _Pnode)
    {
        return (std.MapContainerValue*)((byte*)_Pnode + 12);
    }

    /// <summary>
    /// Same steps as the string tree's ConstructConstIterator: reset the base, store the node,
    /// report a null map, attach.
    /// </summary>
    internal static std.MapContainer.const_iterator* InitMapConstIterator(std.MapContainer.const_iterator* iter, std.MapTreeNodes._Node* _Pnode, std.MapContainer* _Plist)
    {
        ResetSetIterator((std.MapIteratorBase*)iter);
        *(std.MapTreeNodes._Node**)((byte*)iter + 4) = _Pnode;
        if (_Plist == null)
            _invalid_parameter_noinfo();

        AdoptContainer((std._Iterator_base_aux*)iter, (std._Container_base_aux*)_Plist);
        return iter;
    }

    /// <summary>
    /// Dereferencing an unattached iterator, or end (the head at map offset 24), is reported
    /// invalid.
    /// </summary>
    internal static std.MapContainerValue* GetMapConstValue(std.MapContainer.const_iterator* iter)
    {
        if (!HasContainer((std._Iterator_base_aux*)iter))
            _invalid_parameter_noinfo();

        if (*((int*)((byte*)iter + 4)) == *((int*)((byte*)GetIteratorContainer((std._Iterator_base_aux*)iter) + 24)))
            _invalid_parameter_noinfo();

        return GetNodeValue(*(std.MapTreeNodes._Node**)((byte*)iter + 4));
    }

    internal static std.MapContainer.const_iterator* IncrementMapConstIterator(std.MapContainer.const_iterator* iter)
    {
        AdvanceMapNode(iter);
        return iter;
    }

    /// <summary>
    /// Map version of AdvanceIterator. With a real right child, the successor is that subtree's
    /// leftmost node. Otherwise it climbs while the current node is its parent's right child, and
    /// reaching the head makes the iterator end. Advancing end itself is reported invalid.
    /// </summary>
    internal static void AdvanceMapNode(std.MapContainer.const_iterator* iter)
    {
        if (!HasContainer((std._Iterator_base_aux*)iter))
            _invalid_parameter_noinfo();

        if (*GetNodeNilFlag(*(std.MapTreeNodes._Node**)((byte*)iter + 4)) != 0)
            _invalid_parameter_noinfo();
        else if (*GetNodeNilFlag(*GetNodeRightLink(*(std.MapTreeNodes._Node**)((byte*)iter + 4))) == 0)
            *(std.MapTreeNodes._Node**)((byte*)iter + 4) = FindMapLeftmost(*GetNodeRightLink(*(std.MapTreeNodes._Node**)((byte*)iter + 4)));
        else
        {
            std.MapTreeNodes._Node* _Pnode;
            while (true)
            {
                _Pnode = *GetNodeParentLink(*(std.MapTreeNodes._Node**)((byte*)iter + 4));
                if (*GetNodeNilFlag(_Pnode) != 0 || *(std.MapTreeNodes._Node**)((byte*)iter + 4) != *GetNodeRightLink(_Pnode))
                    break;

                *(std.MapTreeNodes._Node**)((byte*)iter + 4) = _Pnode;
            }

            *(std.MapTreeNodes._Node**)((byte*)iter + 4) = _Pnode;
        }
    }

    /// <summary>
    /// Follows left links until the next one is nil; _Pnode must be a real node.
    /// </summary>
    internal static std.MapTreeNodes._Node* FindMapLeftmost(std.MapTreeNodes._Node* _Pnode)
    {
        while (*GetNodeNilFlag(*GetNodeLeftLink(_Pnode)) == 0)
            _Pnode = *GetNodeLeftLink(_Pnode);

        return _Pnode;
    }

    /// <summary>
    /// Returns the base creation result unchanged; the group does no setup of its own here.
    /// </summary>
    internal static bool CreateButtonGroup(AdSystemButtonGroup* group, _ADVE_CREATESTRUCT* lpCreateStruct, AdImpApplicationFrame* pAppFrame)
    {
        bool _Result;
        if (!CreateVisualElement((AdVisualElementBase*)group, lpCreateStruct, pAppFrame))
            _Result = false;
        else
            _Result = true;

        return _Result;
    }

    /// <summary>
    /// The bitmap handle at offset 60 is deleted and zeroed, so a repeat call skips it; the base
    /// dispose does nothing.
    /// </summary>
    internal static void DestroyButtonGroup(AdSystemButtonGroup* group)
    {
        if (*((int*)((byte*)group + 60)) != 0)
        {
            DeleteObject(*(void**)((byte*)group + 60));
            *((int*)((byte*)group + 60)) = 0;
        }

        NoOpElementDispose((AdVisualElementBase*)group);
    }

    /// <summary>
    /// Each of the three buttons gets a third of the width, remainder dropped, and the full cy as
    /// height. Example: cx 100 gives buttons 33 wide covering x 0-32, 33-65 and 66-98. The bounds
    /// go through SetElementBounds with the same flags, then hover and press are cleared and the
    /// group is redrawn.
    /// </summary>
    internal static void LayoutButtonGroup(AdSystemButtonGroup* group, int x, int y, int cx, int cy, uint uFlags)
    {
        *((int*)((byte*)group + 52)) = cx / 3;
        *((int*)((byte*)group + 56)) = cy;
        SetElementBounds((AdVisualElementBase*)group, x, y, cx, cy, uFlags);
        ClearButtonState(group);
    }

    /// <summary>
    /// Maps x, relative to the group, to the hot button at offset 44: 1 for the first third, 2 for
    /// the second, 3 beyond. Only a change of hot button redraws, so moving within one button
    /// repaints nothing.
    /// </summary>
    internal static void HandleButtonHover(AdSystemButtonGroup* group, int x, int y)
    {
        if (x < *((int*)((byte*)group + 52)))
        {
            if (1 != *((int*)((byte*)group + 44)))
            {
                *((int*)((byte*)group + 44)) = 1;
                InvalidateRect(*(HWND__**)((byte*)group + 4), (tagRECT*)((byte*)group + 12), 1);
            }
        }
        else if (x < *((int*)((byte*)group + 52)) * 2)
        {
            if (2 != *((int*)((byte*)group + 44)))
            {
                uint uStyle = 0u;
                // Without a frame at offset 40 the states stay 0, so the bit test below fails.
                if (*((int*)((byte*)group + 40)) != 0)
                    uStyle = GetFrameStates(*(AdImpApplicationFrame**)((byte*)group + 40));

                int bResult;
                if (0u != (uStyle & 1u))
                    bResult = 1;
                else
                    bResult = 0;

                bool bMaximized = bResult != 0;
                *((int*)((byte*)group + 44)) = 2;
                // When bit 1 of the frame states is set, the middle button never becomes hot: the
                // 2 written just before is replaced by 0, though the rectangle is still repainted.
                if (bMaximized)
                {
                    *((int*)((byte*)group + 44)) = 0;
                }

                InvalidateRect(*(HWND__**)((byte*)group + 4), (tagRECT*)((byte*)group + 12), 1);
            }
        }
        else if (3 != *((int*)((byte*)group + 44)))
        {
            *((int*)((byte*)group + 44)) = 3;
            InvalidateRect(*(HWND__**)((byte*)group + 4), (tagRECT*)((byte*)group + 12), 1);
        }
    }

    /// <summary>
    /// Clears both the hot (44) and pressed (48) button and repaints the group's rectangle at
    /// offset 12.
    /// </summary>
    internal static void ClearButtonState(AdSystemButtonGroup* group)
    {
        *((int*)((byte*)group + 44)) = 0;
        *((int*)((byte*)group + 48)) = 0;
        InvalidateRect(*(HWND__**)((byte*)group + 4), (tagRECT*)((byte*)group + 12), 1);
    }

    /// <summary>
    /// Records the pressed button at offset 48 using the same thirds as HandleButtonHover. A press
    /// on the middle button records 0 when bit 1 of the frame states is set, so its release posts
    /// nothing.
    /// </summary>
    internal static void HandleButtonPress(AdSystemButtonGroup* group, int x, int y)
    {
        if (x < *((int*)((byte*)group + 52)))
            *((int*)((byte*)group + 48)) = 1;
        else if (x < *((int*)((byte*)group + 52)) * 2)
        {
            int _Size_test;
            uint uStyle = 0u;
            if (*((int*)((byte*)group + 40)) != 0)
                uStyle = GetFrameStates(*(AdImpApplicationFrame**)((byte*)group + 40));

            int bResult;
            if (0u != (uStyle & 1u))
                bResult = 1;
            else
                bResult = 0;

            bool bMaximized = bResult != 0;
            if (bMaximized)
                _Size_test = 0;
            else
                _Size_test = 2;

            *((int*)((byte*)group + 48)) = _Size_test;
        }
        else
            *((int*)((byte*)group + 48)) = 3;

        InvalidateRect(*(HWND__**)((byte*)group + 4), (tagRECT*)((byte*)group + 12), 1);
    }

    /// <summary>
    /// A release outside the three buttons cancels the press. Inside, a command is posted only when
    /// the release lands on the button that was pressed, and the pressed state is cleared
    /// afterwards either way.
    /// </summary>
    internal static void HandleButtonRelease(AdSystemButtonGroup* group, int x, int y)
    {
        // Example with buttons 33 wide and 20 high: a release at x 99 or y 20 counts as outside
        // and only clears the press.
        if (y < 0 || y >= *((int*)((byte*)group + 56)) || x < 0 || x >= *((int*)((byte*)group + 52)) * 3)
            *((int*)((byte*)group + 48)) = 0;
        else
        {
            uint uStyle = 0u;
            if (*((int*)((byte*)group + 40)) != 0)
                uStyle = GetFrameStates(*(AdImpApplicationFrame**)((byte*)group + 40));

            int bResult;
            if (0u != (uStyle & 1u))
                bResult = 1;
            else
                bResult = 0;

            bool bMaximized = bResult != 0;
            // The first button posts SC_MINIMIZE (61472) and the third SC_CLOSE (61536), both as
            // WM_SYSCOMMAND (274) to the window at offset 8.
            if (x < *((int*)((byte*)group + 52)))
            {
                if (1 == *((int*)((byte*)group + 48)))
                    PostMessageW(*(HWND__**)((byte*)group + 8), 274u, 61472u, 0);
            }
            else if (x < *((int*)((byte*)group + 52)) * 2)
            {
                if (2 == *((int*)((byte*)group + 48)) && 0 == (bMaximized ? 1 : 0))
                {
                    // The middle button toggles: SC_RESTORE (61728) when that window is zoomed,
                    // SC_MAXIMIZE (61488) otherwise, and only while bit 1 of the frame states is
                    // clear.
                    if (IsZoomed(*(HWND__**)((byte*)group + 8)) != 0)
                        PostMessageW(*(HWND__**)((byte*)group + 8), 274u, 61728u, 0);
                    else
                        PostMessageW(*(HWND__**)((byte*)group + 8), 274u, 61488u, 0);

                    InvalidateRect(*(HWND__**)((byte*)group + 4), (tagRECT*)((byte*)group + 12), 1);
                }
            }
            else if (3 == *((int*)((byte*)group + 48)))
                PostMessageW(*(HWND__**)((byte*)group + 8), 274u, 61536u, 0);

            *((int*)((byte*)group + 48)) = 0;
        }
    }

    /// <summary>
    /// Loads the bitmap resource by numeric id at default size into offset 60 and reports whether a
    /// handle came back. Type 0 is IMAGE_BITMAP and 8192 is LR_CREATEDIBSECTION.
    /// </summary>
    internal static bool LoadButtonBitmap(AdSystemButtonGroup* group, HINSTANCE__* hInstRsrc, uint uRsrcId)
    {
        *(void**)((byte*)group + 60) = LoadImageW(hInstRsrc, (char*)(ushort)uRsrcId, 0u, 0, 0, 8192u);
        if (*((int*)((byte*)group + 60)) != 0)
            IsBitmapValid(*(HBITMAP__**)((byte*)group + 60));

        int _Size_test;
        if (*((int*)((byte*)group + 60)) != 0)
            _Size_test = 1;
        else
            _Size_test = 0;

        var bResult = _Size_test != 0;
        return bResult;
    }

    /// <summary>
    /// Without an implementation object at offset 4, the provider is dropped.
    /// </summary>
    internal static void SetToolTipProvider(AdToolTip* toolTip, AdToolTipContentProvider* pContentProvider)
    {
        if (*((int*)((byte*)toolTip + 4)) == 0)
            return;

        SetContentProvider(*(AdImpToolTip**)((byte*)toolTip + 4), pContentProvider);
    }

    /// <summary>
    /// The three tooltip settings below take no tooltip instance; they pass straight to shared
    /// helpers.
    /// </summary>
    internal static void EnableToolTips(int bToolTipsFlag)
    {
        SetToolTipsFlag(bToolTipsFlag);
    }

    internal static uint GetToolTipDelay()
    {
        var _Result = GetDefaultDelay();
        return _Result;
    }

    internal static void SetToolTipDelay(uint nDelay)
    {
        SetDefaultDelay(nDelay);
    }

    /// <summary>
    /// -16777216 is 0xFF000000: alpha 255 with zero red, green and blue, opaque black in ARGB.
    /// </summary>
    internal static Gdiplus.Color* ResetColorToBlack(Gdiplus.Color* color)
    {
        *((int*)color) = -16777216;
        return color;
    }

    /// <summary>
    /// The uint is stored bit for bit through the int cast; values above int.MaxValue become
    /// negative ints without losing bits.
    /// </summary>
    internal static void SetColorValue(Gdiplus.Color* color, uint argb)
    {
        *((int*)color) = (int)argb;
    }

    /// <summary>
    /// The native pointer at offset 0 is zeroed before the create call writes it, and the returned
    /// status is kept at offset 4 as the object's last status.
    /// </summary>
    internal static Gdiplus.ImageAttributes* CreateImageAttributes(Gdiplus.ImageAttributes* attributes)
    {
        *((int*)attributes) = 0;
        *((int*)((byte*)attributes + 4)) = (int)GdipCreateImageAttributes((Gdiplus.GpImageAttributes**)attributes);
        return attributes;
    }

    internal static void DisposeImageAttributes(Gdiplus.ImageAttributes* attributes)
    {
        GdipDisposeImageAttributes(*(Gdiplus.GpImageAttributes**)attributes);
    }

    internal static Gdiplus.Status SetImageColorKeys(Gdiplus.ImageAttributes* attributes, Gdiplus.Color* colorLow, Gdiplus.Color* colorHigh, Gdiplus.ColorAdjustType type)
    {
        // Enable flag 1 turns the color key on for the given adjust type, with the key range
        // running from the low to the high ARGB value.
        var _Result = RecordGdiplusStatus(attributes, GdipSetImageAttributesColorKeys(*(Gdiplus.GpImageAttributes**)attributes, type, 1, GetColorArgb(colorLow), GetColorArgb(colorHigh)));
        return _Result;
    }

    internal static Gdiplus.Status SetImageRemapTable(Gdiplus.ImageAttributes* attributes, uint mapSize, Gdiplus.ColorMap* map, Gdiplus.ColorAdjustType type)
    {
        var _Result = RecordGdiplusStatus(attributes, GdipSetImageAttributesRemapTable(*(Gdiplus.GpImageAttributes**)attributes, type, 1, mapSize, map));
        return _Result;
    }

    internal static Gdiplus.Status SetImageWrapMode(Gdiplus.ImageAttributes* attributes, Gdiplus.WrapMode wrap, Gdiplus.Color* color, int clamp)
    {
        var argb = GetColorArgb(color);
        var _Result = RecordGdiplusStatus(attributes, GdipSetImageAttributesWrapMode(*(Gdiplus.GpImageAttributes**)attributes, wrap, argb, clamp));
        return _Result;
    }

    /// <summary>
    /// Only a failure is stored at offset 4, so a later Ok never overwrites an earlier error; the
    /// status is returned either way.
    /// </summary>
    internal static Gdiplus.Status RecordGdiplusStatus(Gdiplus.ImageAttributes* attributes, Gdiplus.Status status)
    {
        Gdiplus.Status _Result;
        if (status != 0)
        {
            *((int*)((byte*)attributes + 4)) = (int)status;
            _Result = status;
        }
        else
            _Result = status;

        return _Result;
    }

    internal static void DisposeTextureBrush(Gdiplus.TextureBrush* brush)
    {
        DeleteBrush((Gdiplus.Brush*)brush);
    }

    internal static Gdiplus.Status RestoreGraphicsState(Gdiplus.Graphics* graphics, uint gstate)
    {
        var _Result = SetGraphicsStatus(graphics, GdipRestoreGraphics(*(Gdiplus.GpGraphics**)graphics, gstate));
        return _Result;
    }

    /// <summary>
    /// All five 32-bit fields start at zero; the first holds the module handle that
    /// ReleaseVistaHelper frees.
    /// </summary>
    internal static AdVistaAPIHelper* InitVistaHelper(AdVistaAPIHelper* helper)
    {
        *((int*)helper) = 0;
        *((int*)((byte*)helper + 4)) = 0;
        *((int*)((byte*)helper + 8)) = 0;
        *((int*)((byte*)helper + 12)) = 0;
        *((int*)((byte*)helper + 16)) = 0;
        return helper;
    }

    /// <summary>
    /// The handle is zeroed after FreeLibrary, so a second release does nothing.
    /// </summary>
    internal static void ReleaseVistaHelper(AdVistaAPIHelper* helper)
    {
        if (*((int*)helper) != 0)
        {
            FreeLibrary(*(HINSTANCE__**)helper);
            *((int*)helper) = 0;
        }
    }

    internal static void NoOpElementDispose(AdVisualElementBase* element)
    {
    }

    // The base element's creation: it draws in the frame's window (+4), sends its commands to the
    // main frame window (+8), knows its frame (+40), takes the create struct's size and starts
    // visible and enabled.
    internal static bool CreateVisualElement(AdVisualElementBase* element, _ADVE_CREATESTRUCT* lpCreateStruct, AdImpApplicationFrame* pAppFrame)
    {
        *(HWND__**)((byte*)element + 4) = pAppFrame != null ? GetFrameWindow(pAppFrame) : null;
        *(HWND__**)((byte*)element + 8) = *(HWND__**)((byte*)lpCreateStruct + 4);
        *(AdImpApplicationFrame**)((byte*)element + 40) = pAppFrame;
        SetElementBounds(element, 0, 0, *((int*)((byte*)lpCreateStruct + 12)), *((int*)((byte*)lpCreateStruct + 16)), 0u);
        *((int*)((byte*)element + 28)) |= StateVisible | StateEnabled;
        // With a null frame the drawing window stays null, so IsWindow fails and creation returns
        // false although every field was set.
        return IsWindow(*(HWND__**)((byte*)element + 4)) != 0;
    }

    /// <summary>
    /// Flag 2 keeps the position and flag 1 keeps the size, the SWP_NOMOVE and SWP_NOSIZE values.
    /// Right and bottom come from the stored left and top, so with flag 2, left 10 and cx 50, right
    /// becomes 60 whatever x is. With flag 1 alone the position moves but right and bottom stay, so
    /// the size changes.
    /// </summary>
    internal static void SetElementBounds(AdVisualElementBase* element, int x, int y, int cx, int cy, uint uFlags)
    {
        if ((uFlags & 2u) == 0u)
        {
            *((int*)((byte*)element + 12)) = x;
            *((int*)((byte*)element + 16)) = y;
        }

        if ((uFlags & 1u) == 0u)
        {
            *((int*)((byte*)element + 20)) = *((int*)((byte*)element + 12)) + cx;
            *((int*)((byte*)element + 24)) = *((int*)((byte*)element + 16)) + cy;
        }
    }
}
