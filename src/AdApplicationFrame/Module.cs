/*
 * Native-style helpers behind an application frame and its quick access toolbar host. The first
 * group keeps a red-black style ordered tree: a head node marks both end and "nil", node links and
 * the element count live at fixed byte offsets, and iterators hold a node pointer at +4. The
 * second group forwards each frame call to the implementation object stored at +4 of the frame.
 * The third manages the single frame host, which wires the host library's ComponentManager quick
 * access toolbar into a WPF tray shown in its own child window. Every pointer is stored and read
 * as a 32-bit int at a fixed offset.
 */
using System;
using System.Collections.Specialized;
using System.Linq;

using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Runtime.InteropServices;
using Autodesk.Windows;
using Autodesk.Windows.ToolBars;

internal unsafe partial class Module1 {
	/// <summary>
	/// Steps the iterator through AdvanceConstIterator, which calls DecrementConstIterator, so the
	/// iterator moves to the in-order predecessor; it returns the same iterator pointer it was
	/// given.
	/// </summary>
	internal static unsafe std.TreeContainer.iterator* MoveIteratorForward(std.TreeContainer.iterator* iterator) {
		AdvanceConstIterator(((std.TreeContainer.const_iterator*)iterator));
		std.TreeContainer.iterator* result = iterator;
		return (result);
	}
	/// <summary>
	/// Clears the base bookkeeping first, then zeroes the node pointer at +4, so the iterator
	/// refers to no node afterwards.
	/// </summary>
	internal static unsafe std.TreeContainer.const_iterator* ResetIterator(std.TreeContainer.const_iterator* iterator) {
		ResetIteratorBase(((std.TreeIteratorBase*)iterator));
		(*(int*)((nint)(iterator) + 4)) = 0;
		return (iterator);
	}
	/// <summary>
	/// Goes through IncrementConstIterator, so the iterator moves to the in-order successor, and
	/// returns the same iterator.
	/// </summary>
	internal static unsafe std.TreeContainer.const_iterator* StepConstIteratorBack(std.TreeContainer.const_iterator* iterator) {
		IncrementConstIterator(iterator);
		std.TreeContainer.const_iterator* result = iterator;
		return (result);
	}
	/// <summary>
	/// The node pointer an iterator holds is always the 32-bit word at +4; every other iterator
	/// helper here reads and writes that word.
	/// </summary>
	internal static unsafe std.NodeTraits._Node* GetIteratorNode(std.TreeContainer.const_iterator* iterator) {
		std.NodeTraits._Node* node = ((std.NodeTraits._Node*)(*(int*)((nint)(iterator) + 4)));
		return (node);
	}
	/// <summary>
	/// Resets by passing the pointer down to the aux base through ResetIteratorBaseAux and returns
	/// the same pointer.
	/// </summary>
	internal static unsafe std.TreeIteratorBase* ResetIteratorBase(std.TreeIteratorBase* iteratorBase) {
		ResetIteratorBaseAux(((std.TreeIteratorBaseAux*)iteratorBase));
		return (iteratorBase);
	}
	/// <summary>
	/// Hands the pointer to the ResetIteratorBase overload that takes the aux iterator base type.
	/// </summary>
	internal static unsafe std.TreeIteratorBaseAux* ResetIteratorBaseAux(std.TreeIteratorBaseAux* iteratorBase) {
		ResetIteratorBase((std._Iterator_base_aux*)iteratorBase);
		return (iteratorBase);
	}
	/// <summary>
	/// A node stores its three links and its flags in the first 12 bytes, so the element value
	/// starts at +12.
	/// </summary>
	internal static unsafe std.NodeValue* GetNodeValue(std.NodeTraits._Node* _Pnode) {
		std.NodeValue* value = ((std.NodeValue*)((nint)(_Pnode) + 12));
		return (value);
	}
	/// <summary>
	/// The limit comes from the swappable part at +20 of the tree, through GetMaxAllocationSize.
	/// </summary>
	internal static unsafe uint GetMaxSize(std.TreeContainer* tree) {
		uint maxSize = GetMaxAllocationSize(((std.NativeSwappable*)((nint)(tree) + 20)));
		return (maxSize);
	}
	/// <summary>
	/// Order matters: the head node is bought and marked nil before root, leftmost and rightmost
	/// are pointed at it, so the empty tree has every link ending at the head. The count at +28
	/// starts at 0.
	/// </summary>
	internal static unsafe void InitializeTree(std.TreeContainer* tree) {
		(*(int*)((nint)(tree) + 24)) = ((int)(BuyHeadNode(tree)));
		(*GetNodeIsNil(((std.NodeTraits._Node*)(*(int*)((nint)(tree) + 24))))) = 1;
		(*(int*)GetRootNode(tree)) = (*(int*)((nint)(tree) + 24));
		(*(int*)GetLeftmostNode(tree)) = (*(int*)((nint)(tree) + 24));
		(*(int*)GetRightmostNode(tree)) = (*(int*)((nint)(tree) + 24));
		(*(int*)((nint)(tree) + 28)) = 0;
	}
	/// <summary>
	/// Lower-bound search: returns the lowest node on the search path whose key did not compare as
	/// less under the comparer at +8, or the head at +24 when there is none. With keys 10, 20 and
	/// 30 and the usual less-than order, a search for 20 returns node 20, a search for 25 returns
	/// 30, and a search for 35 returns the head.
	/// </summary>
	internal static unsafe std.NodeTraits._Node* FindInsertPosition(std.TreeContainer* tree, HWND__** _Keyval) {
		std.NodeTraits._Node* node = ((std.NodeTraits._Node*)(*(int*)GetRootNode(tree)));
		std.NodeTraits._Node* whereNode = ((std.NodeTraits._Node*)(*(int*)((nint)(tree) + 24)));
		// The walk stops when it reaches a nil node, which is where the head or leaf sentinel
		// sits.
		while ((*GetNodeIsNil(node)) == 0) {
			// When the node's key compares as less than the searched key, the answer lies to the
			// right, and this node is not recorded.
			if (CompareKeys(((std.NodeComparer*)((nint)(tree) + 8)), GetNodeKey(node), _Keyval)) {
				node = ((std.NodeTraits._Node*)(*(int*)GetRightNode(node)));
			} else {
				// Records this node as the best candidate so far, then keeps looking left for a
				// smaller one that still qualifies.
				whereNode = node;
				node = ((std.NodeTraits._Node*)(*(int*)GetLeftNode(node)));
			}
		}
		std.NodeTraits._Node* result = whereNode;
		return (result);
	}
	/// <summary>
	/// Assignment between swappable parts copies nothing and returns the left side.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe std.NativeSwappable* AssignSize(std.NativeSwappable* self, std.NativeSwappable* other) {
		return (self);
	}
	/// <summary>
	/// The count is ignored; the block is released with delete.
	/// </summary>
	internal static unsafe void FreeAllocation(std.Allocator* allocator, std._Aux_cont* _Ptr, uint count) {
		delete(_Ptr);
	}
	/// <summary>
	/// Releases through DestroyNodePointer, whose body is empty.
	/// </summary>
	internal static unsafe void FreeNodePointer(std.NodeAllocatorHolder* holder, std.NodeTraits._Node** _Ptr) {
		DestroyNodePointer(_Ptr);
	}
	/// <summary>
	/// Clears the base, stores the node at +4 and only then checks the tree pointer; a null tree is
	/// reported through _invalid_parameter_noinfo before the iterator is attached to the container.
	/// </summary>
	internal static unsafe std.TreeContainer.const_iterator* InitIterator(std.TreeContainer.const_iterator* iterator, std.NodeTraits._Node* _Pnode, std.TreeContainer* _Plist) {
		ResetIteratorBase(((std.TreeIteratorBase*)iterator));
		(*(int*)((nint)(iterator) + 4)) = ((int)(_Pnode));
		if (_Plist == null) {
			_invalid_parameter_noinfo();
		}
		AdoptContainer(((std._Iterator_base_aux*)iterator), ((std._Container_base_aux*)_Plist));
		return (iterator);
	}
	/// <summary>
	/// Two checks run before the read: the iterator must be attached to a container, and its node
	/// must not be that container's head at +24, since the head is end and holds no value.
	/// </summary>
	internal static unsafe std.NodeValue* DereferenceIterator(std.TreeContainer.const_iterator* iterator) {
		if (!HasContainer(((std._Iterator_base_aux*)iterator))) {
			_invalid_parameter_noinfo();
		}
		// A head match means the iterator is at end, so the dereference is reported as invalid.
		if ((*(int*)((nint)(iterator) + 4)) == (*(int*)((nint)(GetIteratorContainer(((std._Iterator_base_aux*)iterator))) + 24))) {
			_invalid_parameter_noinfo();
		}
		std.NodeValue* value = GetNodeValue(((std.NodeTraits._Node*)(*(int*)((nint)(iterator) + 4))));
		return (value);
	}
	/// <summary>
	/// Calls DecrementConstIterator, so the iterator moves to the in-order predecessor, and returns
	/// the same iterator.
	/// </summary>
	internal static unsafe std.TreeContainer.const_iterator* AdvanceConstIterator(std.TreeContainer.const_iterator* iterator) {
		DecrementConstIterator(iterator);
		std.TreeContainer.const_iterator* result = iterator;
		return (result);
	}
	/// <summary>
	/// Moves the iterator to its in-order successor. Standing on the head (nil) is reported as
	/// invalid. From the largest element the climb ends at the head, so the iterator becomes end.
	/// </summary>
	internal static unsafe void IncrementConstIterator(std.TreeContainer.const_iterator* iterator) {
		if (!HasContainer(((std._Iterator_base_aux*)iterator))) {
			_invalid_parameter_noinfo();
		}
		// The head is nil, and nothing comes after end.
		if ((*GetNodeIsNil(((std.NodeTraits._Node*)(*(int*)((nint)(iterator) + 4))))) != 0) {
			_invalid_parameter_noinfo();
		}

 else if ((*GetNodeIsNil(((std.NodeTraits._Node*)(*(int*)GetRightNode(((std.NodeTraits._Node*)(*(int*)((nint)(iterator) + 4)))))))) == 0) {
			(*(int*)((nint)(iterator) + 4)) = ((int)(GetMinNode(((std.NodeTraits._Node*)(*(int*)GetRightNode(((std.NodeTraits._Node*)(*(int*)((nint)(iterator) + 4)))))))));
		}

 else {
			// With no right subtree, climbs while the current node is its parent's right child;
			// the first parent reached from a left child, or the head, is the successor.
			std.NodeTraits._Node* parent;
			while (true) {
				parent = ((std.NodeTraits._Node*)(*(int*)GetParentNode(((std.NodeTraits._Node*)(*(int*)((nint)(iterator) + 4))))));
				if ((((*GetNodeIsNil(parent)) != 0)||((*(int*)((nint)(iterator) + 4)) != (*(int*)GetRightNode(parent))))) {
					break;
				}
				(*(int*)((nint)(iterator) + 4)) = ((int)(parent));
			}
			(*(int*)((nint)(iterator) + 4)) = ((int)(parent));
		}
	}
	/// <summary>
	/// Frees every node below the root, then points root, leftmost and rightmost back at the head
	/// and sets the count at +28 to 0, which gives the same state InitializeTree leaves.
	/// </summary>
	internal static unsafe void ClearTree(std.TreeContainer* tree) {
		EraseSubtree(tree, ((std.NodeTraits._Node*)(*(int*)GetRootNode(tree))));
		(*(int*)GetRootNode(tree)) = (*(int*)((nint)(tree) + 24));
		(*(int*)((nint)(tree) + 28)) = 0;
		(*(int*)GetLeftmostNode(tree)) = (*(int*)((nint)(tree) + 24));
		(*(int*)GetRightmostNode(tree)) = (*(int*)((nint)(tree) + 24));
	}
	/// <summary>
	/// Returns 536870911: the constant is positive, so the first branch is always taken.
	/// </summary>
	internal static unsafe uint GetMaxAllocationSize(std.NativeSwappable* self) {
		uint maxSize = 536870911;
		uint clampedSize;
		if ((0 < maxSize)) {
			clampedSize = (maxSize);
		} else {
			clampedSize = (1);
		}

		uint result = clampedSize;
		return (result);
	}
	/// <summary>
	/// Forwards the count with a second argument of 0 to AllocateAuxContainers.
	/// </summary>
	internal static unsafe std._Aux_cont* AllocateRaw(std.Allocator* allocator, uint _Count) {
		std._Aux_cont* result = AllocateAuxContainers(_Count, 0);
		return (result);
	}
	/// <summary>
	/// Forwards the count with a second argument of 0 to AllocateNodeBlock.
	/// </summary>
	internal static unsafe std.NodeTraits._Node* AllocateNodes(std.NodeAllocator* allocator, uint _Count) {
		std.NodeTraits._Node* result = AllocateNodeBlock(_Count, 0);
		return (result);
	}
	/// <summary>
	/// Moves the iterator to its in-order predecessor. From the head (end) it jumps to the node the
	/// head's right link points to; when that link is nil as well, the tree is empty and the step
	/// is reported as invalid.
	/// </summary>
	internal static unsafe void DecrementConstIterator(std.TreeContainer.const_iterator* iterator) {
		if (!HasContainer(((std._Iterator_base_aux*)iterator))) {
			_invalid_parameter_noinfo();
		}
		// At end the head's right link is followed instead of the usual subtree rules.
		if ((*GetNodeIsNil(((std.NodeTraits._Node*)(*(int*)((nint)(iterator) + 4))))) != 0) {
			(*(int*)((nint)(iterator) + 4)) = ((*(int*)GetRightNode(((std.NodeTraits._Node*)(*(int*)((nint)(iterator) + 4))))));
			// The head's right link is nil only when no element exists, so nothing comes before
			// end.
			if ((*GetNodeIsNil(((std.NodeTraits._Node*)(*(int*)((nint)(iterator) + 4))))) != 0) {
				_invalid_parameter_noinfo();
			}
		}

 else if ((*GetNodeIsNil(((std.NodeTraits._Node*)(*(int*)GetLeftNode(((std.NodeTraits._Node*)(*(int*)((nint)(iterator) + 4)))))))) == 0) {
			(*(int*)((nint)(iterator) + 4)) = ((int)(GetMaxNode(((std.NodeTraits._Node*)(*(int*)GetLeftNode(((std.NodeTraits._Node*)(*(int*)((nint)(iterator) + 4)))))))));
		}

 else {
			std.NodeTraits._Node* parent;
			// With no left subtree, climbs while the current node is its parent's left child, then
			// takes the parent the climb stopped at as the predecessor.
			while (true) {
				parent = ((std.NodeTraits._Node*)(*(int*)GetParentNode(((std.NodeTraits._Node*)(*(int*)((nint)(iterator) + 4))))));
				if ((((*GetNodeIsNil(parent)) != 0)||((*(int*)((nint)(iterator) + 4)) != (*(int*)GetLeftNode(parent))))) {
					break;
				}
				(*(int*)((nint)(iterator) + 4)) = ((int)(parent));
			}
			if ((*GetNodeIsNil(((std.NodeTraits._Node*)(*(int*)((nint)(iterator) + 4))))) != 0) {
				_invalid_parameter_noinfo();
			}

 else {
				(*(int*)((nint)(iterator) + 4)) = ((int)(parent));
			}
		}
	}
	/// <summary>
	/// Frees a subtree without recursing on left links: each pass recurses into the right subtree,
	/// reads the left child, and only then destroys and deallocates the current node through the
	/// allocator at +12. A nil root frees nothing.
	/// </summary>
	internal static unsafe void EraseSubtree(std.TreeContainer* tree, std.NodeTraits._Node* _Rootnode) {
		std.NodeTraits._Node* node = _Rootnode;
		while ((*GetNodeIsNil(node)) == 0) {
			// The right side is handled by recursion, so the loop itself only follows left links.
			EraseSubtree(tree, ((std.NodeTraits._Node*)(*(int*)GetRightNode(node))));
			node = ((std.NodeTraits._Node*)(*(int*)GetLeftNode(node)));
			// The left child was read on the line above, because after DeallocateNode this node's
			// links can no longer be read.
			DestroyAllocatedNode(((std.NodeAllocator*)((nint)(tree) + 12)), _Rootnode);
			DeallocateNode(((std.NodeAllocator*)((nint)(tree) + 12)), _Rootnode, 1);
			_Rootnode = node;
		}
	}
	/// <summary>
	/// Constructs the stored pointer in place through ConstructNodeValue; the holder is not used.
	/// </summary>
	internal static unsafe void ConstructNodePointer(std.NodeAllocatorHolder* holder, std.NodeTraits._Node** _Ptr, std.NodeTraits._Node** _Val) {
		ConstructNodeValue(_Ptr, _Val);
	}
	/// <summary>
	/// Copies the two 32-bit words of the value, at +0 and at +4.
	/// </summary>
	internal static unsafe std.NodeValue* CopyNodeValue(std.NodeValue* target, std.ValueSource* _Right) {
		*(int*)target = *(int*)(_Right);
		*(int*)((nint)(target) + 4) = *(int*)((nint)(_Right) + 4);
		return (target);
	}
	/// <summary>
	/// Swapping a byte with itself is skipped, so passing the same address twice leaves the byte
	/// unchanged.
	/// </summary>
	internal static unsafe void SwapBytes(sbyte* _Left, sbyte* _Right) {
		if ((_Left != _Right)) {
			sbyte saved = (*_Left);
			(*_Left) = (*_Right);
			(*_Right) = (saved);
		}
	}
	/// <summary>
	/// Node destruction does nothing here, and the same holds for DestroyNodePointer below.
	/// </summary>
	internal static unsafe void DestroyNode(std.NodeTraits._Node* _Ptr) {
	}
	internal static unsafe void DestroyNodePointer(std.NodeTraits._Node** _Ptr) {
	}
	/// <summary>
	/// Converting the holder copies nothing; the same holder pointer is returned.
	/// </summary>
	internal static unsafe std.NodeAllocatorHolder* ConvertHolderSize(std.NodeAllocatorHolder* holder, std.NativeSwappable* other) {
		return (holder);
	}
	/// <summary>
	/// Converting the node allocator copies nothing; the same allocator pointer is returned.
	/// </summary>
	internal static unsafe std.NodeAllocator* ConvertNodeAllocatorSize(std.NodeAllocator* allocator, std.NativeSwappable* other) {
		return (allocator);
	}
	internal static unsafe void ConstructNodeValue(std.NodeTraits._Node** _Ptr, std.NodeTraits._Node** _Val) {
		std.NodeTraits._Node** slot;
		std.NodeTraits._Node** constructed;
		void* where = _Ptr;
		// The slot is the caller's own memory, so it is non-null whenever _Ptr is.
		slot = ((std.NodeTraits._Node**)@new(4, where));
		if ((slot != null)) {
			(*(int*)slot) = (*(int*)_Val);
			constructed = slot;
		}

 else {
			constructed = ((std.NodeTraits._Node**)0);
		}

	}
	/// <summary>
	/// Converting the allocator copies nothing; the same allocator pointer is returned.
	/// </summary>
	internal static unsafe std.Allocator* ConvertAllocator(std.Allocator* allocator, std.NativeSwappable* other) {
		return (allocator);
	}
	/// <summary>
	/// Records the owning container in the first word of the aux block and returns the block.
	/// </summary>
	internal static unsafe std._Aux_cont* SetContainerOwner(std._Aux_cont* auxContainer, std._Container_base_aux* _Pcont) {
		(*(int*)auxContainer) = ((int)(_Pcont));
		return (auxContainer);
	}
	/// <summary>
	/// Returns the container pointer unchanged.
	/// </summary>
	internal static unsafe std._Container_base_aux* GetContainerBase(std._Container_base_aux* container) {
		return (container);
	}
	internal static unsafe void delete(void* pointer, void* where) {
	}
	/// <summary>
	/// Placement new: returns _Where and allocates nothing.
	/// </summary>
	internal static unsafe void* @new(uint size, void* _Where) {
		void* result = _Where;
		return (result);
	}
	/// <summary>
	/// Releasing the container base does nothing.
	/// </summary>
	internal static unsafe void ReleaseContainerBase(std._Container_base_aux* container) {
	}
	/// <summary>
	/// Copies only the implementation word at +4 from the source menu bar and returns the target.
	/// </summary>
	internal static unsafe AdMenuBar* CopyMenuBarHandle(AdMenuBar* target, AdMenuBar* source) {
		(*(int*)((nint)(target) + 4)) = (*(int*)((nint)(source) + 4));
		AdMenuBar* result = target;
		return (result);
	}
	/// <summary>
	/// A nonzero byte at +4 makes the reported height 0; otherwise the stored height at +200 is
	/// returned.
	/// </summary>
	internal static unsafe int GetFrameHeightIfVisible(AdImpApplicationFrame* frame) {
		int height;
		if ((*(byte*)((nint)(frame) + 4) != 0)) {
			height = (0);
		} else {
			height = (*(int*)((nint)(frame) + 200));
		}

		int result = height;
		return (result);
	}
	/// <summary>
	/// Fills a tooltip record: the tool type goes at +0 and a private copy of the button text at
	/// +4. A null text stores 0. For "abc", wcslen gives 3, length 4 and byteCount 8, so a buffer
	/// of 8 bytes receives four UTF-16 units, the terminator included.
	/// </summary>
	internal static unsafe AdCallDataTooltipInfo* InitTooltipInfo(AdCallDataTooltipInfo* info, int nToolType, char* pBtnStr) {
		(*(int*)info) = nToolType;
		if (pBtnStr == null) {
			(*(int*)((nint)(info) + 4)) = 0;
		}

 else {
			// The +1 makes room for the terminating zero.
			uint length = (wcslen(pBtnStr) + 1);
			uint byteCount;
			// Lengths above 2147483647 would wrap when doubled, so the byte count is held at
			// uint.MaxValue instead.
			if ((length <= 2147483647)) {
				byteCount = (length * 2);
			} else {
				byteCount = (uint.MaxValue);
			}

			// The caller's string is not kept; the record owns this buffer.
			char* buffer = ((char*)(AllocateMemory(byteCount)));
			(*(int*)((nint)(info) + 4)) = ((int)(buffer));
			// The destination size passed is the same character count used for the allocation, so
			// wcscpy_s has exactly the room it needs.
			wcscpy_s(((char*)(*(int*)((nint)(info) + 4))), (wcslen(pBtnStr) + 1), pBtnStr);
		}

		return (info);
	}
	/// <summary>
	/// Reads the tool type word at +0.
	/// </summary>
	internal static unsafe int GetTooltipType(AdCallDataTooltipInfo* info) {
		int result = (*(int*)info);
		return (result);
	}
	internal static unsafe void SetTooltipType(AdCallDataTooltipInfo* info, int nToolType) {
		(*(int*)info) = nToolType;
	}
	/// <summary>
	/// Returns the buffer pointer at +4 as stored: 0 when the record was built with null text.
	/// </summary>
	internal static unsafe char* GetTooltipButtonText(AdCallDataTooltipInfo* info) {
		char* result = ((char*)(*(int*)((nint)(info) + 4)));
		return (result);
	}
	/// <summary>
	/// Stores the pointer directly at +4 without making a copy.
	/// </summary>
	internal static unsafe void SetTooltipButtonText(AdCallDataTooltipInfo* info, char* pBtnStr) {
		(*(int*)((nint)(info) + 4)) = ((int)(pBtnStr));
	}
	/// <summary>
	/// The menu bar pointer sits at +8 of the frame and may be 0.
	/// </summary>
	internal static unsafe AdMenuBar* GetMenuBar(AdApplicationFrame* frame) {
		AdMenuBar* result = ((AdMenuBar*)(*(int*)((nint)(frame) + 8)));
		return (result);
	}
	/// <summary>
	/// This call and the wrappers that follow each read the implementation pointer at +4 of the
	/// frame and forward their arguments to it unchanged, returning its result; none checks that
	/// pointer for null.
	/// </summary>
	internal static unsafe void SetDocumentName(AdApplicationFrame* frame, char* wszDocumentName) {
		SetDocumentName(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))), wszDocumentName);
	}
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool SetFrameBitmap(AdApplicationFrame* frame, HBITMAP__* hBitmap) {
		bool result = SetAuxBitmap(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))), hBitmap);
		return (result);
	}
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool SetFrameBitmapAlt(AdApplicationFrame* frame, HBITMAP__* hBitmap) {
		bool result = SetBackBitmap(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))), hBitmap);
		return (result);
	}
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool SetFrameIcon(AdApplicationFrame* frame, HICON__* hIcon) {
		bool result = SetFrameIcon(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))), hIcon);
		return (result);
	}
	/// <summary>
	/// When the frame has a menu bar at +8, the menu goes to that menu bar; otherwise it goes to
	/// the implementation at +4.
	/// </summary>
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool SetMainMenu(AdApplicationFrame* frame, HMENU__* hMainMenu) {
		bool result;
		if (((*(int*)((nint)(frame) + 8)) != 0)) {
			result = SetMenuBarMainMenu(((AdMenuBar*)(*(int*)((nint)(frame) + 8))), hMainMenu);
		} else {
			result = SetMainMenu(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))), hMainMenu);
		}

		return (result);
	}
	/// <summary>
	/// Returns false when the menu bar has no implementation at +4; otherwise stores the menu and
	/// returns true.
	/// </summary>
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool SetMenuBarMainMenu(AdMenuBar* menuBar, HMENU__* hMainMenu) {
		AdImpMenuBar* impMenuBar = ((AdImpMenuBar*)(*(int*)((nint)(menuBar) + 4)));
		bool result;
		if ((impMenuBar != null)) {
			(*(int*)((nint)(impMenuBar) + 96)) = ((int)(hMainMenu));
			ClearSelectionState(impMenuBar);
			// The owning frame at +40 may be unset; its layout is invalidated only when it is
			// present.
			if (((*(int*)((nint)(impMenuBar) + 40)) != 0)) {
				InvalidateFrameLayout(((AdImpApplicationFrame*)(*(int*)((nint)(impMenuBar) + 40))));
			}
			result = true;
		} else {
			result = false;
		}

		return (result);
	}
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool SetMainFrameWindow(AdApplicationFrame* frame, HWND__* hWndMainFrame) {
		bool result = SetMainFrameWindow(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))), hWndMainFrame);
		return (result);
	}
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool SetMainFrameRect(AdApplicationFrame* frame, tagRECT rectMainFrame) {
		bool result = SetMainFrameRect(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))), rectMainFrame);
		return (result);
	}
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool SetFrameName(AdApplicationFrame* frame, char* lpszName) {
		bool result = SetFrameName(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))), lpszName);
		return (result);
	}
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool SetCharacterSet(AdApplicationFrame* frame, AdApplicationFrame.Ad_Product_Character_Set charSet) {
		bool result = SetCharacterSet(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))), charSet);
		return (result);
	}
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool SetButtonImages(AdApplicationFrame* frame, HBITMAP__* hBitmap, HBITMAP__* hHotBitmap, HBITMAP__* hSelectedBitmap) {
		bool result = SetButtonBitmaps(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))), hBitmap, hHotBitmap, hSelectedBitmap);
		return (result);
	}
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool SetButtonImagesAlt(AdApplicationFrame* frame, HBITMAP__* hBitmap, HBITMAP__* hHotBitmap, HBITMAP__* hSelectedBitmap) {
		bool result = SetRibbonBitmaps(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))), hBitmap, hHotBitmap, hSelectedBitmap);
		return (result);
	}
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool IsFrameEnabled(AdApplicationFrame* frame) {
		bool result = IsFrameInitialized(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))));
		return (result);
	}
	internal static unsafe void ResetFrameState(AdApplicationFrame* frame) {
		ResetButtonContext(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))));
	}
	internal static unsafe void SetFrameWindowOwner(AdApplicationFrame* frame, HWND__* hWnd) {
		SetFrameWindowOwner(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))), hWnd);
	}
	internal static unsafe uint GetFrameStates(AdApplicationFrame* frame) {
		uint result = GetFrameStates(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))));
		return (result);
	}
	internal static unsafe uint SetFrameStates(AdApplicationFrame* frame, uint dwFrameStates) {
		uint result = SetFrameStates(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))), dwFrameStates);
		return (result);
	}
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool RegisterFrameReactor(AdApplicationFrame* frame, AdApplicationFrameReactor* pFrameReactor) {
		bool result = RegisterFrameReactor(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))), pFrameReactor);
		return (result);
	}
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool UnregisterFrameReactor(AdApplicationFrame* frame, AdApplicationFrameReactor* pFrameReactor) {
		bool result = UnregisterFrameReactor(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))), pFrameReactor);
		return (result);
	}
	internal static unsafe HWND__* GetFrameWindowHandle(AdApplicationFrame* frame) {
		HWND__* result = GetFrameWindow(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))));
		return (result);
	}
	internal static unsafe int TranslateFrameMessage(AdApplicationFrame* frame, tagMSG* pMsg) {
		int result = TranslateMessageFilter(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))), pMsg);
		return (result);
	}
	internal static unsafe HWND__* GetFrameOwnerWindow(AdApplicationFrame* frame) {
		HWND__* result = GetHostWindowHandle(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))));
		return (result);
	}
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool IsControlInFrame(AdApplicationFrame* frame, HWND__* hControl) {
		bool result = IsControlInFrame(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))), hControl);
		return (result);
	}
	internal static unsafe void SetFrameEnabled(AdApplicationFrame* frame, int bEnable) {
		SetHostEnabled(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))), bEnable);
	}
	internal static unsafe void ResetFrameLayout(AdApplicationFrame* frame) {
		RedrawHost(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))));
	}
	/// <summary>
	/// Returns 0 when the implementation's flag at +4 is set; see GetFrameHeightIfVisible.
	/// </summary>
	internal static unsafe int GetFrameHeight(AdApplicationFrame* frame) {
		int result = GetFrameHeightIfVisible(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))));
		return (result);
	}
	internal static unsafe void SetFrameIndex(AdApplicationFrame* frame, int nIndex) {
		ActivateMenuItem(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))), nIndex);
	}
	internal static unsafe void SetFrameEnable(AdApplicationFrame* frame, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bEnable) {
		SetFrameEnable(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))), bEnable);
	}
	internal static unsafe HWND__* GetFrameControlWindow(AdApplicationFrame* frame) {
		HWND__* result = GetQuickAccessWindowHandle(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))));
		return (result);
	}
	internal static unsafe void ShowFrameWindow(AdApplicationFrame* frame, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bShow) {
		SetQuickAccessShown(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))), bShow);
	}
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool IsFrameVisible(AdApplicationFrame* frame) {
		bool result = IsApplicationMenuOpen(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))));
		return (result);
	}
	internal static unsafe void SetFrameActive(AdApplicationFrame* frame, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bEnable) {
		SetApplicationMenuEnabled(((AdImpApplicationFrame*)(*(int*)((nint)(frame) + 4))), bEnable);
	}
	// The frame host (one for the process).
	internal static unsafe AdApplicationFrameHost* frameHostInstance;
	/// <summary>
	/// Returns the single host, or null before CreateFrameHost has run or after ReleaseFrameHost.
	/// </summary>
	internal static unsafe AdApplicationFrameHost* GetFrameHost() {
		AdApplicationFrameHost* host = frameHostInstance;
		return (host);
	}
	/// <summary>
	/// The host is a 4-byte block whose only word points to the implementation. The implementation
	/// is destroyed and freed when present, the word is zeroed, and the shared host pointer is
	/// cleared in every case.
	/// </summary>
	internal static unsafe void ReleaseFrameHost(AdApplicationFrameHost* host) {
		AdApplicationFrameHostImp* hostImp = ((AdApplicationFrameHostImp*)(*(int*)host));
		void* released;
		if ((hostImp != null)) {
			// Flag 1 makes DestroyFrameHostImp free the memory after running the teardown.
			released = DestroyFrameHostImp(hostImp, 1);
		}

 else {
			released = null;
		}

		(*(int*)host) = 0;
		// After this, GetFrameHost returns null and CreateFrameHost will build a new host.
		frameHostInstance = null;
	}
	/// <summary>
	/// Runs the teardown, then frees the memory only when bit 0 of flags is set; the pointer is
	/// returned either way.
	/// </summary>
	internal static unsafe void* DestroyFrameHostImp(AdApplicationFrameHostImp* hostImp, uint flags) {
		DestructFrameHostImp(hostImp);
		if ((flags & 1) != 0) {
			delete(hostImp);
		}

		void* result = hostImp;
		return (result);
	}
	/// <summary>
	/// Undoes ConstructFrameHostImp. Each handle slot is released only when nonzero, and every
	/// event subscription made at construction is removed first, so neither the host library nor
	/// the toolbar items keep calling into these static handlers.
	/// </summary>
	internal static unsafe void DestructFrameHostImp(AdApplicationFrameHostImp* hostImp) {
		EventHandlerHandle* eventHandler = ((EventHandlerHandle*)((nint)(hostImp) + 16));
		// The size-changed hookup is removed from the handler's target before the handle itself is
		// freed.
		if (((*(int*)eventHandler) != 0)) {
			if ((GetEventHandlerTarget(eventHandler) != null)) {
				ReadEventHandlerTarget(eventHandler).RemoveSizeChangedEvent();
			}
			FreeEventHandlerHandle(eventHandler);
		}
		if (((*(int*)((nint)(hostImp) + 20)) != 0)) {
			FreeOperationHandle(((OperationHandle*)((nint)(hostImp) + 20)));
		}
		if (((*(int*)((nint)(hostImp) + 12)) != 0)) {
			FreeTraySourceHandle(((TraySourceHandle*)((nint)(hostImp) + 12)));
		}
		// A fresh delegate removes the earlier subscription because the handlers are static
		// methods, and delegates built on the same static method compare equal.
		ComponentManager.PropertyChanged -= (new System.ComponentModel.PropertyChangedEventHandler(OnComponentPropertyChanged));
		if (((*(int*)((nint)(hostImp) + 8)) != 0)) {
			// The toolbar source at +8 is the object whose Items were subscribed in
			// ConstructFrameHostImp.
			QuickAccessToolBarSource quickAccessToolBar = GetToolBarSourceTarget(((MenuBarHost*)((nint)(hostImp) + 8)));
			if ((quickAccessToolBar != null)) {
				// Both collection handlers come off before the source handle is freed.
				quickAccessToolBar.Items.CollectionChanged -= (new NotifyCollectionChangedEventHandler(HookRibbonItemsChanged));
				quickAccessToolBar.Items.CollectionChanged -= (new NotifyCollectionChangedEventHandler(OnRibbonItemsChanged));
			}
			FreeToolBarSourceHandle(((MenuBarHost*)((nint)(hostImp) + 8)));
		}
		if (((*(int*)((nint)(hostImp) + 4)) != 0)) {
			FreeQatSourceHandle(((FrameWindowHost*)((nint)(hostImp) + 4)));
		}
		// The tray handle at +0 goes last, after the window source at +4 that displays the tray.
		if (((*(int*)hostImp) != 0)) {
			FreeTrayHandle(((FrameRootHost*)hostImp));
		}
	}
	// Creates the frame host unless it exists; returns it.
	internal static unsafe AdApplicationFrameHost* CreateFrameHost() {
		// The host is built only once; later calls return the existing one.
		if ((frameHostInstance == null)) {
			// A 4-byte outer block holds a pointer to the 32-byte implementation that
			// ConstructFrameHostImp fills.
			AdApplicationFrameHost* host = ((AdApplicationFrameHost*)(@new(4)));
			(*(int*)host) = ((int)(ConstructFrameHostImp(((AdApplicationFrameHostImp*)(@new(32))))));
			frameHostInstance = host;
		}
		return (frameHostInstance);
	}
	// The handles at +0..+20, no service, no tab offset; the host library's quick access toolbar
	// source, whose items and whose properties the frame's layout follows.
	internal static unsafe AdApplicationFrameHostImp* ConstructFrameHostImp(AdApplicationFrameHostImp* hostImp) {
		// Handle slots are allocated at +0, +4, +8, +12, +16 and +20 before any target is stored,
		// so DestructFrameHostImp can test every slot.
		AllocTrayHandle(((FrameRootHost*)hostImp));
		AllocQatSourceHandle(((FrameWindowHost*)((nint)(hostImp) + 4)));
		AllocToolBarSourceHandle(((MenuBarHost*)((nint)(hostImp) + 8)));
		AllocTraySourceHandle(((TraySourceHandle*)((nint)(hostImp) + 12)));
		AllocEventHandlerHandle(((EventHandlerHandle*)((nint)(hostImp) + 16)));
		AllocOperationHandle(((OperationHandle*)((nint)(hostImp) + 20)));
		(*(int*)((nint)(hostImp) + 24)) = 0;
		(*(bool*)((nint)(hostImp) + 28)) = false;
		// The toolbar may not exist yet; the null is stored as well, and the subscriptions that
		// follow are skipped.
		QuickAccessToolBarSource quickAccessToolBar = ComponentManager.QuickAccessToolBar;
		SetToolBarSourceTarget(((MenuBarHost*)((nint)(hostImp) + 8)), quickAccessToolBar);
		if ((quickAccessToolBar != null)) {
			// Multicast handlers run in subscription order, so new items get their IsVisible hooks
			// before OnRibbonItemsChanged relays out the frame.
			quickAccessToolBar.Items.CollectionChanged += (new NotifyCollectionChangedEventHandler(HookRibbonItemsChanged));
			quickAccessToolBar.Items.CollectionChanged += (new NotifyCollectionChangedEventHandler(OnRibbonItemsChanged));
		}
		// The property subscription is made whether or not a toolbar exists, so a later change of
		// ribbon or toolbar location still reaches OnComponentPropertyChanged.
		ComponentManager.PropertyChanged += (new System.ComponentModel.PropertyChangedEventHandler(OnComponentPropertyChanged));
		return (hostImp);
	}
	// WPF: the quick access toolbar's tray and the window that shows it (QATHwndSource), a hidden
	// child of hWndParent; SetFrameHostShown puts the tray in it.
	internal static unsafe void CreateFrameHostWindow(AdApplicationFrameHost* host, HWND__* hWndParent) {
		// Requires a host made by CreateFrameHost, since the implementation pointer is read from
		// its first word.
		AdApplicationFrameHostImp* hostImp = ((AdApplicationFrameHostImp*)(*(int*)host));
		HwndSourceParameters parameters = new HwndSourceParameters("QuickAccessToolBar");
		parameters.ParentWindow = ((System.IntPtr)(hWndParent));
		// WS_CHILD only, without WS_VISIBLE, so the window is created as a child and starts out
		// hidden.
		parameters.WindowStyle = 0x40000000;
		// The tray is created before the window source, but the source's RootVisual is left unset
		// until the first show.
		SetTrayTarget(((FrameRootHost*)hostImp), new Autodesk.Private.Windows.ToolBars.ToolBarTrayControl());
		SetQatSourceTarget(((FrameWindowHost*)((nint)(hostImp) + 4)), new QATHwndSource(parameters));
	}
	/// <summary>
	/// This call and the host wrappers that follow read the implementation pointer from the host's
	/// first word and forward their arguments to it unchanged.
	/// </summary>
	internal static unsafe void SetFrameHostVisible(AdApplicationFrameHost* host, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bShow) {
		SetFrameHostShown(((AdApplicationFrameHostImp*)(*(int*)host)), bShow);
	}
	internal static unsafe HWND__* GetFrameHostWindow(AdApplicationFrameHost* host) {
		HWND__* result = GetFrameHostImpHandle(((AdApplicationFrameHostImp*)(*(int*)host)));
		return (result);
	}
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool SetFrameHostInclude(AdApplicationFrameHost* host, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bInclude) {
		bool result = SetShowMenuBarCommand(((AdApplicationFrameHostImp*)(*(int*)host)), bInclude);
		return (result);
	}
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool GetFrameHostSize(AdApplicationFrameHost* host, double* dWidth, double* dHeight) {
		bool result = GetQuickAccessToolBarSize(((AdApplicationFrameHostImp*)(*(int*)host)), dWidth, dHeight);
		return (result);
	}
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool SetFrameHostWidth(AdApplicationFrameHost* host, int nWidth) {
		bool result = SetFrameHostMaxWidth(((AdApplicationFrameHostImp*)(*(int*)host)), nWidth);
		return (result);
	}
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool SetFrameHostBounds(AdApplicationFrameHost* host, tagPOINT* position, tagSIZE* size) {
		bool result = PositionFrameHostWindow(((AdApplicationFrameHostImp*)(*(int*)host)), position, size);
		return (result);
	}
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool IsFrameHostReady(AdApplicationFrameHost* host) {
		bool result = IsQatAboveRibbon(((AdApplicationFrameHostImp*)(*(int*)host)));
		return (result);
	}
	internal static unsafe void SetFrameHostService(AdApplicationFrameHost* host, IAdApplicationFrameService* pAppFrameService) {
		SetAppFrameService(((AdApplicationFrameHostImp*)(*(int*)host)), pAppFrameService);
	}
	internal static unsafe IAdApplicationFrameService* GetFrameHostService(AdApplicationFrameHost* host) {
		IAdApplicationFrameService* result = GetAppFrameService(((AdApplicationFrameHostImp*)(*(int*)host)));
		return (result);
	}
	internal static unsafe void SetFrameHostOffset(AdApplicationFrameHost* host, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bOffset) {
		SetRibbonOffsetTabs(((AdApplicationFrameHostImp*)(*(int*)host)), bOffset);
	}
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool GetFrameHostOffsetTabs(AdApplicationFrameHost* host) {
		bool result = GetRibbonOffsetTabs(((AdApplicationFrameHostImp*)(*(int*)host)));
		return (result);
	}
	internal static unsafe void SetFrameHostVisibleFlag(AdApplicationFrameHost* host, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bIsVisible) {
		SetMenuBarVisible(((AdApplicationFrameHostImp*)(*(int*)host)), bIsVisible);
	}
	internal static unsafe void SetFrameHostTopColor(AdApplicationFrameHost* host, uint topColor, uint bottomColor) {
		SetQuickAccessToolBarGradient(((AdApplicationFrameHostImp*)(*(int*)host)), topColor, bottomColor);
	}
	internal static unsafe void SetFrameHostBottomColor(AdApplicationFrameHost* host, uint topColor, uint bottomColor) {
		SetInfoCenterGradient(((AdApplicationFrameHostImp*)(*(int*)host)), topColor, bottomColor);
	}
	internal static unsafe HWND__* GetFrameHostHandle(AdApplicationFrameHost* host) {
		HWND__* result = GetInfoCenterToolBarHandle(((AdApplicationFrameHostImp*)(*(int*)host)));
		return (result);
	}
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool GetFrameHostDimensions(AdApplicationFrameHost* host, double* dWidth, double* dHeight) {
		bool result = GetInfoCenterSize(((AdApplicationFrameHostImp*)(*(int*)host)), dWidth, dHeight);
		return (result);
	}
	internal static unsafe void SetFrameHostTrack(AdApplicationFrameHost* host, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bTrack) {
		TrackInfoCenterSizeChanged(((AdApplicationFrameHostImp*)(*(int*)host)), bTrack);
	}
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool GetFrameHostWidth(AdApplicationFrameHost* host, double* width) {
		bool result = TryGetInfoCenterMaxWidth(((AdApplicationFrameHostImp*)(*(int*)host)), width);
		return (result);
	}
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool GetFrameHostMinWidth(AdApplicationFrameHost* host, double* width) {
		bool result = TryGetInfoCenterMinWidth(((AdApplicationFrameHostImp*)(*(int*)host)), width);
		return (result);
	}
	internal static unsafe void SetFrameHostExpand(AdApplicationFrameHost* host, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bExpand) {
		SetInfoCenterExpanded(((AdApplicationFrameHostImp*)(*(int*)host)), bExpand);
	}
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool GetFrameHostExpanded(AdApplicationFrameHost* host, bool* bExpanded) {
		bool result = TryGetLastRibbonItemEnabled(((AdApplicationFrameHostImp*)(*(int*)host)), bExpanded);
		return (result);
	}
	internal static unsafe void SetFrameHostVisibleState(AdApplicationFrameHost* host, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bVisible) {
		SetApplicationButtonVisible(((AdApplicationFrameHostImp*)(*(int*)host)), bVisible);
	}
	internal static unsafe void SetFrameHostEnabled(AdApplicationFrameHost* host, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bEnabled) {
		SetApplicationButtonEnabled(((AdApplicationFrameHostImp*)(*(int*)host)), bEnabled);
	}
	internal static unsafe void SetFrameHostPrimaryEnabled(AdApplicationFrameHost* host, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bEnabled) {
		SetApplicationFrameEnabled(((AdApplicationFrameHostImp*)(*(int*)host)), bEnabled);
	}
	internal static unsafe void SetFrameHostSecondaryEnabled(AdApplicationFrameHost* host, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bEnabled) {
		SetVistaCompositionEnabled(((AdApplicationFrameHostImp*)(*(int*)host)), bEnabled);
	}
	internal static unsafe void SetFrameHostPanelVisible(AdApplicationFrameHost* host, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bVisible) {
		SetQuickAccessToolBarVisible(((AdApplicationFrameHostImp*)(*(int*)host)), bVisible);
	}
	internal static unsafe void SetFrameHostActive(AdApplicationFrameHost* host, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bActive) {
		SetApplicationActive(((AdApplicationFrameHostImp*)(*(int*)host)), bActive);
	}
	/// <summary>
	/// Returns the window handle of the source at +4; a zero Handle comes back as a null pointer.
	/// </summary>
	internal static unsafe HWND__* GetFrameHostImpHandle(AdApplicationFrameHostImp* hostImp) {
		HWND__* result;
		System.IntPtr handle = ReadQatSourceTarget(((FrameWindowHost*)((nint)(hostImp) + 4))).Handle;
		result = ((HWND__*)(handle.ToPointer()));
		return (result);
	}
	/// <summary>
	/// Does nothing until frameInstance is set; otherwise it invalidates that frame's layout.
	/// </summary>
	internal static unsafe void UpdateFrameHostLayout() {
		if ((frameInstance != null)) {
			InvalidateFrameLayout(frameInstance);
		}
	}
	/// <summary>
	/// Any change in the toolbar's item list triggers a frame relayout.
	/// </summary>
	internal static void OnRibbonItemsChanged(System.Object sender, NotifyCollectionChangedEventArgs e) {
		UpdateFrameHostLayout();
	}
	/// <summary>
	/// Keeps per-item visibility hooks in step with the toolbar's item list: removed items are
	/// unhooked and added items are hooked. Entries that are not RibbonItem are skipped, and null
	/// args do nothing.
	/// </summary>
	internal static void HookRibbonItemsChanged(System.Object sender, NotifyCollectionChangedEventArgs e) {
		if((e == null)) {
		}
		 else {
			// Unhooking comes first, so an item that is both removed and added in one change ends
			// up with a single subscription.
			if((e.OldItems != null)) {
				for(int i = 0; (i < e.OldItems.Count); i = (i + 1)) {
					RibbonItem oldItem = (e.OldItems[i] as RibbonItem);
					if((oldItem != null)) {
						oldItem.PropertyChanged -= (new System.ComponentModel.PropertyChangedEventHandler(OnRibbonItemPropertyChanged));
					}
				}
			}
			RibbonItem newItem = null;
			if((e.NewItems != null)) {
				for(int i = 0; (i < e.NewItems.Count); i = (i + 1)) {
					newItem = (e.NewItems[i] as RibbonItem);
					if((newItem != null)) {
						newItem.PropertyChanged += (new System.ComponentModel.PropertyChangedEventHandler(OnRibbonItemPropertyChanged));
					}
				}
			}
		}
	}
	/// <summary>
	/// Only IsVisible changes cause a relayout; other properties and null args are ignored.
	/// </summary>
	internal static void OnRibbonItemPropertyChanged(System.Object sender, System.ComponentModel.PropertyChangedEventArgs args) {
		if(((args != null)
		 && (args.PropertyName == "IsVisible"))) {
			UpdateFrameHostLayout();
		}
	}
	/// <summary>
	/// Reacts to host library property changes only while the host exists. A new Ribbon takes the
	/// stored tab offset, and a toolbar location change shows the host window only when the toolbar
	/// is above the ribbon and visible, then relays out the frame.
	/// </summary>
	internal static unsafe void OnComponentPropertyChanged(System.Object sender, System.ComponentModel.PropertyChangedEventArgs args) {
		AdApplicationFrameHost* host = GetFrameHost();
		if((host == null)) {
		}
		 else {
			// The offset is read back from the host, so a value set before the ribbon existed
			// still reaches it.
			if(((args.PropertyName == "Ribbon")
			 && (ComponentManager.Ribbon != null))) {
				ComponentManager.Ribbon.OffsetTabs = GetFrameHostOffsetTabs(host);
			} else {
				if((args.PropertyName == "QuickAccessToolBarLocation")) {
					QuickAccessToolBarSource quickAccessToolBar = null;
					quickAccessToolBar = ComponentManager.QuickAccessToolBar;
					if((quickAccessToolBar != null)) {
						int showFlag;
						// Example: toolbar below the ribbon, or hidden, gives showFlag 0, and the
						// host window is hidden.
						if(((ComponentManager.QuickAccessToolBarLocation == QuickAccessToolBarLocation.AboveRibbon)
						 && ((quickAccessToolBar.IsVisible)))) {
							showFlag = 1;
						} else {
							showFlag = 0;
						}

						bool show = (showFlag != 0);
						SetFrameHostVisible(host, show);
						UpdateFrameHostLayout();
					}
				}
			}
		}
	}
	/// <summary>
	/// Showing attaches the tray as the window source's RootVisual the first time, then sets the
	/// tray's Visibility and shows or hides the native window. Hiding leaves RootVisual in place.
	/// </summary>
	internal static unsafe void SetFrameHostShown(AdApplicationFrameHostImp* hostImp, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bShow) {
		// RootVisual is set only when the source exists and has none yet, so repeated shows keep
		// the same tray.
		if((bShow
		 && (GetQatSourceTarget(((FrameWindowHost*)((nint)(hostImp) + 4))) != null)
		 && (ReadQatSourceTarget(((FrameWindowHost*)((nint)(hostImp) + 4))).RootVisual == null))) {
			ReadQatSourceTarget(((FrameWindowHost*)((nint)(hostImp) + 4))).RootVisual = GetTrayTarget(((FrameRootHost*)hostImp));
		}
		int showCommand;
		HWND__* handle;
		// Hidden keeps the tray in layout and only stops drawing it, unlike Collapsed.
		if((GetTrayTarget(((FrameRootHost*)hostImp)) != null)) {
			Visibility visibility;
			if(bShow) {
				visibility = Visibility.Visible;
			} else {
				visibility = Visibility.Hidden;
			}

			ReadTrayTarget(((FrameRootHost*)hostImp)).Visibility = visibility;
		}
		// The Win32 window is switched as well, since the WPF Visibility alone does not hide the
		// child window.
		handle = GetFrameHostImpHandle(hostImp);
		if((handle != null)) {
			if(bShow) {
				// 5 and 0 are the Win32 SW_SHOW and SW_HIDE commands.
				showCommand = 5;
			} else {
				showCommand = 0;
			}

			ShowWindow(handle, showCommand);
		}
	}
	/// <summary>
	/// Sets whether the toolbar shows its menu bar command. Returns false and changes nothing when
	/// the toolbar source at +8 is missing.
	/// </summary>
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool SetShowMenuBarCommand(AdApplicationFrameHostImp* hostImp, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bInclude) {
		bool result;
		if((GetToolBarSourceTarget(((MenuBarHost*)((nint)(hostImp) + 8))) != null)) {
			(ReadToolBarSourceTarget(((MenuBarHost*)((nint)(hostImp) + 8)))).IsShowMenuBarCommandVisible = bInclude;
			result = true;
		}
		 else {
			result = false;
		}

		return (result);
	}
	/// <summary>
	/// Needs both the tray and the toolbar source, and a width of 0 or more, else returns false. A
	/// width below the toolbar's MinimumWidth hides the host and returns false. Example: with
	/// MinimumWidth 120, a width of 100 hides it; a width of 300 may show it again and sets
	/// MaxWidth to 300.
	/// </summary>
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool SetFrameHostMaxWidth(AdApplicationFrameHostImp* hostImp, int nWidth) {
		bool result;
		if(((((GetTrayTarget(((FrameRootHost*)hostImp)) != null)
		 && (GetToolBarSourceTarget(((MenuBarHost*)((nint)(hostImp) + 8))) != null))
		 && (nWidth >= 0)))) {
			// Too narrow to fit, so the host is hidden rather than squeezed.
			if((nWidth < ReadToolBarSourceTarget(((MenuBarHost*)((nint)(hostImp) + 8))).MinimumWidth)) {
				SetFrameHostShown(hostImp, false);
				result = false;
			}
			 else {
				HWND__* handle = GetFrameHostImpHandle(hostImp);
				// The host is shown again only if it is hidden and the toolbar is placed above the
				// ribbon and visible, the same rule OnComponentPropertyChanged applies.
				if((((handle != null)
				 && (IsWindowVisible(handle) == 0))
				 && (ComponentManager.QuickAccessToolBarLocation == QuickAccessToolBarLocation.AboveRibbon))
				 && ((ComponentManager.QuickAccessToolBar.IsVisible))) {
					SetFrameHostShown(hostImp, true);
				}

				// The limit applies to the tray, not to the native window.
				ReadTrayTarget(((FrameRootHost*)hostImp)).MaxWidth = nWidth;
				result = true;
			}
		} else {
			result = false;
		}

		return (result);
	}
	/// <summary>
	/// Returns false when the host window does not exist; otherwise moves and sizes it and returns
	/// true.
	/// </summary>
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool PositionFrameHostWindow(AdApplicationFrameHostImp* hostImp, tagPOINT* position, tagSIZE* size) {
		bool result;
		HWND__* handle = GetFrameHostImpHandle(hostImp);
		if((handle != null)) {
			// A null insert-after handle with flags 0 moves, sizes and places the window at the
			// top of the z-order in one call.
			SetWindowPos(handle, null, position->x, position->y, size->cx, size->cy, 0);
			if((GetTrayTarget(((FrameRootHost*)hostImp)) != null)) {
				// The tray's diagonal brush receives the same position the window was moved to.
				ReadTrayTarget(((FrameRootHost*)hostImp)).UpdateDiagonalBrush(position->x, position->y);
			}

			result = true;
		} else {
			result = false;
		}

		return (result);
	}
}
