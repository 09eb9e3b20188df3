/*
 * A paged, searchable WPF grid. The control turns a column list into DataGrid columns and hands
 * the SQL to DataGridExtViewModel, which counts rows, wraps the SQL in ROWNUM paging and loads one
 * 100-row page at a time into DataTable on a thread-pool thread. Setup runs through a direct _Init
 * call or on a Loaded event once DataSql, ColumnNames and ColumnTexts are all non-empty. The other
 * dependency properties copy their values into named XAML elements. The view model's commands
 * change page, jump to a page or filter on one column, and each reruns the query.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Data;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using W.Client.Utils;
using System.Text.RegularExpressions;


namespace W.Client.Base.Controls.DataGridExt
{
    /// <summary>
    /// DataGridEx.xaml 的交互逻辑
    /// </summary>
    public partial class DataGridExt : UserControl
    {
        private const string PAGE_NUM = "100";
        /// <summary>
        /// 扩展属性
        /// </summary>
        #region

        #region CurrentPage
        public string CurrentPage
        {
            get
            {
                return (string)this.GetValue(CurrentPageProperty);
            }
            set
            {
                this.SetValue(CurrentPageProperty, value);
                tCurPage.Text = value;
            }
        }
        /// <summary>
        /// XAML and bindings write through SetValue without calling the wrapper setter, so
        /// OnCurrentPageChanged is what keeps tCurPage in step; it fires only when the new string
        /// differs from the old one, starting from the empty default.
        /// </summary>
        public static readonly DependencyProperty CurrentPageProperty =
            DependencyProperty.Register("CurrentPage", typeof(string), typeof(DataGridExt), new PropertyMetadata(string.Empty, OnCurrentPageChanged));
        #endregion

        #region TotalPage
        public string TotalPage
        {
            get
            {
                return  (string)this.GetValue(TotalPageProperty);
            }
            set
            {
                this.SetValue(TotalPageProperty, value);
                rTotalPage.Text = value;
            }
        }
        public static readonly DependencyProperty TotalPageProperty =
            DependencyProperty.Register("TotalPage", typeof(string), typeof(DataGridExt), new PropertyMetadata(string.Empty, OnTotalPageChanged));
        #endregion

        #region TotalCount
        public string TotalCount
        {
            get
            {
                return (string)this.GetValue(TotalCountProperty);
            }
            set
            {
                this.SetValue(TotalCountProperty, value);
                rTotalCount.Text = value;
            }
        }
        public static readonly DependencyProperty TotalCountProperty =
            DependencyProperty.Register("TotalCount", typeof(string), typeof(DataGridExt), new PropertyMetadata(string.Empty, OnTotalCountChanged));
        #endregion

        #region header可见属性
        public Visibility HeaderVisible
        {
            get
            {
                return (Visibility)this.GetValue(HeaderVisibleProperty);
            }
            set
            {
                this.SetValue(HeaderVisibleProperty, value);
               
            }
        }
        /// <summary>
        /// Defaults to Visible, and the callback shows or hides the Header panel; _Init fills the
        /// search combo box only while this is Visible, so set it before the grid is built.
        /// </summary>
        public static readonly DependencyProperty HeaderVisibleProperty =
            DependencyProperty.Register("HeaderVisible", typeof(Visibility), typeof(DataGridExt), new PropertyMetadata(Visibility.Visible, OnHeaderVisibleChanged));
        #endregion

        #region pager可见属性
        public Visibility PagerVisible
        {
            get
            {
                return (Visibility)this.GetValue(PagerVisibleProperty); 
            }
            set
            {
                this.SetValue(PagerVisibleProperty, value);
            }
        }
        /// <summary>
        /// Defaults to Visible, and the callback shows or hides the Footer grid.
        /// </summary>
        public static readonly DependencyProperty PagerVisibleProperty =
            DependencyProperty.Register("PagerVisible", typeof(Visibility), typeof(DataGridExt), new PropertyMetadata(Visibility.Visible, OnPagerVisibleChanged));
        #endregion

        #region PageNum
        public string PageNum
        {
            get
            {
                return (string)this.GetValue(PageNumProperty);
            }
            set
            {
                this.SetValue(PageNumProperty, value);
                rPageNum.Text = value;
            }
        }
        public static readonly DependencyProperty PageNumProperty =
            DependencyProperty.Register("PageNum", typeof(string), typeof(DataGridExt), new PropertyMetadata(string.Empty, OnPageNumChanged));
        #endregion

        #region sql
        public string DataSql
        {
            get
            {
                return (string)this.GetValue(DataSqlProperty);
            }
            set
            {
                this.SetValue(DataSqlProperty, value);
            }
        }
        /// <summary>
        /// Read only by the Loaded handler when the grid is first built, so changing it later does
        /// not requery the grid.
        /// </summary>
        public static readonly DependencyProperty DataSqlProperty =
        DependencyProperty.Register("DataSql", typeof(string), typeof(DataGridExt), new PropertyMetadata(string.Empty, OnDataSqlChanged));
        #endregion

        #region ColumnName
        /// <summary>
        /// 使用逗号分隔的字符串，按sql语句的列名顺序排序
        /// </summary>
        public string ColumnNames
        {
            get
            {
                return (string)this.GetValue(ColumnNamesProperty);
            }
            set
            {
                this.SetValue(ColumnNamesProperty, value);
            }
        }
        /// <summary>
        /// Split on commas and paired by position with the ColumnTexts entries, one ColumnKeyValue
        /// per pair.
        /// </summary>
        public static readonly DependencyProperty ColumnNamesProperty =
        DependencyProperty.Register("ColumnNames", typeof(string), typeof(DataGridExt), new PropertyMetadata(string.Empty, OnColumnNameChanged));
        #endregion

        #region ColumnText
        /// <summary>
        /// 使用逗号分隔的字符串，按sql语句的列名顺序排序
        /// </summary>
        public string ColumnTexts
        {
            get
            {
                return (string)this.GetValue(ColumnTextsProperty);
            }
            set
            {
                this.SetValue(ColumnTextsProperty, value);
            }
        }
        public static readonly DependencyProperty ColumnTextsProperty =
        DependencyProperty.Register("ColumnTexts", typeof(string), typeof(DataGridExt), new PropertyMetadata(string.Empty, OnColumnTextChanged));
        #endregion

        /// <summary>
        /// Holds the column list once _Init has run; the Loaded handler treats null as not yet
        /// built.
        /// </summary>
        private List<ColumnKeyValue> cValue;
        private string sql;
        private string sql_orinal;
        private string ls_pagenum;
        private string ls_curpage;
        private string ls_tpage;
        private string ls_tcount;

        #endregion

        public DataGridExt()
        {
            InitializeComponent();
            // Markup sets DataSql, ColumnNames and ColumnTexts after the constructor, so the grid
            // is built when it is first loaded.
            Loaded += (s, e) =>
            {
                // Loaded can fire again, for example when the control is re-added to the visual
                // tree, and the cValue check stops the columns from being added a second time.
                if (cValue == null && !DataSql.Equals("") && !ColumnNames.Equals("") && !ColumnTexts.Equals(""))
                {
                    // Split keeps spaces, so "A, B" yields " B". Index i reads both arrays, so
                    // ColumnTexts needs at least as many entries as ColumnNames, and any extra
                    // entries are ignored.
                    string[] arrayColumnNames = Regex.Split(ColumnNames, ",", RegexOptions.IgnoreCase);
                    string[] arrayColumnTexts = Regex.Split(ColumnTexts, ",", RegexOptions.IgnoreCase);
                    List<ColumnKeyValue> ls = new List<ColumnKeyValue>();
                    for (int i = 0; i < arrayColumnNames.Length; i++)
                    {
                        ls.Add(new ColumnKeyValue(arrayColumnNames[i], arrayColumnTexts[i]));
                    }
                    _Init(DataSql, ls);
                }
            };
        }
        /// <summary>
        /// Builds the columns and the view model from a query and its column list; it appends to
        /// Body.Columns without clearing them, so each call adds another full set of columns.
        /// </summary>
        public ExecResult _Init(string aSql,List<ColumnKeyValue> aColumnKeyValue)
        {
            sql = aSql;
            cValue = aColumnKeyValue;
            if (HeaderVisible.Equals(Visibility.Visible))
            {
                // The combo box shows each ColumnName and yields the matching ColumnText as its
                // selected value, so the value is a data field name, not the header text; index 0
                // preselects the first column.
                cb_condition.ItemsSource = aColumnKeyValue;
                cb_condition.SelectedValuePath = "ColumnText";
                cb_condition.DisplayMemberPath = "ColumnName";
                cb_condition.SelectedIndex = 0;
                tb_condition.Text = "";
            }
            
            foreach(ColumnKeyValue item in aColumnKeyValue)
            {
                DataGridTextColumn col_temp = new DataGridTextColumn();
                col_temp.Header = item.ColumnName;
                // ColumnWidth 0 adds no column at all, -1 takes a star share of the leftover
                // space, and any other value is used as the column width.
                if (item.ColumnWidth.Equals(0))
                {
                    //隐藏
                }
                else
                {
                    if (item.ColumnWidth.Equals(-1))
                    {
                        col_temp.Width = new DataGridLength(1, DataGridLengthUnitType.Star);
                    }
                    else
                    {
                        col_temp.Width = item.ColumnWidth;
                    }
                    // The binding path is the ColumnText, so it has to match a column name in the
                    // query's result.
                    col_temp.Binding = new Binding(item.ColumnText);
                    Body.Columns.Add(col_temp);
                }
            }
            //增加一列以支持star
            DataGridTextColumn col_orinal = new DataGridTextColumn();
            // This trailing column has no header or binding; its star width takes the leftover
            // space, shared with any -1 columns, so fixed-width columns keep their set sizes.
            col_orinal.Width = new DataGridLength(1, DataGridLengthUnitType.Star);
            Body.Columns.Add(col_orinal);

            // The view model constructor counts the rows and starts loading page 1 straight away,
            // so the query runs as soon as _Init does.
            this.DataContext = new DataGridExtViewModel(aSql);
            return ExecResult.SetResultOK();
        }

        /// <summary>
        /// 属性值修改时触发
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        #region
        public static void OnTotalPageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            
            // The callbacks are static, so each one casts d back to the control and looks up the
            // element by its XAML name; if the element is renamed, FindName returns null here.
            if (d is DataGridExt)
            {
                Run rTotalPage = ((DataGridExt)d).FindName("rTotalPage") as Run;
                rTotalPage.Text = (string)e.NewValue;
            }
        }
          private static void OnCurrentPageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DataGridExt)
            {
                TextBox tCurPage = ((DataGridExt)d).FindName("tCurPage") as TextBox;
                tCurPage.Text = (string)e.NewValue;
            }
        }

        private static void OnTotalCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DataGridExt)
            {
                Run rTotalCount = ((DataGridExt)d).FindName("rTotalCount") as Run;
                rTotalCount.Text = (string)e.NewValue;
            }
        }
        private static void OnPageNumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DataGridExt)
            {
                TextBox rPageNum = ((DataGridExt)d).FindName("rPageNum") as TextBox;
                rPageNum.Text = (string)e.NewValue;
            }
        }
        private static void OnHeaderVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DataGridExt)
            {
                DockPanel Header = ((DataGridExt)d).FindName("Header") as DockPanel;
                Header.Visibility = (Visibility)e.NewValue;
            }
        }
        private static void OnPagerVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DataGridExt)
            {
                Grid Footer = ((DataGridExt)d).FindName("Footer") as Grid;
                Footer.Visibility = (Visibility)e.NewValue;
            }
        }

        private static void OnColumnNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            
        }
        private static void OnColumnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }
        private static void OnDataSqlChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }
        #endregion

        /// <summary>
        /// Replaces Body's context menu with one text item per string, in list order; an empty list
        /// gives an empty menu.
        /// </summary>
        public ExecResult _SetPopmenu(List<string>popList)
        {
            //设置右键菜单
            ContextMenu myContextMenu = new ContextMenu();
            foreach (string lsItem in popList)
            {
                myContextMenu.Items.Add(lsItem.ToString());
            }
            Body.ContextMenu = myContextMenu;
            return ExecResult.SetResultOK();
        }
    }

    //View Model
    public class DataGridExtViewModel : NotificationObject
    {
        /// <summary>
        /// Page size used by GetPageSql and GetTotalPage; the paging SQL reads this constant, not
        /// PageNum.
        /// </summary>
        public const int PAGE_NUM = 100;
        #region 定义属性
        delegate void delegateQuery();
        private DataTable _dataTable;
        private string sql;
        /// <summary>
        /// The unfiltered query is kept so that each search rebuilds sql from it instead of nesting
        /// onto the last filter.
        /// </summary>
        private string sql_orinal;
        private int curPage;
        private int totalPage;
        private int totalCount;
        private int pageNum;
        private string _input;
        /// <summary>
        /// Column expression that ConditionQuery places verbatim before LIKE.
        /// </summary>
        private string _condition;
        private System.Windows.Visibility visible;

        public DataTable DataTable
        {
            get { return _dataTable; }
            set { _dataTable = value; this.RaisePropertyChanged("DataTable"); }
        }
        
        public int CurrentPage
        {
            get { return curPage; }
            set { curPage = value; this.RaisePropertyChanged("CurrentPage"); }
        }
        public int TotalPage
        {
            get { return totalPage; }
            set { totalPage = value; this.RaisePropertyChanged("TotalPage"); }
        }
        public int TotalCount
        {
            get { return totalCount; }
            set { totalCount = value; this.RaisePropertyChanged("TotalCount"); }
        }
        public int PageNum
        {
            get { return pageNum; }
            set {
                pageNum = value;
                this.RaisePropertyChanged("PageNum");
            }
        }
        public string Input
        {
            get { return _input; }
            set {
                _input = value;
                this.RaisePropertyChanged("Input");
            }
        }
        public string Condition
        {
            get { return _condition; }
            set {
                _condition = value;
                this.RaisePropertyChanged("Condition");
            }
        }
        #endregion

        #region 定义命令
        public DelegateCommand PagePreCommand { get; private set; }
        public DelegateCommand PageNextCommand { get; private set; }
        public DelegateCommand FirstPageCommand { get; private set; }
        public DelegateCommand LastPageCommand { get; private set; }
        public DelegateCommand JumpToCommand { get; private set; }
        public DelegateCommand ConditionCommand { get; private set; }
        public DelegateCommand OnCopyCommand { get; private set; }
        #endregion

        /// <summary>
        /// Leaves every command and sql null; only the string constructor produces a working view
        /// model.
        /// </summary>
        public DataGridExtViewModel()
        {
            
        }

        /// <summary>
        /// 实例化，对命令赋值
        /// </summary>
        public DataGridExtViewModel(string sql)
        {
            PagePreCommand = new DelegateCommand(PagePre);
            PageNextCommand = new DelegateCommand(PageNext);
            FirstPageCommand = new DelegateCommand(FirstPage);
            LastPageCommand = new DelegateCommand(LastPage);
            JumpToCommand = new DelegateCommand(JumpTo);
            ConditionCommand = new DelegateCommand(ConditionQuery);
            OnCopyCommand = new DelegateCommand(OnCopy);

            this.sql = sql;
            this.sql_orinal = sql;
            // pageNum starts at 0 in a new instance, so this always sets it to 100.
            if (PageNum == 0)
            {
                PageNum = PAGE_NUM;
            }
            CurrentPage = 1;
            // Each GetTotalPage call runs the count query, so these two lines run it twice; if the
            // count fails, both values become 0.
            TotalPage = GetTotalPage()[0];
            TotalCount = GetTotalPage()[1];
            Query();
        }
        /// <summary>
        /// 根据sql，curPage等属性组装sql
        /// </summary>
        /// <returns></returns>
        private string GetPageSql()
        {
            // Pages with ROWNUM: for curPage 3, the inner query keeps rows 1-300 and the outer one
            // keeps rn > 200, which gives rows 201-300. The lower bound has to sit in the outer
            // query on the alias rn, because a ROWNUM > n filter at the same level returns no
            // rows.
            string sql_full = "SELECT * FROM ( select rownum rn, mt.* from ("
                + sql + ") mt where rownum <= " + (PAGE_NUM * curPage).ToString() + " ) where rn > " + (PAGE_NUM * (curPage - 1)).ToString();
            return sql_full;
        }
        /// <summary>
        /// 查询总页数
        /// </summary>
        /// <returns></returns>
        private List<int> GetTotalPage()
        {
            // Wraps the current sql, so after a search it counts only the matching rows.
            string cnt_sql = "select count(1) CNT from (" + sql + ")";
            DataTable dt_cnt = null;
            try
            {
                dt_cnt = DataRequest.Query(cnt_sql, DataColumnUtils.IsSelectedDefaultFalse);

                List<int> ls_totalpage = new List<int>();
                //四舍五入取整
                var ls_result = Convert.ToDouble(dt_cnt.Rows[0]["CNT"]) / Convert.ToDouble(PAGE_NUM);
                ls_totalpage.Add(Convert.ToInt32(Math.Ceiling(ls_result)));
                ls_totalpage.Add(Convert.ToInt32(dt_cnt.Rows[0]["CNT"]));

                return ls_totalpage;
            }
            catch (Exception)
            {
                // Any failure, including an empty result or a null count, is reported as 0 pages
                // and 0 rows. Next and Last then report the last page, and JumpTo rejects every
                // page.
                return new List<int>() { 0, 0 };                    
            }
        }

        #region 命令响应
        private void PageNext()
        {
            if (curPage < totalPage)
            {
                CurrentPage++;
                Query();
            }
            else
            {
                System.Windows.MessageBox.Show("已是最后一页！");
            }
        }
        private void PagePre()
        {
            if (CurrentPage > 1)
            {
                CurrentPage--;
                Query();
            }
            else
            {
                System.Windows.MessageBox.Show("已是第一页！");
            }
        }
        private void LastPage()
        {
            if (CurrentPage >= totalPage)
            {
                System.Windows.MessageBox.Show("已是最后一页！");
            }
            else
            {
                CurrentPage = totalPage;
                Query();
            }
        }
        private void JumpTo()
        {
            // JumpTo takes no argument and checks whatever CurrentPage already holds. If it is out
            // of range, e.g. 7 of 5, it shows the range and resets to 1 without querying, so the
            // grid keeps its old rows.
            if (CurrentPage <= 0 || CurrentPage > TotalPage)
            {
                System.Windows.MessageBox.Show("输入页数应该在（1-" + TotalPage.ToString() + ")之间！");
                CurrentPage = 1;
            }
            else
            {
                Query();
            }
        }
        private void FirstPage()
        {
            if (CurrentPage == 1)
            {
                System.Windows.MessageBox.Show("已是第一页！");
            }
            else
            {
                CurrentPage = 1;
                Query();
            }
        }
        private void ConditionQuery()
        {
            // With no column chosen the search does nothing, and sql keeps its previous filter.
            if (string.IsNullOrEmpty(Condition))
            {
                return;
            }
            else
            {
                // Builds "select * from (original) where COL like '%text%'". Apostrophes in Input
                // are doubled to stay inside the literal, so O'Brien becomes '%O''Brien%', and a
                // null Input gives '%%'.
                sql = "select * from ( " + sql_orinal + " ) where " + Condition + " like '%" + (Input ?? string.Empty).Replace("'", "''") + "%'";
                // sql is replaced before counting and querying because both read it, and the page
                // resets to 1 because the filtered result may have fewer pages.
                TotalPage = GetTotalPage()[0];
                TotalCount = GetTotalPage()[1];
                CurrentPage = 1;
                Query();
            }
        }
        private void OnCopy()
        {
        }
        #endregion
        #region
        /// <summary>
        /// 为了处理弹出提示框
        /// </summary>
        public System.Windows.Visibility Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                this.RaisePropertyChanged("Visible");
            }
        }
        #endregion
        private void Query()
        {
            // Visible is raised before the background load starts and set back to Hidden in the
            // callback, so anything bound to it stays shown for the whole load.
            Visible = System.Windows.Visibility.Visible;
            //设置回调函数
            delegateQuery handler = new delegateQuery(QueryData);
            AsyncCallback callBack = new AsyncCallback(CallBackMethod);
            // BeginInvoke runs QueryData on a thread-pool thread and returns at once; the delegate
            // itself is passed as the state so the callback can call EndInvoke on it.
            IAsyncResult result = handler.BeginInvoke(callBack, handler);

        }
        /// <summary>
        /// Runs on the worker thread after QueryData ends; EndInvoke would rethrow an exception
        /// from QueryData, but QueryData catches its own.
        /// </summary>
        private void CallBackMethod(IAsyncResult ar)
        {
            ((delegateQuery)ar.AsyncState).EndInvoke(ar);
            Visible = System.Windows.Visibility.Hidden;
        }
        /// <summary>
        /// 查询
        /// </summary>
        private void QueryData()
        {
            // GetPageSql reads curPage when the worker runs, not when Query was called.
            string sql_full = GetPageSql();

            try
            {
                SetDataTable(sql_full);
            }
            catch (Exception ex)
            {
                // A query error is shown from the worker thread and leaves DataTable holding the
                // previous page.
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        private void SetDataTable(string ls_sql)
        {
                // Setting the property raises change notification from the worker thread, which is
                // how listeners learn of the new page.
                DataTable = DataRequest.Query(ls_sql, DataColumnUtils.IsSelectedDefaultFalse);
        }
    }
}
