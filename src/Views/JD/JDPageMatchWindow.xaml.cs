using System.Windows;
using System.Windows.Controls;

namespace W.Client.Views.JD
{
    /// <summary>
    /// JDPageMatchWindow.xaml 的交互逻辑
    /// </summary>
    public partial class JDPageMatchWindow : Window
    {
        public JDPageMatchWindow()
        {
            InitializeComponent();
            // ClientMatchPageViewModel casts DataContext right after construction to set OperType.
            DataContext = new JDPageMatchWindowViewModel();
            // The handler casts DataContext, so replacing it with another type throws
            // InvalidCastException when the window loads.
            Loaded += (s, e) => ((JDPageMatchWindowViewModel)DataContext).LoadedCommand.Execute(null);
        }
    }
}
