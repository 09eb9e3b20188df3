using System.Windows;
using System.Windows.Controls;

namespace W.Client.Views.JD
{
    /// <summary>
    /// ClientMatchPage.xaml 的交互逻辑
    /// </summary>
    public partial class ClientMatchPage : Page
    {
        public ClientMatchPage()
        {
            InitializeComponent();
            DataContext = new ClientMatchPageViewModel();
            // Both handlers cast DataContext, so it must stay a ClientMatchPageViewModel. WPF can
            // raise Loaded and Unloaded again on each navigation.
            Loaded += (s, e) => ((ClientMatchPageViewModel)DataContext).LoadedCommand.Execute(null);
            Unloaded += (s, e) => ((ClientMatchPageViewModel)DataContext).UnLoadedCommand.Execute(null);
            // The grid already has its own check-box column for IsSelected.
            dg.AutoGeneratingColumn += (s, e) => e.Cancel = e.PropertyName == "IsSelected";
        }
    }
}
