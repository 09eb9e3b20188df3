using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace W.Client.Views.Common
{
    /// <summary>
    /// SelecteWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SelecteWindow : Window
    {
        /// <summary>
        /// Loads the XAML layout; this constructor assigns no DataContext.
        /// </summary>
        public SelecteWindow()
        {
            InitializeComponent();
        }
    }
}
