/*
 * Drives a permission management page: at construction it reads every t_permition row and builds a
 * tree under a hidden ROOT node for Nodes, and on Loaded it sets a SQL template and runs Query.
 * Query turns the Code, Name, Description and PCode filters into a WHERE clause with positional
 * parameters, then a BackgroundWorker counts the matches, fetches one ROWNUM page and publishes it
 * as DataList. Add and the Add menu action open the AddPermition dialog and requery when it
 * returns true; the Del action posts the checked rows' codes and removes them locally. The paging
 * commands move CurrentPage and rerun Query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Prism.ViewModel;
using System.Data;
using Microsoft.Practices.Prism.Commands;
using System.ComponentModel;
using Newtonsoft.Json;
using W.Client.Utils;
using W.Client.Models;
using W.Client.ViewModels.CF;
using System.Text.RegularExpressions;
using System.Windows;
using System.Data.SQLite;

namespace W.Client.Views.CF
{
    class PermitionManagePageViewModel : NotificationObject
    {
        #region 属性
        // 树
        private List<TreeNode> _nodes;
        /// <summary>
        /// Rows of the current page; cleared when a query starts, replaced whole when it completes,
        /// and edited in place by the Del action.
        /// </summary>
        private DataTable _dataList;
        private DataRowView _row;
        private int? _selectedIndex;
        public DelegateCommand LoadedCommand { get; set; }
        public DelegateCommand UnLoadedCommand { get; set; }
        public DelegateCommand AddCommand { get; set; }
        public DelegateCommand RefreshCommand { get; set; }
        public DelegateCommand QueryCommand { get; set; }
        public DelegateCommand RowDoubleClickCommand { get; set; }
        public Action<string> SearchAction { get; set; }
        public DelegateCommand<string> MenuCommand { get; set; }
        public List<TreeNode> Nodes
        {
            get { return _nodes; }
            set
            {
                _nodes = value;
                this.RaisePropertyChanged("Nodes");
            }
        }
        public DataTable DataList
        {
            get { return _dataList; }
            set
            {
                _dataList = value;
                this.RaisePropertyChanged("DataList");
            }
        }
        public DataRowView Row
        {
            get { return _row; }
            set
            {
                _row = value;
                this.RaisePropertyChanged("Row");
            }
        }
        public int? SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                _selectedIndex = value;
                this.RaisePropertyChanged("SelectedIndex");
            }
        }
        /// <summary>
        /// True while a background query runs; set through the dispatcher as the worker starts and
        /// reset on completion, even after a failure.
        /// </summary>
        private bool? _isLoading = false;
        public bool? IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                this.RaisePropertyChanged("IsLoading");
            }
        }

        /// <summary>
        /// Filter fields read by Query: Code, Name and Description become substring matches and
        /// PCode an exact match; null or empty values add no condition.
        /// </summary>
        private string _code;
        public string Code
        {
            get { return _code; }
            set { _code = value;this.RaisePropertyChanged("Code");}
        }
        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value;this.RaisePropertyChanged("Name");}
        }
        private string _description;
        public string Description
        {
            get { return _description; }
            set { _description = value;this.RaisePropertyChanged("Description");}
        }
        private string _pcode;
        public string PCode
        {
            get { return _pcode; }
            set { _pcode = value;this.RaisePropertyChanged("PCode");}
        }
        #endregion
        #region 构造函数和方法
        /// <summary>
        /// Set only in Loaded: BaseSql is a template whose {0} takes the filter clause and {1}
        /// takes BaseSqlOrder, so Query relies on Loaded having run first.
        /// </summary>
        String BaseSql, BaseSqlOrder;
        MenuPermition _permition = new MenuPermition();
        public PermitionManagePageViewModel()
        {
            this.AddCommand = new DelegateCommand(Add);
            this.LoadedCommand = new DelegateCommand(Loaded);
            this.UnLoadedCommand = new DelegateCommand(UnLoaded);
            this.RefreshCommand = new DelegateCommand(Refresh);
            this.QueryCommand = new DelegateCommand(Query);
            this.RowDoubleClickCommand = new DelegateCommand(RowDoubleClick);
            this.SearchAction = new Action<string>(Search);
            this.MenuCommand = new DelegateCommand<string>(Menu);
            PagerCtor();
            InitTree();

        }
        /// <summary>
        /// Aliases description and pcode to DESCRIBE and PARENT as CreateTree expects; only the
        /// children of the synthetic ROOT node become Nodes, so ROOT itself is never shown.
        /// </summary>
        private void InitTree()
        {
            try
            {
                string querySql = @"SELECT t.code,
       t.name,
       t.description describe,
       t.pcode parent FROM t_permition t";
                var dt = DataRequest.Query(querySql);
                TreeNode root = new TreeNode("ROOT", Language.Get("Lang.AllPermition"), Language.Get("Lang.AllPermition"));
                CreateTree(root, dt);
                Nodes = root.Children;
            }
            catch (Exception ex)
            {
                // On any failure the exception text is shown and Nodes keeps its previous value,
                // which is null on first use.
                MessageBox.Show("Exception:" + ex.Message);
            }
        }
        /// <summary>
        /// Depth-first: collects every row whose PARENT equals root.Code, builds a node for each
        /// and recurses on it. Example: rows A (parent ROOT) and B (parent A) give the chain ROOT,
        /// A, B; a row whose parent chain never reaches ROOT is left out.
        /// </summary>
        private TreeNode CreateTree(TreeNode root, DataTable dt)
        {
            List<TreeNode> treeNodeList = new List<TreeNode>();
            // DataRow lookup by column name falls back to a case-insensitive match, so the
            // lowercase SQL aliases still resolve as PARENT, CODE, NAME and DESCRIBE.
            List<DataRow> childRows = dt.AsEnumerable().Where(i => i["PARENT"].ToString() == root.Code).ToList();
            TreeNode node;
            foreach (DataRow item in childRows)
            {
                node = new TreeNode(item["CODE"].ToString(), item["NAME"].ToString(), item["DESCRIBE"].ToString(), false, root);
                treeNodeList.Add(CreateTree(node, dt));
            }
            root.Children = treeNodeList;
            return root;
        }
        /// <summary>
        /// Runs each time LoadedCommand fires, so the template is reset and Query reruns with the
        /// current filters and page.
        /// </summary>
        private void Loaded()
        {
            MenuInit();
            BaseSql =
                        @"
                        SELECT t.* from t_permition t
                         WHERE 1 = 1 {0} {1}
                            ";
            BaseSqlOrder = @" ORDER BY t.pcode";
            this.Query();
        }
        private void Query()
        {
            try
            {
                // Rebuilt on each call; the ? placeholders are positional, so Parameters.Add must
                // follow the same order as the appended clauses.
                parameter = "";
                Parameters = new List<object>();
                if (!string.IsNullOrEmpty(Code))
                {
                    // '%'||?||'%' wraps the bound value in wildcards inside the SQL, giving a
                    // substring match while the value itself stays a parameter.
                    parameter += @" and t.code like '%'||?||'%' ";
                    Parameters.Add(Code);
                }
                if (!string.IsNullOrEmpty(Name))
                {
                    parameter += @" and t.name like '%'||?||'%'";
                    Parameters.Add(Name);
                }
                if (!string.IsNullOrEmpty(Description))
                {
                    parameter += @" and t.description like '%'||?||'%'";
                    Parameters.Add(Description);
                }
                if (!string.IsNullOrEmpty(PCode))
                {
                    parameter += @" and t.pcode=?";
                    Parameters.Add(PCode);
                }
                // Caps the filtered result at 500 rows before paging. Example: with the default
                // PageNum of 1000, even a full result gives TotalPage = ceil(500 / 1000) = 1.
                parameter += "and rownum <= 500";
                QuerySql = string.Format(BaseSql, parameter, BaseSqlOrder);

                if (!string.IsNullOrEmpty(QuerySql))
                {
                    // DoWork runs on a pool thread, so UI-bound changes go through
                    // Dispatcher.Invoke; RunWorkerCompleted runs back on the thread that started
                    // the worker.
                    var worker = new System.ComponentModel.BackgroundWorker();
                    worker.DoWork += (sender, e) =>
                    {
                        try
                        {
                            Application.Current.Dispatcher.Invoke(() => { this.DataList?.Clear(); IsLoading = true; });
                            // GetPageSql first runs the count query, setting TotalPage and
                            // TotalCount; both queries take the same Parameters array because both
                            // wrap the same QuerySql.
                            e.Result = DataRequest.Query(GetPageSql(), Parameters.ToArray(), DataColumnUtils.IsSelectedDefaultFalse, true);
                        }
                        catch (Exception ex)
                        {
                            // After a caught exception e.Result stays null, so the completion
                            // handler sets DataList to null and clears IsLoading.
                            System.Windows.MessageBox.Show(ex.Message);
                        }
                    };
                    worker.RunWorkerCompleted += (sender, e) =>
                    {
                        this.DataList = (DataTable)e.Result;
                        IsLoading = false;
                    };
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }

        }
        
        /// <summary>
        /// Opens AddPermition modally with its view model's PCode set to an empty string and
        /// reloads the list only when the dialog returns true.
        /// </summary>
        private void Add()
        {
            try
            {
                var win = new AddPermition();
                (win.DataContext as AddPermitionViewModel).PCode = "";
                win.ShowDialog();
                if (win.DialogResult == true)
                {
                    Query();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception:" + ex.Message);
            }
        }
        /// <summary>
        /// Dispatches by exact, case-sensitive text: Add opens the same dialog as Add but leaves
        /// PCode untouched, Del deletes the checked rows, and other values do nothing.
        /// </summary>
        private void Menu(string aOperType)
        {
            if (aOperType.Equals("Add"))
            {
                try
                {
                    var win = new AddPermition();
                    win.ShowDialog();
                    if (win.DialogResult == true)
                    {
                        Query();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Exception:" + ex.Message);
                }

            }
            if (aOperType.Equals("Del"))
            {
                // 检查一下用户是否选择了要删除的记录
                List<DataRow> checkList = DataList?.AsEnumerable().Where(i => Boolean.Parse(i["IsSelected"].ToString())).ToList();
                if (checkList != null && checkList.Count > 0)
                {
                    MessageBoxResult result = MessageBox.Show(Language.Get("Lang.Tips.ConfirmDelete"), Language.Get("Lang.Title.Alert"), MessageBoxButton.OKCancel, MessageBoxImage.Question);
                    if (result == MessageBoxResult.OK)
                    {
                        try
                        {
                            var datas = new List<object>();
                            foreach (var dr in checkList)
                            {
                                // Each checked row becomes an object with its CODE under id, so
                                // two rows with codes A and B post [{"id":"A"},{"id":"B"}].
                                datas.Add(new Dictionary<string, string>() { { "id", dr["CODE"].ToString() } });
                            }
                            string jsonData = JsonConvert.SerializeObject(datas);
                            var ret = DataRequest.Post<int?>("/permition/delete", jsonData, 300000, true);
                            // Success means Status is exactly "success"; deleted rows are then
                            // removed locally without a requery, so TotalCount and TotalPage keep
                            // their old values.
                            if (ret.Status == "success")
                            {
                                System.Windows.MessageBox.Show(Language.Get("Lang.DeleteSuccess"));
                                foreach (var dr in checkList)
                                {
                                    // checkList is a separate list built by ToList, so removing
                                    // rows from the table while iterating it does not break the
                                    // enumeration.
                                    DataList.Rows.Remove(dr);
                                }
                            }
                            else
                            {
                                System.Windows.MessageBox.Show(Language.Get("Lang.DeleteFailed") + " " + ret.Message);
                            }

                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("Exception:" + ex.Message);
                            return;
                        }
                    }
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.PleaseCheckTheSata"));
                }

            }
        }
        private void UnLoaded()
        {
        }
        private void Refresh()
        {
            Query();
        }
        /// <summary>
        /// SearchAction points here, but the body is empty, so invoking it changes nothing;
        /// UnLoaded and RowDoubleClick are likewise empty.
        /// </summary>
        public void Search(string str)
        {
        }
        private void RowDoubleClick()
        {

        }
        // 刷新行
        private void RefreshRow(int? id)
        {
            if (!id.HasValue)
                return;
            // The greedy \{.*\} pattern removes the {0} {1} placeholders, which share one line,
            // leaving the unfiltered base query; the leading 0 RN column lines up with the rn
            // column of paged rows.
            var generalSql = String.Format(@"select 0 RN,t.* from
                                            ( {0} ) t where t.ID={1} ", Regex.Replace(BaseSql, @"\{.*\}", ""), id);
            var dt = DataRequest.Query(generalSql, DataColumnUtils.IsSelectedDefaultTrue, true);
            var dRow = dt?.Rows[0];
            DataList.Select(String.Format("[ID] = {0}", id)).ToList().ForEach(r =>
            {
                // ItemArray is copied by position, so the refreshed row must have DataList's
                // columns in the same order.
                r.ItemArray = dRow.ItemArray;
            }
            );
        }
        /// <summary>
        /// Empty, so every Permition visibility keeps the Visibility default, Visible.
        /// </summary>
        private void MenuInit()
        {
        }
        #endregion
        #region Models
        public class MenuPermition : NotificationObject
        {
            private Visibility _addVisibleVisibility;
            private Visibility _modVisibleVisibility;
            private Visibility _delVisibleVisibility;
            public Visibility AddVisible
            {
                get { return _addVisibleVisibility; }
                set
                {
                    _addVisibleVisibility = value;
                    this.RaisePropertyChanged("AddVisible");
                }
            }
            public Visibility ModVisible
            {
                get { return _modVisibleVisibility; }
                set
                {
                    _modVisibleVisibility = value;
                    this.RaisePropertyChanged("ModVisible");
                }
            }
            public Visibility DelVisible
            {
                get { return _delVisibleVisibility; }
                set
                {
                    _delVisibleVisibility = value;
                    this.RaisePropertyChanged("DelVisible");
                }
            }
        }
        #endregion
        #region 分页
        /// <summary>
        /// CurrentPage is 1-based; PageNum is the page size, 1000 by default and capped only in its
        /// setter.
        /// </summary>
        int _currentPage = 1;
        int _totalPage = 0;
        int _totalCount = 0;
        int _pageNum = 1000;

        public DelegateCommand FirstPageCommand { get; set; }
        public DelegateCommand LastPageCommand { get; set; }
        public DelegateCommand PreviousPageCommand { get; set; }
        public DelegateCommand NextPageCommand { get; set; }


        public MenuPermition Permition
        {
            get { return _permition; }
            set
            {
                _permition = value;
                this.RaisePropertyChanged("Permition");
            }
        }
        private void PagerCtor()
        {
            this.FirstPageCommand = new DelegateCommand(First);
            this.LastPageCommand = new DelegateCommand(Last);
            this.PreviousPageCommand = new DelegateCommand(Previous);
            this.NextPageCommand = new DelegateCommand(Next);
        }
        public int CurrentPage
        {
            get
            {
                return _currentPage;
            }
            set
            {
                _currentPage = value;
                this.RaisePropertyChanged("CurrentPage");
            }
        }
        public int TotalPage
        {
            get
            {
                return _totalPage;
            }
            set
            {
                _totalPage = value;
                this.RaisePropertyChanged("TotalPage");
            }
        }
        public int TotalCount
        {
            get
            {
                return _totalCount;
            }
            set
            {
                _totalCount = value;
                this.RaisePropertyChanged("TotalCount");
            }
        }
        public int PageNum
        {
            get
            {
                return _pageNum;
            }
            set
            {
                // The cap is the integer stored under the Lang.CountPerPage resource. Example:
                // with a cap of 500, setting 800 stores 500 and shows a toast.
                var maxNum = Convert.ToInt32(Language.Get("Lang.CountPerPage"));
                if (value > maxNum)
                {
                    _pageNum = maxNum;
                    Toast.Show(string.Format(Language.Get("Lang.MaxPerPageNum"), maxNum));
                }
                else
                {
                    _pageNum = value;
                }
                // Any size change returns to page 1 but does not requery; the next Query uses the
                // new size.
                CurrentPage = 1;
                this.RaisePropertyChanged("PageNum");
            }
        }
        private string _querySql;
        private string parameter;
        private List<object> Parameters;

        public string QuerySql
        {
            get { return _querySql; }
            set
            {
                _querySql = value;
                this.RaisePropertyChanged("QuerySql");
            }
        }

        /// <summary>
        /// TotalPage comes from the last count query; at or past it, Next only shows a toast and
        /// does not query.
        /// </summary>
        private void Next()
        {
            if (CurrentPage < TotalPage)
            {
                CurrentPage += 1;
                Query();
            }
            else
            {
                Toast.Show(Language.Get("Lang.AlreadyTheLastPage"));
            }
        }
        private void Previous()
        {
            if (CurrentPage > 1)
            {
                CurrentPage -= 1;
                Query();
            }
            else
            {
                Toast.Show(Language.Get("Lang.AlreadyTheFirstPage"));
            }
        }
        private void Last()
        {
            // >= also covers TotalPage 0, an empty result, where CurrentPage 1 is already past it,
            // so no query runs.
            if (CurrentPage >= TotalPage)
            {
                Toast.Show(Language.Get("Lang.AlreadyTheLastPage"));
            }
            else
            {
                CurrentPage = TotalPage;
                Query();
            }
        }
        private void First()
        {
            if (CurrentPage == 1)
            {
                Toast.Show(Language.Get("Lang.AlreadyTheFirstPage"));
            }
            else
            {
                CurrentPage = 1;
                Query();
            }
        }
        /// <summary>
        /// Refreshes the totals, then builds a ROWNUM window: the inner query keeps rows up to
        /// PageNum*CurrentPage and the outer keeps those above PageNum*(CurrentPage-1). Example:
        /// PageNum 100, page 3 returns rn 201 to 300.
        /// </summary>
        private String GetPageSql()
        {
            List<int> pageInfo = GetTotalPage();
            TotalPage = pageInfo[0];
            TotalCount = pageInfo[1];
            return "SELECT * FROM ( select rownum rn, mt.* from (" + QuerySql + ") mt where rownum <= " + PageNum * CurrentPage + " ) where rn > " + PageNum * (CurrentPage - 1);
        }
        private List<int> GetTotalPage()
        {
            // Returns [pages, rows] for QuerySql with the same bind values. Example: 250 rows and
            // PageNum 100 give ceil(2.5) = 3 pages. Any failure yields [0, 0] without a message.
            string countSql = "select count(1) CNT from (" + QuerySql + ")";
            DataTable countTable = null;
            try
            {
                countTable = DataRequest.Query(countSql, Parameters.ToArray(), DataColumnUtils.IsSelectedDefaultFalse);
                List<int> result = new List<int>();
                // Both operands are converted to double so the division is not truncated before
                // Math.Ceiling rounds up.
                result.Add(Convert.ToInt32(Math.Ceiling(Convert.ToDouble(countTable.Rows[0][@"CNT"]) / Convert.ToDouble(PageNum))));
                result.Add(Convert.ToInt32(countTable.Rows[0]["CNT"]));
                return result;
            }
            catch (Exception)
            {
                return new List<int>() { 0, 0 };
            }
        }
        #endregion
    }
}
