// Stand-in for Controls.HeaderButton from the Controls assembly (no registry serves it):
// W.Client's Views/PMBugExcelWindow.xaml places one (btn_setting_column) and sets only
// Button's own properties (Grid.Row, HorizontalAlignment, Margin), so it is a plain Button.
using System.Windows.Controls;

namespace Controls
{
    /// <summary>
    /// A button shown in a window's header row.
    /// </summary>
    public class HeaderButton : Button
    {
    }
}
