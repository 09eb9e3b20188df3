/*
 * Code-behind that gives the page a new JDDataPageViewModel as its DataContext and forwards the
 * page's Loaded and Unloaded events to that view model's commands.
 */
using System.Windows;
using System.Windows.Controls;

namespace W.Client.Views.JD
{
    /// <summary>
    /// JDDataPage.xaml 的交互逻辑
    /// </summary>
    public partial class JDDataPage : Page
    {
        public JDDataPage()
        {
            InitializeComponent();
            DataContext = new JDDataPageViewModel();
            Loaded += (s, e) => ((JDDataPageViewModel)DataContext).LoadedCommand.Execute(null);
            Unloaded += (s, e) => ((JDDataPageViewModel)DataContext).UnLoadedCommand.Execute(null);
        }
    }
}
