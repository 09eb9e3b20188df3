using System;
using System.Windows;
using System.Windows.Controls;
using W.Client.Views.CF;

namespace W.Client
{
    /// <summary>
    /// 主窗口：左侧菜单，页面在右侧打开，窗口单独打开
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var item = tree.SelectedItem as TreeViewItem;
            if (innerFrame == null || item?.Tag == null)
            {
                return;
            }
            string tag = item.Tag.ToString();
            if (tag.EndsWith(".xaml"))
            {
                innerFrame.Source = new Uri(tag, UriKind.Relative);
                return;
            }
            // A window item opens its window each time it is chosen, so it does not stay selected.
            item.IsSelected = false;
            if (tag == "Test.Fun")
            {
                Test.Fun();
                return;
            }
            Window win = tag == typeof(PermissionsSettingWindow).FullName
                ? new PermissionsSettingWindow(null)
                : (Window)Activator.CreateInstance(Type.GetType(tag));
            win.Owner = this;
            win.ShowDialog();
        }

        private void innerFrame_Loaded(object sender, RoutedEventArgs e)
        {
            var item = tree.SelectedItem as TreeViewItem;
            if (item != null)
            {
                innerFrame.Source = new Uri(item.Tag.ToString(), UriKind.Relative);
            }
        }
    }
}
