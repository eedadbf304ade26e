// Stand-in for the commercial Infragistics ToolWindow: a plain floating window.
using System.Windows;

namespace Infragistics.Windows.Controls
{
    public class ToolWindow : Window
    {
        public bool AllowMaximize { get; set; }
        public bool AllowMinimize { get; set; }

        /// <summary>
        /// The ToolWindow that hosts the element, else null.
        /// </summary>
        public static ToolWindow GetToolWindow(DependencyObject element)
        {
            return GetWindow(element) as ToolWindow;
        }
    }
}
