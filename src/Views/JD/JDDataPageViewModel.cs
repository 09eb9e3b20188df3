/*
 * Loads rows from the t_Voucher table into a bindable DataTable and keeps paging, loading and
 * button-visibility state for a WPF view through change-notifying properties. Loaded must run
 * before Query, because Loaded stores the SQL template that Query fills in. Query runs the filled
 * SQL on a BackgroundWorker, clears the table and raises IsLoading on the UI thread, then
 * publishes the result as DataList. RefreshRow re-reads one record by ID and overwrites matching
 * rows in place. The pager commands move CurrentPage and rerun Query, and GetPageSql and
 * GetTotalPage derive row-window SQL and counts from the shared QuerySql and Parameters.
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
using W.Client.Utils;
using W.Client.Utils.DBUtils;
using DbType = W.Client.Utils.DBUtils.DbType;

namespace W.Client.Views.JD
{
    /// <summary>
    /// 凭证资料
    /// </summary>
    class JDDataPageViewModel : NotificationObject
    {

        /// <summary>
        /// SQL template with two slots: {0} takes the filter text held in parameter, and {1} takes
        /// BaseSqlOrder; both strings are set in Loaded, so they stay null until the view has
        /// loaded.
        /// </summary>
        string BaseSql;
        string BaseSqlOrder;
        /// <summary>
        /// Wires each command to its private handler. SearchAction is a plain delegate rather than
        /// a command, and the pager commands are created separately in PagerCtor.
        /// </summary>
        public JDDataPageViewModel()
        {
            LoadedCommand = new DelegateCommand(Loaded);
            UnLoadedCommand = new DelegateCommand(UnLoaded);

            RefreshCommand = new DelegateCommand(Refresh);
            QueryCommand = new DelegateCommand(Query);
            RowDoubleClickCommand = new DelegateCommand(RowDoubleClick);
            SearchAction = new Action<string>(Search);
            MenuCommand = new DelegateCommand<string>(Menu);
            PagerCtor();
        }


        void Loaded()

        {

            MenuInit();
            // The {0} and {1} placeholders stay on one line so that RefreshRow's single-line regex
            // can strip both of them together.
            this.BaseSql = @"
                       select top 100 * from t_Voucher  
                         WHERE 1 = 1 {0} {1}
                            ";
            this.BaseSqlOrder = @" order by FDate desc ";

        }



        /// <summary>
        /// If Loaded has not run yet, BaseSql is null and string.Format throws; the outer catch
        /// then shows the message instead of starting a worker.
        /// </summary>
        void Query()

        {
            try
            {
                this.parameter = "";
                Parameters = new List<object>();

                // With the empty filter, this produces "select top 100 * from t_Voucher WHERE 1 =
                // 1 " followed by the order by FDate desc clause.
                this.QuerySql = string.Format(this.BaseSql, parameter, this.BaseSqlOrder);
                if (!string.IsNullOrEmpty(this.QuerySql))
                {
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += (object sender, DoWorkEventArgs e) => {
                        try
                        {
                            // DoWork runs on a worker thread, so clearing the bound table and
                            // setting IsLoading are handed to the UI thread.
                            Application.Current.Dispatcher.Invoke(() => { DataList?.Clear(); IsLoading = true; });
                            e.Result = DataQuery.Query(this.QuerySql, Parameters.ToArray(), DataColumnUtils.IsSelectedDefaultFalse, true, DbType.Kindee);
                        }
                        catch (Exception ex)
                        {
                            // If the query fails here, e.Result is never set, so the completed
                            // handler assigns null to DataList.
                            MessageBox.Show(ex.Message);
                        }

                    };
                    // RunWorkerCompleted is raised on the thread that called RunWorkerAsync, which
                    // is the UI thread when Query comes from a command, so the bound properties
                    // can be set directly.
                    worker.RunWorkerCompleted += (object sender, RunWorkerCompletedEventArgs e) => {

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


        private void Menu(string aOperType)
        {
        }



        void UnLoaded()

        {

        }



        /// <summary>
        /// Nothing is cached, so a refresh is simply a fresh Query with the current template and
        /// parameters.
        /// </summary>
        void Refresh()

        {
            Query();
        }



        public void Search(string str)

        {

        }



        void RowDoubleClick()

        {


        }


        /// <summary>
        /// A null id leaves the table untouched.
        /// </summary>
        void RefreshRow(int? id)

        {

            if (id == null)

                return;

            // The regex matches from the first { to the last } on the same line. For example,
            // "WHERE 1 = 1 {0} {1}" becomes "WHERE 1 = 1 ", so the row is re-read without the
            // filter and ordering slots and then narrowed by t.ID.
            string sql = $@"select 0 RN,t.* from
                                            ( {Regex.Replace(this.BaseSql, @"\{.*\}", "")} ) t where t.ID={id} ";

           DataTable dt = Utils.DBUtils.DataQuery.Query(sql,null,DataColumnUtils.IsSelectedDefaultTrue,true,DbType.Kindee);

            DataRow RecordRow = dt?.Rows[0];

            //替换List中该行信息

            DataList.Select(@"[ID] = " + id).ToList().ForEach((r) => {

                r.ItemArray = RecordRow.ItemArray;

            });

        }



        void MenuInit()

        {

        }



        public MenuPermition Permition { get { return _permition; } set { _permition = value; RaisePropertyChanged("Permition"); } }
        //个人权限操作

        public DelegateCommand LoadedCommand { get; set; }

        public DelegateCommand UnLoadedCommand { get; set; }

        public DelegateCommand RefreshCommand { get; set; }

        public DelegateCommand QueryCommand { get; set; }

        public DelegateCommand RowDoubleClickCommand { get; set; }

        public Action<string> SearchAction { get; set; }

        public DelegateCommand<string> MenuCommand { get; set; }

        public DataTable DataList

        {

            get

            {

                return _dataList;

            }

            set

            {

                _dataList = value;

                RaisePropertyChanged("DataList");

            }

        }



        public DataRowView Row

        {

            get

            {

                return _row;

            }

            set

            {

                _row = value;

                RaisePropertyChanged("Row");

            }

        }



        public int? SelectedIndex

        {

            get

            {

                return _selectedIndex;

            }

            set

            {

                _selectedIndex = value;

                RaisePropertyChanged("SelectedIndex");

            }

        }



        /// <summary>
        /// Nullable flag that starts false, becomes true while a Query worker is running, and
        /// returns to false when the worker completes.
        /// </summary>
        public bool? IsLoading

        {

            get

            {

                return _isLoading;

            }

            set

            {

                _isLoading = value;

                RaisePropertyChanged("IsLoading");

            }

        }



        bool? _isLoading = false;
        DataTable _dataList;

        DataRowView _row;

        int? _selectedIndex;

        /// <summary>
        /// Filter text placed into the {0} slot of BaseSql; Query resets it to empty on every run.
        /// </summary>
        string parameter;

        /// <summary>
        /// Values passed along with QuerySql. Query replaces this with a new empty list, and
        /// GetTotalPage calls ToArray on it, so it is null until the first Query.
        /// </summary>
        List<object> Parameters;

        string _querySql;

        MenuPermition _permition = new MenuPermition();

        /// <summary>
        /// Visibility of the add, modify and delete row buttons, with each setter raising its own
        /// change notification. The fields default to Visibility.Visible, the enum's zero value,
        /// until they are assigned.
        /// </summary>
        public class MenuPermition : NotificationObject

        {
            System.Windows.Visibility _addVisibleVisibility;

            System.Windows.Visibility _modVisibleVisibility;

            System.Windows.Visibility _delVisibleVisibility;
            /// <summary>

            /// 追加行数据按钮权限

            /// </summary>

            public System.Windows.Visibility AddVisible

            {

                get { return _addVisibleVisibility; }

                set { _addVisibleVisibility = value; RaisePropertyChanged("AddVisible"); }

            }

            /// <summary>

            /// 修改行数据按钮权限

            /// </summary>

            public System.Windows.Visibility ModVisible

            {

                get { return _modVisibleVisibility; }

                set { _modVisibleVisibility = value; RaisePropertyChanged("ModVisible"); }

            }

            /// <summary>

            /// 删除行按钮权限

            /// </summary>

            public System.Windows.Visibility DelVisible

            {

                get { return _delVisibleVisibility; }

                set { _delVisibleVisibility = value; RaisePropertyChanged("DelVisible"); }

            }

        }



        int _currentPage = 1;

        int _totalPage = 0;

        int _totalCount = 0;

        /// <summary>
        /// Rows per page; the PageNum setter caps later assignments.
        /// </summary>
        int _pageNum = 1000;

        public DelegateCommand FirstPageCommand { get; set; }

        public DelegateCommand LastPageCommand { get; set; }

        public DelegateCommand PreviousPageCommand { get; set; }

        public DelegateCommand NextPageCommand { get; set; }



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



        public int PageNum

        {

            get

            {

                return _pageNum;

            }

            set

            {

                // The cap comes from the language resource "Lang.CountPerPage" converted to an
                // int. For example, with a cap of 500, assigning 800 stores 500 and shows a toast,
                // while assigning 200 stores 200.
                int MaxPerPageNum = Convert.ToInt32(Language.Get("Lang.CountPerPage"));

                if (value > MaxPerPageNum)

                {

                    _pageNum = MaxPerPageNum;

                    Toast.Show(String.Format(Language.Get("Lang.MaxPerPageNum"), MaxPerPageNum.ToString()));

                }

                else

                {

                    _pageNum = value;

                }

                // Any change of page size jumps back to page 1, because the old page number may no
                // longer point at a valid row window.
                CurrentPage = 1;

                RaisePropertyChanged("PageNum");

            }

        }



        public string QuerySql

        {

            get

            {

                return _querySql;

            }

            set

            {

                _querySql = value;

                RaisePropertyChanged("QuerySql");

            }

        }



        private void PagerCtor()

        {

            FirstPageCommand = new DelegateCommand(First);

            LastPageCommand = new DelegateCommand(Last);

            PreviousPageCommand = new DelegateCommand(Previous);

            NextPageCommand = new DelegateCommand(Next);

        }



        /// <summary>
        /// Next only advances while CurrentPage is below TotalPage; with TotalPage still at its
        /// initial 0, it shows the last-page toast.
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
        /// Last jumps directly to TotalPage and reruns Query, under the same bound as Next.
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



        /// <summary>
        /// First does nothing but show a toast when already on page 1, which avoids a redundant
        /// query.
        /// </summary>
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
        /// Also refreshes TotalPage and TotalCount from GetTotalPage before building the window.
        /// For example, with PageNum 1000 and CurrentPage 3, rows are numbered up to 3000 and those
        /// with rn above 2000 are kept, which gives rows 2001 to 3000.
        /// </summary>
        private string GetPageSql()

        {

            List<int> list = GetTotalPage();

            TotalPage = list[0];

            TotalCount = list[1];

            return @"SELECT * FROM ( select rownum rn, mt.* from (" + QuerySql + ") mt where rownum <= " + (PageNum * CurrentPage).ToString()

                + " ) where rn > " + (PageNum * (CurrentPage - 1)).ToString();

        }



        /// <summary>
        /// Returns two numbers, page count first and row count second. For example, 2500 rows with
        /// PageNum 1000 gives 2.5, which rounds up to 3 pages, so the result is [3, 2500]. Any
        /// exception, including an empty result, yields [0, 0].
        /// </summary>
        private List<int> GetTotalPage()
        {

            string sql = @"select count(1) CNT from (" + QuerySql + ")";
            System.Data.DataTable Dt = null;
            try
            {
                Dt = Utils.DBUtils.DataQuery.Query(sql, Parameters.ToArray(), DataColumnUtils.IsSelectedDefaultFalse, DbType.Kindee);
                List<int> result = new List<int>();
                Double PageCount = Convert.ToDouble(Dt.Rows[0]["CNT"]) / Convert.ToDouble(PageNum);
                result.Add(Convert.ToInt32(Math.Ceiling(PageCount)));
                result.Add(Convert.ToInt32(Dt.Rows[0]["CNT"]));
                return result;

            }

            catch (Exception)

            {

                return new List<int>() { 0, 0 };

            }

        }

    }

}
