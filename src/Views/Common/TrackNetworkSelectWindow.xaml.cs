/*
 * Window code-behind that adds nothing to its XAML; the constructor just loads the declared
 * layout.
 */
using System.Windows;
using System.Windows.Controls;
using W.Client.Utils;
using W.Client.ViewModels.CF;

namespace W.Client.Views.Common
{
    /// <summary>
    /// TrackNetworkSelectWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TrackNetworkSelectWindow : Window
    {

        public TrackNetworkSelectWindow()
        {
            InitializeComponent();
        }
    }
}
