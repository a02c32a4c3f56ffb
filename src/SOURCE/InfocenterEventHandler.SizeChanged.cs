using System.Windows;

public unsafe partial class InfoCenterEventHandler
{
  // The info center toolbar changed its size: tell the frame service (OnInfoCenterSizeChanged, the
  // first entry of its vtable), which reads the new size back through GetFrameHostDimensions.
  private void InfoCenter_SizeChanged(object sender, SizeChangedEventArgs e)
  {
    if (null != mpAppFrameService)
    {
      ((delegate* unmanaged[Thiscall]<IAdApplicationFrameService*, void>)(**(void***)mpAppFrameService))(mpAppFrameService);
    }
  }
}
