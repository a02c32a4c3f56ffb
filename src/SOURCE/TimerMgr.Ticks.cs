using System;

internal unsafe partial class TimerMgr
{
    // Starts waiting to open the tip with content: after the tip's delay the initial timer opens
    // it, then the check timer closes it once the mouse has left the tool's rectangle
    // (rcToolRelativeToWnd, in the client coordinates of the window under the mouse; kept, not copied).
    public void Start(object content, tagRECT* rcToolRelativeToWnd)
    {
        // Stopping both timers first keeps a tip from an earlier Start from opening or closing
        // with the new content.
        DisableAllTimer();

        m_content = content;
        m_rcToolRelativeToWnd = rcToolRelativeToWnd;

        if (null == m_pInitialTimer)
            return;

        m_pInitialTimer.Interval = new TimeSpan(0, 0, 0, 0, (int)Module1.GetDelay(m_pTip));
        m_pInitialTimer.Start();
    }

    private void OnInitialTick(object sender, EventArgs e)
    {
        m_pInitialTimer.Stop();

        // The global switch is read when the delay ends, so turning tips off during the delay
        // still keeps the tip from opening.
        if (0 == Module1.toolTipsEnabled)
            return;

        Module1.ShowToolTip(m_pTip, m_content);
        m_pCheckTimer.Start();
    }

    private void OnCheckTick(object sender, EventArgs e)
    {
        if (0 == Module1.IsToolTipOpen(m_pTip))
        {
            m_pCheckTimer.Stop();
            return;
        }

        if (null == m_rcToolRelativeToWnd)
            return;

        tagPOINT pt;
        Module1.GetCursorPos(&pt);
        HWND__* hWnd = Module1.WindowFromPoint(pt);
        if (null != hWnd)
            Module1.ScreenToClient(hWnd, &pt);

        // No window under the cursor counts as having left the tool.
        if (null == hWnd || 0 == Module1.PtInRect(m_rcToolRelativeToWnd, pt))
        {
            m_pCheckTimer.Stop();
            Module1.CloseToolTip(m_pTip, false);
        }
    }
}
