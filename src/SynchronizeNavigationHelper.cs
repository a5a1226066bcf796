using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TreeView_1_worker
{
    public static class SynchronizeNavigationHelper
    {
        /// <summary>
        /// Climbs the visual tree recursively; if no Window ancestor exists, the call ends up
        /// asking for the parent of null.
        /// </summary>
        static Window GetTopWindow(DependencyObject windowChild)
        {
            DependencyObject parent = VisualTreeHelper.GetParent(windowChild);

            Window top = parent as Window;
            if (null == top)
            {
                top = GetTopWindow(parent);
            }
            return top;
        }

        /// <summary>
        /// Returns the nearest TreeView ancestor, not the outermost one.
        /// </summary>
        public static TreeView GetTopTreeView(DependencyObject windowChild)
        {
            DependencyObject parent = VisualTreeHelper.GetParent(windowChild);

            TreeView top = parent as TreeView;
            if (null == top)
            {
                top = GetTopTreeView(parent);
            }
            return top;
        }  
    }
}
