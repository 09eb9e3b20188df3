/*
 * Lists numbered update notes, opens clicked links in the default handler, and on button click
 * records a flag for today before closing.
 */
using W.Client.Utils;
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Navigation;
using System.Diagnostics;

namespace W.Client.Views.Common
{
    /// <summary>
    /// Interaction logic for UpdateNotificationWindow.xaml
    /// </summary>
    public partial class UpdateNotificationWindow : Window
    {
        public UpdateNotificationWindow()
        {
            InitializeComponent();

            // Both the ASCII and full-width semicolons separate items, so "a;b" becomes "1.a" and
            // "2.b" on separate lines, and a trailing semicolon adds an empty numbered item.
            string[] arr = Utils.Language.Get("Lang.AppUpdateInfo").Split(new char[] { ';', '；' });
            for (int i = 0; i < arr.Length; i++)
            {
                tb_update.Text += string.Format("{0}.{1}\r\n", i + 1, arr[i]);
            }
        }

        private void Hyperlink_OnRequestNavigate(object sender,
                                                 RequestNavigateEventArgs e)
        {
            Hyperlink hl = sender as Hyperlink;
            Process.Start(hl.NavigateUri.AbsoluteUri);
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // The key carries today's date in yyyyMMdd form, so the stored flag applies only to
            // the day it was saved.
            ConstantCache.Save("NotDisplay" + DateTime.Now.ToString("yyyyMMdd"), true);

            Close();
        }

    }
}
