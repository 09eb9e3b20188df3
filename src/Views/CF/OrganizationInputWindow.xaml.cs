using System.Windows;
using System.Windows.Controls;

namespace W.Client.Views.CF
{
    /// <summary>
    /// OrganizationInputWindow.xaml 的交互逻辑
    /// </summary>
    public partial class OrganizationInputWindow : Window
    {
        /// <summary>
        /// Loads the XAML markup; once loaded, runs the view model's QueryCommand.
        /// </summary>
        public OrganizationInputWindow()
        {
            InitializeComponent();
            Loaded += (s, e) => ((W.Client.ViewModels.CF.OrganizationInputViewModel)DataContext).QueryCommand.Execute(null);
        }
    }
}
