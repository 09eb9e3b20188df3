using System.Windows.Controls;

namespace W.Client.ViewModels.RPT
{
    /// <summary>
    /// ReportDictionaryPage.xaml 的交互逻辑：报表字典的维护与试运行
    /// </summary>
    public partial class ReportDictionaryPage : Page
    {
        public ReportDictionaryPage()
        {
            InitializeComponent();
            // DataContext must already be a ReportDictionaryViewModel when the page loads, else
            // the cast throws.
            Loaded += (s, e) => ((ReportDictionaryViewModel)DataContext).QueryCommand.Execute(null);
            grid.SelectionChanged += (s, e) => ((ReportDictionaryViewModel)DataContext).SelectedCommand.Execute(null);
        }
    }
}
