using System;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using W.Client.Data;
using W.Client.Utils;

namespace W.Client.ViewModels.Common
{
    /// <summary>
    /// 重新加载缓存数据
    /// </summary>
    public class ReloadCacheViewModel : NotificationObject
    {
        public DelegateCommand ReloadCommand { get; private set; }

        public ReloadCacheViewModel()
        {
            ReloadCommand = new DelegateCommand(Reload);
        }

        public void Reload()
        {
            try
            {
                // Any exception from AppData.Load is caught and shown with its message instead of
                // reaching the dispatcher.
                AppData.Load();
                MessageBox.Show(Language.Get("Lang.RunSuccess"));
            }
            catch (Exception ex)
            {
                MessageBox.Show(Language.Get("Lang.RunFailed") + " " + ex.Message);
            }
        }
    }
}
