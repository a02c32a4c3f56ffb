// Stand-in for the host's AdWindows library: namespace Autodesk.Windows (ComponentManager, the
// application menu and its key tip popup, the ribbon, ribbon items, the quick access toolbar's
// location). Only the members that src/ calls.
//
// Mono has no PresentationCore/PresentationFramework, so no field here has a WPF type: the
// gradient colours are kept as ARGB values, and only the two gradient setters (used by WPF parts
// alone) take a WPF Color.
using System;
using System.ComponentModel;
using System.Windows.Media;
using Autodesk.Private.Windows.ToolBars;
using Autodesk.Windows.ToolBars;

namespace Autodesk.Windows
{
    // The host's UI state. ApplicationMenu and Settings always exist; the ribbon, the toolbars and
    // the info center host are set by the host when it builds them (null until then).
    // PropertyChanged (sender null) announces each change of a property's value.
    public static class ComponentManager
    {
        private static readonly ApplicationMenu s_applicationMenu = new ApplicationMenu();
        private static readonly ComponentSettings s_settings = new ComponentSettings();
        private static RibbonControl s_ribbon;
        private static QuickAccessToolBarSource s_quickAccessToolBar;
        private static QuickAccessToolBarLocation s_quickAccessToolBarLocation = QuickAccessToolBarLocation.AboveRibbon;
        private static ToolBarControl s_infoCenterToolBar;
        private static ToolBarHost s_infoCenterToolBarHost;
        private static bool s_isApplicationActive;
        private static bool s_isApplicationButtonEnabled = true;
        private static bool s_isApplicationButtonVisible = true;
        private static bool s_isApplicationFrameEnabled;
        private static bool s_isVistaCompositionEnabled;

        // Gradients as ARGB (0xAARRGGBB).
        private static uint s_quickAccessToolBarGradientTop;
        private static uint s_quickAccessToolBarGradientBottom;
        private static uint s_infoCenterGradientTop;
        private static uint s_infoCenterGradientBottom;

        public static event PropertyChangedEventHandler PropertyChanged;

        public static ApplicationMenu ApplicationMenu
        {
            get { return s_applicationMenu; }
        }

        public static ComponentSettings Settings
        {
            get { return s_settings; }
        }

        public static RibbonControl Ribbon
        {
            get { return s_ribbon; }
            set { if (s_ribbon != value) { s_ribbon = value; OnPropertyChanged("Ribbon"); } }
        }

        public static QuickAccessToolBarSource QuickAccessToolBar
        {
            get { return s_quickAccessToolBar; }
            set { if (s_quickAccessToolBar != value) { s_quickAccessToolBar = value; OnPropertyChanged("QuickAccessToolBar"); } }
        }

        public static QuickAccessToolBarLocation QuickAccessToolBarLocation
        {
            get { return s_quickAccessToolBarLocation; }
            set { if (s_quickAccessToolBarLocation != value) { s_quickAccessToolBarLocation = value; OnPropertyChanged("QuickAccessToolBarLocation"); } }
        }

        public static ToolBarControl InfoCenterToolBar
        {
            get { return s_infoCenterToolBar; }
            set { if (s_infoCenterToolBar != value) { s_infoCenterToolBar = value; OnPropertyChanged("InfoCenterToolBar"); } }
        }

        public static ToolBarHost InfoCenterToolBarHost
        {
            get { return s_infoCenterToolBarHost; }
            set { if (s_infoCenterToolBarHost != value) { s_infoCenterToolBarHost = value; OnPropertyChanged("InfoCenterToolBarHost"); } }
        }

        public static bool IsApplicationActive
        {
            get { return s_isApplicationActive; }
            set { if (s_isApplicationActive != value) { s_isApplicationActive = value; OnPropertyChanged("IsApplicationActive"); } }
        }

        public static bool IsApplicationButtonEnabled
        {
            get { return s_isApplicationButtonEnabled; }
            set { if (s_isApplicationButtonEnabled != value) { s_isApplicationButtonEnabled = value; OnPropertyChanged("IsApplicationButtonEnabled"); } }
        }

        public static bool IsApplicationButtonVisible
        {
            get { return s_isApplicationButtonVisible; }
            set { if (s_isApplicationButtonVisible != value) { s_isApplicationButtonVisible = value; OnPropertyChanged("IsApplicationButtonVisible"); } }
        }

        public static bool IsApplicationFrameEnabled
        {
            get { return s_isApplicationFrameEnabled; }
            set { if (s_isApplicationFrameEnabled != value) { s_isApplicationFrameEnabled = value; OnPropertyChanged("IsApplicationFrameEnabled"); } }
        }

        public static bool IsVistaCompositionEnabled
        {
            get { return s_isVistaCompositionEnabled; }
            set { if (s_isVistaCompositionEnabled != value) { s_isVistaCompositionEnabled = value; OnPropertyChanged("IsVistaCompositionEnabled"); } }
        }

        // WPF only (Color): keeps the two colours as ARGB.
        public static void SetQuickAccessToolBarGradientBrush(Color top, Color bottom)
        {
            s_quickAccessToolBarGradientTop = Argb.FromColor(top);
            s_quickAccessToolBarGradientBottom = Argb.FromColor(bottom);
        }

        // WPF only (Color): keeps the two colours as ARGB.
        public static void SetInfoCenterGradientBrush(Color top, Color bottom)
        {
            s_infoCenterGradientTop = Argb.FromColor(top);
            s_infoCenterGradientBottom = Argb.FromColor(bottom);
        }

        private static void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(null, new PropertyChangedEventArgs(propertyName));
        }
    }

    // The application menu: setting IsOpen opens or closes it; Opening is raised before it opens,
    // Closing before it closes.
    public class ApplicationMenu
    {
        private bool m_isOpen;

        public event EventHandler<EventArgs> Opening;
        public event EventHandler<EventArgs> Closing;

        public bool IsOpen
        {
            get { return m_isOpen; }
            set
            {
                if (m_isOpen == value)
                    return;
                if (value)
                    Opening?.Invoke(this, EventArgs.Empty);
                else
                    Closing?.Invoke(this, EventArgs.Empty);
                m_isOpen = value;
            }
        }

        // Where the menu was last shown (screen pixels).
        public double Left { get; private set; }
        public double Top { get; private set; }

        // Opens the menu with its top left corner at (left, top).
        public void Show(double left, double top)
        {
            Left = left;
            Top = top;
            IsOpen = true;
        }
    }

    // ComponentManager.Settings: the application button's key tip popup.
    public class ComponentSettings
    {
        private readonly KeyTipPopup m_applicationButtonKeyTipPopup = new KeyTipPopup();

        public KeyTipPopup ApplicationButtonKeyTipPopup
        {
            get { return m_applicationButtonKeyTipPopup; }
        }
    }

    // A key tip popup: setting IsOpen to true opens it and raises Opened.
    public class KeyTipPopup
    {
        private bool m_isOpen;

        public event EventHandler Opened;

        public bool IsOpen
        {
            get { return m_isOpen; }
            set
            {
                if (m_isOpen == value)
                    return;
                m_isOpen = value;
                if (value)
                    Opened?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    // The ribbon (ComponentManager.Ribbon).
    public class RibbonControl
    {
        public bool OffsetTabs { get; set; }
    }

    // An item of a ribbon or toolbar; PropertyChanged announces a change of IsEnabled or IsVisible.
    public class RibbonItem : INotifyPropertyChanged
    {
        private bool m_isEnabled = true;
        private bool m_isVisible = true;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsEnabled
        {
            get { return m_isEnabled; }
            set { if (m_isEnabled != value) { m_isEnabled = value; OnPropertyChanged("IsEnabled"); } }
        }

        public bool IsVisible
        {
            get { return m_isVisible; }
            set { if (m_isVisible != value) { m_isVisible = value; OnPropertyChanged("IsVisible"); } }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    // The window that hosts the info center toolbar (ComponentManager.InfoCenterToolBarHost):
    // the host creates the window and hands its handle here.
    public class ToolBarHost
    {
        public ToolBarHost(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
    }

    // A WPF Color kept as a plain ARGB value (0xAARRGGBB), so that no field holds a WPF type.
    // Called only from members that take or give a Color (WPF parts).
    internal static class Argb
    {
        internal static uint FromColor(Color color)
        {
            return ((uint)color.A << 24) | ((uint)color.R << 16) | ((uint)color.G << 8) | color.B;
        }

        internal static Color ToColor(uint argb)
        {
            return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }
    }

    public enum QuickAccessToolBarLocation
    {
        AboveRibbon,
        BelowRibbon
    }
}
