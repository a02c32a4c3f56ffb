internal partial class Module1 {
    // The menu bar's items (the top level of its menu, +96) flow from left to right in rows of the
    // width cx, each as wide as its text and a row height of space; returns the number of rows (at
    // least one) and, for nIndex, the item's rectangle in the frame window.
    internal static unsafe int LayoutMenuBarItems(AdImpMenuBar* _this, int cx, int nIndex, tagRECT* prcItem) {
        HMENU__* hMenu = *(HMENU__**)((byte*)_this + 96);
        int nCount = hMenu != (HMENU__*)null ? GetMenuItemCount(hMenu) : 0;
        HFONT__* hFont = (HFONT__*)GetStockObject(17);
        char* text = stackalloc char[256];
        int x = 0;
        int nRow = 0;
        for (int i = 0; i < nCount; ++i) {
            tagSIZE size;
            size.cx = 0;
            size.cy = 0;
            if (GetMenuStringW(hMenu, (uint)i, text, 256, 1024u) > 0) {
                MeasureText((AdVisualElementBase*)_this, text, hFont, &size);
            }
            // Each item gets one row height of padding beside its text; text 40 wide with rows 24
            // high makes the item 64 wide.
            int cxItem = size.cx + GetScaledRowHeight();
            // Wrap only when the row already holds an item, so an item wider than cx sits alone on
            // its row instead of leaving an empty row before it.
            if (x > 0 && x + cxItem > cx) {
                ++nRow;
                x = 0;
            }
            if (i == nIndex && prcItem != (tagRECT*)null) {
                prcItem->left = *(int*)((byte*)_this + 12) + x;
                // The offset at +56 is the row height; with rows 24 high, row 2 starts 48 below
                // the bar's top at +16.
                prcItem->top = *(int*)((byte*)_this + 16) + nRow * *(int*)((byte*)_this + 56);
                prcItem->right = prcItem->left + cxItem;
                prcItem->bottom = prcItem->top + *(int*)((byte*)_this + 56);
            }
            x += cxItem;
        }
        // Zero items still count as one row.
        return nRow + 1;
    }

    internal static unsafe int CountMenuBarRows(AdImpMenuBar* _this, int cx) {
        return LayoutMenuBarItems(_this, cx, -1, (tagRECT*)null);
    }

    // Tracks the popup of item nIndex below the item, selected meanwhile; the chosen command goes
    // to the main frame window (+8) as WM_COMMAND.
    internal static unsafe void TrackItemPopup(AdImpMenuBar* _this, int nIndex) {
        HMENU__* hPopup = GetSubMenu(*(HMENU__**)((byte*)_this + 96), nIndex);
        if (hPopup == (HMENU__*)null) {
            return;
        }
        tagRECT rcItem;
        LayoutMenuBarItems(_this, *(int*)((byte*)_this + 20) - *(int*)((byte*)_this + 12), nIndex, &rcItem);
        tagPOINT pt;
        pt.x = rcItem.left;
        pt.y = rcItem.bottom;
        // TrackPopupMenu takes screen coordinates, so the item's bottom-left corner is converted
        // from the bar's window.
        ClientToScreen(*(HWND__**)((byte*)_this + 4), &pt);
        *(int*)((byte*)_this + 48) = nIndex;
        *(int*)((byte*)_this + 44) = nIndex;
        *(int*)((byte*)_this + 136) = *(int*)((byte*)_this + 136) | 2;
        InvalidateRect(*(HWND__**)((byte*)_this + 4), (tagRECT*)((byte*)_this + 12), 1);
        // Blocks until the popup closes; the result is taken as the chosen command, 0 for none.
        uint command = (uint)TrackPopupMenu(hPopup, 384u, pt.x, pt.y, 0, *(HWND__**)((byte*)_this + 8), (tagRECT*)null);
        DeactivateMenuBar(_this);
        if (command != 0u) {
            PostMessageW(*(HWND__**)((byte*)_this + 8), 273u, command, 0);
        }
    }
}
