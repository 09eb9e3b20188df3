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
        /// Only loads the XAML markup; no code-behind logic is attached here.
        /// </summary>
        public OrganizationInputWindow()
        {
            InitializeComponent();
            Loaded += (s, e) => ((W.Client.ViewModels.CF.OrganizationInputViewModel)DataContext).QueryCommand.Execute(null);
        }
    }
}
