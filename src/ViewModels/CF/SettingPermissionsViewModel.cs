using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using W.Client.Models;
using W.Client.Utils;

namespace W.Client.ViewModels.CF
{
    /// <summary>
    /// 角色权限设置：各区域的权限列表，按传入的权限名称（逗号分隔）勾选；保存后 Permission 为勾选的名称
    /// </summary>
    public class SettingPermissionsViewModel : NotificationObject
    {
        public DelegateCommand<Window> SaveCommand { get; private set; }
        public DelegateCommand<Window> CloseCommand { get; private set; }

        /// <summary>
        /// The constructor and Save both read the lists through these getters, so they must return
        /// the same items between the two calls for the saved ticks to match the shown ones.
        /// </summary>
        public ObservableCollection<Permission> WarehouseManagementList => PermissionListUtil.WarehouseManagementList;
        public ObservableCollection<Permission> FinancialManagementList => PermissionListUtil.FinancialManagementList;
        public ObservableCollection<Permission> CustomerManagementList => PermissionListUtil.CustomerManagementList;
        public ObservableCollection<Permission> CountryManagementList => PermissionListUtil.CountryManagementList;
        public ObservableCollection<Permission> CustomerServiceList => PermissionListUtil.CustomerServiceList;
        public ObservableCollection<Permission> PickupManagementList => PermissionListUtil.PickupManagementList;
        public ObservableCollection<Permission> TrackingManagementList => PermissionListUtil.TrackingManagementList;
        public ObservableCollection<Permission> OperationManagementList => PermissionListUtil.OperationManagementList;
        public ObservableCollection<Permission> OrganizationManagementList => PermissionListUtil.OrganizationManagementList;
        public ObservableCollection<Permission> ProductChannelManagementList => PermissionListUtil.ProductChannelManagementList;
        public ObservableCollection<Permission> StatisticalReportList => PermissionListUtil.StatisticalReportList;
        public ObservableCollection<Permission> ReportDictionaryManagementList => PermissionListUtil.ReportDictionaryManagementList;
        public ObservableCollection<Permission> UserManagementList => PermissionListUtil.UserManagementList;
        public ObservableCollection<Permission> RoleManagementList => PermissionListUtil.RoleManagementList;

        public string Permission { get; private set; }

        public SettingPermissionsViewModel(string parameter)
        {
            Dictionary<string, bool> selected = PermissionListUtil.GetAllpermissionDic(parameter);
            foreach (Permission item in AllPermissions())
            {
                // Every item is assigned true or false, so no earlier IsSelected value survives. A
                // name missing from the dictionary is left unticked, and ContainsKey first avoids
                // the indexer's KeyNotFoundException.
                item.IsSelected = selected.ContainsKey(item.Name) && selected[item.Name];
            }
            SaveCommand = new DelegateCommand<Window>(Save);
            // The window comes as the command parameter and must be bound. Close does not set
            // DialogResult, so ShowDialog returns false.
            CloseCommand = new DelegateCommand<Window>(win => win.Close());
        }

        public void Save(Window win)
        {
            // A name listed under more than one area is written once, in AllPermissions order:
            // ticked "a" in the first list and "b","a" in a later one give "a,b". Nothing ticked
            // gives an empty string.
            Permission = string.Join(",", AllPermissions().Where(i => i.IsSelected).Select(i => i.Name).Distinct());
            // This closes the window and makes ShowDialog return true. It throws if the window was
            // not opened with ShowDialog.
            win.DialogResult = true;
        }

        /// <summary>
        /// The fourteen area lists in a fixed order; Save's output order follows it.
        /// </summary>
        private IEnumerable<Permission> AllPermissions()
        {
            return new[]
            {
                WarehouseManagementList, FinancialManagementList, CustomerManagementList, CountryManagementList,
                CustomerServiceList, PickupManagementList, TrackingManagementList, OperationManagementList,
                OrganizationManagementList, ProductChannelManagementList, StatisticalReportList,
                ReportDictionaryManagementList, UserManagementList, RoleManagementList
            }.SelectMany(i => i);
        }
    }
}
