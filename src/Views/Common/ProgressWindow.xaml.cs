/*
 * Code-behind for a window whose content is defined in XAML; the constructor only builds that
 * layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using W.Client.Utils;

namespace W.Client.Views.Common
{
    /// <summary>
    /// ProgressWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ProgressWindow : Window
    {
        public ProgressWindow()
        {
            InitializeComponent();
        }
    }
}
