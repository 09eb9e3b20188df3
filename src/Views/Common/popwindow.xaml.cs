/*
 * Code-behind for the PopWindow class; its constructor only builds the XAML layout and adds no
 * logic.
 */
using System.Windows;
using System.Windows.Controls;
using W.Core;
using W.Client.Utils;
using System.Windows.Media.Effects;
using W.Client.ViewModels.CF;

namespace W.Client.Views.Common
{
    /// <summary>
    /// PopWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PopWindow : Window
    {
        public PopWindow()
        {
            InitializeComponent();
        }

       
    }
}
