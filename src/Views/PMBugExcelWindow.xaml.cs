/*
 * Code-behind for the window; it only initializes the components declared in its XAML.
 */
using Export;
using System.Windows.Controls;
using W.Core;

namespace W.Client.Views
{
    /// <summary>
    /// PMBugExcelWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PMBugExcelWindow
    {
        public PMBugExcelWindow()
        {
            InitializeComponent();
        }
    }
}
