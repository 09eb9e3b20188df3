/*
 * WPF page whose content and behaviour come wholly from its XAML.
 */
using W.Client.ViewModels.Common;
using System.Windows;
using System.Windows.Controls;

namespace W.Client.Views.BusinessData
{
    /// <summary>
    /// BusinessByExpressModelPage.xaml 的交互逻辑
    /// </summary>
    public partial class BusinessByExpressModelPage : Page
    {
        public BusinessByExpressModelPage()
        {
            // Named elements stay null until this call loads the markup.
            InitializeComponent();
        }
    }


}
