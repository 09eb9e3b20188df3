/*
 * Window that shows a text string in a chosen brush, with buttons to copy the text, close the
 * window, or show a localized thank-you toast. Text and TextColor are dependency properties that
 * the XAML binds to on the window itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using W.Client.Utils;

namespace W.Client.Views.Common
{
    /// <summary>
    /// TextWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TextWindow : Window
    {
        public TextWindow()
        {
            InitializeComponent();
            // Makes bindings in the XAML resolve against this window's own Text and TextColor
            // properties.
            this.DataContext = this;
        }

        /// <summary>
        /// Defaults to an empty string, so the window starts blank until Text is set.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextWindow), new PropertyMetadata(""));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }

        /// <summary>
        /// The default brush is solid black, RGB 0,0,0.
        /// </summary>
        public static readonly DependencyProperty TextColorProperty = DependencyProperty.Register("TextColor", typeof(Brush), typeof(TextWindow), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(0, 0, 0))));

        public Brush TextColor
        {
            get { return (Brush)GetValue(TextColorProperty); }
            set { this.SetValue(TextColorProperty, value); }
        }

        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any clipboard exception is swallowed, so a failed copy shows no message and
                // leaves the window open.
                Clipboard.SetText(Text);

            }
            catch (Exception)
            {

            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnSendErr_Click(object sender, RoutedEventArgs e)
        {
            Toast.Show(Utils.Language.Get("Lang.ThanksToSendError"));
        }
    }
}
