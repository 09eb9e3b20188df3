/*
 * Window code-behind with no logic; constructing it only builds the layout declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace W.Client.Views.Common
{
    /// <summary>
    /// LoadingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoadingWindow : Window
    {
        public LoadingWindow()
        {
            InitializeComponent();
        }
    }
}
