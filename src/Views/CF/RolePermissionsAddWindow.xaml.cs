using System.Windows;
using System.Windows.Controls;

namespace W.Client.Views.CF
{
    /// <summary>
    /// RolePermissionsAddWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RolePermissionsAddWindow : Window
    {
        /// <summary>
        /// Only loads the XAML markup; no code-behind logic is attached here.
        /// </summary>
        public RolePermissionsAddWindow()
        {
            InitializeComponent();
            Loaded += (s, e) => ((W.Client.ViewModels.CF.RolePermissionsAddViewModel)DataContext).QueryCommand.Execute(null);
        }
    }
}
