/*
 * Window code-behind that just builds its XAML-defined layout, with no logic of its own.
 */
using System.Windows;

namespace W.Client.Views.CF
{
    /// <summary>
    /// OrganizationAddWindow.xaml 的交互逻辑
    /// </summary>
    public partial class OrganizationAddWindow : Window
    {
        public OrganizationAddWindow()
        {
            InitializeComponent();
        }
    }
}
