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
        /// Loads the XAML markup; once loaded, runs the view model's QueryCommand.
        /// </summary>
        public RolePermissionsAddWindow()
        {
            InitializeComponent();
            Loaded += (s, e) => ((W.Client.ViewModels.CF.RolePermissionsAddViewModel)DataContext).QueryCommand.Execute(null);
        }
    }
}
