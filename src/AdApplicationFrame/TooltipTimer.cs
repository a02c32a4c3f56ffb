// The application button's tool tip timer (AdApplicationButtonTooltipTimer): one for the process.
internal partial class Module1
{
    internal static unsafe AdApplicationButtonTooltipTimer* tooltipTimer;

    // The id of the running timer (1) or 0 when none runs.
    internal static uint activeTooltipTimerId;

    // Creates the timer for hWnd with the given delay unless it exists; returns it.
    internal static unsafe AdApplicationButtonTooltipTimer* CreateTooltipTimer(HWND__* hWnd, uint uElapse)
    {
        if (tooltipTimer == null)
        {
            AdApplicationButtonTooltipTimer* timer = (AdApplicationButtonTooltipTimer*)@new(8u);
            if (timer != null)
            {
                tooltipTimer = InitializeTooltipTimer(timer, hWnd, uElapse);
            }
        }
        return tooltipTimer;
    }
}
