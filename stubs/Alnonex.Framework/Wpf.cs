// Stand-in for the maker's framework (Alnonex.Framework): WPF helpers.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Alnonex.Framework.Utility.Shell
{
    /// <summary>
    /// 窗口辅助
    /// </summary>
    public static class Win32Helper
    {
        public static void SimulateTab(Window window)
        {
            var element = FocusManager.GetFocusedElement(window) as UIElement ?? window;
            element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }
    }
}

namespace Alnonex.Framework.Utility.Wpf
{
    /// <summary>
    /// 可视树查找
    /// </summary>
    public static class VisualTreeExtensions
    {
        public static T FindVisualChildOnFlatSearching<T>(this DependencyObject root) where T : DependencyObject
        {
            var queue = new Queue<DependencyObject>();
            queue.Enqueue(root);
            while (queue.Count > 0)
            {
                var parent = queue.Dequeue();
                for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
                {
                    var child = VisualTreeHelper.GetChild(parent, i);
                    if (child is T found)
                    {
                        return found;
                    }
                    queue.Enqueue(child);
                }
            }
            return null;
        }
    }
}
