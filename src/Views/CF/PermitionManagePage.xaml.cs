/*
 * Page code-behind that creates its own view model and forwards the page's Loaded and Unloaded
 * events to that view model's commands.
 */
using System.Windows;
using System.Windows.Controls;

namespace W.Client.Views.CF
{
    /// <summary>
    /// PermitionManagePage.xaml 的交互逻辑
    /// </summary>
    public partial class PermitionManagePage : Page
    {
        public PermitionManagePage()
        {
            InitializeComponent();
            // Set here so the casts in both handlers below find this view model when the events
            // fire.
            DataContext = new PermitionManagePageViewModel();
            Loaded += (s, e) => ((PermitionManagePageViewModel)DataContext).LoadedCommand.Execute(null);
            Unloaded += (s, e) => ((PermitionManagePageViewModel)DataContext).UnLoadedCommand.Execute(null);

       
        }


    }
}
