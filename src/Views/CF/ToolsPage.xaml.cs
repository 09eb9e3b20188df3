/*
 * Tools page code-behind whose button handler opens a ReloadCacheWindow with Show, which returns
 * at once instead of blocking like ShowDialog.
 */
using System.Windows;
using System.Windows.Controls;
using W.Client.Views.Common;

namespace W.Client.Views.CF
{
    /// <summary>
    /// ToolsPage.xaml 的交互逻辑
    /// </summary>
    public partial class ToolsPage : Page
    {
        public ToolsPage()
        {
            InitializeComponent();
        }

        private void btnReloadCacheData_Click(object sender, RoutedEventArgs e)
        {
            var win = new ReloadCacheWindow();
            win.Show();
        }
    }
}
