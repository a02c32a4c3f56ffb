/*
 * Attaches and detaches a SizeChanged handler on the InfoCenter toolbar from ComponentManager.
 * mbActive keeps the handler from being added or removed twice. Both calls do nothing and leave
 * mbActive unchanged when the toolbar is null.
 */
using System.Windows;
using Autodesk.Private.Windows.ToolBars;
using Autodesk.Windows;

// Class InfoCenterEventHandler
//
public unsafe partial class InfoCenterEventHandler
{
  public InfoCenterEventHandler(IAdApplicationFrameService* pAppFrameService)
  {
    this.mpAppFrameService = pAppFrameService;

    // By default it's not active
    this.mbActive = false;
  }

  public void AddSizeChangedEvent()
  {
    // A second add before a remove is ignored, so the handler is attached at most once.
    if (false == mbActive)
    {
      ToolBarControl pInfoCenterToolBar = ComponentManager.InfoCenterToolBar;
      if (null != pInfoCenterToolBar)
      {
        pInfoCenterToolBar.SizeChanged += new SizeChangedEventHandler(InfoCenter_SizeChanged);
        mbActive = true;
      }
    }
  }

  public void RemoveSizeChangedEvent()
  {
    if (true == mbActive)
    {
      ToolBarControl pInfoCenterToolBar = ComponentManager.InfoCenterToolBar;
      if (null != pInfoCenterToolBar)
      {
        // A fresh delegate still removes the earlier one, because delegates compare equal by
        // target and method.
        pInfoCenterToolBar.SizeChanged -= new SizeChangedEventHandler(InfoCenter_SizeChanged);
        mbActive = false;
      }
    }
  }

  // protected data
  private IAdApplicationFrameService* mpAppFrameService;

  // private data
  private bool mbActive;
}
