using System.Runtime.InteropServices;

// The application button's tool tip timer (AdApplicationButtonTooltipTimer): one for the process.
internal partial class Module1
{
    internal static unsafe AdApplicationButtonTooltipTimer* tooltipTimer;

    // The id of the running timer (1) or 0 when none runs.
    internal static uint activeTooltipTimerId;

    // The TIMERPROC that SetTimer calls (kept here while the timer may run).
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal unsafe delegate void TooltipTimerProc(HWND__* hwnd, uint uMsg, uint idEvent, uint dwTime);
    internal static TooltipTimerProc tooltipTimerProc;

    [DllImport("user32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "SetTimer")]
    internal static extern unsafe uint SetTimer(HWND__* hWnd, uint nIDEvent, uint uElapse, TooltipTimerProc lpTimerFunc);

    // Creates the timer for hWnd with the given delay unless it exists, and starts it (id 1):
    // OnTooltipTimerElapsed shows the tool tip unless StopTooltipTimer comes first; returns it.
    internal static unsafe AdApplicationButtonTooltipTimer* CreateTooltipTimer(HWND__* hWnd, uint uElapse)
    {
        if (tooltipTimer == null)
        {
            AdApplicationButtonTooltipTimer* timer = (AdApplicationButtonTooltipTimer*)@new(8u);
            if (timer != null)
            {
                tooltipTimer = InitializeTooltipTimer(timer, hWnd, uElapse);
                activeTooltipTimerId = SetTimer(hWnd, 1u, uElapse, tooltipTimerProc = OnTooltipTimerElapsed);
            }
        }
        return tooltipTimer;
    }
}
