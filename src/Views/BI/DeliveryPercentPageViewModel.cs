/*
 * Loads per-city delivery counts from the sendout order table into a bound DataTable, one page at
 * a time, and lets the user delete ticked rows through a server post. Loaded builds the SQL
 * template and calls Query, which fills in the template and starts a BackgroundWorker. On that
 * worker, GetPageSql runs GetTotalPage's count query to set TotalPage and TotalCount, then wraps
 * the statement in Oracle rownum paging. The paging commands change CurrentPage and call Query
 * again, so BaseSql, QuerySql, Parameters, PageNum and CurrentPage are state shared across these
 * methods. Loaded must run first, because until then BaseSql is null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using W.Client.Utils;

namespace W.Client.Views.BI
{
    class DeliveryPercentPageViewModel : NotificationObject
    {
        /// <summary>
        /// Template built by Loaded. Until then it is null, so string.Format in Query throws, and
        /// Query's catch shows that error in a message box.
        /// </summary>
        private string BaseSql;

        /// <summary>
        /// ORDER BY text that goes into the second placeholder. The query yields one row per city,
        /// so this order is unique and page boundaries hold between requests.
        /// </summary>
        private string BaseSqlOrder;

        private DataTable _dataList;
        /// <summary>
        /// Query builds its SQL without reading this object.
        /// </summary>
        public QueryParam Param { get { return _param; } set { _param = value; this.RaisePropertyChanged("Param"); } }
        public DataTable DataList { get { return _dataList; } set { _dataList = value; this.RaisePropertyChanged("DataList"); } }
        private DataRowView _row;
        public DataRowView Row { get { return _row; } set { _row = value; this.RaisePropertyChanged("Row"); } }
        private int? _selectedIndex;
        public int? SelectedIndex { get { return _selectedIndex; } set { _selectedIndex = value; this.RaisePropertyChanged("SelectedIndex"); } }

        private QueryParam _param = new QueryParam();

        public DelegateCommand LoadedCommand { get; set; }
        public DelegateCommand UnLoadedCommand { get; set; }
        public DelegateCommand RefreshCommand { get; set; }
        public DelegateCommand QueryCommand { get; set; }
        public DelegateCommand RowDoubleClickCommand { get; set; }
        public Action<string> SearchAction { get; set; }
        public DelegateCommand<string> MenuCommand { get; set; }

        /// <summary>
        /// True from the start of a worker run until its completion handler has stored the result.
        /// </summary>
        private bool? _isLoading = false;
        public bool? IsLoading { get { return _isLoading; } set { _isLoading = value; this.RaisePropertyChanged("IsLoading"); } }


        private MenuPermition _permition = new MenuPermition();//the permition of the menu.
        /// <summary>
        /// Binds each command to its private handler and creates the pager commands, so every
        /// command property is set before the view binds. No data loads until LoadedCommand runs.
        /// </summary>
        public DeliveryPercentPageViewModel()
        {
            this.LoadedCommand = new DelegateCommand(() => Loaded());
            this.UnLoadedCommand = new DelegateCommand(() => UnLoaded());
            this.RefreshCommand = new DelegateCommand(() => Refresh());
            this.QueryCommand = new DelegateCommand(() => Query());
            this.RowDoubleClickCommand = new DelegateCommand(() => RowDoubleClick());
            this.SearchAction = (str) => Search(str);

            this.MenuCommand = new DelegateCommand<string>((aOperType) => Menu(aOperType));

            this.PagerCtor();
        }

        /// <summary>
        /// 加载的时候系统
        /// </summary>
        private void Loaded()
        {
            // Runs before the first query, so the permission flags are in place when the grid
            // appears.
            MenuInit();

            // The two placeholders are filled by string.Format in Query: {0} takes extra WHERE
            // conditions and must start with "and"; {1} takes the ORDER BY text. The percentile
            // columns are constant zeros, so every row shows 0 for them. ID, the city's lowest order
            // id, is the row key that Menu and RefreshRow read.
            BaseSql = @"
                        SELECT * FROM (SELECT o.receiver_city, min(o.id) id, count(*) num, 0 Day50 , 0 Num50 ,  0 Day80 , 0 Num80 ,  0 Day90 , 0 Num90 ,  0 Day98 , 0 Num98
  FROM t_sendout_order o
 where o.SIGN_DATE is not null  {0} 
   and to_char(o.create_date, 'yyyyMMdd') >= '20190701'
 group by o.receiver_city
) 
 {1}
                            ";
            BaseSqlOrder = " order by  receiver_city ";

            // First load, at page 1.
            Query();

        }

        /// <summary>
        /// Query always resets this to empty, so the {0} slot gets no extra conditions.
        /// </summary>
        private string parameter;
        /// <summary>
        /// Bind values passed to both the count query and the page query. Query replaces it with an
        /// empty list on every run.
        /// </summary>
        private List<Object> Parameters;
        private string _querySql;

        private void Query()
        {
            try
            {
                 parameter = "";

                Parameters = new List<Object>();

                // QuerySql is the unpaged statement. GetPageSql and GetTotalPage both wrap it,
                // while RefreshRow builds its own SQL from BaseSql.
                QuerySql = string.Format(BaseSql, parameter, BaseSqlOrder);

                if (!string.IsNullOrEmpty(QuerySql))
                {
                    // A new worker is made for each call, so the count query and the page query
                    // both run off the UI thread.
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += delegate (object sender, DoWorkEventArgs e)
                    {
                        try
                        {
                                // DoWork runs on a pool thread, so bound properties are changed
                                // through the dispatcher. The old rows are cleared before the slow
                                // queries start.
                                Application.Current.Dispatcher.Invoke(() => { DataList?.Clear(); IsLoading = true; });

                            // GetPageSql first runs the count query, which sets TotalPage and
                            // TotalCount. It then returns the paged SQL that runs here.
                            e.Result = DataRequest.Query(GetPageSql(), this.Parameters.ToArray(), DataColumnUtils.IsSelectedDefaultFalse, true);
                        }
                        catch (Exception ex)
                        {
                            // If either query throws, e.Result stays null and the completion
                            // handler sets DataList to null.
                            MessageBox.Show(ex.Message);
                        }
                    };

                    worker.RunWorkerCompleted += delegate (object sender, RunWorkerCompletedEventArgs e)
                    {
                        // RunWorkerCompleted is raised on the thread that started the worker, here
                        // the UI thread, so DataList is assigned directly.
                        DataList = (DataTable)e.Result;
                        IsLoading = false;

                    };
                    worker.RunWorkerAsync();
                }
               
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }


        }

        /// <summary>
        /// 菜单功能响应
        /// 
        /// </summary>
        /// <param name="aOperType"></param>
        private void Menu(string aOperType)
        {
            // A name other than "Mod" or "Del" does nothing, and a null name throws. For "Mod"
            // only the check runs: exactly one row must be ticked. The IsSelected column must hold
            // text that bool.Parse accepts.
            if (aOperType.Equals("Mod"))
            {
                List<string> ids = DataList?.AsEnumerable().Where(i => bool.Parse(i["IsSelected"].ToString())).Select(i => i["ID"].ToString()).ToList();
                if (ids == null || ids.Count != 1)
                {
                    MessageBox.Show(Language.TryGet("Lang.PleaseSelectedOne"));
                    return;
                }
            }
            if (aOperType.Equals("Del"))
            {
                // Collects every ticked row. If none is ticked, the "check the data" message
                // appears instead of a confirmation.
                List<DataRow> rows = DataList?.AsEnumerable().Where(i => bool.Parse(i["IsSelected"].ToString())).ToList();
                if (rows != null && rows.Count > 0)
                {
                    MessageBoxResult result = MessageBox.Show(Language.Get("Lang.Tips.ConfirmDelete"), Language.Get("Lang.Title.Alert"), MessageBoxButton.OKCancel, MessageBoxImage.Question);
                    if (result == MessageBoxResult.OK)
                    {
                        try
                        {
                            // Builds a JSON array with one object per row. For example, IDs 12 and
                            // 40 give [{"id":12},{"id":40}]. If an ID is not an integer, int.Parse
                            // throws and the catch below reports it.
                            List<object> ids = new List<object>();
                            foreach (DataRow row in rows)
                            {
                                Dictionary<string, int> item = new Dictionary<string, int>();
                                item.Add("id", int.Parse(row["ID"].ToString()));
                                ids.Add(item);
                            }
                            string json = JsonConvert.SerializeObject(ids);
                            Result<int?> res = DataRequest.Post<int?>("/XX/XX/XX", json, 300000, true);
                            // Rows leave the local table only after the server answers "success".
                            // Any other status keeps them and shows the server's message.
                            if (res.Status == "success")
                            {
                                MessageBox.Show(Language.Get("Lang.DeleteSuccess"));
                                foreach (DataRow row in rows)
                                {
                                    // The rows list was built with ToList, so removing from
                                    // DataList.Rows inside this loop does not disturb it.
                                    DataList.Rows.Remove(row);
                                }
                            }
                            else
                            {
                                MessageBox.Show(Language.Get("Lang.DeleteFailed") + " " + res.Message);
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("Exception:" + ex.Message);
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

        public void Search(string str)
        {

        }

        private void RowDoubleClick()
        {

        }
        /// <summary>
        /// Reloads one row by its ID and copies its values onto every DataList row with that ID. A
        /// null id returns at once. The query must return at least one row, because Rows[0] is read
        /// without a count check.
        /// </summary>
        private void RefreshRow(int? id)
        {
            if (!id.HasValue) return;

            // In a .NET regex, '.' does not match newlines. Each placeholder sits on its own line
            // in BaseSql, so each is stripped separately. The constant RN column comes first so
            // the columns line up with paged rows, which start with rn.
            string sql = string.Format(@"select 0 RN,t.* from
                                            ( {0} ) t where t.ID={1} ", Regex.Replace(BaseSql, "\\{.*\\}", ""), id);

            DataTable table = DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultTrue, true);

            DataRow dRow = table?.Rows[0];

            // Every row whose ID matches gets the reloaded ItemArray, so both tables must have the
            // same column count and order.
            DataList.Select(string.Format("[ID] = {0}", id)).ToList().ForEach((DataRow r) =>
            {
                r.ItemArray = dRow.ItemArray;
            });

        }

        /// <summary>
        /// set the the permition of the menu.
        /// </summary>
        private void MenuInit()
        {

        }

        public MenuPermition Permition { get { return _permition; } set { _permition = value; this.RaisePropertyChanged("Permition"); } }

        /// <summary>
        /// Visibility flags for the add, modify and delete buttons. The fields start at the enum
        /// default, Visible, and raise change notifications when set.
        /// </summary>
        public class MenuPermition : NotificationObject
        {
            private Visibility _addVisibleVisibility;
            private Visibility _modVisibleVisibility;
            private Visibility _delVisibleVisibility;
            public Visibility AddVisible { get { return _addVisibleVisibility; } set { _addVisibleVisibility = value; this.RaisePropertyChanged("AddVisible"); } }
            public Visibility ModVisible { get { return _modVisibleVisibility; } set { _modVisibleVisibility = value; this.RaisePropertyChanged("ModVisible"); } }
            public Visibility DelVisible { get { return _delVisibleVisibility; } set { _delVisibleVisibility = value; this.RaisePropertyChanged("DelVisible"); } }
        }

        #region MyRegion pager
        /// <summary>
        /// value the pager properties.
        /// </summary>
        private int _currentPage = 1; //当前页
        private int _totalPage = 0;// 总页数
        private int _totalCount = 0; //总数量
        /// <summary>
        /// The starting size of 1000 is set on the field directly, so it skips the cap that the
        /// PageNum setter applies.
        /// </summary>
        private int _pageNum = 1000;  // 每页显示数量1000;//暂时支设定为这么大
        /// <summary>
        /// Called from the constructor, so the four pager commands exist before the view binds to
        /// them.
        /// </summary>
        private void PagerCtor()
        {
            this.FirstPageCommand = new DelegateCommand(() => First());
            this.LastPageCommand = new DelegateCommand(() => Last());
            this.PreviousPageCommand = new DelegateCommand(() => Previous());
            this.NextPageCommand = new DelegateCommand(() => Next());
        }

        public DelegateCommand FirstPageCommand { get; set; }
        public DelegateCommand LastPageCommand { get; set; }
        public DelegateCommand PreviousPageCommand { get; set; }
        public DelegateCommand NextPageCommand { get; set; }

        public int CurrentPage {
            get { return _currentPage; }
            set { _currentPage = value; this.RaisePropertyChanged("CurrentPage"); }
        }
        public int TotalPage {
            get { return _totalPage; }
            set { _totalPage = value; this.RaisePropertyChanged("TotalPage"); }
        }
        public int TotalCount {
            get { return _totalCount; }
            set { _totalCount = value; this.RaisePropertyChanged("TotalCount"); }
        }
        /// <summary>
        /// Clamps the size to the number read from the "Lang.CountPerPage" resource and shows a
        /// toast when it cuts a value down. It returns to page 1 but does not run a new query.
        /// </summary>
        public int PageNum {
            get { return _pageNum; }
            set
            {
                int maxPerPageNum = Convert.ToInt32(Language.Get("Lang.CountPerPage"));
                if (value > maxPerPageNum)
                {
                    _pageNum = maxPerPageNum;
                    Toast.Show(string.Format(Language.Get("Lang.MaxPerPageNum"), maxPerPageNum.ToString()));
                }
                else
                {
                    _pageNum = value;
                }
                CurrentPage = 1;
                this.RaisePropertyChanged("PageNum");
            }
        }
        public string QuerySql { get { return _querySql; } set { _querySql = value; this.RaisePropertyChanged("QuerySql"); } }


         #region 页数控制
        /// <summary>
        /// Moves forward only while CurrentPage is below TotalPage, as set by the last count query.
        /// With TotalPage 0 after a failed count, every press shows the last-page toast.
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
            return;
        }

        /// <summary>
        /// Goes back one page unless already on page 1, then reloads.
        /// </summary>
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
            return;
        }
        /// <summary>
        /// Jumps straight to TotalPage. For example, with 2500 rows and pages of 1000, it goes from
        /// page 1 to page 3.
        /// </summary>
        private void Last()
        {
            if (CurrentPage < TotalPage)
            {
                CurrentPage = TotalPage;
                Query();
            }
            else
            {
                Toast.Show(Language.Get("Lang.AlreadyTheLastPage"));
            }
            return;

        }
        /// <summary>
        /// Returns to page 1 and reloads, unless already there.
        /// </summary>
        private void First()
        {
            if (CurrentPage != 1)
            {
                CurrentPage = 1;
                Query();
            }
            else
            {
                Toast.Show(Language.Get("Lang.AlreadyTheFirstPage"));
            }
            return;
        }

        /// <summary>
        /// Runs the count first, then uses Oracle rownum to cut out one page. With PageNum 1000 and
        /// CurrentPage 2, the inner query keeps rownum up to 2000 and the outer one keeps rn above
        /// 1000. That gives rows 1001 to 2000.
        /// </summary>
        private string GetPageSql()
        {
            List<int> nums = GetTotalPage();
            TotalPage = nums[0];
            TotalCount = nums[1];

            return @"SELECT * FROM ( select rownum rn, mt.* from (" + QuerySql + ") mt where rownum <= " + (PageNum * CurrentPage).ToString() + " ) where rn > " + (PageNum * (CurrentPage - 1)).ToString();
        }
        /// <summary>
        /// Returns the page count, then the row count. For example, CNT 2500 divided by PageNum
        /// 1000 is 2.5, and its ceiling gives [3, 2500]. Zero rows give [0, 0], and any exception
        /// also returns [0, 0].
        /// </summary>
        private List<int> GetTotalPage()
        {
            string totalSql = @"select count(1) CNT from (" + QuerySql + ")";
            DataTable numDt = null;
            try
            {
                numDt = DataRequest.Query(totalSql, this.Parameters.ToArray(), DataColumnUtils.IsSelectedDefaultFalse);

                List<int> nums = new List<int>();
                double page = (Convert.ToDouble(numDt.Rows[0]["CNT"]) / Convert.ToDouble(PageNum));
                nums.Add(Convert.ToInt32(Math.Ceiling(page)));
                nums.Add(Convert.ToInt32(numDt.Rows[0]["CNT"]));
                return nums;
            }
            catch (System.Exception)
            {
                return new List<int> { 0, 0 };
            }
        }
        #endregion
        #endregion
        }


        /// <summary>
        /// Holds a type and a begin and end time, exposed to the view through Param.
        /// </summary>
        public class QueryParam
        {
            public string Type { get; set; }
            public DateTime BeginTime { get; set; }
            public DateTime EndTime { get; set; }
        }
}
