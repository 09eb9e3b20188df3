/*
 * Backs a WPF window that looks up waybill numbers in batches. The user enters one number per line
 * in WayBillNumbers. Query splits that text, sends at most 1000 numbers per Oracle IN query
 * through DataQuery, and gathers every batch's rows into one bound DataList table. Loading the
 * window and RefreshCommand both run Query, and the paging commands change CurrentPage and then
 * run Refresh too. DataList, TotalOrder and Maximum are the state the view binds to, and each
 * raises change notifications through the Prism NotificationObject base. RefreshRow re-reads one
 * row by ID from BaseSql, while GetPageSql and GetTotalPage wrap QuerySql in Oracle or SQL Server
 * paging.
 */
namespace W.Client
{
    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.ViewModel;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows;
    using W.Client.Utils;
    using W.Client.Utils.DBUtils;
    using DbType = W.Client.Utils.DBUtils.DbType;

    class BatchQueryWaybillNumWindowViewModel : NotificationObject
    {
        /// <summary>
        /// Database target read by RefreshRow and GetTotalPage; Query passes DbType.RenvorioRpt
        /// itself instead of reading this field.
        /// </summary>
        private DbType dbType = DbType.RenvorioRpt;
        /// <summary>
        /// Picks the paging dialect in GetPageSql; it is private and set only here, so the Oracle
        /// branch is the one taken.
        /// </summary>
        private string DbTypeMainType = "Oracle";

        public DelegateCommand LoadedCommand { get; set; }
        public DelegateCommand UnLoadedCommand { get; set; }
        public DelegateCommand RefreshCommand { get; set; }
        public DelegateCommand QueryCommand { get; set; }
        public DelegateCommand RowDoubleClickCommand { get; set; }
        public Action<string> SearchAction { get; set; }
        public DelegateCommand<string> MenuCommand { get; set; }
        /// <summary>
        /// Query sets this to the number of lines split from WayBillNumbers, blank lines included,
        /// so it can differ from the number of rows found.
        /// </summary>
        private double _Maximum = 0;
        public double Maximum
        {
            get { return _Maximum; }
            set
            {
                _Maximum = value;
                RaisePropertyChanged("Maximum");
            }
        }

        /// <summary>
        /// Kept equal to DataList's row count by the DataList setter rather than being set directly
        /// by the query code.
        /// </summary>
        private double _totalOrder = 0;
        public double TotalOrder
        {
            get { return _totalOrder; }
            set
            {
                _totalOrder = value;
                RaisePropertyChanged("TotalOrder");
            }
        }

        /// <summary>
        /// Multi-line text holding one waybill number per line; Query reads it and never changes
        /// it.
        /// </summary>
        private string _WayBillNumbers;
        public string WayBillNumbers
        {
            get { return _WayBillNumbers; }
            set
            {
                _WayBillNumbers = value;
                RaisePropertyChanged("WayBillNumbers");
            }
        }

        /// <summary>
        /// 查询结果和当前选中行
        /// </summary>
        private DataTable _dataList;
        public DataTable DataList
        {
            get { return _dataList; }
            set
            {
                _dataList = value;
                // Every assignment, including the self-assignments in Query, recounts the rows
                // into TotalOrder before the view is notified.
                TotalOrder = value.Rows.Count;
                RaisePropertyChanged("DataList");
            }
        }
        private DataRowView _row;
        public DataRowView Row
        {
            get { return _row; }
            set
            {
                _row = value;
                RaisePropertyChanged("Row");
            }
        }
        private int? _selectedIndex;
        public int? SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                _selectedIndex = value;
                RaisePropertyChanged("SelectedIndex");
            }
        }

        string BaseSql;

        string BaseSqlOrder;

        private bool? _isLoading = false;
        public bool? IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                RaisePropertyChanged("IsLoading");
            }
        }

        /// <summary>
        /// Only wires up the commands; no data is loaded until the view fires LoadedCommand.
        /// </summary>
        public BatchQueryWaybillNumWindowViewModel()
        {
           
            this.LoadedCommand = new DelegateCommand(this.Loaded);
            this.UnLoadedCommand = new DelegateCommand(this.UnLoaded);
            this.RefreshCommand = new DelegateCommand(Refresh);
            this.QueryCommand = new DelegateCommand(Query);
            this.RowDoubleClickCommand = new DelegateCommand(this.RowDoubleClick);
            this.SearchAction = new Action<string>(this.Search);
            this.MenuCommand = new DelegateCommand<string>(Menu);
            this.PagerCtor();
        }

        /// <summary>
        /// 加载窗口时
        /// </summary>
        private void Loaded()
        {

            this.MenuInit();
            // The {0} {1} placeholders are never filled here; RefreshRow removes them with a regex
            // before it nests this text inside its own query.
            BaseSql = @"
                        SELECT t.* from t_client t
                         WHERE 1 = 1 {0} {1}
                            ";

            this.Query();

            }

        string parameter;
        List<Object> Parameters;
        /// <summary>
        /// 查询逻辑
        /// </summary>
        private void Query()
        {
            //清空原始数据
            if (DataList!= null)
            {
                // Clearing in place keeps the same table instance, so the later batches import
                // into it and the bound grid keeps its reference; self-assignment recounts it.
                DataList.Clear();
                DataList = DataList;
            }
            try
            {
                this.parameter = "";
                 Parameters = new List<object>();
                // Empty or whitespace-only input skips all querying, so DataList stays cleared, or
                // null if no query has returned yet.
                if (!string.IsNullOrEmpty(WayBillNumbers?.Trim()))
                {
                    //用正则表达式将字符串以回车换行符为分隔符来分割成一个字符串数组  
                    List<string> array =Regex.Split(WayBillNumbers, "\r\n|\n|\r", RegexOptions.IgnoreCase).ToList();
                    // Each IN list holds at most this many values, and 1000 is also the most
                    // expressions Oracle accepts in a single IN list.
                    int maxNumPerQuery = 1000;//常量代表一次查询最大数量
                    int total = array.Count;
                    Maximum = total;
                    
                    // Rounds total / 1000 up to a batch count, e.g. 2500 lines give 2500 % 1000 =
                    // 500, which is non-zero, so 2 + 1 = 3 batches; 2000 lines give exactly 2.
                    int arrayNum = total % maxNumPerQuery;
                    if (arrayNum == 0)
                    {
                        arrayNum = total / maxNumPerQuery;
                    }
                    else
                    {
                        arrayNum = (total / maxNumPerQuery) + 1;
                    }

                    for (int i = 0; i < arrayNum; i++)
                    {

                        int from = i * maxNumPerQuery;

                        // Upper bound of this batch, capped at total, e.g. for 2500 lines the
                        // third batch has from = 2000 and arrayCount = min(3000, 2500) = 2500, so
                        // it takes 500 numbers.
                        int arrayCount = Math.Min(from + maxNumPerQuery, total);
                        // Doubles single quotes so each number stays inside its SQL string
                        // literal, then joins with ',' so ["A1","B2"] becomes A1','B2 and the
                        // outer quotes give IN ('A1','B2').
                        string newArray = string.Join("','", array.GetRange(from, arrayCount - from).Select(s => s.Replace("'", "''")).ToArray());

                        string sql = @" SELECT t.ID, t.WAYBILL_NUM, nvl(t.AMOUNT, 0) AMOUNT from jnetwlms.T_SENDOUT_ORDER t
                                WHERE t.WAYBILL_NUM   in ('" + newArray + "') ";


                        var list = DataQuery.Query(sql, DataColumnUtils.IsSelectedDefaultFalse, DbType.RenvorioRpt);

                        // DataList is null only before the first query ever returns; after that it
                        // is the cleared table, so every batch is imported into it and it keeps
                        // its first column set.
                        if (DataList == null)
                        {
                            DataList = list;
                        }
                        else
                        {
                            foreach (DataRow row in list.Rows)
                            {
                                DataList.ImportRow(row);

                            }
                        }

                       
                        // Self-assignment after each batch recounts TotalOrder and notifies the
                        // view, so the count grows batch by batch.
                        DataList = DataList;                        
                    }

                }
                
            }
            catch (Exception ee)
            {
                // Rows already imported from earlier batches stay in DataList, and the batches
                // after the failing one are not run.
                MessageBox.Show(ee.Message);
            }

            }

        private void Menu(string aOperType)
        {
           
        }

            /// <summary>
            /// 卸载窗口时
            /// </summary>
        private void UnLoaded()
        {
          
        }

        /// <summary>
        /// 刷新数据： 代替实时刷新
        /// </summary>
        private void Refresh()
        {
            // Runs the whole batched lookup again from WayBillNumbers.
            Query();
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="str"></param>
        public void Search(string str)
        {
           
        }

        /// <summary>
        /// 行双击时
        /// </summary>
        private void RowDoubleClick()
        {
           
        }

        /// <summary>
        /// 刷新行：实时刷新操作
        /// </summary>
        /// <param name="id"></param>
        private void RefreshRow(int? id)
        {
            // Without an ID there is no row to look up.
            if (!id.HasValue) return;

            // The greedy pattern removes everything from the first { to the last } on a line, so
            // "WHERE 1 = 1 {0} {1}" becomes "WHERE 1 = 1  " before the text is wrapped and
            // filtered on t.ID.
            string sql = string.Format(@"select 0 RN,t.* from
                                            ( {0} ) t where t.ID={1} ",
                                              Regex.Replace(BaseSql, @"\{.*\}", ""), id
                                              );

            // This overload passes true as an extra argument and uses IsSelectedDefaultTrue,
            // unlike the calls in Query and GetTotalPage.
            DataTable dt = DataQuery.Query(sql,
                                DataColumnUtils.IsSelectedDefaultTrue, true,
                                dbType);

            DataRow dRow = dt?.Rows[0];

            // Every DataList row whose ID matches gets all of its values replaced, position by
            // position, from the first row fetched.
            DataList.Select(string.Format("[ID] = {0}", id))
                            .ToList().ForEach(r =>{ r.ItemArray = dRow.ItemArray;});            
        }

        #region 菜单权限    

        private void MenuInit()
        {
         
        }

        /// <summary>
        /// Three Visibility values with change notifications, for add, modify and delete; MenuInit
        /// leaves them at their defaults.
        /// </summary>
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
                    RaisePropertyChanged("AddVisible");
                }
            }
            public Visibility ModVisible
            {
                get { return _modVisibleVisibility; }
                set
                {
                    _modVisibleVisibility = value;
                    RaisePropertyChanged("ModVisible");
                }
            }
            public Visibility DelVisible
            {
                get { return _delVisibleVisibility; }
                set
                {
                    _delVisibleVisibility = value;
                    RaisePropertyChanged("DelVisible");
                }
            }
        }
        private MenuPermition _permition = new MenuPermition();
        public MenuPermition Permition
        {
            get { return _permition; }
            set
            {
                _permition = value;
                RaisePropertyChanged("Permition");
            }
        }


        #endregion

        #region 分页


        /// <summary>
        /// 页面初始化
        /// </summary>
        private void PagerCtor()
        {
            // Each paging command changes CurrentPage only when a move is possible and then calls
            // Refresh; otherwise it shows a toast.
            FirstPageCommand = new DelegateCommand(First);
            LastPageCommand = new DelegateCommand(Last);
            PreviousPageCommand = new DelegateCommand(Previous);
            NextPageCommand = new DelegateCommand(Next);
        }

        public DelegateCommand FirstPageCommand { get; set; }
        public DelegateCommand LastPageCommand { get; set; }
        public DelegateCommand PreviousPageCommand { get; set; }
        public DelegateCommand NextPageCommand { get; set; }

        private int _currentPage = 1;

        /// <summary>
        /// 当前页码
        /// </summary>
        public int CurrentPage
        {
            get
            {
                return this._currentPage;
            }
            set
            {
                this._currentPage = value;
                RaisePropertyChanged("CurrentPage");
            }
        }

        private int _totalPage = 0;

        /// <summary>
        /// 总页数
        /// </summary>
        public int TotalPage
        {
            get
            {
                return this._totalPage;
            }
            set
            {
                this._totalPage = value;
                RaisePropertyChanged("TotalPage");
            }
        }

        private int _totalCount = 0;

        /// <summary>
        /// 总条数
        /// </summary>
        public int TotalCount
        {
            get
            {
                return this._totalCount;
            }
            set
            {
                this._totalCount = value;
                RaisePropertyChanged("TotalCount");
            }
        }

        /// <summary>
        /// Rows per page, starting at 1000, the same size as a Query batch.
        /// </summary>
        private int _pageNum = 1000;

        /// <summary>
        /// 每页条数
        /// </summary>
        public int PageNum
        {
            get
            {
                return this._pageNum;
            }
            set
            {
                // A value above the integer read from the "Lang.CountPerPage" language entry is
                // clamped to that limit, and a toast reports it.
                if (value > Convert.ToInt32(Language.Get("Lang.CountPerPage")))
                {
                    this._pageNum = Convert.ToInt32(Language.Get("Lang.CountPerPage"));
                    Toast.Show(Language.Get("Lang.MaxPerPageNum", "Lang.CountPerPage"));
                }
                else
                {
                    this._pageNum = value;
                }

                // Any change of page size resets the view to page 1, since the old page number no
                // longer maps to the same rows.
                CurrentPage = 1;
                RaisePropertyChanged("PageNum");
            }
        }


        private string _querySql;

        /// <summary>
        /// 查询Sql
        /// </summary>
        public string QuerySql
        {
            get
            {
                return this._querySql;
            }
            set
            {
                this._querySql = value;
                RaisePropertyChanged("QuerySql");
            }
        }


        /// <summary>
        /// 下一页
        /// </summary>
        private void Next()
        {
            // Stops at TotalPage, which GetPageSql fills in through GetTotalPage.
            if (CurrentPage < TotalPage)
            {
                CurrentPage += 1;
                Refresh();
            }
            else
            {
                Toast.Show(Language.Get("Lang.AlreadyTheLastPage"));
            }
        }

        /// <summary>
        /// 前一页
        /// </summary>
        private void Previous()
        {
            if (CurrentPage > 1)
            {
                CurrentPage -= 1;
                Refresh();
            }
            else
            {
                Toast.Show(Language.Get("Lang.AlreadyTheFirstPage"));
            }
        }

        /// <summary>
        /// 尾页
        /// </summary>
        private void Last()
        {
            // Jumps straight to TotalPage, or shows the last-page toast if the view is already
            // there or TotalPage is 0.
            if (CurrentPage < TotalPage)
            {
                CurrentPage = TotalPage;
                Refresh();
            }
            else
            {
                Toast.Show(Language.Get("Lang.AlreadyTheLastPage"));
            }
        }

        /// <summary>
        /// 首页
        /// </summary>
        private void First()
        {
            // Only page 1 counts as "already first"; any other page, including a value below 1,
            // resets to 1.
            if (CurrentPage == 1)
            {
                Toast.Show(Language.Get("Lang.AlreadyTheFirstPage"));
            }
            else
            {
                CurrentPage = 1;
                Refresh();
            }
        }

        /// <summary>
        /// 分页视图
        /// </summary>
        /// <returns></returns>
        private string GetPageSql()
        {
            // Oracle paging numbers rows with rownum and keeps a window, e.g. PageNum 1000 and
            // CurrentPage 3 keep rownum <= 3000 and rn > 2000, rows 2001 to 3000.
            if (DbTypeMainType.Equals("Oracle"))
            {
                List<int> listOracle = GetTotalPage();
                TotalPage = listOracle[0];
                TotalCount = listOracle[1];
                return @"SELECT * FROM ( select rownum rn, mt.* from ("
                                                 + QuerySql +
                                                ") mt where rownum <= " + (PageNum * CurrentPage) + " ) where rn > " + (PageNum * (CurrentPage - 1));
            }
            else if (DbTypeMainType.Equals("SQLServer"))
            {
                List<int> listSql = GetTotalPage();
                TotalPage = listSql[0];
                TotalCount = listSql[1];
                // Nests top PageNum around top PageNum * CurrentPage over QuerySql, with no ORDER
                // BY added.
                return string.Format(@"select top {0} * from (select top {1} * from ( {2} )s )  t",
                    PageNum, PageNum * CurrentPage, QuerySql);
            }
            else
                return QuerySql;
        }

        /// <summary>
        /// 获取总页数
        /// </summary>
        private List<int> GetTotalPage()
        {
            // Counts the rows of QuerySql by wrapping it as a subquery.
            string sql = @"select count(1) CNT from (" + QuerySql + ") t";
            DataTable dt = null;
            try
            {
                dt = DataQuery.Query(sql, DataColumnUtils.IsSelectedDefaultFalse, dbType);
                List<int> list = new List<int>();
                // Page count is the row count divided by PageNum and rounded up, e.g. 2500 rows /
                // 1000 = 2.5, giving 3 pages; the list is [pages, rows].
                double doubleCount = (Convert.ToDouble(dt.Rows[0]["CNT"]) / Convert.ToDouble(PageNum));
                list.Add(Convert.ToInt32(Math.Ceiling(doubleCount)));
                list.Add(Convert.ToInt32(dt.Rows[0]["CNT"]));
                return list;
            }
            catch (Exception)
            {
                // Any failure, including a PageNum of 0 where the division gives infinity or NaN
                // and Convert.ToInt32 throws, reports 0 pages and 0 rows.
                return new List<int> { 0, 0 };
            }
        }

        #endregion
    }

    /// <summary>
    /// A plain Name and Title pair with no behavior of its own.
    /// </summary>
    public class ServerType
    {
        public string Name { get; set; }
        public string Title { get; set; }
    }
}
