/*
 * Code-behind for the permission authorization window; its constructor only loads the XAML markup
 * and adds no logic.
 */
using Microsoft.Practices.Prism.ViewModel;
using System.Windows;
using W.Client.Utils;

namespace W.Client.Views.CF
{
    /// <summary>
    /// PermitionAuthorizationWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PermitionAuthorizationWindow : Window
    {
        public PermitionAuthorizationWindow()
        {
            InitializeComponent();
        }
    }
}
