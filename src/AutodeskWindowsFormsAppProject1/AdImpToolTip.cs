using System;

// AdImpToolTip: the tool tip object of the host's AdWindows library and its TimerMgr, the
// process-wide delay and enable flag (see VC.cs for the rest of AdImpToolTip).
internal unsafe partial class Module1
{
    // The default delay in milliseconds before a tip opens (GetDefaultDelay/SetDefaultDelay);
    // Windows' own initial tool tip delay.
    internal static uint sm = 500u;

    // Whether tool tips are enabled (EnableToolTips); TimerMgr opens no tip while it is 0.
    internal static int sn = 1;

    // Creates the tool tip object that c->toolTip holds.
    internal static void bjy(AdImpToolTip* c)
    {
        SetToolTipTarget(&c->toolTip, new Autodesk.Internal.Windows.ToolTip());
    }

    // Creates what StartTipTimer needs: the tool tip object and the TimerMgr that opens and closes it.
    internal static void bjz(AdImpToolTip* c)
    {
        if (GetToolTipTarget(&c->toolTip) == null)
        {
            bjy(c);
        }
        if (GetTimerTarget(&c->timerMgr) == null)
        {
            SetTimerTarget(&c->timerMgr, new TimerMgr(c));
        }
    }

    // Sets the tip's text; no text (null or empty) leaves it without content, as GetContentObject does.
    internal static void bkn(AdImpToolTip* c, char* strContent)
    {
        if (GetToolTipTarget(&c->toolTip) != null)
        {
            object e;
            if (strContent == null || *strContent == '\0')
            {
                e = null;
            }
            else
            {
                e = new string(strContent);
            }
            GetToolTip(&c->toolTip).Content = e;
        }
    }

    // The host's tool tip (AdToolTip, +4 its AdImpToolTip): the handles of the tool tip object and
    // its TimerMgr (made on first use by bjy and bjz) and the empty tip text map.
    internal static AdToolTip* CreateToolTip()
    {
        var c = (AdImpToolTip*)memset(@new(72u), 0, 72u);
        AllocToolTipHandle(&c->toolTip);
        AllocTimerHandle(&c->timerMgr);
        ConstructAuxContainer((std._Container_base_aux*)&c->tooltipTimeCache);
        InitTreeContainer(&c->tooltipTimeCache);
        var toolTip = (AdToolTip*)memset(@new(8u), 0, 8u);
        toolTip->m_pImp = c;
        return toolTip;
    }

    // Adds strTip to the tip text map under the item and sub-item (map::insert: a key already there
    // keeps its text), balanced red-black as _Tree::_Insert does (_Color 0 red, 1 black). The head
    // node's left, parent and right links are the leftmost node, the root and the rightmost node.
    internal static bool InsertTipString(AdImpToolTip* c, int nItem, int nSubItem, char* strTip)
    {
        var tree = &c->tooltipTimeCache;
        var head = tree->_Myhead;
        TIP_MAP_KEY key;
        key.ItemNumber = nItem;
        key.SubItemNumber = nSubItem;
        var _Wherenode = head;
        var _Addleft = true;
        for (var _Trynode = *GetRootLink(tree); *NilFlagPointer(_Trynode) == 0; _Trynode = _Addleft ? *LeftLinkSlot(_Trynode) : *RightLinkSlot(_Trynode))
        {
            _Wherenode = _Trynode;
            _Addleft = TipKeyLess((TIP_KEY_COMP*)((byte*)tree + 8), &key, TipKeyOfNode(_Trynode));
            if (!_Addleft && !TipKeyLess((TIP_KEY_COMP*)((byte*)tree + 8), TipKeyOfNode(_Trynode), &key))
                return false;
        }

        var _Newnode = AllocateNodes((std.NodeAllocator3*)((byte*)tree + 12), 1u);
        *LeftLinkSlot(_Newnode) = head;
        *ParentLinkSlot(_Newnode) = _Wherenode;
        *RightLinkSlot(_Newnode) = head;
        *TipKeyOfNode(_Newnode) = key;
        AppendChars(&ResetTipMapValue(&NodeToValue(_Newnode)->second)->tooltipContent, strTip); // wstring::assign
        *ColorFlagPointer(_Newnode) = 0;
        *NilFlagPointer(_Newnode) = 0;
        *(int*)((byte*)tree + 28) += 1;
        if (_Wherenode == head)
        {
            *GetRootLink(tree) = _Newnode;
            *LeftLinkSlot(head) = _Newnode;
            *RightLinkSlot(head) = _Newnode;
        }
        else if (_Addleft)
        {
            *LeftLinkSlot(_Wherenode) = _Newnode;
            if (_Wherenode == *LeftLinkSlot(head))
                *LeftLinkSlot(head) = _Newnode;
        }
        else
        {
            *RightLinkSlot(_Wherenode) = _Newnode;
            if (_Wherenode == *RightLinkSlot(head))
                *RightLinkSlot(head) = _Newnode;
        }

        for (var _Pnode = _Newnode; *ColorFlagPointer(*ParentLinkSlot(_Pnode)) == 0;)
        {
            var parent = *ParentLinkSlot(_Pnode);
            var grandparent = *ParentLinkSlot(parent);
            var onLeft = parent == *LeftLinkSlot(grandparent);
            var uncle = onLeft ? *RightLinkSlot(grandparent) : *LeftLinkSlot(grandparent);
            if (*ColorFlagPointer(uncle) == 0)
            {
                *ColorFlagPointer(parent) = 1;
                *ColorFlagPointer(uncle) = 1;
                *ColorFlagPointer(grandparent) = 0;
                _Pnode = grandparent;
                continue;
            }

            if (_Pnode == (onLeft ? *RightLinkSlot(parent) : *LeftLinkSlot(parent)))
            {
                _Pnode = parent;
                if (onLeft)
                    RotateLeft(tree, _Pnode);
                else
                    RotateRight(tree, _Pnode);
            }

            *ColorFlagPointer(*ParentLinkSlot(_Pnode)) = 1;
            grandparent = *ParentLinkSlot(*ParentLinkSlot(_Pnode));
            *ColorFlagPointer(grandparent) = 0;
            if (onLeft)
                RotateRight(tree, grandparent);
            else
                RotateLeft(tree, grandparent);
        }

        *ColorFlagPointer(*GetRootLink(tree)) = 1;
        return true;
    }
}
