// Stand-in for the host's AdWindows library: namespace Autodesk.Internal.Windows (the tool tip
// window and the task dialog's verification handler interface). Only the members that src/ calls.
using System.Windows.Media;
using Autodesk.Windows;

namespace Autodesk.Internal.Windows
{
    // A tool tip window. A plain class so that it loads under Mono: Show opens it, Close closes
    // it; the stand-in draws nothing, so the point given to Show(x, y) is not kept. The background
    // colours have WPF's Color type: they are kept as ARGB values and read or written only by WPF
    // parts. MaxWidth defaults to WPF's default (infinity).
    public class ToolTip
    {
        private uint m_backgroundStartColor;
        private uint m_backgroundEndColor;

        public object Content { get; set; }

        public bool IsOpen { get; private set; }

        public double MaxWidth { get; set; } = double.PositiveInfinity;

        public int FadeInTime { get; set; }

        public int FadeoutTime { get; set; }

        public Color BackgroundStartColor
        {
            get { return Argb.ToColor(m_backgroundStartColor); }
            set { m_backgroundStartColor = Argb.FromColor(value); }
        }

        public Color BackgroundEndColor
        {
            get { return Argb.ToColor(m_backgroundEndColor); }
            set { m_backgroundEndColor = Argb.FromColor(value); }
        }

        public void Show()
        {
            IsOpen = true;
        }

        public void Show(int x, int y)
        {
            IsOpen = true;
        }

        // bImmediately: close without fading out; the stand-in closes at once either way.
        public void Close(bool bImmediately)
        {
            IsOpen = false;
        }
    }

    // Implemented by the host's wrapper of a native task dialog verification handler. src/'s
    // implementation (AdImpTaskDialogVerificationHandler) implements no member of it.
    public interface ITaskDialogVerificationHandler
    {
    }
}
