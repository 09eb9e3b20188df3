/*
 * Window code-behind that only loads its XAML-declared content.
 */
namespace W.Client.Views.CF
{
    /// <summary>
    /// UserSettingPpasswordWindow.xaml 的交互逻辑
    /// </summary>
    public partial class UserSettingPpasswordWindow : System.Windows.Window
    {
        public UserSettingPpasswordWindow()
        {
            // Builds the window from its markup.
            InitializeComponent();
        }
    }
}
