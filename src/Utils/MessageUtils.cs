/*
 * Gathers user feedback in one place. Most helpers show a modal message box with localized text,
 * the success and in-progress notices use a non-blocking toast, and ShowText opens a modal text
 * window. ConfirmWithOkCancel turns an OK/Cancel prompt into a bool. DialogToSave writes a string
 * to a file the user picks and reports OK, NO when the dialog is cancelled, or Error when anything
 * throws.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using W.Client.Base;

namespace W.Client.Utils
{
    public class MessageUtils
    {
        public static void Show(string info)
        {
            MessageBox.Show(info);
        }

        public static void PleaseCompleteTheInformation()
        {
            MessageBox.Show(Language.Get("Lang.PleaseCompleteTheInformation"));
        }

        public static void Required(string info)
        {
            // The localized suffix is appended straight after info, with no separator between
            // them.
            MessageBox.Show(info+Language.Get("Lang.IsRequired"));
        }

        public static void OnlyOneCanBeSelected()
        {
            MessageBox.Show(Language.Get("Lang.OnlyOneCanBeSelected"));
        }

        public static void SaveSuccess()
        {
            Toast.Show(Language.Get("Lang.SaveSuccess"));//气泡通知
        }

        public static void SaveFailed(string errinfo)
        {
            MessageBox.Show(Language.Get("Lang.SaveFailed")+"\r\n"+ errinfo);
        }

        //请求已经发出，请耐心等待
        public static void IsDoing()
        {
            Toast.Show(Language.Get("Lang.IsDoing"));//请求已经发出，请耐心等待
        }

        public static void NotNull(string key)
        {
            MessageBox.Show(Language.Get("Lang.Validate.Required",key));
        }

        public static void NotNull()
        {
            MessageBox.Show(Language.Get("Lang.Validate.NoData"));
        }

        internal static void NotNullWithMessage(string msg)
        {
            // string.Format fills the template's {0} placeholder with msg here, unlike NotNull,
            // which passes the key to Language.Get.
            MessageBox.Show(string.Format(Language.Get("Lang.Alert.Required"), msg));
        }

        public static void PleaseCheckTheSata()
        {
            MessageBox.Show(Language.Get("Lang.PleaseCheckTheSata"));
        }

        public static bool ConfirmWithOkCancel(string confirmInfo)
        {
            // Closing the box without pressing OK, for example with Escape, counts as Cancel and
            // returns false.
            MessageBoxResult result = MessageBox.Show(confirmInfo, Language.Get("Lang.Title.Alert"), MessageBoxButton.OKCancel, MessageBoxImage.Question);
            if (result == MessageBoxResult.OK)
            {
                return true;
            }
            return false;
        }

        public static ExecResult DialogToSave(string fileName,string ext,string msg)
        {
            try
            {
                Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
                saveFileDialog.FileName = fileName;
                // Builds a filter such as "*.txt|*.txt" from ext, so ext needs its leading dot.
                saveFileDialog.Filter = "*" + ext + "|*" + ext;
                saveFileDialog.AddExtension = true;
                saveFileDialog.RestoreDirectory = true;
                if (saveFileDialog.ShowDialog() == true)
                {
                    // File.CreateText replaces an existing file and writes UTF-8.
                    StreamWriter writer = File.CreateText(saveFileDialog.FileName);
                    writer.Write(msg);
                    writer.Flush();
                    writer.Close();
                    return ExecResult.SetResultOK();
                }
                // NO marks a cancelled dialog, which is distinct from Error for a failed write.
                return ExecResult.SetResultNO();
            }
            catch (Exception)
            {
                return ExecResult.SetResultError();
            }
        }

        public static void ShowText(string title, string text)
        {
            Views.Common.TextWindow w = new Views.Common.TextWindow();
            w.Title = title;
            w.Text = text;
            w.ShowDialog();
        }

        public static void ShowText(string title, string text, bool warn)
        {
            Views.Common.TextWindow w = new Views.Common.TextWindow();
            if (warn)
            {
                // warn shows the text in red, while the other overloads keep the window's default
                // color.
                w.TextColor = new SolidColorBrush(Color.FromRgb(255, 0, 0));
            }
            w.Title = title;
            w.Text = text;
            w.ShowDialog();
        }

        public static void ShowText(string text)
        {
            Views.Common.TextWindow w = new Views.Common.TextWindow();
            // Uses the localized alert title when the caller gives none.
            w.Title = Language.Get("Lang.Title.Alert");
            w.Text = text;
            w.ShowDialog();
        }
    }
}
