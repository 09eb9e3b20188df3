/*
 * Lists the rows of t_account_kingdee, which link a login account and client name to a Kingdee ID
 * and name, one page at a time, filtered by a client text, and removes checked links by auth_id.
 * Loaded sets the base SQL and runs Query. Query builds QuerySql and hands it to a
 * BackgroundWorker, whose GetPageSql first counts all matches through GetTotalPage and then
 * fetches the current page. The pager commands and the Client and PageNum setters all change
 * CurrentPage, which GetPageSql reads on the next Query. A second table, DataErrList, loaded once
 * in the constructor, lists duplicate links, and double-clicking one of them filters the main list
 * by its name.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json.Linq;
using W.Client.Utils;
using W.Client.Utils.DBUtils;
using DbType = W.Client.Utils.DBUtils.DbType;
using System.Windows;

namespace W.Client.Views.JD {
    class ClientMatchPageViewModel : NotificationObject {
        /// <summary>
        /// Database target passed to every query and to the OracleHelper in DeleteMatch; the
        /// duplicate query in the constructor names the same value directly.
        /// </summary>
        private DbType dbType = DbType.RenvorioPay;
        public DelegateCommand LoadedCommand { get; set; }
        public DelegateCommand DeleteMatchCommand { get; set; }
        public DelegateCommand UnLoadedCommand { get; set; }
        public DelegateCommand RefreshCommand { get; set; }
        public DelegateCommand QueryCommand { get; set; }
        public DelegateCommand RowDoubleClickCommand { get; set; }
        public Action<string> SearchAction { get; set; }
        public DelegateCommand<string> MenuCommand { get; set; }
        public DelegateCommand HandleMatchCommand { get; set; }
        public DelegateCommand HandleMatchProviderCommand { get; set; }

        /// <summary>
        /// Holds the duplicate links found in the constructor; ErrRow is its selected row, which
        /// RowDoubleClick reads.
        /// </summary>
        private DataTable _dataErrList;
        public DataTable DataErrList {
            get {
                return _dataErrList;
            }
            set {
                _dataErrList = value;
                RaisePropertyChanged("DataErrList");
            }
        }

        private DataRowView _errRow;
        public DataRowView ErrRow {
            get {
                return _errRow;
            }
            set {
                _errRow = value;
                RaisePropertyChanged("ErrRow");
            }
        }

        private string _client;
        public string Client {
            get {
                return _client;
            }
            set {
                _client = value;
                // A new search text starts again at page 1, as a new page size does.
                CurrentPage = 1;
                RaisePropertyChanged("Client");
            }
        }

        private DataTable _dataList;
        public DataTable DataList {
            get {
                return _dataList;
            }
            set {
                _dataList = value;
                RaisePropertyChanged("DataList");
            }
        }

        private DataRowView _row;
        public DataRowView Row {
            get {
                return _row;
            }
            set {
                _row = value;
                RaisePropertyChanged("Row");
            }
        }
        private int? _selectedIndex;
        public int? SelectedIndex {
            get {
                return _selectedIndex;
            }
            set {
                _selectedIndex = value;
                RaisePropertyChanged("SelectedIndex");
            }
        }
        /// <summary>
        /// Set true on the UI thread before the page query and false once the worker completes,
        /// whether or not the query succeeded.
        /// </summary>
        private bool? _isLoading = false;
        public bool? IsLoading {
            get {
                return _isLoading;
            }
            set {
                _isLoading = value;
                RaisePropertyChanged("IsLoading");
            }
        }

        private MenuPermition _permition = new MenuPermition();
        public ClientMatchPageViewModel() {
            LoadedCommand = new DelegateCommand(Loaded);
            DeleteMatchCommand = new DelegateCommand(DeleteMatch);
            UnLoadedCommand = new DelegateCommand(UnLoaded);
            RefreshCommand = new DelegateCommand(Refresh);
            QueryCommand = new DelegateCommand(Query);
            RowDoubleClickCommand = new DelegateCommand(RowDoubleClick);
            SearchAction = new Action<string>(Search);
            MenuCommand = new DelegateCommand<string>(Menu);
            HandleMatchCommand = new DelegateCommand(HandleMatch);
            HandleMatchProviderCommand = new DelegateCommand(HandleMatchProvider);
            // The pager commands are created before the first query, so they exist by the time the
            // view binds to them.
            PagerCtor();
            try {
                // Rows numbered rn above 1 within each auth_id and name group are the extra
                // copies, so this lists every duplicate link beyond the first; a failure is shown
                // and leaves DataErrList null.
                DataErrList = DataQuery.Query($@"SELECT auth_id,name ,account,FNUMBER 金蝶ID,FName 金蝶名称
  FROM (select t.*,
               row_number() over(partition by T.Auth_Id,t.name order by T.AUTH_ID desc) rn
          from t_account_kingdee t
         )  where rn <> '1'", DataColumnUtils.IsSelectedDefaultFalse, DbType.RenvorioPay);
            } catch (Exception e) {
                MessageUtils.ShowText("异常：" + e.Message);
            }
        }
        /// <summary>
        /// Works on the checked rows of DataList, not on Row or SelectedIndex.
        /// </summary>
        private void DeleteMatch() {

            // Each checked row supplies an id; the current row counts only when it is checked.
            if (ValidateSelectData.Validate(DataList)) {
                if (MessageUtils.ConfirmWithOkCancel("确认删除?")) {
                    var oracleHelper = new OracleHelper(dbType);
                    int count = 0;
                    try {
                        // The checked rows are copied with ToList before any delete runs.
                        foreach (DataRow r in DataList.AsEnumerable().Where(i => bool.Parse(i["IsSelected"].ToString())).ToList()) {
                            // The statement removes every row with that auth_id, so count can be
                            // larger than the number of checked rows. The invariant culture keeps
                            // '.' as the decimal separator in the SQL text.
                            count += oracleHelper.ExecuteNonQuery($@"delete from t_account_kingdee where auth_id = {Convert.ToDecimal(r["AUTH_ID"]).ToString(System.Globalization.CultureInfo.InvariantCulture)} ");
                        }
                    } catch (Exception e) {

                        MessageUtils.ShowText("异常：" + e.Message);

                    }
                    // This runs after a failed delete too, reporting the rows deleted before it
                    // alongside the error message.
                    MessageUtils.ShowText("成功删除了" + count.ToString() + "条数据");

                }

            } else {
                MessageUtils.PleaseCheckTheSata();
            }
        }
        private void HandleMatch() {
            try {
                // The window is opened as "Income"; if its DataContext is not a
                // JDPageMatchWindowViewModel, the cast gives null, and the error is written to the
                // console and rethrown.
                var window = new JDPageMatchWindow();
                (window.DataContext as JDPageMatchWindowViewModel).OperType = "Income";
                window.Show();


            } catch (Exception e) {
                Console.WriteLine(e);
                throw;
            }
        }
        private void HandleMatchProvider() {
            try {
                var window = new JDPageMatchWindow();
                (window.DataContext as JDPageMatchWindowViewModel).OperType = "Cost";
                window.Show();
            } catch (Exception e) {
                Console.WriteLine(e);
                throw;
            }
        }
        /// <summary>
        /// Query reads BaseSql, so it needs Loaded to run first; with BaseSql still null,
        /// string.Format throws and the catch in Query shows the message.
        /// </summary>
        private void Loaded() {
            MenuInit();
            // {0} receives the client filter built in Query and {1} receives BaseSqlOrder, so the
            // ORDER BY always follows the filter.
            BaseSql = @"
                        SELECT t.auth_id,
        t.account     登录账号,
        t.name        客户姓名,
        t.fnumber     金蝶客户ID,
        t.fname       金蝶客户名称,
        t.create_user 创建人,
        t.create_date 创建日期
   from t_account_kingdee t 
                         WHERE 1 = 1 {0} {1}
                            ";
            BaseSqlOrder = " ORDER BY t.account";
            Query();
        }
        private string BaseSql;
        private string BaseSqlOrder;
        private string parameter;
        /// <summary>
        /// Created empty on every Query and passed to both the count and the page query.
        /// </summary>
        private System.Collections.Generic.List<object> Parameters;
        /// <summary>
        /// Rebuilds the filter from Client each time, so an empty Client lists every row. The query
        /// runs on a worker while the UI thread stays free.
        /// </summary>
        private void Query() {
            try {
                parameter = "";
                Parameters = new System.Collections.Generic.List<object>();
                if (!string.IsNullOrEmpty(Client)) {
                    // Doubling each single quote keeps the search text inside the quoted LIKE
                    // literal; for example, O'Neil becomes O''Neil.
                    var safeClient = Client.Replace("'", "''");
                    parameter += " and (t.name like '%" + safeClient + "%' or t.fname like '%" + safeClient + "%')";
                }

                // QuerySql is the full, unpaged statement; GetTotalPage and GetPageSql each wrap
                // it, so it is set here before the worker starts.
                QuerySql = string.Format(BaseSql, parameter, BaseSqlOrder);
                if (!string.IsNullOrEmpty(QuerySql)) {
                    var worker = new BackgroundWorker();
                    worker.DoWork += new DoWorkEventHandler((sender, e) => {
                        try {
                            // This runs on the worker thread; clearing and flagging are handed to
                            // the UI thread before the page query, while the counts set in
                            // GetPageSql raise change notifications from the worker thread.
                            Application.Current.Dispatcher.Invoke(() => { DataList?.Clear(); IsLoading = true; });

                            e.Result = DataQuery.Query(GetPageSql(), Parameters.ToArray(), DataColumnUtils.IsSelectedDefaultFalse, true,dbType);
                        } catch (Exception ex) {
                            System.Windows.MessageBox.Show(ex.Message);
                        }

                    });
                    // When DoWork caught an error, e.Result is still null and DataList becomes
                    // null, while IsLoading is still cleared.
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler((sender, e) => {
                        DataList = (DataTable)e.Result;
                        IsLoading = false;
                    });
                    worker.RunWorkerAsync();
                }
            } catch (Exception e) {
                System.Windows.MessageBox.Show(e.Message);
            }
        }
        private void Menu(string aOperType) {

        }
        private void UnLoaded() {

        }
        private void Refresh() {
            Query();
        }


        public void Search(string str) {




        }

        /// <summary>
        /// Setting Client also resets CurrentPage to 1, so the list reopens on its first page
        /// filtered by the double-clicked duplicate's name. A null ErrRow throws, is logged and is
        /// rethrown.
        /// </summary>
        private void RowDoubleClick() {
            try {
                Client = ErrRow["NAME"].ToString();
                Query();
            } catch (Exception e) {
                Console.WriteLine(e);
                throw;
            }
        }
        private void RefreshRow(int? id) {
            if (id == null) {
                return;
            }
            var sql = $@"select 0 RN,t.* from
                                            ( {System.Text.RegularExpressions.Regex.Replace(BaseSql, @"\{.*\}", "")} ) t where t.ID={id} ";
            var dt = DataQuery.Query(sql, DataColumnUtils.IsSelectedDefaultTrue, true,dbType);
            var dRow = dt?.Rows[0];
            DataList.Select(string.Format("[ID] = {0}", id)).ToList().ForEach(r => { r.ItemArray = dRow.ItemArray; });
        }

        private void MenuInit() {

        }
        public MenuPermition Permition {
            get {
                return _permition;
            }
            set {
                _permition = value;
                RaisePropertyChanged("Permition");
            }
        }
        /// <summary>
        /// The three fields start at the enum's default value, Visibility.Visible, until something
        /// assigns them.
        /// </summary>
        public class MenuPermition : NotificationObject {
            private Visibility _addVisibleVisibility;

            private Visibility _modVisibleVisibility;

            private Visibility _delVisibleVisibility;

            public Visibility AddVisible {
                get {
                    return _addVisibleVisibility;
                }
                set {
                    _addVisibleVisibility = value;
                    RaisePropertyChanged("AddVisible");
                }
            }

            public Visibility ModVisible {
                get {
                    return _modVisibleVisibility;
                }
                set {
                    _modVisibleVisibility = value;
                    RaisePropertyChanged("ModVisible");
                }
            }

            public Visibility DelVisible {
                get {
                    return _delVisibleVisibility;
                }
                set {
                    _delVisibleVisibility = value;
                    RaisePropertyChanged("DelVisible");
                }
            }
        }
        private void PagerCtor()
        {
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
        public int CurrentPage
        {
            get
            {
                return _currentPage;
            }
            set
            {
                _currentPage = value;
                RaisePropertyChanged("CurrentPage");
            }
        }
        private int _totalPage = 0;
        public int TotalPage
        {
            get
            {
                return _totalPage;
            }
            set
            {
                _totalPage = value;
                RaisePropertyChanged("TotalPage");
            }
        }
        private int _totalCount = 0;
        public int TotalCount
        {
            get
            {
                return _totalCount;
            }
            set
            {
                _totalCount = value;
                RaisePropertyChanged("TotalCount");
            }
        }
        /// <summary>
        /// The initial 1000 is set on the field, so it does not go through the cap in the setter.
        /// </summary>
        private int _pageNum = 1000;
        public int PageNum
        {
            get
            {
                return _pageNum;
            }
            set
            {
                // The cap is read from the language resources on each set. For example, with a cap
                // of 500, setting 800 stores 500 and shows a toast.
                int maxPageNum = Convert.ToInt32(Language.Get("Lang.CountPerPage"));
                if (value > maxPageNum)
                {
                    _pageNum = maxPageNum;
                    Toast.Show(string.Format(Language.Get("Lang.MaxPerPageNum"), maxPageNum.ToString()));
                }
                else
                {
                    _pageNum = value;
                }
                // A new page size changes which rows each page holds, so paging starts again at
                // page 1.
                CurrentPage = 1;
                RaisePropertyChanged("PageNum");

            }
        }
        private string _querySql;
        public string QuerySql
        {
            get { return _querySql; }
            set
            {
                _querySql = value;
                RaisePropertyChanged("QuerySql");
            }
        }
        /// <summary>
        /// TotalPage is 0 when the count fails, so then CurrentPage &lt; TotalPage is false and
        /// only the last-page toast shows.
        /// </summary>
        private void Next()
        {
            if (CurrentPage < TotalPage)
            {
                CurrentPage++;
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
                CurrentPage--;
                Query();
            }
            else
            {
                Toast.Show(Language.Get("Lang.AlreadyTheFirstPage"));
            }
        }

        /// <summary>
        /// Jumps straight to TotalPage, which holds the value from the last count, taken before any
        /// rows changed since.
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
        }

        private void First()
        {
            // First re-queries only when not already on page 1, while Refresh always re-queries
            // the current page.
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
        /// Counts first, so TotalPage and TotalCount are up to date before the page is cut.
        /// Oracle's rownum is assigned as rows come out, so the inner query caps the end and the
        /// outer query cuts the start. With PageNum 1000 and CurrentPage 3, rownum &lt;= 3000 and
        /// rn &gt; 2000 give rows 2001 to 3000.
        /// </summary>
        private string GetPageSql()
        {
            var result = GetTotalPage();
            TotalPage = result[0];
            TotalCount = result[1];
            return "SELECT * FROM ( select rownum rn, mt.* from (" + QuerySql + ") mt where rownum <= " + (PageNum * CurrentPage).ToString() + " ) where rn > " + (PageNum * (CurrentPage - 1)).ToString();
        }
        private System.Collections.Generic.List<int> GetTotalPage()
        {
            // Wraps the unpaged SQL, so the count uses the same filter as the page.
            string sql = "select count(1) CNT from (" + QuerySql + ")";
            DataTable dt = null;
            try
            {
                dt = DataQuery.Query(sql, Parameters.ToArray(), DataColumnUtils.IsSelectedDefaultFalse,dbType);
                System.Collections.Generic.List<int> totalPageAndCount = new System.Collections.Generic.List<int>();
                // The division is done in double, so a partial page counts. For example, 2500 rows
                // at 1000 per page give 2.5, rounded up to 3, and the list returned is [3, 2500].
                double dTotalPage = Convert.ToDouble(dt.Rows[0]["CNT"]) / Convert.ToDouble(PageNum);
                totalPageAndCount.Add(Convert.ToInt32(Math.Ceiling(dTotalPage)));//总页数
                totalPageAndCount.Add(Convert.ToInt32(dt.Rows[0]["CNT"]));//总条数
                return totalPageAndCount;
            }
            catch (Exception) { return new System.Collections.Generic.List<int>() { 0, 0 }; }
        }
    }

}
