/*
 * Code-behind for the role permissions edit window; the constructor only loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace W.Client.Views.CF
{
    /// <summary>
    /// RolePermissionsEditWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RolePermissionsEditWindow : Window
    {
        public RolePermissionsEditWindow()
        {
            InitializeComponent();
        }
    }
}
