internal unsafe partial class Module1
{
    /// <summary>
    /// Bit flags in m_nState: StateVisible is bit value 1 and StateEnabled is bit value 4.
    /// ClearFlagAndInvalidate separately clears bit value 2, so the three bits never overlap.
    /// </summary>
    private const int StateVisible = 1;
    private const int StateEnabled = 4;

    /// <summary>
    /// Sets the bit, then clears it when bShow is false, so the visible bit ends up equal to bShow
    /// and no other bits change. For example, state 5 with bShow false becomes 4.
    /// </summary>
    internal static void SetVisible(AdVisualElementBase* c, bool bShow)
    {
        c->m_nState |= StateVisible;
        if (!bShow)
        {
            c->m_nState &= ~StateVisible;
        }
    }

    /// <summary>
    /// Always reports a 20 by 20 size and returns true, whatever the given size or sizing stage.
    /// </summary>
    internal static bool GetPreferredSize(AdVisualElementBase* c, tagSIZE* pPreferredSize, tagSIZE* pGivenSize, int nSizingStage)
    {
        pPreferredSize->cx = 20;
        pPreferredSize->cy = 20;
        return true;
    }

    /// <summary>
    /// Ignores x and y and invalidates the whole m_rcBounds rectangle with erase requested.
    /// </summary>
    internal static void InvalidateBounds(AdVisualElementBase* c, int x, int y)
    {
        InvalidateRect(c->m_hWnd, &c->m_rcBounds, 1);
    }

    internal static void ClearFlagAndInvalidate(AdVisualElementBase* c)
    {
        // Clears only bit value 2, leaving the visible and enabled bits as they were, then
        // repaints the bounds.
        c->m_nState &= ~2;
        InvalidateRect(c->m_hWnd, &c->m_rcBounds, 1);
    }

    /// <summary>
    /// Mouse, parent DC, notify and message handlers take no action; the last two report false for
    /// every input.
    /// </summary>
    internal static void OnMouseDown(AdVisualElementBase* c, int x, int y)
    {
    }

    internal static void OnMouseUp(AdVisualElementBase* c, int x, int y)
    {
    }

    internal static void OnMouseMove(AdVisualElementBase* c, int x, int y)
    {
    }

    internal static void OnMouseEnter(AdVisualElementBase* c, int x, int y)
    {
    }

    internal static void OnMouseLeave(AdVisualElementBase* c, int x, int y)
    {
    }

    internal static void OnParentDcChanged(AdVisualElementBase* c, HDC__* hdcParent)
    {
    }

    internal static bool OnNotify(AdVisualElementBase* c, tagNMHDR* pHeader)
    {
        return false;
    }

    internal static bool OnWindowMessage(AdVisualElementBase* c, uint nState, uint wParam, int lParam)
    {
        return false;
    }

    internal static void MeasureText(AdVisualElementBase* c, char* wszString, HFONT__* hFont, tagSIZE* pSize)
    {
        // Borrows the window DC, selects the font for measuring, then restores the old font before
        // releasing the DC. Length comes from wcslen, so wszString must be null-terminated.
        HDC__* hdc = GetDC(c->m_hWnd);
        HFONT__* hOldFont = (HFONT__*)SelectObject(hdc, hFont);
        GetTextExtentPoint32W(hdc, wszString, (int)wcslen(wszString), pSize);
        SelectObject(hdc, hOldFont);
        ReleaseDC(c->m_hWnd, hdc);
    }

    internal static bool IsVisible(AdVisualElementBase* c)
    {
        return 0 != (c->m_nState & StateVisible);
    }

    internal static void SetEnabled(AdVisualElementBase* c, bool bEnable)
    {
        // Same set-then-clear pattern as SetVisible, applied to bit value 4.
        c->m_nState |= StateEnabled;
        if (!bEnable)
        {
            c->m_nState &= ~StateEnabled;
        }
    }

    internal static bool IsEnabled(AdVisualElementBase* c)
    {
        return 0 != (c->m_nState & StateEnabled);
    }
}
