using System.Windows;
using System.Windows.Controls;

namespace W.Client.Views.JD
{
    /// <summary>
    /// ClientMatchPage.xaml 的交互逻辑
    /// </summary>
    public partial class ClientMatchPage : Page
    {
        public ClientMatchPage()
        {
            InitializeComponent();
        }
    }
}
