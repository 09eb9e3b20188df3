using System.Windows.Controls;

namespace W.Client.Views.BI
{
    /// <summary>
    /// DeliveryPercentPage.xaml 的交互逻辑：各收件城市的妥投率
    /// </summary>
    public partial class DeliveryPercentPage : Page
    {
        public DeliveryPercentPage()
        {
            InitializeComponent();
            DataContext = new DeliveryPercentPageViewModel();
            // Loaded and Unloaded may each fire several times as the page enters and leaves the
            // tree, so both commands can run repeatedly.
            Loaded += (s, e) => ((DeliveryPercentPageViewModel)DataContext).LoadedCommand.Execute(null);
            Unloaded += (s, e) => ((DeliveryPercentPageViewModel)DataContext).UnLoadedCommand.Execute(null);
        }
    }
}
