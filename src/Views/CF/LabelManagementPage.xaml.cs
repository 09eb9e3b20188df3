/*
 * Code-behind for the label management page; the constructor only loads the XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace W.Client.Views.CF
{
    /// <summary>
    /// LabelManagementPage.xaml 的交互逻辑
    /// </summary>
    public partial class LabelManagementPage : Page
    {
        public LabelManagementPage()
        {
            InitializeComponent();
        }
    }
}
