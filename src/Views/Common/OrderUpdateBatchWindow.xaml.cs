using System.Windows;

namespace W.Client.Views.Common
{
    /// <summary>
    /// OrderUpdateBatchWindow.xaml 的交互逻辑
    /// </summary>
    public partial class OrderUpdateBatchWindow : Window
    {
        /// <summary>
        /// Loads the XAML layout; the XAML creates the OrderUpdateBatchViewModel DataContext.
        /// </summary>
        public OrderUpdateBatchWindow()
        {
            InitializeComponent();
        }
    }
}
