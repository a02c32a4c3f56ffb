/*
 * Gives a tooltip an initial timer set to the default delay and a 50 ms check timer, each wired to
 * its own tick handler. Neither timer is started here. Disposing only stops both timers.
 */
using System;
using System.Windows.Threading;

internal unsafe partial class TimerMgr : IDisposable
{
    public AdImpToolTip* m_pTip;
    public DispatcherTimer m_pInitialTimer;
    public DispatcherTimer m_pCheckTimer;
    public tagRECT* m_rcToolRelativeToWnd;
    public object m_content;

    public TimerMgr(AdImpToolTip* pTip)
    {
        m_rcToolRelativeToWnd = null;

        // With a null tooltip the constructor returns early and both timers stay null, which
        // DisableAllTimer allows for by checking each one for null.
        if (null == pTip)
            return;

        m_pTip = pTip;
        m_pInitialTimer = new DispatcherTimer();
        // GetDefaultDelay is taken as milliseconds, so a value of 500 gives a half-second
        // interval.
        TimeSpan initTimeSpan = new TimeSpan(0, 0, 0, 0, (int)Module1.GetDefaultDelay());
        m_pInitialTimer.Interval = initTimeSpan;
        m_pInitialTimer.Tick += new EventHandler(OnInitialTick);

        m_pCheckTimer = new DispatcherTimer();
        TimeSpan checkTimeSpan = new TimeSpan(0, 0, 0, 0, 50);
        m_pCheckTimer.Interval = checkTimeSpan;
        m_pCheckTimer.Tick += new EventHandler(OnCheckTick);
    }

    private void PrivateDispose()
    {
        DisableAllTimer();
    }

    public virtual void DisableAllTimer()
    {
        if (null != m_pCheckTimer)
        {
            m_pCheckTimer.Stop();
        }

        if (null != m_pInitialTimer)
        {
            m_pInitialTimer.Stop();
        }
    }

    protected virtual void Dispose(bool disposing)
    {
        if (true == disposing)
        {
            PrivateDispose();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
