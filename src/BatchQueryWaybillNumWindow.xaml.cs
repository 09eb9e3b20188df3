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
        /// Lookup results go in the DataGrid dg; this constructor only builds the XAML tree.
        /// </summary>
        public BatchQueryWaybillNumWindow()
        {
            InitializeComponent();
        }
    }
}
