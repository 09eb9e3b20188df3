/*
 * Code-behind for a window whose layout and behavior come wholly from its XAML.
 */
using System.Windows;

namespace W.Client.Views.CF
{
    /// <summary>
    /// AddPermition.xaml 的交互逻辑
    /// </summary>
    public partial class AddPermition : Window
    {
        public AddPermition()
        {
            InitializeComponent();
        }
    }
}
