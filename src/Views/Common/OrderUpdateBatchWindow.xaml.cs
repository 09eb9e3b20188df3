using System.Windows;

namespace W.Client.Views.Common
{
    /// <summary>
    /// OrderUpdateBatchWindow.xaml 的交互逻辑
    /// </summary>
    public partial class OrderUpdateBatchWindow : Window
    {
        /// <summary>
        /// Loads the XAML layout, an empty Grid; no DataContext is set here.
        /// </summary>
        public OrderUpdateBatchWindow()
        {
            InitializeComponent();
        }
    }
}
