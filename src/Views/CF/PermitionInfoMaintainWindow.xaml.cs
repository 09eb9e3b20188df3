/*
 * Makes the mouse wheel scroll the tree's parent ScrollViewer even when the tree handles wheel
 * input itself, and offers a recursive search for a visual descendant of a given type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace W.Client.Views.CF
{
    /// <summary>
    /// PermitionInfoMaintainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PermitionInfoMaintainWindow : Window
    {
        public PermitionInfoMaintainWindow()
        {
            InitializeComponent();
            // Passing true for handledEventsToo makes the handler run even after the tree's own
            // scrolling has marked the wheel event handled.
            treeElement.AddHandler(MouseWheelEvent, new MouseWheelEventHandler(treeview_MouseWheel), true);
        }

        /// <summary>
        /// Depth-first search: each child is tested for type T before its subtree is searched, so
        /// the first match in that order is returned, or null when none exists.
        /// </summary>
        private T GetVisualChild<T>(DependencyObject parent) where T : Visual
        {
            T child = default(T);
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }
        // 事件
        private void treeview_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            try
            {
                // Only the tree's direct parent, when it is a ScrollViewer, is scrolled; otherwise
                // the cast gives null and nothing scrolls.
                ScrollViewer sc = treeElement.Parent as ScrollViewer;
                if (sc != null)
                {
                    // Delta is positive when the wheel rolls away from the user, so subtracting it
                    // moves toward the top; an offset of 300 with Delta 120 becomes 180.
                    sc.ScrollToVerticalOffset(sc.VerticalOffset - e.Delta);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
