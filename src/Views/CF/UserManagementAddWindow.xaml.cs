/*
 * Top-level WPF window whose content is declared in its XAML.
 */
namespace W.Client.Views.CF
{
    using System.Windows;
    /// <summary>
    /// UserManagementAddWindow.xaml 的交互逻辑
    /// </summary>
    public partial class UserManagementAddWindow : Window
    {
        public UserManagementAddWindow()
        {
            // Loads the window's markup.
            InitializeComponent();
        }
    }
}
