/*
 * Page code-behind that only loads its XAML-defined content.
 */
namespace W.Client.Views.CF.SystemSetting
{
    using System.Windows.Controls;
    
    /// <summary>
    /// ElectronicBalancePage.xaml 的交互逻辑
    /// </summary>
    public partial class ElectronicBalancePage : Page
    {
        public ElectronicBalancePage()
        {
            // Creates the controls and wires up the bindings and handlers declared in XAML.
            InitializeComponent();
        }
    }
}
