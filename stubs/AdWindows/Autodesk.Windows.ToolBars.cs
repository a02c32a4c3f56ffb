// Stand-in for the host's AdWindows library: namespace Autodesk.Windows.ToolBars (toolbar
// sources: the quick access toolbar's and the info center's, and the quick access toolbar tray's).
// Only the members that src/ calls; plain classes with no WPF type, so they load under Mono.
using System.Collections.ObjectModel;
using Autodesk.Windows;

namespace Autodesk.Windows.ToolBars
{
    // The content of a toolbar: its items (CollectionChanged announces each change) and state.
    public class ToolBarSource
    {
        private readonly ObservableCollection<RibbonItem> m_items = new ObservableCollection<RibbonItem>();

        public ObservableCollection<RibbonItem> Items
        {
            get { return m_items; }
        }

        public bool IsVisible { get; set; } = true;

        public double MinimumWidth { get; set; }
    }

    // The quick access toolbar's source (ComponentManager.QuickAccessToolBar).
    public class QuickAccessToolBarSource : ToolBarSource
    {
        public bool IsMenuBarVisible { get; set; }

        public bool IsShowMenuBarCommandVisible { get; set; }
    }

    // The source of the tray that holds the quick access toolbar. src/ only keeps one in a
    // GCHandle, so it has no members here.
    public class QuickAccessToolBarTraySource
    {
    }
}
