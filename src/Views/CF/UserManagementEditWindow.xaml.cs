/*
 * Window code-behind that only loads its XAML-defined layout.
 */
namespace W.Client.Views.CF
{
    using System.Windows;
    /// <summary>
    /// UserManagementEditWindow.xaml 的交互逻辑
    /// </summary>
    public partial class UserManagementEditWindow : Window
    {
        public UserManagementEditWindow()
        {
            // Builds the declared controls and bindings.
            InitializeComponent();
        }
    }
}
