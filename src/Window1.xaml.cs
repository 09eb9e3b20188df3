/*
 * Holds a window with no logic beyond loading its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace W.Client
{
    /// <summary>
    /// Window1.xaml 的交互逻辑
    /// </summary>
    public partial class Window1 : Window
    {
        public Window1()
        {
            InitializeComponent();
        }
    }
}
