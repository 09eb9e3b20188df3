/*
 * Builds fourteen static collections of Permission entries, one per functional area, from resource
 * keys, and flattens them into a dictionary that maps each name to a flag. InitPermissionList
 * assigns a new collection to every field and fills it with Permission objects built from the text
 * Language.TryGet returns and false. GetAllpermissionDic calls InitPermissionList itself, copies
 * every entry's Name and IsSelected into one dictionary, and then sets each name in a
 * comma-separated string to true. The collections are replaced rather than cleared, so code still
 * holding an earlier collection keeps the old entries and sees none of the new ones.
 */
using W.Client.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace W.Client.Utils
{
   /// <summary>
   /// Holds only static state, shared by the whole process, so one caller's InitPermissionList call
   /// replaces the lists that every other caller reads.
   /// </summary>
   internal class PermissionListUtil
    {
        /// <summary>
        /// Starts empty, like the other lists, and gets entries only after InitPermissionList
        /// assigns a new, filled collection to it.
        /// </summary>
        public static ObservableCollection<Permission> WarehouseManagementList = new ObservableCollection<Permission>();
        public static ObservableCollection<Permission> FinancialManagementList = new ObservableCollection<Permission>();
        public static ObservableCollection<Permission> CustomerManagementList = new ObservableCollection<Permission>();
        public static ObservableCollection<Permission> CountryManagementList = new ObservableCollection<Permission>();
        public static ObservableCollection<Permission> CustomerServiceList = new ObservableCollection<Permission>();
        public static ObservableCollection<Permission> PickupManagementList = new ObservableCollection<Permission>();
        public static ObservableCollection<Permission> TrackingManagementList = new ObservableCollection<Permission>();
        public static ObservableCollection<Permission> OperationManagementList = new ObservableCollection<Permission>();
        public static ObservableCollection<Permission> OrganizationManagementList = new ObservableCollection<Permission>();
        public static ObservableCollection<Permission> ProductChannelManagementList = new ObservableCollection<Permission>();
        /// <summary>
        /// 统计报表
        /// </summary>
        public static ObservableCollection<Permission> StatisticalReportList = new ObservableCollection<Permission>();

        /// <summary>
        /// 统计报表字典
        /// </summary>
        public static ObservableCollection<Permission> ReportDictionaryManagementList = new ObservableCollection<Permission>();

        /// <summary>
        /// Together with RoleManagementList, it is read last by GetAllpermissionDic, so on a
        /// duplicate name the entry from these lists wins.
        /// </summary>
        public static ObservableCollection<Permission> UserManagementList = new ObservableCollection<Permission>();
        public static ObservableCollection<Permission> RoleManagementList = new ObservableCollection<Permission>();

        /// <summary>
        /// Rebuilds all fourteen lists on every call, 70 entries in total. Each name is resolved
        /// through Language.TryGet at call time, so a later call picks up whatever text the lookup
        /// then returns. Every entry is a new object built with false, so a selection made on an
        /// earlier Permission object is not carried over.
        /// </summary>
        public static void InitPermissionList()
        {
            // The order of the Add calls sets the order of entries in each collection; this list
            // gets eleven.
            OperationManagementList = new ObservableCollection<Permission>();
            // The dictionary built later is keyed by each entry's Name, not by the resource key,
            // so stored permission strings have to match the resolved names.
            OperationManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.清点箱子"),false));
            OperationManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.清点确认"), false));
            OperationManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.下载装箱单"), false));
            OperationManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.箱子称重"), false));
            OperationManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.称重确认"), false));
            OperationManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.添加装袋"), false));
            OperationManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.导入装袋信息"), false));
            OperationManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.打印标签"), false));
            OperationManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.推送装袋信息"), false));
            OperationManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.装袋查询"), false));
            OperationManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.删除装袋"), false));

            // Five entries follow; Pickup, Tracking, Organization, ProductChannel, Warehouse and
            // Country get three each.
            CustomerServiceList = new ObservableCollection<Permission>();
            CustomerServiceList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.新增订单"), false));
            CustomerServiceList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.修改订单"), false));
            CustomerServiceList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.导出订单"), false));
            CustomerServiceList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.删除订单"), false));
            CustomerServiceList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.导入订单"), false));

            PickupManagementList = new ObservableCollection<Permission>();
            PickupManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.添加提货"), false));
            PickupManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.修改提货"), false));
            PickupManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.删除提货"), false));
            
            TrackingManagementList = new ObservableCollection<Permission>();
            TrackingManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.添加物流信息"), false));
            TrackingManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.修改物流信息"), false));
            TrackingManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.删除物流信息"), false));


            // Twelve entries, the largest list.
            CustomerManagementList = new ObservableCollection<Permission>();
            CustomerManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.客户注册审核"), false));

            CustomerManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.修改客户审核"), false));

            CustomerManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.删除客户审核"), false));

            CustomerManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.导出客户审核"), false));


            CustomerManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.添加客户"), false));

            CustomerManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.修改客户"), false));

            CustomerManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.删除客户"), false));

            CustomerManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.导出客户资料"), false));

            CustomerManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.客户余额查询"), false));


            CustomerManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.客户余额变动查询"), false));


            CustomerManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.客户授信查询"), false));



            CustomerManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.设置客户授信"), false));


            // Seven entries, then five for reports and three for report dictionaries.
            FinancialManagementList = new ObservableCollection<Permission>();
            FinancialManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.查询订单费用"), false));
            FinancialManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.添加订单费用"), false));
            FinancialManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.修改订单费用"), false));
            FinancialManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.费用导入"), false));
            FinancialManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.添加扣款"), false));
            FinancialManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.导出费用"), false));
            FinancialManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.查询扣款记录"), false));
            
            StatisticalReportList = new ObservableCollection<Permission>();
            StatisticalReportList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.查询报表"), false));
            StatisticalReportList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.添加报表"), false));
            StatisticalReportList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.修改报表"), false));
            StatisticalReportList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.删除报表"), false));
            StatisticalReportList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.导出报表"), false));
       


            ReportDictionaryManagementList = new ObservableCollection<Permission>();
            ReportDictionaryManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.添加报表字典"), false));
            ReportDictionaryManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.修改报表字典"), false));
            ReportDictionaryManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.删除报表字典"), false));
            
            OrganizationManagementList = new ObservableCollection<Permission>();
            OrganizationManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.添加机构"), false));
            OrganizationManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.修改机构"), false));
            OrganizationManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.删除机构"), false));
            
            ProductChannelManagementList = new ObservableCollection<Permission>();
            ProductChannelManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.添加渠道"), false));
            ProductChannelManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.修改渠道"), false));
            ProductChannelManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.删除渠道"), false));



            // This is built near the end here but read first in GetAllpermissionDic; the two
            // orders differ, which matters only when two names collide.
            WarehouseManagementList = new ObservableCollection<Permission>();
            WarehouseManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.添加仓库"), false));
            WarehouseManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.修改仓库"), false));
            WarehouseManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.删除仓库"), false));
           

            CountryManagementList = new ObservableCollection<Permission>();
            CountryManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.新增国家"), false));
            CountryManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.修改国家"), false));
            CountryManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.删除国家"), false));
           
            // Five user entries, then four role entries, closing the 70.
            UserManagementList = new ObservableCollection<Permission>();
            UserManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.添加用户"), false));
            UserManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.修改用户"), false));
            UserManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.修改密码"), false));
            UserManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.修改用户密码"), false));
            UserManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.删除用户"), false));
           

            // Last list built; there is no other setup after it.
            RoleManagementList = new ObservableCollection<Permission>();
            RoleManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.添加角色"), false));
            RoleManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.修改角色"), false));
            RoleManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.删除角色"), false));
            RoleManagementList.Add(new Permission(Language.TryGet("Lang.RolePermissionsSetting.修改角色权限"), false));

           
        }

        /// <summary>
        /// 获取所有权限
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, bool> GetAllpermissionDic(string permission)
        {
            // Every IsSelected read below belongs to a Permission just created with false, so
            // selections made on earlier list objects are not reflected; true values come only
            // from the permission argument.
            InitPermissionList();
            // Uses the default comparer, ordinal and case-sensitive, so tokens must match the
            // names exactly, case and spacing included.
            Dictionary<string, bool> permissionDic = new Dictionary<string, bool>();

            // With distinct names the dictionary starts with at most 70 keys; fewer if two keys
            // resolve to the same text.
            foreach (var item in WarehouseManagementList)
            {
                // Assigns through the indexer rather than Add, so a repeated name overwrites the
                // earlier flag instead of throwing; the list read later wins.
                permissionDic[item.Name] = item.IsSelected;
            }
            foreach (var item in FinancialManagementList)
            {
                permissionDic[item.Name] = item.IsSelected;
            }
            foreach (var item in CustomerManagementList)
            {
                permissionDic[item.Name] = item.IsSelected;
            }
            foreach (var item in CountryManagementList)
            {
                permissionDic[item.Name] = item.IsSelected;
            }
            foreach (var item in CustomerServiceList)
            {
                permissionDic[item.Name] = item.IsSelected;
            }
            foreach (var item in PickupManagementList)
            {
                permissionDic[item.Name] = item.IsSelected;
            }
            foreach (var item in TrackingManagementList)
            {
                permissionDic[item.Name] = item.IsSelected;
            }
            foreach (var item in OperationManagementList)
            {
                permissionDic[item.Name] = item.IsSelected;
            }
            foreach (var item in OrganizationManagementList)
            {
                permissionDic[item.Name] = item.IsSelected;
            }
            foreach (var item in ProductChannelManagementList)
            {
                permissionDic[item.Name] = item.IsSelected;
            }
            foreach (var item in StatisticalReportList)
            {
                permissionDic[item.Name] = item.IsSelected;
            }
            foreach (var item in ReportDictionaryManagementList)
            {
                permissionDic[item.Name] = item.IsSelected;
            }
            foreach (var item in UserManagementList)
            {
                permissionDic[item.Name] = item.IsSelected;
            }
            foreach (var item in RoleManagementList)
            {
                permissionDic[item.Name] = item.IsSelected;
            }
            // On null or empty input, every known name comes back with the flag read from the
            // freshly built lists, and nothing is set to true.
            if (string.IsNullOrEmpty(permission))
            {
                return permissionDic;
            }
            
            // Tokens are not trimmed: "A, B" splits into "A" and " B", and " B" with its leading
            // space is a key separate from "B".
            var split = permission.Split(',');
            foreach (var name in split)
            {
                // Doubled or trailing commas give empty tokens, e.g. "A,,B," splits into "A", "",
                // "B", "" and only "A" and "B" go on.
                if (string.IsNullOrEmpty(name))
                {
                    continue;
                }
                // Removing first lets the Add below succeed whether or not the name was present,
                // so the flag always ends up true.
                if (permissionDic.ContainsKey(name))
                {
                    permissionDic.Remove(name);
                }
                // A name unknown to the lists is added as a new key. For "X,Y,X" with only X
                // known: X becomes true, Y is added as true, and the second X is removed and added
                // again as true.
                permissionDic.Add(name, true);
            }

            // A new dictionary is built on each call; changing it leaves the lists untouched.
            return permissionDic;
        }
    }
}
