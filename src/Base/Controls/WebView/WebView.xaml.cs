/*
 * Provides a UserControl whose code does nothing but load its XAML-defined layout at construction.
 */
using System.Windows;
using System.Windows.Controls;
using W.Client.Utils;

namespace W.Client.Base.Controls.WebView
{
    /// <summary>
    /// WebView.xaml 的交互逻辑
    /// </summary>
    public partial class WebView : UserControl
    {
        public WebView()
        {
            InitializeComponent();
        }
    }
}
