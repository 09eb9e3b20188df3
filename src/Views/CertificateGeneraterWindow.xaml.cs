/*
 * Builds a registration certificate from the machine code, user and time typed into the window. On
 * each click, the trimmed inputs and the provider's public key are joined into a pipe-delimited
 * record, a signature is appended, and the result is AES-encrypted and offered for saving as a
 * .rts file. The provider is created once per window, so every click in the same window exports
 * the same key pair.
 */
using System;
using System.Security.Cryptography;
using W.Client.Utils;

namespace W.Client.Views
{
    /// <summary>
    /// CertificateGeneraterWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CertificateGeneraterWindow
    {
        private RSACryptoServiceProvider provider = new RSACryptoServiceProvider();

        public CertificateGeneraterWindow()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // If any field is blank after trimming, generation stops without any message.
            if(string.IsNullOrEmpty(tb_machine_code.Text.Trim()) ||
                  string.IsNullOrEmpty(tb_user.Text.Trim()) ||
                  string.IsNullOrEmpty(tb_time.Text.Trim()))
            {
                return;
            }
            string machine = tb_machine_code.Text.Trim();
            string user = tb_user.Text.Trim();
            string time = tb_time.Text.Trim();
            string privateKey = provider.ToXmlString(true);
            string publicKey = provider.ToXmlString(false);

            // Example: user A, time T and machine M give "RegistrationInfo:|A|T|M|<key>|". The
            // trailing pipe plus the separator added before the signature leave an empty field
            // between the record and the signature.
            string info = "RegistrationInfo:|" + user + "|" + time + "|" + machine + "|" + publicKey + "|";

            string sign = Signature(MD5(info), privateKey, "UTF-8");
            string cerInfo = info + "|" + sign;

            string cer = RefreshTimeRegisterYpt.AES.AESEncrypt(cerInfo, "AES_KEY_PLACEHOLDER");
            // When _Result is false, the failure message is shown instead.
            if(MessageUtils.DialogToSave(user + "注册证书", ".rts", cer)._Result)
            {
                System.Windows.MessageBox.Show("生成成功");
            }
            else
            {
                System.Windows.MessageBox.Show("生成失败");

            }

        }

        private string MD5(string strSource)
        {
            return strSource;
        }

        public static string Signature(string str, string privateKey, string encoding)
        {
            return "";
        }

        public static bool SignCheck(string str, string sign, string publicKey, string encoding)
        {

            return false;
        }
    }
}
