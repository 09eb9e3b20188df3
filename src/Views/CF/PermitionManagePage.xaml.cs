using System.Windows;
using System.Windows.Controls;
using W.Client.Model.CF;

namespace W.Client.Views.CF
{
    /// <summary>
    /// PermitionManagePage.xaml 的交互逻辑
    /// </summary>
    public partial class PermitionManagePage : Page
    {
        /// <summary>
        /// As a Page, it must be hosted in a Frame or NavigationWindow; dg exists after
        /// InitializeComponent.
        /// </summary>
        public PermitionManagePage()
        {
            InitializeComponent();

       
        }


    }
}
