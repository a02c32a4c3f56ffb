/*
 * Provides unsafe static helpers over structures laid out at fixed byte offsets. The first group
 * maintains binary search trees that use a sentinel head node, marked by a nonzero nil flag: it
 * rotates nodes, walks to extreme nodes, finds lower bounds, resets a container to empty, and
 * builds iterators that check they belong to a container before they move or are read. The second
 * group drives a quick-access toolbar through a frame host and an AdImpToolTip whose managed
 * ToolTip and TimerMgr live behind GCHandles stored in native memory. Most tooltip calls create
 * the ToolTip on first use and do nothing when it is absent.
 */
using System;
using System.Runtime.InteropServices;
using std;

internal unsafe partial class Module1
{
    /// <summary>
    /// Rotates the subtree at _Wherenode to the left. Its right child e takes its place, and e's
    /// old left subtree becomes _Wherenode's right subtree. The parent link of that moved subtree
    /// is rewritten only when it is a real node, so the shared nil head is never given a parent.
    /// The last branch re-points the root link or the correct child slot of the old parent.
    /// In-order order is kept: for A(x, B(y, z)) the result is B(A(x, y), z).
    /// </summary>
    internal static void RotateLeft(OrderedMap* c, NodeBase._Node* _Wherenode)
    {
        NodeBase._Node* e = *GetNodeRightSlot(_Wherenode);
        *GetNodeRightSlot(_Wherenode) = *GetNodeLeftSlot(e);
        // Moving e's left subtree under _Wherenode needs a parent fix-up, but only for a real
        // node.
        if (*GetNodeIsNil(*GetNodeLeftSlot(e)) == 0)
        {
            *GetNodeParentSlot(*GetNodeLeftSlot(e)) = _Wherenode;
        }
        *GetNodeParentSlot(e) = *GetNodeParentSlot(_Wherenode);
        // e replaces _Wherenode in whichever slot referred to it: the root link when it was the
        // root, otherwise its parent's left or right child slot.
        if (_Wherenode == *RootLink(c))
        {
            *RootLink(c) = e;
        }
        else if (_Wherenode == *GetNodeLeftSlot(*GetNodeParentSlot(_Wherenode)))
        {
            *GetNodeLeftSlot(*GetNodeParentSlot(_Wherenode)) = e;
        }
        else
        {
            *GetNodeRightSlot(*GetNodeParentSlot(_Wherenode)) = e;
        }
        *GetNodeLeftSlot(e) = _Wherenode;
        *GetNodeParentSlot(_Wherenode) = e;
    }
    /// <summary>
    /// Follows right links until the next right child is the nil head, and returns the last real
    /// node. This is the largest key in the subtree under the ordering FindLowerBound uses.
    /// PrevConstIterator uses it on a left subtree to find the in-order predecessor. _Pnode must be
    /// a real node.
    /// </summary>
    internal static NodeBase._Node* LeftmostNode(NodeBase._Node* _Pnode)
    {
        NodeBase._Node* c;
        while (*GetNodeIsNil(*GetNodeRightSlot(_Pnode)) == 0)
        {
            _Pnode = *GetNodeRightSlot(_Pnode);
        }
        c = _Pnode;
        return c;
    }
    /// <summary>
    /// Follows left links until the next left child is nil, giving the smallest key in the subtree.
    /// DecrementConst uses it on a right subtree to find the in-order successor.
    /// </summary>
    internal static NodeBase._Node* RightmostNode(NodeBase._Node* _Pnode)
    {
        NodeBase._Node* c;
        while (*GetNodeIsNil(*GetNodeLeftSlot(_Pnode)) == 0)
        {
            _Pnode = *GetNodeLeftSlot(_Pnode);
        }
        c = _Pnode;
        return c;
    }
    /// <summary>
    /// Returns the address of the head node's right slot, so callers can read or replace that
    /// extreme link. An empty tree points it back at the head.
    /// </summary>
    internal static NodeBase._Node** LeftmostLink(OrderedMap* c)
    {
        NodeBase._Node** e;
        e = GetNodeRightSlot(c->_Myhead);
        return e;
    }
    /// <summary>
    /// The head's parent slot holds the tree root. It holds the head itself when the tree is empty,
    /// and RotateLeft and EraseNodeMirrored rewrite it when the root changes.
    /// </summary>
    internal static NodeBase._Node** RootLink(OrderedMap* c)
    {
        NodeBase._Node** e;
        e = GetNodeParentSlot(c->_Myhead);
        return e;
    }
    /// <summary>
    /// Mirror image of RotateLeft, a right rotation. The left child e rises into _Wherenode's
    /// position, e's right subtree moves to _Wherenode's left, and _Wherenode becomes e's right
    /// child. For B(A(x, y), z) the result is A(x, B(y, z)), and in-order order is unchanged.
    /// </summary>
    internal static void EraseNodeMirrored(OrderedMap* c, NodeBase._Node* _Wherenode)
    {
        NodeBase._Node* e = *GetNodeLeftSlot(_Wherenode);
        *GetNodeLeftSlot(_Wherenode) = *GetNodeRightSlot(e);
        if (*GetNodeIsNil(*GetNodeRightSlot(e)) == 0)
        {
            *GetNodeParentSlot(*GetNodeRightSlot(e)) = _Wherenode;
        }
        *GetNodeParentSlot(e) = *GetNodeParentSlot(_Wherenode);
        if (_Wherenode == *RootLink(c))
        {
            *RootLink(c) = e;
        }
        else if (_Wherenode == *GetNodeRightSlot(*GetNodeParentSlot(_Wherenode)))
        {
            *GetNodeRightSlot(*GetNodeParentSlot(_Wherenode)) = e;
        }
        else
        {
            *GetNodeLeftSlot(*GetNodeParentSlot(_Wherenode)) = e;
        }
        *GetNodeRightSlot(e) = _Wherenode;
        *GetNodeParentSlot(_Wherenode) = e;
    }
    /// <summary>
    /// Reinterprets the value's leading four bytes as a uint.
    /// </summary>
    internal static uint* ToUintPointer(MapValue* _Val)
    {
        uint* c;
        c = (uint*)_Val;
        return c;
    }
    internal static NativeRefMovable* AllocatorSelf(NativeRefMovable* c)
    {
        return c;
    }
    /// <summary>
    /// Orders two keys by plain unsigned comparison of the pointed-to values, for example 3 and 7
    /// gives true, 7 and 3 gives false, and 5 and 5 gives false. FindLowerBound relies on this
    /// strict ordering.
    /// </summary>
    internal static bool KeyLess(KeyComparer* c, uint* _Left, uint* _Right)
    {
        int h;
        h = *_Left < *_Right ? 1 : 0;
        bool e;
        e = h != 0;
        return e;
    }
    internal static void DeallocateNode(OrderedMapNodeAllocator* c, NodeBase._Node* _Ptr, uint __unnamed001)
    {
        @delete(_Ptr);
    }
    internal static void DestroyNode(OrderedMapNodeAllocator* c, NodeBase._Node* _Ptr)
    {
        DestroyNodeStorage(_Ptr);
    }
    /// <summary>
    /// Builds a mutable iterator by running the const-iterator constructor on the same memory, so
    /// both iterator kinds share one layout and one set of container checks.
    /// </summary>
    internal static OrderedMap.iterator* MakeIterator(OrderedMap.iterator* c, NodeBase._Node* _Pnode, OrderedMap* _Plist)
    {
        InitConstIterator((OrderedMap.const_iterator*)c, _Pnode, _Plist);
        return c;
    }
    internal static MapValue* DerefIterator(OrderedMap.iterator* c)
    {
        MapValue* e;
        e = ReadConstIterator((OrderedMap.const_iterator*)c);
        return e;
    }
    /// <summary>
    /// Moves to the in-order successor. The chain AdvanceConst and DecrementConst does the actual
    /// walk.
    /// </summary>
    internal static OrderedMap.iterator* IncrementIterator(OrderedMap.iterator* c)
    {
        AdvanceConst((OrderedMap.const_iterator*)c);
        OrderedMap.iterator* e = c;
        return e;
    }
    /// <summary>
    /// Moves to the in-order predecessor through StepConstIterator and PrevConstIterator. The
    /// result from StepConstIterator is discarded because c itself is updated in place.
    /// </summary>
    internal static OrderedMap.iterator* DecrementIterator(OrderedMap.iterator* c)
    {
        var _ = StepConstIterator((OrderedMap.const_iterator*)c);
        OrderedMap.iterator* e = c;
        return e;
    }
    internal static OrderedMap.const_iterator* AdvanceConst(OrderedMap.const_iterator* c)
    {
        DecrementConst(c);
        OrderedMap.const_iterator* e = c;
        return e;
    }
    internal static NodeBase._Node* CurrentNode(OrderedMap.const_iterator* c)
    {
        NodeBase._Node* e;
        e = c->_Ptr;
        return e;
    }
    /// <summary>
    /// Initializes the iterator-base part, then zeroes the int at byte offset 4 of the container.
    /// </summary>
    internal static std.NodeList.ContainerBase* ResetContainer(std.NodeList.ContainerBase* c)
    {
        InitializeIteratorBase((IteratorBase*)c);
        *(int*)((IntPtr)c + 4).ToPointer() = 0;
        std.NodeList.ContainerBase* e = c;
        return e;
    }
    /// <summary>
    /// Reaches DestroyTreeAllocator by casting the same pointer through each nested base type in
    /// turn, so the tree value and its bases share one starting address.
    /// </summary>
    internal static void ReleaseBase(std.OrderedMapTreeVal* c)
    {
        ReleaseAux((std.OrderedMapTreePtr*)c);
    }
    internal static void ReleaseAux(std.OrderedMapTreePtr* c)
    {
        ReleaseCore((NodeBase*)c);
    }
    internal static void ReleaseCore(NodeBase* c)
    {
        ReleaseFull((std.OrderedMapTraits*)c);
    }
    internal static void ReleaseFull(std.OrderedMapTraits* c)
    {
        DestroyTreeAllocator((std.TreeAllocatorBase*)c);
    }
    /// <summary>
    /// A node's value starts 12 bytes into the node, after its three 4-byte links.
    /// </summary>
    internal static MapValue* NodeValue(NodeBase._Node* _Pnode)
    {
        MapValue* c = (MapValue*)((IntPtr)_Pnode + 12).ToPointer();
        return c;
    }
    /// <summary>
    /// Reads the limit from the allocator object stored 20 bytes into the map.
    /// </summary>
    internal static uint MaxSize(OrderedMap* c)
    {
        uint e;
        e = MaxNodeCount((NativeRefMovable*)((IntPtr)c + 20).ToPointer());
        return e;
    }
    /// <summary>
    /// Puts the map in its empty state: a fresh head node flagged as nil, with the root link, the
    /// extreme links and the GetRootSlot slot all pointing back at the head, and a size of zero.
    /// Traversals and FindLowerBound stop at the head, so an empty tree needs no special case. This
    /// must run before any other map operation.
    /// </summary>
    internal static void InitMapHead(OrderedMap* c)
    {
        c->_Myhead = BuyHeadNode(c);
        *GetNodeIsNil(c->_Myhead) = 1;
        *RootLink(c) = c->_Myhead;
        *GetRootSlot(c) = c->_Myhead;
        *LeftmostLink(c) = c->_Myhead;
        c->_Mysize = 0;
    }
    /// <summary>
    /// Returns the first node whose key is not less than _Keyval, or the head when every key is
    /// smaller. Going right discards smaller keys, and going left records the current node as the
    /// best candidate so far. For example, with keys 3, 5 and 8 and _Keyval 6, the search keeps 8.
    /// With _Keyval 9 it keeps the head, and on an empty tree the loop never runs and the head is
    /// returned.
    /// </summary>
    internal static NodeBase._Node* FindLowerBound(OrderedMap* c, uint* _Keyval)
    {
        NodeBase._Node* e;
        NodeBase._Node* h;
        e = *RootLink(c);
        h = c->_Myhead;
        while (*GetNodeIsNil(e) == 0)
        {
            // The comparer object sits 8 bytes into the map.
            if (KeyLess((KeyComparer*)((IntPtr)c + 8).ToPointer(), GetNodeValuePointer(e), _Keyval))
            {
                e = *GetNodeRightSlot(e);
            }
            else
            {
                h = e;
                e = *GetNodeLeftSlot(e);
            }
        }
        NodeBase._Node* m;
        m = h;
        return m;
    }
    internal static NativeRefMovable* AssignAllocator(NativeRefMovable* c, NativeRefMovable* e)
    {
        return c;
    }
    /// <summary>
    /// Clears the iterator base, stores the node, then attaches the iterator to _Plist. Later reads
    /// and steps check that attachment. A null _Plist is reported as an invalid parameter.
    /// </summary>
    internal static OrderedMap.const_iterator* InitConstIterator(OrderedMap.const_iterator* c, NodeBase._Node* _Pnode, OrderedMap* _Plist)
    {
        BaseInit((IteratorAux*)c);
        c->_Ptr = _Pnode;
        if (_Plist == null)
        {
            _invalid_parameter_noinfo();
        }
        AdoptContainer((std._Iterator_base_aux*)c, (std._Container_base_aux*)_Plist);
        return c;
    }
    /// <summary>
    /// Dereferences the iterator. It reports an invalid parameter when the iterator has no
    /// container or when its node equals the pointer stored 24 bytes into the container. Otherwise
    /// it returns the node's value at offset 12.
    /// </summary>
    internal static MapValue* ReadConstIterator(OrderedMap.const_iterator* c)
    {
        if (!HasContainer((std._Iterator_base_aux*)c))
        {
            _invalid_parameter_noinfo();
        }
        if (c->_Ptr == *(std.NodeBase._Node**)((IntPtr)GetIteratorContainer((std._Iterator_base_aux*)c) + 24).ToPointer())
        {
            _invalid_parameter_noinfo();
        }
        MapValue* e;
        e = NodeValue(c->_Ptr);
        return e;
    }
    internal static OrderedMap.const_iterator* StepConstIterator(OrderedMap.const_iterator* c)
    {
        PrevConstIterator(c);
        OrderedMap.const_iterator* e = c;
        return e;
    }
    /// <summary>
    /// Advances to the in-order successor. The node must not be the head. If there is a right
    /// subtree, the result is that subtree's smallest node. Otherwise the walk climbs while the
    /// current node is a right child, and stops at the first ancestor reached from its left side,
    /// or at the head once the largest node is passed. Example: from 5 in the tree 4(2, 6(5, 7)),
    /// the walk goes up to 6.
    /// </summary>
    internal static void DecrementConst(OrderedMap.const_iterator* c)
    {
        if (!HasContainer((std._Iterator_base_aux*)c))
        {
            _invalid_parameter_noinfo();
        }
        if (*GetNodeIsNil(c->_Ptr) != 0)
        {
            _invalid_parameter_noinfo();
        }
        else if (*GetNodeIsNil(*GetNodeRightSlot(c->_Ptr)) == 0)
        {
            c->_Ptr = RightmostNode(*GetNodeRightSlot(c->_Ptr));
        }
        else
        {
            NodeBase._Node* e;
            while (true)
            {
                e = *GetNodeParentSlot(c->_Ptr);
                // Stops either at the head or when the current node is not the parent's right
                // child. In both cases e is the successor.
                if (*GetNodeIsNil(e) != 0 || c->_Ptr != *GetNodeRightSlot(e))
                {
                    break;
                }
                c->_Ptr = e;
            }
            c->_Ptr = e;
        }
    }
    internal static IteratorAux* BaseInit(IteratorAux* c)
    {
        BaseInitAux((IteratorAuxBase*)c);
        return c;
    }
    internal static IteratorAuxBase* BaseInitAux(IteratorAuxBase* c)
    {
        ResetIteratorBase((std._Iterator_base_aux*)c);
        return c;
    }
    /// <summary>
    /// Returns the fixed node limit. The ternary guarantees a result of at least 1, and since the
    /// constant is positive it is returned unchanged.
    /// </summary>
    internal static uint MaxNodeCount(NativeRefMovable* c)
    {
        uint e;
        uint m;
        uint h;
        e = 357913941;
        m = 0 < e ? e : 1;
        h = m;
        return h;
    }
    /// <summary>
    /// Delegates the requested count to AllocateOrderedMapNodes with a null hint.
    /// </summary>
    internal static NodeBase._Node* AllocateNodes(OrderedMapNodeAllocator* c, uint _Count)
    {
        NodeBase._Node* e;
        e = AllocateOrderedMapNodes(_Count, (void*)0);
        return e;
    }
    internal static void DeallocatePointer(std.OrderedMapNodePointerAllocator* c, std.NodeBase._Node** _Ptr)
    {
        DestroyPointer(_Ptr);
    }
    /// <summary>
    /// From the head, this steps to the node held in the head's right slot, and reports an error if
    /// that is also nil, which means the tree is empty. From a node with a left subtree, it steps
    /// to that subtree's largest node. Otherwise it climbs while the current node is a left child,
    /// and reports an error if the climb ends on the head, because there is nothing before the
    /// first element.
    /// </summary>
    internal static void PrevConstIterator(OrderedMap.const_iterator* c)
    {
        // decrement ordered list iterator to previous node
        if (!HasContainer((std._Iterator_base_aux*)c))
        {
            _invalid_parameter_noinfo();
        }
        if (*GetNodeIsNil(c->_Ptr) != 0)
        {
            c->_Ptr = *GetNodeRightSlot(c->_Ptr);
            if (*GetNodeIsNil(c->_Ptr) != 0)
            {
                _invalid_parameter_noinfo();
            }
        }
        else if (*GetNodeIsNil(*GetNodeLeftSlot(c->_Ptr)) == 0)
        {
            c->_Ptr = LeftmostNode(*GetNodeLeftSlot(c->_Ptr));
        }
        else
        {
            NodeBase._Node* e;
            while (true)
            {
                e = *GetNodeParentSlot(c->_Ptr);
                if (*GetNodeIsNil(e) != 0 || c->_Ptr != *GetNodeLeftSlot(e))
                {
                    break;
                }
                c->_Ptr = e;
            }
            // Reaching the head here means every step was up a left edge, so the start was the
            // smallest node.
            if (*GetNodeIsNil(c->_Ptr) != 0)
            {
                _invalid_parameter_noinfo();
            }
            else
            {
                c->_Ptr = e;
            }
        }
    }
    internal static void ConstructPointer(std.OrderedMapNodePointerAllocator* c, std.NodeBase._Node** _Ptr, std.NodeBase._Node** _Val)
    {
        AllocateCopy(_Ptr, _Val);
    }
    internal static void DestroyNodeStorage(NodeBase._Node* _Ptr)
    {
    }
    internal static std.OrderedMapNodePointerAllocator* Identity(std.OrderedMapNodePointerAllocator* c, std.NativeRefMovable* e)
    {
        return c;
    }
    internal static void DestroyPointer(NodeBase._Node** _Ptr)
    {

    }
    internal static OrderedMapNodeAllocator* AllocatorIdentity(OrderedMapNodeAllocator* c, NativeRefMovable* e)
    {
        return c;
    }
    internal static void AllocateCopy(NodeBase._Node** _Ptr, NodeBase._Node** _Val)
    {

        void* h = _Ptr;
        NodeBase._Node** c = (NodeBase._Node**)@new(4u, h);
        NodeBase._Node** e;
        if (c != null)
        {
            *c = *_Val;
            e = c;
        }
        else
        {
            e = default;
        }
    }
    internal static Allocator* AllocatorPassThrough(Allocator* c, NativeRefMovable* e)
    {
        return c;
    }
    internal static char* FindWideChar(char* _Str, char _Ch)
    {
        return FindLastCharacter(_Str, _Ch);
    }
    /// <summary>
    /// Creating the toolbar is exactly creating its visual-element base with the same arguments.
    /// </summary>
    internal static bool OnCreateToolbar(AdImpQuickAccessToolbar* c, _ADVE_CREATESTRUCT* lpCreateStruct, AdImpApplicationFrame* pAppFrame)
    {
        return CreateVisualElement((AdVisualElementBase*)c, lpCreateStruct, pAppFrame);
    }
    internal static void OnDestroyToolbar(AdImpQuickAccessToolbar* c)
    {
        NoOpElementDispose((AdVisualElementBase*)c);
    }
    internal static bool IsToolbarVisible(AdImpQuickAccessToolbar* c)
    {
        // The frame host pointer is 44 bytes into the toolbar. Because && short-circuits, the host
        // is queried only after the element itself reports visible.
        return IsVisible((AdVisualElementBase*)c) && IsFrameHostReady(*(AdApplicationFrameHost**)((IntPtr)c + 44).ToPointer());
    }
    /// <summary>
    /// Stores the width at offset 48 first and then passes that stored value on, so the field and
    /// the frame host agree.
    /// </summary>
    internal static void SetToolbarWidth(AdImpQuickAccessToolbar* c, int nWidth)
    {
        *(int*)((IntPtr)c + 48).ToPointer() = nWidth;
        SetFrameHostWidth(*(AdApplicationFrameHost**)((IntPtr)c + 44).ToPointer(), *(int*)((IntPtr)c + 48).ToPointer());
    }
    /// <summary>
    /// Returns null when no frame host is attached, instead of asking a missing host for its
    /// window.
    /// </summary>
    internal static HWND__* GetToolbarHandle(AdImpQuickAccessToolbar* c)
    {
        if (*(AdApplicationFrameHost**)((IntPtr)c + 44).ToPointer() == null)
        {
            return null;
        }
        return GetFrameHostWindow(*(AdApplicationFrameHost**)((IntPtr)c + 44).ToPointer());
    }
    /// <summary>
    /// Two keys are equal only when both ItemNumber and SubItemNumber match. This agrees with
    /// TipKeyLess, where equal keys compare as not less in either direction.
    /// </summary>
    internal static bool TipMapKeyEquals(TIP_MAP_KEY* c, TIP_MAP_KEY* key)
    {
        return c->ItemNumber == key->ItemNumber && c->SubItemNumber == key->SubItemNumber;
    }
    /// <summary>
    /// Orders tip keys by ItemNumber first and uses SubItemNumber only to break ties. For example,
    /// (2, 9) is less than (3, 0), (2, 5) is less than (2, 7), and (2, 5) is not less than (2, 5).
    /// </summary>
    internal static bool TipKeyLess(TIP_KEY_COMP* c, TIP_MAP_KEY* key1, TIP_MAP_KEY* key2)
    {
        if (key1->ItemNumber != key2->ItemNumber)
        {
            return key1->ItemNumber < key2->ItemNumber;
        }
        return key1->SubItemNumber < key2->SubItemNumber;
    }
    internal static void ClearTipMapValue(NativeLargeValue* c)
    {
        ClearTipMapEntry(&c->second);
    }
    internal static void ClearTipMapEntry(TIP_MAP_VALUE* c)
    {
        DisposeBuffer(&c->tooltipContent);
    }
    internal static AdToolTipContentProvider* SelectProvider(AdToolTipContentProvider* c, AdToolTipContentProvider* e)
    {
        return c;
    }
    internal static void ClearTipStrings(std.TipTextMap* c)
    {
        ClearContainer((std.StringList*)c);
    }
    /// <summary>
    /// Closes only when a ToolTip object exists, so calling it before any show is harmless.
    /// </summary>
    internal static void CloseToolTip(AdImpToolTip* c, bool bImmediately)
    {
        if (GetToolTipTarget(&c->toolTip) != null)
        {
            GetToolTip(&c->toolTip).Close(bImmediately);
        }
    }
    /// <summary>
    /// Creates the ToolTip object if needed and returns 1 in every case.
    /// </summary>
    internal static int EnsureToolTip(AdImpToolTip* c, HWND__* hParentWnd, uint dwStyle)
    {
        if (GetToolTipTarget(&c->toolTip) == null)
        {
            CreateToolTipObject(c);
        }
        return 1;
    }
    /// <summary>
    /// Makes sure the tooltip and timer exist, then starts the timer with the given argument and
    /// rectangle, but only when the timer handle actually holds a TimerMgr.
    /// </summary>
    internal static void StartTipTimer(AdImpToolTip* c, object e, tagRECT* h)
    {
        EnsureToolTipAndTimer(c);
        if (GetTimerTarget(&c->timerMgr) != null)
        {
            GetTimerMgr(&c->timerMgr).Start(e, h);
        }
    }
    /// <summary>
    /// Counts entries in the tooltipTimeCache container through GetSize.
    /// </summary>
    internal static int GetTipCount(AdImpToolTip* c)
    {
        return (int)GetSize(&c->tooltipTimeCache);
    }
    /// <summary>
    /// Acts only when a ToolTip already exists. It does not create one, unlike the ShowToolTip
    /// overloads. The tooltip is closed immediately before the text changes and then shown again.
    /// </summary>
    internal static void ReplaceToolTipText(AdImpToolTip* c, char* strContent)
    {
        if (GetToolTipTarget(&c->toolTip) != null)
        {
            GetToolTip(&c->toolTip).Close(true);
            SetToolTipContent(c, strContent);
            GetToolTip(&c->toolTip).Show();
        }
    }
    internal static void CloseToolTipFlag(AdImpToolTip* c, int bImmediately)
    {
        if (GetToolTipTarget(&c->toolTip) != null)
        {
            GetToolTip(&c->toolTip).Close(bImmediately != 0);
        }
    }
    /// <summary>
    /// The activation flag is stored as an int at offset 60.
    /// </summary>
    internal static void SetActivateFlag(AdImpToolTip* c, int bActivate)
    {
        *(int*)((IntPtr)c + 60).ToPointer() = bActivate;
    }
    internal static int IsToolTipOpen(AdImpToolTip* c)
    {
        if (GetToolTipTarget(&c->toolTip) != null)
        {
            return GetToolTip(&c->toolTip).IsOpen ? 1 : 0;
        }
        return 0;
    }
    /// <summary>
    /// Creates the ToolTip lazily. The second check is still needed because CreateToolTipObject may
    /// leave the handle empty.
    /// </summary>
    internal static void ShowToolTip(AdImpToolTip* c, int x, int y)
    {

        if (GetToolTipTarget(&c->toolTip) == null)
        {
            CreateToolTipObject(c);
        }
        if (GetToolTipTarget(&c->toolTip) != null)
        {
            GetToolTip(&c->toolTip).Show(x, y);
        }
    }
    /// <summary>
    /// Sets the content even if creation left no ToolTip, and shows at the default position only
    /// when one exists.
    /// </summary>
    internal static void ShowToolTip(AdImpToolTip* c, char* strContent)
    {
        if (GetToolTipTarget(&c->toolTip) == null)
        {
            CreateToolTipObject(c);
        }
        SetToolTipContent(c, strContent);
        if (GetToolTipTarget(&c->toolTip) != null)
        {
            GetToolTip(&c->toolTip).Show();
        }
    }
    internal static void ShowToolTip(AdImpToolTip* c, int x, int y, char* strContent)
    {
        if (GetToolTipTarget(&c->toolTip) == null)
        {
            CreateToolTipObject(c);
        }
        SetToolTipContent(c, strContent);
        if (GetToolTipTarget(&c->toolTip) != null)
        {
            GetToolTip(&c->toolTip).Show(x, y);
        }
    }
    /// <summary>
    /// Returns the previous maximum width, truncated to int, and installs the new one. Without a
    /// ToolTip nothing is stored and 0 is returned.
    /// </summary>
    internal static int SetMaxWidth(AdImpToolTip* c, int iWidth)
    {
        if (GetToolTipTarget(&c->toolTip) != null)
        {
            int h = (int)GetToolTip(&c->toolTip).MaxWidth;
            GetToolTip(&c->toolTip).MaxWidth = iWidth;
            return h;
        }
        return 0;
    }
    internal static int GetMaxWidth(AdImpToolTip* c)
    {
        if (GetToolTipTarget(&c->toolTip) != null)
        {
            return (int)GetToolTip(&c->toolTip).MaxWidth;
        }
        return 0;
    }
    /// <summary>
    /// The always-tip flag is an int at offset 64. Its getter and setter read and write it
    /// directly, independent of whether a ToolTip exists.
    /// </summary>
    internal static int GetAlwaysTip(AdImpToolTip* c)
    {
        return *(int*)((IntPtr)c + 64).ToPointer();
    }
    internal static void SetAlwaysTip(AdImpToolTip* c, int bAlwaysTip)
    {
        *(int*)((IntPtr)c + 64).ToPointer() = bAlwaysTip;
    }
    /// <summary>
    /// Writes a static field, so the setting is shared by every tooltip rather than held per
    /// instance.
    /// </summary>
    internal static void SetToolTipsFlag(int bToolTipsFlag)
    {
        toolTipsEnabled = bToolTipsFlag;
    }
    /// <summary>
    /// Unpacks each uint with red in the low byte, green in the next and blue in the third. The top
    /// byte is ignored and alpha is forced to 255. Example: 0x00336699 gives R 0x99, G 0x66, B
    /// 0x33. Without a ToolTip the call does nothing.
    /// </summary>
    internal static void SetBackgroundColors(AdImpToolTip* c, uint clrStart, uint clrEnd)
    {
        if (GetToolTipTarget(&c->toolTip) == null)
        {
            return;
        }
        else
        {
            System.Windows.Media.Color e = default;
            e.A = 255;
            e.R = (byte)(clrStart & 255);
            e.G = (byte)((clrStart >> 8) & 255);
            e.B = (byte)((clrStart >> 16) & 255);
            System.Windows.Media.Color h = default;
            h.A = 255;
            h.R = (byte)(clrEnd & 255);
            h.G = (byte)((clrEnd >> 8) & 255);
            h.B = (byte)((clrEnd >> 16) & 255);
            GetToolTip(&c->toolTip).BackgroundStartColor = e;
            GetToolTip(&c->toolTip).BackgroundEndColor = h;
        }
    }
    /// <summary>
    /// Packs the colours back into the same byte layout used by SetBackgroundColors, dropping
    /// alpha. When there is no ToolTip the output variables are left untouched, so callers should
    /// initialize them.
    /// </summary>
    internal static void GetBackgroundColors(AdImpToolTip* c, uint* clrStart, uint* clrEnd)
    {
        if (GetToolTipTarget(&c->toolTip) == null)
        {
            return;
        }
        else
        {
            System.Windows.Media.Color start = GetToolTip(&c->toolTip).BackgroundStartColor;
            *clrStart = (uint)(start.R | (start.G << 8) | (start.B << 16));
            System.Windows.Media.Color end = GetToolTip(&c->toolTip).BackgroundEndColor;
            *clrEnd = (uint)(end.R | (end.G << 8) | (end.B << 16));
        }
    }
    /// <summary>
    /// Converts the uint time to int for the ToolTip property. It does nothing when no ToolTip
    /// exists.
    /// </summary>
    internal static void SetFadeInTime(AdImpToolTip* c, uint iTime)
    {
        if (GetToolTipTarget(&c->toolTip) == null)
        {
            return;
        }
        else
        {
            GetToolTip(&c->toolTip).FadeInTime = (int)iTime;
        }
    }
    internal static void SetFadeOutTime(AdImpToolTip* c, uint iTime)
    {
        if (GetToolTipTarget(&c->toolTip) == null)
        {
            return;
        }
        else
        {
            GetToolTip(&c->toolTip).FadeoutTime = (int)iTime;
        }
    }
    /// <summary>
    /// A per-tooltip override of zero means unset and falls back to the shared static default. For
    /// example, an override of 0 gives defaultToolTipDelay, and an override of 500 gives 500.
    /// </summary>
    internal static uint GetDelay(AdImpToolTip* c)
    {
        if (c->uOverwriteShowDelay != 0)
        {
            return c->uOverwriteShowDelay;
        }
        return defaultToolTipDelay;
    }
    /// <summary>
    /// Returns 1 only when both the ToolTip and the TimerMgr handles hold live targets.
    /// </summary>
    internal static int HasToolTipAndTimer(AdImpToolTip* c)
    {
        return GetToolTipTarget(&c->toolTip) != null && GetTimerTarget(&c->timerMgr) != null ? 1 : 0;
    }
    /// <summary>
    /// The content provider pointer lives at offset 68. It is only stored here and read back by
    /// GetContentProvider.
    /// </summary>
    internal static void SetContentProvider(AdImpToolTip* c, AdToolTipContentProvider* pContentProvider)
    {
        *(AdToolTipContentProvider**)((IntPtr)c + 68).ToPointer() = pContentProvider;
    }
    internal static AdToolTipContentProvider* GetContentProvider(AdImpToolTip* c)
    {
        return *(AdToolTipContentProvider**)((IntPtr)c + 68).ToPointer();
    }
    /// <summary>
    /// Returns null for an empty buffer, otherwise a new managed string built from the buffer's
    /// characters.
    /// </summary>
    internal static object GetContentObject(AdImpToolTip* c, TextBuffer* strContent, HWND__* hwnd)
    {
        if (IsBufferEmpty(strContent))
        {
            return null;
        }
        return new string(GetBufferChars(strContent));
    }
    /// <summary>
    /// Creates the ToolTip if needed, then replaces its content by assigning null before the new
    /// object, and shows it at the default position.
    /// </summary>
    internal static void ShowToolTip(AdImpToolTip* c, object content)
    {
        if (GetToolTipTarget(&c->toolTip) == null)
        {
            CreateToolTipObject(c);
        }
        if (GetToolTipTarget(&c->toolTip) != null)
        {
            GetToolTip(&c->toolTip).Content = null;
            GetToolTip(&c->toolTip).Content = content;
            GetToolTip(&c->toolTip).Show();
        }
    }
    internal static uint GetDefaultDelay()
    {
        return defaultToolTipDelay;
    }
    /// <summary>
    /// Changes the default delay for every tooltip whose uOverwriteShowDelay is zero, as GetDelay
    /// reads it.
    /// </summary>
    internal static void SetDefaultDelay(uint nDelay)
    {
        defaultToolTipDelay = nDelay;
    }
    /// <summary>
    /// The begin iterator starts at the node in the container's rightmost link, and the end
    /// iterator at the head. Walking forward with the successor step therefore runs from the first
    /// stored node until the head is reached.
    /// </summary>
    internal static StringList.iterator* BeginIterator(StringList* c, StringList.iterator* e)
    {
        MakeIterator(e, *GetRightmostLink(c), c);
        StringList.iterator* h;
        h = e;
        return h;
    }
    internal static StringList.const_iterator* BeginConstIterator(StringList* c, StringList.const_iterator* e)
    {
        ConstructConstIterator(e, *GetRightmostLink(c), c);
        StringList.const_iterator* h;
        h = e;
        return h;
    }
    internal static StringList.iterator* EndIterator(StringList* c, StringList.iterator* e)
    {
        MakeIterator(e, c->_Myhead, c);
        StringList.iterator* h;
        h = e;
        return h;
    }
    internal static StringList.const_iterator* EndConstIterator(StringList* c, StringList.const_iterator* e)
    {
        ConstructConstIterator(e, c->_Myhead, c);
        StringList.const_iterator* h;
        h = e;
        return h;
    }
    /// <summary>
    /// The element count is an int 28 bytes into the container and is returned as uint.
    /// </summary>
    internal static uint GetSize(StringList* c)
    {
        uint e;
        e = (uint)(*(int*)((IntPtr)c + 28).ToPointer());
        return e;
    }
    /// <summary>
    /// Frees every node below the root, then restores the same empty shape InitMapHead builds:
    /// root, rightmost and leftmost links all on the head, and a count of zero. The links must be
    /// reset after EraseSubtree, or they would point at freed nodes.
    /// </summary>
    internal static void ClearContainer(StringList* c)
    {
        EraseSubtree(c, *GetRootLink(c));
        *GetRootLink(c) = c->_Myhead;
        *(int*)((IntPtr)c + 28).ToPointer() = 0;
        *GetRightmostLink(c) = c->_Myhead;
        *GetLeftmostLink(c) = c->_Myhead;
    }
    /// <summary>
    /// Allocates a GCHandle with no target and stores its IntPtr in the handle's first
    /// pointer-sized slot. It must run before SetToolTipTarget or GetToolTipTarget, which rebuild
    /// the GCHandle from that slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static ToolTipHandle* AllocToolTipHandle(ToolTipHandle* c)
    {
        IntPtr e = (IntPtr)GCHandle.Alloc(null);
        *(void**)c = e.ToPointer();
        return c;
    }
    /// <summary>
    /// Frees the GCHandle and nulls the slot. After this the handle must be allocated again before
    /// any target is read or set.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static void FreeToolTipHandle(ToolTipHandle* c)
    {
        GCHandle gCHandle = (GCHandle)new IntPtr(*(void**)c);
        gCHandle.Free();
        *(void**)c = null;
    }
    /// <summary>
    /// Changes the handle's target in place, so the native struct keeps the same slot value while
    /// referring to a new ToolTip, or to none when t is null.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static ToolTipHandle* SetToolTipTarget(ToolTipHandle* c, Autodesk.Internal.Windows.ToolTip t)
    {
        GCHandle gCHandle = (GCHandle)new IntPtr(*(void**)c);
        gCHandle.Target = t;
        return c;
    }
    /// <summary>
    /// A null result means no ToolTip has been attached yet. Almost every tooltip method above
    /// tests this before acting.
    /// </summary>
    internal static Autodesk.Internal.Windows.ToolTip GetToolTipTarget(ToolTipHandle* c)
    {
        return (Autodesk.Internal.Windows.ToolTip)((GCHandle)new IntPtr(*(void**)c)).Target;
    }
    internal static Autodesk.Internal.Windows.ToolTip GetToolTip(ToolTipHandle* c)
    {
        return (Autodesk.Internal.Windows.ToolTip)((GCHandle)new IntPtr(*(void**)c)).Target;
    }
    /// <summary>
    /// The timer handle follows the same lifecycle as the ToolTip handle: allocate with no target,
    /// set the TimerMgr, read it, then free and null the slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static TimerHandle* AllocTimerHandle(TimerHandle* c)
    {
        IntPtr e = (IntPtr)GCHandle.Alloc(null);
        *(void**)c = e.ToPointer();
        return c;
    }
    [System.Diagnostics.DebuggerStepThrough]
    internal static void FreeTimerHandle(TimerHandle* c)
    {
        GCHandle gCHandle = (GCHandle)new IntPtr(*(void**)c);
        gCHandle.Free();
        *(void**)c = null;
    }
    [System.Diagnostics.DebuggerStepThrough]
    internal static TimerHandle* SetTimerTarget(TimerHandle* c, TimerMgr t)
    {
        GCHandle gCHandle = (GCHandle)new IntPtr(*(void**)c);
        gCHandle.Target = t;
        return c;
    }
    internal static TimerMgr GetTimerTarget(TimerHandle* c)
    {
        return (TimerMgr)((GCHandle)new IntPtr(*(void**)c)).Target;
    }
    internal static TimerMgr GetTimerMgr(TimerHandle* c)
    {
        return (TimerMgr)((GCHandle)new IntPtr(*(void**)c)).Target;
    }
    internal static TipMapPair* IteratorNode(StringList.iterator* c)
    {
        TipMapPair* e;
        e = DerefIterator(c);
        return e;
    }
    internal static TipMapPair* ConstIteratorNode(StringList.const_iterator* c)
    {
        TipMapPair* e;
        e = GetIteratorValue(c);
        return e;
    }
    /// <summary>
    /// Reports an invalid parameter when the left iterator has no container or the two belong to
    /// different containers. Equality is then decided by node identity alone.
    /// </summary>
    internal static bool IterEquals(StringList.const_iterator* c, StringList.const_iterator* _Right)
    {
        if (!HasContainer((std._Iterator_base_aux*)c) || !HasSameContainer((std._Iterator_base_aux*)c, (std._Iterator_base_aux*)_Right))
        {
            _invalid_parameter_noinfo();
        }
        int h;
        h = c->_Ptr == _Right->_Ptr ? 1 : 0;
        bool e;
        e = h != 0;
        return e;
    }
    /// <summary>
    /// The exact negation of IterEquals, so it performs the same container checks.
    /// </summary>
    internal static bool IterNotEquals(StringList.const_iterator* c, StringList.const_iterator* _Right)
    {
        int h;
        if (!IterEquals(c, _Right))
        {
            h = 1;
        }
        else
        {
            h = 0;
        }
        bool e;
        e = h != 0;
        return e;
    }
    /// <summary>
    /// Frees the stored GCHandle and clears the slot, so a later read cannot reuse the freed value.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static void FreeObjectHandle(ObjectHandle* c)
    {
        GCHandle gCHandle = (GCHandle)new IntPtr(*(void**)c);
        gCHandle.Free();
        *(void**)c = null;
    }
    internal static object GetObjectTarget(ObjectHandle* c)
    {
        return ((GCHandle)new IntPtr(*(void**)c)).Target;
    }
    /// <summary>
    /// Resets the tooltip content buffer in place and returns the same entry for chaining.
    /// </summary>
    internal static TIP_MAP_VALUE* ResetTipMapValue(TIP_MAP_VALUE* c)
    {
        ResetBuffer(&c->tooltipContent);
        return c;
    }
    internal static void ClearStringNode(TipMapPair* c)
    {
        ClearTipMapEntry(&c->second);
    }
    internal static void DisposeList(std.StringListTreeVal* c)
    {
        DisposeListBase((std.StringListTreePtr*)c);
    }
    internal static void DisposeListBase(std.StringListTreePtr* c)
    {
        DisposeListAux((std.StringTreeNodes*)c);
    }
    internal static void DisposeListAux(std.StringTreeNodes* c)
    {
        DisposeListCore((std.StringListTraits*)c);
    }
    internal static void DisposeListCore(std.StringListTraits* c)
    {
        DestroyTreeAllocator((std.TreeAllocatorBase*)c);
    }
    /// <summary>
    /// In this node type the links occupy byte offsets 0, 4 and 8 (left, parent, right), the colour
    /// flag is at 65 and the nil flag at 66.
    /// </summary>
    internal static sbyte* ColorFlagPointer(std.StringTreeNodes._Node* _Pnode)
    {
        return (sbyte*)((IntPtr)_Pnode + 65).ToPointer();
    }
    internal static sbyte* NilFlagPointer(std.StringTreeNodes._Node* _Pnode)
    {
        return (sbyte*)((IntPtr)_Pnode + 66).ToPointer();
    }
    internal static TIP_MAP_KEY* TipKeyOfNode(std.StringTreeNodes._Node* _Pnode)
    {
        TIP_MAP_KEY* c = ValueToKey(NodeToValue(_Pnode));
        return c;
    }
    internal static std.StringTreeNodes._Node** LeftLinkSlot(std.StringTreeNodes._Node* _Pnode)
    {
        std.StringTreeNodes._Node** c = (std.StringTreeNodes._Node**)_Pnode;
        return c;
    }
    internal static std.StringTreeNodes._Node** ParentLinkSlot(std.StringTreeNodes._Node* _Pnode)
    {
        std.StringTreeNodes._Node** c = (std.StringTreeNodes._Node**)((IntPtr)_Pnode + 4).ToPointer();
        return c;
    }
    internal static std.StringTreeNodes._Node** RightLinkSlot(std.StringTreeNodes._Node* _Pnode)
    {
        std.StringTreeNodes._Node** c = (std.StringTreeNodes._Node**)((IntPtr)_Pnode + 8).ToPointer();
        return c;
    }
    /// <summary>
    /// Positions an iterator at the lower bound of the tip key: the first entry not less than
    /// _Keyval, or the head when there is none. Callers must compare the found key for equality
    /// before treating it as a match.
    /// </summary>
    internal static StringList.iterator* FindIterator(StringList* c, StringList.iterator* e, TIP_MAP_KEY* _Keyval)
    {
        MakeIterator(e, FindLowerBound(c, _Keyval), c);
        StringList.iterator* h;
        h = e;
        return h;
    }
    internal static StringList.const_iterator* FindConstIterator(StringList* c, StringList.const_iterator* e, TIP_MAP_KEY* _Keyval)
    {
        ConstructConstIterator(e, FindLowerBound(c, _Keyval), c);
        StringList.const_iterator* h;
        h = e;
        return h;
    }
}
