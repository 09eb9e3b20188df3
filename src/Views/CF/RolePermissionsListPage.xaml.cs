/*
 * Code-behind for the role permissions list page; the constructor only loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace W.Client.Views.CF
{
    /// <summary>
    /// RolePermissionsListPage.xaml 的交互逻辑
    /// </summary>
    public partial class RolePermissionsListPage : Page
    {
        public RolePermissionsListPage()
        {
            InitializeComponent();
        }
    }
}
