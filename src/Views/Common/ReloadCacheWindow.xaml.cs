/*
 * Builds the cache-reload window and binds it to a new ReloadCacheViewModel, skipping both in the
 * designer.
 */
using W.Client.Utils;
using W.Client.ViewModels.Common;
using System.Windows;
using System.Windows.Controls;

namespace W.Client.Views.Common
{
    /// <summary>
    /// ReloadCacheWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ReloadCacheWindow : Window
    {
        public ReloadCacheWindow()
        {
            // In design mode neither the XAML nor the view model is created, so the designer never
            // runs view-model code.
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                InitializeComponent();
                this.DataContext = new ReloadCacheViewModel();
            } 
        }
    }
}
