using System.Windows;
using System.Windows.Controls;
using W.Client.ViewModels.CF;

namespace W.Client.Views.CF
{
    /// <summary>
    /// Interaction logic for PermissionsSettingWindow.xaml
    /// </summary>
    public partial class PermissionsSettingWindow : Window
    {
        /// <summary>
        /// The parameter is handed unchanged to SettingPermissionsViewModel; this window never
        /// reads it itself.
        /// </summary>
        public PermissionsSettingWindow(string parameter)
        {
            InitializeComponent();
            // Set after InitializeComponent, so XAML bindings resolve against this view model once
            // it is assigned.
            DataContext = new SettingPermissionsViewModel(parameter);
        }
    }
}
