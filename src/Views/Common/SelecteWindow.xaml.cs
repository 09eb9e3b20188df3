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
        /// Loads the XAML layout; the XAML creates the SelecteViewModel DataContext.
        /// </summary>
        public SelecteWindow()
        {
            InitializeComponent();
            Loaded += (s, e) => ((SelecteViewModel)DataContext).LoadedCommand.Execute(null);
            // The grid already has its own check-box column for IsSelected.
            dg.AutoGeneratingColumn += (s, e) => e.Cancel = e.PropertyName == "IsSelected";
        }
    }
}
