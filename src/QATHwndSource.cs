/*
 * Wraps a WPF HwndSource and attaches a window-message hook that returns zero and leaves handled
 * unchanged.
 */
using System.Windows.Interop;
using HWND = System.IntPtr;

#region Custom Code
// Class QATHwndSource
//
internal class QATHwndSource : HwndSource
{
  HWND HwndHook(HWND hwnd, int msg, HWND wParam, HWND lParam, ref bool handled)
  {
    HWND returnval = HWND.Zero;

    return returnval;
  }

  public QATHwndSource(HwndSourceParameters parameters)
    : base(parameters)
  {
    bool initialized = false;

    try
    {
      AddHook(new HwndSourceHook(HwndHook));

      initialized = true;
    }
    finally
    {
      // Disposes the already-created source if AddHook throws, so a partly constructed window is
      // not left open.
      if (!initialized)
        Dispose();
    }
  }
}
#endregion
