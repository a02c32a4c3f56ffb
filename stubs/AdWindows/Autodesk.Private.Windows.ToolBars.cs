// Stand-in for the host's AdWindows library: namespace Autodesk.Private.Windows.ToolBars (the
// toolbar control that shows a ToolBarSource, and the quick access toolbar's tray control).
// Only the members that src/ calls.
using System;
using System.Windows;
using Autodesk.Windows.ToolBars;

namespace Autodesk.Private.Windows.ToolBars
{
    // A toolbar control (ComponentManager.InfoCenterToolBar). src/ reads its source and width
    // limits in parts that run under Mono, and never converts it to a WPF type, so it is a plain
    // class declaring the FrameworkElement members that src/ uses (defaults as WPF's).
    // SizeChanged has WPF's delegate type: its handlers are kept in a field of type Delegate so
    // that the class loads without PresentationFramework (only WPF parts add or remove one). The
    // stand-in lays nothing out, so its size never changes and SizeChanged is not raised
    // (WPF's SizeChangedEventArgs cannot be made outside WPF).
    public class ToolBarControl
    {
        private Delegate m_sizeChanged;

        public ToolBarSource Source { get; set; }

        public double MaxWidth { get; set; } = double.PositiveInfinity;

        public double MinWidth { get; set; }

        // The size the control was laid out at (set by the host's layout).
        public double ActualWidth { get; set; }
        /// <summary>
        /// ActualWidth and ActualHeight have public setters here; WPF's FrameworkElement exposes
        /// them read-only, and only layout sets them.
        /// </summary>
        public double ActualHeight { get; set; }

        public event SizeChangedEventHandler SizeChanged
        {
            add { m_sizeChanged = Delegate.Combine(m_sizeChanged, value); }
            remove { m_sizeChanged = Delegate.Remove(m_sizeChanged, value); }
        }
    }

    // The quick access toolbar's tray. src/ makes it the RootVisual of an HwndSource and casts it
    // to UIElement and FrameworkElement, so it derives from FrameworkElement; it is only used by
    // WPF parts (it does not load under Mono).
    public class ToolBarTrayControl : FrameworkElement
    {
        private int m_brushOriginX;
        private int m_brushOriginY;

        // Moves the tray's diagonal background brush to the window's screen position.
        public void UpdateDiagonalBrush(int x, int y)
        {
            m_brushOriginX = x;
            m_brushOriginY = y;
        }
    }
}
