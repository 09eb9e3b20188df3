using System;
using System.Windows;
using W.Client.Data;
using W.Client.Utils;
using W.Client.ViewModels.Common;
using W.Client.Views.Common;

namespace W.Client
{
    /// <summary>
    /// 程序入口：登录（保存了自动登录时不再询问），加载缓存，显示更新说明和主窗口
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            ShutdownMode = ShutdownMode.OnExplicitShutdown;

            var login = new LoginViewModel();
            bool signedIn = false;
            if (login.IsAutoLogin && login.Password != null)
            {
                try
                {
                    signedIn = login.Login() == null;
                }
                catch (Exception)
                {
                }
            }
            if (!signedIn && new LoginWindow(login).ShowDialog() != true)
            {
                Shutdown();
                return;
            }

            try
            {
                AppData.Load();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            var main = new MainWindow();
            MainWindow = main;
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            main.Show();

            // The notice hidden today is kept under the key UpdateNotificationWindow saves.
            if (Constant.UpdateCheck && ConstantCache.Get("NotDisplay" + DateTime.Now.ToString("yyyyMMdd")) == null)
            {
                new UpdateNotificationWindow { Owner = main }.Show();
            }
        }
    }
}
