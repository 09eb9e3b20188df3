// Stand-in for Smith.WPF.HtmlEditor.HtmlEditor (no registry serves Smith.WPF.HtmlEditor):
// W.Client only places it in Window1.xaml (x:Name "editer") and calls no member. This one is
// a plain multi-line text box: its Text is the HTML source, edited as text, not rendered.
using System.Windows;
using System.Windows.Controls;

namespace Smith.WPF.HtmlEditor
{
    /// <summary>
    /// Edits HTML as source text; Text holds the HTML.
    /// </summary>
    public class HtmlEditor : TextBox
    {
        public HtmlEditor()
        {
            AcceptsReturn = true;
            AcceptsTab = true;
            TextWrapping = TextWrapping.Wrap;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
        }
    }
}
