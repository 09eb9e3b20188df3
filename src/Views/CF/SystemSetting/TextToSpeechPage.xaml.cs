/*
 * Page code-behind whose behaviour is defined in XAML, not here.
 */
namespace W.Client.Views.CF.SystemSetting
{
    using System.Windows.Controls;
    using W.Client.ViewModels.Common;

    /// <summary>
    /// TextToSpeechPage.xaml 的交互逻辑
    /// </summary>
    public partial class TextToSpeechPage : Page
    {
        public TextToSpeechPage()
        {
            // Creates the markup's controls before the page is shown.
            InitializeComponent();
        }
    }
}
