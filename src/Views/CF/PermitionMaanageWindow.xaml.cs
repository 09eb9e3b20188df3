/*
 * Code-behind whose constructor only builds the XAML layout; the window adds no fields or
 * handlers.
 */
using System.Windows;
using System.Windows.Controls;

namespace W.Client.Views.CF
{
    /// <summary>
    /// PermitionMaanageWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PermitionMaanageWindow : Window
    {
        public PermitionMaanageWindow()
        {
            InitializeComponent();
        }
    }
}
