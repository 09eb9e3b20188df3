/*
 * Code-behind that only builds the window's XAML layout and adds no fields, handlers or logic.
 */
using System.Windows;
using System.Windows.Controls;


namespace W.Client.Views.CF
{
    /// <summary>
    /// ModifyPpasswordWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyPpasswordWindow : Window
    {
        public ModifyPpasswordWindow()
        {
            InitializeComponent();
        }
    }
}
