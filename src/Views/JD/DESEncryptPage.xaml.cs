/*
 * Code-behind for a page whose two buttons DES-encrypt or decrypt the text in tb_ori with one
 * fixed key and show the output in tb_result.
 */
using System.Windows;
using System.Windows.Controls;

namespace W.Client.Views.JD
{
    /// <summary>
    /// DESEncryptPage.xaml 的交互逻辑
    /// </summary>
    public partial class DESEncryptPage : Page
    {
        public DESEncryptPage()
        {
            InitializeComponent();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // The input is trimmed first, so leading and trailing whitespace never reaches the
            // encryption call.
            tb_result.Text = Utils.EncryptClass.DESEncrypt(tb_ori.Text.Trim(),"CHANGEME");
        }

        private void Decode_OnClick(object sender, RoutedEventArgs e)
        {
            // Passes the same key literal as the encrypt handler; edit both together if the key
            // changes.
            tb_result.Text = Utils.EncryptClass.DESDecrypt(tb_ori.Text.Trim(), "CHANGEME");
        }
    }
}
