using System.Windows;
using System.Windows.Controls;

namespace W.Client
{
    /// <summary>
    /// BatchQueryWaybillNumWindow.xaml 的交互逻辑
    /// </summary>
    public partial class BatchQueryWaybillNumWindow : Window
    {
        /// <summary>
        /// Lookup results go in the DataGrid dg; the view model is set here because its class is
        /// internal, and its Loaded/UnLoaded commands follow the window's events.
        /// </summary>
        public BatchQueryWaybillNumWindow()
        {
            InitializeComponent();
            DataContext = new BatchQueryWaybillNumWindowViewModel();
            Loaded += (s, e) => ((BatchQueryWaybillNumWindowViewModel)DataContext).LoadedCommand.Execute(null);
            Unloaded += (s, e) => ((BatchQueryWaybillNumWindowViewModel)DataContext).UnLoadedCommand.Execute(null);
        }
    }
}
