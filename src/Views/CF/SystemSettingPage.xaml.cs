/*
 * Page code-behind that navigates an inner frame to the relative URI stored in the Tag of the
 * tree's selected TreeViewItem, both when the selection changes and when the frame loads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using W.Client.Models;

namespace W.Client.Views.CF
{
    /// <summary>
    /// SystemSettingPage.xaml 的交互逻辑
    /// </summary>
    public partial class SystemSettingPage : Page
    {
        public SystemSettingPage()
        {
            InitializeComponent();
        }

        private void tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Either handler can fire during InitializeComponent before the other named element is
            // assigned, so each checks it for null first.
            if (innerFrame != null)
            {
                var findedItem = tree.SelectedItem as TreeViewItem;
                innerFrame.Source = new Uri(findedItem.Tag.ToString(), UriKind.Relative);
            }
        }

        private void innerFrame_Loaded(object sender, RoutedEventArgs e)
        {
            if (tree != null)
            {
                var findedItem = tree.SelectedItem as TreeViewItem;
                innerFrame.Source = new Uri(findedItem.Tag.ToString(), UriKind.Relative);
            }


        }


    }
}
