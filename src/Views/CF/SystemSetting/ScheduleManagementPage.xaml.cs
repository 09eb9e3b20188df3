/*
 * Page code-behind holding no logic beyond loading its XAML.
 */
namespace W.Client.Views.CF.SystemSetting
{
    using System.Windows.Controls;
    /// <summary>
    /// ScheduleManagementPage.xaml 的交互逻辑
    /// </summary>
    public partial class ScheduleManagementPage : Page
    {
        public ScheduleManagementPage()
        {
            // Builds the visual tree declared in the markup file.
            InitializeComponent();
        }
    }
}
