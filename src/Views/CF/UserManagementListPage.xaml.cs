/*
 * Page code-behind with no logic beyond loading its XAML.
 */
namespace W.Client.Views.CF
{
    using System.Windows.Controls;
    /// <summary>
    /// UserManagementListPage.xaml 的交互逻辑
    /// </summary>
    public partial class UserManagementListPage : Page
    {
        public UserManagementListPage()
        {
            // Creates the page's markup-defined elements.
            InitializeComponent();
        }
    }
}
