using System;

// AdImpToolTip: the tool tip object of the host's AdWindows library and its TimerMgr, the
// process-wide delay and enable flag (see ToolTip.cs for the rest of AdImpToolTip).
internal unsafe partial class Module1
{
    // The default delay in milliseconds before a tip opens (GetDefaultDelay/SetDefaultDelay);
    // Windows' own initial tool tip delay.
    internal static uint defaultToolTipDelay = 500u;

    // Whether tool tips are enabled (EnableToolTips); TimerMgr opens no tip while it is 0.
    internal static int toolTipsEnabled = 1;

    // Creates the tool tip object that c->toolTip holds.
    internal static void CreateToolTipObject(AdImpToolTip* c)
    {
        SetToolTipTarget(&c->toolTip, new Autodesk.Internal.Windows.ToolTip());
    }

    // Creates what StartTipTimer needs: the tool tip object and the TimerMgr that opens and closes it.
    internal static void EnsureToolTipAndTimer(AdImpToolTip* c)
    {
        // Each part is made only while its handle is empty, so repeated calls keep the existing
        // tool tip and timer.
        if (GetToolTipTarget(&c->toolTip) == null)
        {
            CreateToolTipObject(c);
        }
        if (GetTimerTarget(&c->timerMgr) == null)
        {
            SetTimerTarget(&c->timerMgr, new TimerMgr(c));
        }
    }

    // Sets the tip's text; no text (null or empty) leaves it without content, as GetContentObject does.
    internal static void SetToolTipContent(AdImpToolTip* c, char* strContent)
    {
        // Until CreateToolTipObject has run there is no tool tip, and the text is dropped.
        if (GetToolTipTarget(&c->toolTip) != null)
        {
            object e;
            // The null check comes before the first character is read; empty text clears Content
            // rather than showing an empty tip.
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
    // its TimerMgr (made on first use by CreateToolTipObject and EnsureToolTipAndTimer) and the
    // empty tip text map.
    internal static AdToolTip* CreateToolTip()
    {
        // The 72 bytes are zeroed before the handles and map are set up, so no field keeps
        // leftover heap contents.
        var c = (AdImpToolTip*)memset(@new(72u), 0, 72u);
        AllocToolTipHandle(&c->toolTip);
        AllocTimerHandle(&c->timerMgr);
        // The map's container base is constructed before the tree is initialised.
        ConstructAuxContainer((std._Container_base_aux*)&c->tooltipTimeCache);
        InitTreeContainer(&c->tooltipTimeCache);
        var toolTip = (AdToolTip*)memset(@new(8u), 0, 8u);
        // The caller gets only the 8-byte wrapper and reaches c through m_pImp.
        toolTip->m_pImp = c;
        return toolTip;
    }
}
