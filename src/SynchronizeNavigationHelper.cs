using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TreeView_1_worker
{
    public static class SynchronizeNavigationHelper
    {
        /// <summary>
        /// Climbs the visual tree recursively; null if no Window ancestor exists.
        /// </summary>
        static Window GetTopWindow(DependencyObject windowChild)
        {
            DependencyObject parent = VisualTreeHelper.GetParent(windowChild);

            Window top = parent as Window;
            if (null == top && null != parent)
            {
                top = GetTopWindow(parent);
            }
            return top;
        }

        /// <summary>
        /// Returns the nearest TreeView ancestor, not the outermost one; null if there is none.
        /// </summary>
        public static TreeView GetTopTreeView(DependencyObject treeViewChild)
        {
            DependencyObject parent = VisualTreeHelper.GetParent(treeViewChild);

            TreeView top = parent as TreeView;
            if (null == top && null != parent)
            {
                top = GetTopTreeView(parent);
            }
            return top;
        }  
    }
}
