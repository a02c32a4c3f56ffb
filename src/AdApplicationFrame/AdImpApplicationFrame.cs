// The AdImpApplicationFrame members that the AdApplicationFrame facade (Module.cs) forwards to.
internal unsafe partial class Module1
{
    // The caption bar's document name. AssignChars is the C++ library's wstring::assign(const wchar_t*).
    internal static void SetDocumentName(AdImpApplicationFrame* c, char* wszDocumentName)
    {
        AdDocumentName* caption = GetCaptionBar(c);
        if (caption != null)
        {
            fixed (char* empty = "")
            {
                // A null name becomes the empty string, so the old document name is cleared rather
                // than kept.
                AssignChars(&caption->m_strDocumentName, wszDocumentName != null ? wszDocumentName : empty);
            }
            RefreshCaption(caption);
        }
    }

    // The frame's name is the product name of its caption bar, unless the host keeps it as it is.
    internal static bool SetFrameName(AdImpApplicationFrame* c, char* lpszName)
    {
        // A null name is refused with false. A name held back by m_bSkipProductNameUpdate still
        // returns true.
        if (lpszName == null)
        {
            return false;
        }
        if (!c->m_bSkipProductNameUpdate)
        {
            AdDocumentName* caption = GetCaptionBar(c);
            if (caption != null)
            {
                SetProductName(caption, lpszName);
                RefreshCaption(caption);
            }
        }
        return true;
    }

    // The main frame window's rectangle: the frame window spans its width at its top-left, as high
    // as the layout makes the frame (+200), and the elements' own windows follow (HandleContextMenuAt).
    internal static bool SetMainFrameRect(AdImpApplicationFrame* c, tagRECT rectMainFrame)
    {
        c->_nApplicationFrameWidth = rectMainFrame.right - rectMainFrame.left;
        InvalidateFrameLayout(c);
        // The layout is invalidated before the height at +200 is read. This is the same field that
        // GetFrameHeight reports.
        SetWindowPos(c->_hWindow, null, rectMainFrame.left, rectMainFrame.top, c->_nApplicationFrameWidth, *(int*)((byte*)c + 200), 20u); // SWP_NOZORDER | SWP_NOACTIVATE
        HandleContextMenuAt(c, rectMainFrame.left, rectMainFrame.top);
        return true;
    }

    // The frame window's owner window (GWLP_HWNDPARENT).
    internal static void SetFrameWindowOwner(AdImpApplicationFrame* c, HWND__* hWnd)
    {
        SetWindowLongW(c->_hWindow, -8, (int)hWnd);
    }

    internal static void SetFrameEnable(AdImpApplicationFrame* c, bool bEnable)
    {
        EnableWindow(c->_hWindow, bEnable ? 1 : 0);
    }

    // Whether hControl is the frame's window, its quick access toolbar's or info center's, or a child of one.
    internal static bool IsControlInFrame(AdImpApplicationFrame* c, HWND__* hControl)
    {
        HWND__* hQuickAccess = GetQuickAccessWindowHandle(c);
        HWND__* hInfoCenter = GetHostWindowHandle(c);
        // Walks up from hControl through its parents until it reaches a window without one. A null
        // hControl returns false.
        for (HWND__* hWnd = hControl; hWnd != null; hWnd = GetParent(hWnd))
        {
            if (hWnd == c->_hWindow || hWnd == hQuickAccess || hWnd == hInfoCenter)
            {
                return true;
            }
        }
        return false;
    }

    // Adds pFrameReactor at the end of the frame's reactor list (list: +20 head node, +24 size;
    // node: +0 next, +4 previous, +8 the reactor); a reactor is registered once.
    internal static bool RegisterFrameReactor(AdImpApplicationFrame* c, AdApplicationFrameReactor* pFrameReactor)
    {
        if (pFrameReactor == null)
        {
            return false;
        }
        std.ReactorListNodes._Node** head = (std.ReactorListNodes._Node**)((byte*)&c->_frameReactors + 20);
        // A list with no head node yet gets one whose next and previous links both point at
        // itself, which is the empty circle. The loop below then finds no reactors.
        if (*head == null)
        {
            *head = (std.ReactorListNodes._Node*)@new(12u);
            *(std.ReactorListNodes._Node**)*head = *head;
            *(std.ReactorListNodes._Node**)((byte*)*head + 4) = *head;
        }
        // A linear search. A reactor already in the list returns false and leaves the list and its
        // size unchanged.
        for (std.ReactorListNodes._Node* node = *GetNextNode(*head); node != *head; node = *GetNextNode(node))
        {
            if (*GetListNodeValue(node) == pFrameReactor)
            {
                return false;
            }
        }
        // The node goes in before the head, which puts it at the end. The last node is read before
        // the head's previous link is overwritten, since that write would otherwise lose it.
        std.ReactorListNodes._Node* last = *(std.ReactorListNodes._Node**)((byte*)*head + 4);
        std.ReactorListNodes._Node* added = (std.ReactorListNodes._Node*)@new(12u);
        *(std.ReactorListNodes._Node**)added = *head;
        *(std.ReactorListNodes._Node**)((byte*)added + 4) = last;
        *GetListNodeValue(added) = pFrameReactor;
        *(std.ReactorListNodes._Node**)last = added;
        *(std.ReactorListNodes._Node**)((byte*)*head + 4) = added;
        *(uint*)((byte*)&c->_frameReactors + 24) += 1u;
        return true;
    }

    internal static bool UnregisterFrameReactor(AdImpApplicationFrame* c, AdApplicationFrameReactor* pFrameReactor)
    {
        std.ReactorListNodes._Node* head = *(std.ReactorListNodes._Node**)((byte*)&c->_frameReactors + 20);
        // A list without a head node never had a reactor registered.
        if (head == null)
        {
            return false;
        }
        for (std.ReactorListNodes._Node* node = *GetNextNode(head); node != head; node = *GetNextNode(node))
        {
            if (*GetListNodeValue(node) == pFrameReactor)
            {
                // Next and previous are read before the node is deleted. The head node stays even
                // when the list becomes empty.
                std.ReactorListNodes._Node* next = *GetNextNode(node);
                std.ReactorListNodes._Node* previous = *(std.ReactorListNodes._Node**)((byte*)node + 4);
                *(std.ReactorListNodes._Node**)previous = next;
                *(std.ReactorListNodes._Node**)((byte*)next + 4) = previous;
                delete(node);
                *(uint*)((byte*)&c->_frameReactors + 24) -= 1u;
                return true;
            }
        }
        return false;
    }
}
