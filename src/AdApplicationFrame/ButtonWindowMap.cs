/*
 * Keeps one ordered map for the process, from each button window handle to its
 * AdApplicationButtonWnd, and routes those windows' messages through it. The map is a red-black
 * tree built by hand over the C++ library's node layout. InsertButtonWindow creates the tree on
 * first use, then either overwrites an existing entry or links a new red node and rebalances.
 * FindButtonWindowValue looks an entry up through a lower bound. ButtonWndProc looks up the window
 * on every message, turns left-button down and up into pressed state and a click, and then passes
 * every message on to staticWindowProc, which must already be set.
 */
using System.Runtime.InteropServices;

// The map from a button window to its AdApplicationButtonWnd (std::map<HWND__*, AdApplicationButtonWnd*>,
// one for the process): CreateButtonWindow enters each button window and gives it ButtonWndProc,
// which finds its button through the map and hands it the clicks.
internal partial class Module1
{
    /// <summary>
    /// Null until the first InsertButtonWindow, and FindButtonWindowValue returns null while it is
    /// null. The code reads these offsets in the container: +0 the owned _Aux_cont, +4 its
    /// allocator, +8 the comparer, +12 the node allocator, +24 the head sentinel and +28 the
    /// element count.
    /// </summary>
    internal static unsafe std.ButtonWindowMap* buttonWindowMap;

    // The window procedure of STATIC, that ButtonWndProc hands each message on to.
    internal static int staticWindowProc;

    /// <summary>
    /// Stdcall with 32-bit wParam and lParam, matching a window procedure in a 32-bit process.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal unsafe delegate int ButtonWindowProc(HWND__* hWnd, uint uMsg, uint wParam, int lParam);
    internal static ButtonWindowProc buttonWindowProc;

    // map[hWnd] = buttonWnd (_Tree::insert and _Insert: a red node under its lower bound, then the
    // red-black fix-up); the map is made on first use.
    internal static unsafe void InsertButtonWindow(HWND__* hWnd, AdApplicationButtonWnd* buttonWnd)
    {
        std.TreeContainer* tree = (std.TreeContainer*)buttonWindowMap;
        if (tree == null)
        {
            // 32 bytes covers every offset the code touches, up to the uint count at +28.
            buttonWindowMap = (std.ButtonWindowMap*)(tree = (std.TreeContainer*)@new(32u));
            *(std._Aux_cont**)tree = AllocateRaw((std.Allocator*)((byte*)tree + 4), 1u);
            **(std.TreeContainer***)tree = tree;
            InitializeTree(tree);
        }
        // A key that is already present only has its mapped value at +4 replaced. The size and
        // tree shape stay the same, so a second insert of the same window never adds a node.
        std.NodeValue* found = FindButtonWindowValue(hWnd);
        if (found != null)
        {
            *(AdApplicationButtonWnd**)((byte*)found + 4) = buttonWnd;
            return;
        }
        // The head sentinel stands in for every nil child, and its parent slot is the root; where
        // stays equal to head only when the tree is empty.
        std.NodeTraits._Node* head = *(std.NodeTraits._Node**)((byte*)tree + 24);
        std.NodeTraits._Node* where = head;
        bool addLeft = true;
        // Equal keys cannot reach this loop because of the lookup above, so addLeft alone picks
        // the side: it is true when CompareKeys orders hWnd before the node's key.
        for (std.NodeTraits._Node* node = *GetRootNode(tree); *GetNodeIsNil(node) == 0; node = addLeft ? *GetLeftNode(node) : *GetRightNode(node))
        {
            where = node;
            addLeft = CompareKeys((std.NodeComparer*)((byte*)tree + 8), &hWnd, GetNodeKey(node));
        }
        // The new node gets the head as both children, which makes it a leaf. Colour 0 is red and
        // 1 is black.
        std.NodeTraits._Node* newNode = AllocateNodes((std.NodeAllocator*)((byte*)tree + 12), 1u);
        *GetLeftNode(newNode) = head;
        *GetParentNode(newNode) = where;
        *GetRightNode(newNode) = head;
        std.ValueSource value;
        CopyNodeValue(GetNodeValue(newNode), ConstructValueSource(&value, &hWnd, &buttonWnd));
        *GetNodeColor(newNode) = 0;
        *GetNodeIsNil(newNode) = 0;
        *(uint*)((byte*)tree + 28) += 1u;
        // With an empty tree, the one node is the root, the leftmost node and the rightmost node
        // at once.
        if (where == head)
        {
            *GetRootNode(tree) = *GetLeftmostNode(tree) = *GetRightmostNode(tree) = newNode;
        }
        else if (addLeft)
        {
            *GetLeftNode(where) = newNode;
            // The leftmost and rightmost links are kept current here, because begin and the tree's
            // last element are read from them rather than by walking the tree.
            if (where == *GetLeftmostNode(tree)) *GetLeftmostNode(tree) = newNode;
        }
        else
        {
            *GetRightNode(where) = newNode;
            if (where == *GetRightmostNode(tree)) *GetRightmostNode(tree) = newNode;
        }
        // The loop runs while the parent is red. The root's parent is the black head, so the loop
        // stops once node reaches the root. For example, a first child of a black root never
        // enters the loop.
        for (std.NodeTraits._Node* node = newNode; *GetNodeColor(*GetParentNode(node)) == 0;)
        {
            std.NodeTraits._Node* parent = *GetParentNode(node);
            std.NodeTraits._Node* grand = *GetParentNode(parent);
            bool left = parent == *GetLeftNode(grand);
            std.NodeTraits._Node* uncle = left ? *GetRightNode(grand) : *GetLeftNode(grand);
            // Red uncle: the parent and uncle turn black, the grandparent turns red, and the check
            // moves two levels up.
            if (*GetNodeColor(uncle) == 0)
            {
                *GetNodeColor(parent) = *GetNodeColor(uncle) = 1;
                *GetNodeColor(grand) = 0;
                node = grand;
                continue;
            }
            // Inner grandchild: rotating at the parent first turns this into the outer case
            // handled below.
            if (node == (left ? *GetRightNode(parent) : *GetLeftNode(parent)))
            {
                node = parent;
                if (left) RotateLeft(tree, node); else RotateRight(tree, node);
            }
            *GetNodeColor(*GetParentNode(node)) = 1;
            *GetNodeColor(grand = *GetParentNode(*GetParentNode(node))) = 0;
            // The rotation at the grandparent puts the now black parent above both red nodes.
            if (left) RotateRight(tree, grand); else RotateLeft(tree, grand);
        }
        *GetNodeColor(*GetRootNode(tree)) = 1;
    }

    // map::find: the entry of hWnd, or null.
    internal static unsafe std.NodeValue* FindButtonWindowValue(HWND__* hWnd)
    {
        // lower_bound returns the first node whose key is not ordered before hWnd. The key is
        // present only if that node is not end and hWnd is not ordered before its key.
        std.TreeContainer* tree = (std.TreeContainer*)buttonWindowMap;
        std.TreeContainer.iterator where, end;
        if (tree == null || TreeIteratorEqual((std.TreeContainer.const_iterator*)LowerBound(tree, &where, &hWnd), (std.TreeContainer.const_iterator*)GetTreeEnd(tree, &end))
            || CompareKeys((std.NodeComparer*)((byte*)tree + 8), &hWnd, GetValueKey(DereferenceTreeIterator(&where))))
        {
            return null;
        }
        return DereferenceTreeIterator(&where);
    }

    // The button window's procedure: a click on it is a click on its application button.
    internal static unsafe int ButtonWndProc(HWND__* hWnd, uint uMsg, uint wParam, int lParam)
    {
        std.NodeValue* entry = FindButtonWindowValue(hWnd);
        if (entry != null && (uMsg == 0x0201u || uMsg == 0x0202u)) // WM_LBUTTONDOWN, WM_LBUTTONUP
        {
            // The entry holds the AdApplicationButtonWnd* at +4, and that object holds the
            // AdApplicationButton* at +16.
            AdApplicationButton* button = *(AdApplicationButton**)(*(byte**)((byte*)entry + 4) + 16);
            // Down sets the pressed state and up clears it, before any click is handled.
            SetMouseLeftDown(button, uMsg == 0x0201u);
            if (uMsg == 0x0202u)
            {
                // Only the release counts as a click, so a press without a release on this window
                // never fires one.
                HandleButtonClick(button);
            }
        }
        // Every message goes on to the STATIC procedure, including the clicks handled above, so
        // the control still draws and behaves as a static control.
        return ((delegate* unmanaged[Stdcall]<HWND__*, uint, uint, int, int>)(void*)staticWindowProc)(hWnd, uMsg, wParam, lParam);
    }
}
