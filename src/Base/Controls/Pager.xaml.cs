/*
 * Provides a WPF paging bar that shows page numbers and counts, forwards navigation clicks to its
 * host, filters a host-supplied DataTable by its IsSelected column, and exports a host-supplied
 * DataGrid to Excel. The four string properties are display-only: each change callback looks up a
 * named element from the XAML with FindName and copies the new value into it. The navigation
 * buttons raise direct routed events and never change CurrentPage themselves, so the host handles
 * those events, reloads data and sets the properties again. DataGrid and DataTable are read only
 * when a button is clicked, so the host can set or replace them at any time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using W.Client.Utils;
using W.Core;
using Newtonsoft.Json;

namespace W.Client.Base.Controls
{
    /// <summary>
    /// 分页控件,带显示第一、上一页、下一页、尾页按钮 + 显示每页展示的内容设置
    /// </summary>
    public partial class Pager : UserControl
    {
        #region 属性
        //当前页码
        public static readonly DependencyProperty CurrentPageProperty = DependencyProperty.Register("CurrentPage", typeof(string), typeof(Pager), new PropertyMetadata("0",OnCurrentPageChanged));

        //总页数
        public static readonly DependencyProperty TotalPageProperty = DependencyProperty.Register("TotalPage", typeof(string), typeof(Pager), new PropertyMetadata("0", OnTotalPageChanged));

        //数据总量
        public static readonly DependencyProperty TotalCountProperty = DependencyProperty.Register("TotalCount", typeof(string), typeof(Pager), new PropertyMetadata("0", OnTotalCountChanged));

        //每页显示数量 默认1000
        public static readonly DependencyProperty PageNumProperty = DependencyProperty.Register("PageNum", typeof(string), typeof(Pager), new PropertyMetadata("1000", OnPageNumChanged));

        //绑定对象DataGrid
        public static readonly DependencyProperty DataGridProperty = DependencyProperty.Register("DataGrid", typeof(DataGrid), typeof(Pager));
        //绑定对象DataTable
        public static readonly DependencyProperty DataTableProperty = DependencyProperty.Register("DataTable", typeof(DataTable), typeof(Pager));

        //当前页码
        public string CurrentPage
        {
            get { return (string)GetValue(CurrentPageProperty); }
            set { SetValue(CurrentPageProperty, value); }
        }

        //总页数
        public string TotalPage
        {
            get { return (string)GetValue(TotalPageProperty); }
            set { SetValue(TotalPageProperty, value); }
        }

        //数据总量
        public string TotalCount
        {
            get { return (string)GetValue(TotalCountProperty); }
            set { SetValue(TotalCountProperty, value); }
        }

        //每页显示数量
        public string PageNum
        {
            get { return (string)GetValue(PageNumProperty); }
            set { SetValue(PageNumProperty, value); }
        }

        //绑定DataGrid
        public DataGrid DataGrid
        {
            get
            {
                return (DataGrid)GetValue(DataGridProperty);
            }
            set
            {
                SetValue(DataGridProperty, value);
            }
        }

        //绑定DataTable
        public DataTable DataTable
        {
            get
            {
                return (System.Data.DataTable)GetValue(DataTableProperty);
            }
            set
            {
                SetValue(DataTableProperty, value);
            }
        }

        //是否展示右击菜单
        public static readonly DependencyProperty RowFunVisibleProperty = DependencyProperty.Register("RowFunVisible", typeof(Visibility), typeof(Pager), new PropertyMetadata(Visibility.Collapsed, OnRowFunVisibleChanged));

        //是否展示右击菜单
        public Visibility RowFunVisible
        {
            get { return (Visibility)GetValue(RowFunVisibleProperty); }
            set { SetValue(RowFunVisibleProperty, value); }
        }


        //是否展示导出功能
        public static readonly DependencyProperty ExportVisibleProperty = DependencyProperty.Register("ExportVisible", typeof(Visibility), typeof(Pager), new PropertyMetadata(Visibility.Collapsed, OnExportVisibleChanged));

        //是否展示导出功能
        public Visibility ExportVisible
        {
            get { return (Visibility)GetValue(ExportVisibleProperty); }
            set { SetValue(ExportVisibleProperty, value); }
        }
        #endregion

        #region 事件
        /// <summary>
        /// 定义路由事件
        /// </summary>
        public static readonly RoutedEvent FirstPageEvent = EventManager.RegisterRoutedEvent("FirstPage", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(Pager));

        // 注册路由事件
        public event RoutedEventHandler FirstPage
        {
            add { AddHandler(FirstPageEvent, value); }
            remove { RemoveHandler(FirstPageEvent, value); }
        }

        /// <summary>
        /// 自定义路由事件
        /// </summary>
        public static readonly RoutedEvent PreviousPageEvent = EventManager.RegisterRoutedEvent("PreviousPage", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(Pager));

        // 注册路由事件

        public event RoutedEventHandler PreviousPage
        {
            add { AddHandler(PreviousPageEvent, value); }
            remove { RemoveHandler(PreviousPageEvent, value); }
        }

        /// <summary>
        /// 定义路由事件
        /// </summary>
        public static readonly RoutedEvent NextPageEvent = EventManager.RegisterRoutedEvent("NextPage", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(Pager));

        // 注册路由事件
        public event RoutedEventHandler NextPage
        {
            add { AddHandler(NextPageEvent, value); }
            remove { RemoveHandler(NextPageEvent, value); }
        }

        /// <summary>
        /// 定义路由事件
        /// </summary>
        public static readonly RoutedEvent LastPageEvent = EventManager.RegisterRoutedEvent("LastPage", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(Pager));

        // 注册路由事件
        public event RoutedEventHandler LastPage
        {
            add { AddHandler(LastPageEvent, value); }
            remove { RemoveHandler(LastPageEvent, value); }
        }

        /// <summary>
        /// Each navigation click handler raises its event with this Pager as the source and does
        /// nothing more. Page arithmetic and the limits against TotalPage are left to the event's
        /// handler.
        /// </summary>
        private void FirstPageButton_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(FirstPageEvent, this));
        }

        private void PreviousPageButton_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(PreviousPageEvent, this));
        }

        private void NextPageButton_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(NextPageEvent, this));
        }

        private void LastPageButton_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(LastPageEvent, this));
        }
        #endregion



        #region 构造函数
        public Pager()
        {
            InitializeComponent();
        }
        #endregion

        #region 属性响应体
        /// <summary>
        /// All property callbacks follow one pattern: cast the sender to Pager, find the element by
        /// its XAML name and copy the new value. They depend on that named element existing in the
        /// XAML, because the result of FindName is cast and used with no null check.
        /// </summary>
        private static void OnCurrentPageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Pager pager = d as Pager;
            if (pager != null)
            {
                Run rCurPage = (Run)pager.FindName("rCurPage");
                rCurPage.Text = ((string)e.NewValue);
            }
        }

        public static void OnTotalPageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Pager pager = d as Pager;
            if (pager != null)
            {
                Run rTotalPage = (Run)pager.FindName("rTotalPage");
                rTotalPage.Text = ((string)e.NewValue);
            }
        }

        private static void OnTotalCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Pager pager = d as Pager;
            if (pager != null)
            {
                Run rTotalCount = (Run)pager.FindName("rTotalCount");
                rTotalCount.Text = ((string)e.NewValue);
            }
        }

        /// <summary>
        /// Writing the new value into the ComboBox's Text keeps the page-size box in step when the
        /// host changes PageNum in code.
        /// </summary>
        private static void OnPageNumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Pager pager = d as Pager;
            if (pager != null)
            {
                ComboBox cPageNum = (ComboBox)pager.FindName("cPageNum");
                cPageNum.Text = ((string)e.NewValue);
            }
        }

        private static void OnDataGridChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Pager pager = d as Pager;
            if (pager != null)
            {
                ComboBox cPageNum = (ComboBox)pager.FindName("cPageNum");
                cPageNum.Text = ((string)e.NewValue);
            }
        }

        /// <summary>
        /// The Visibility value is passed through unchanged. Hidden keeps the panel's layout space,
        /// while Collapsed removes it.
        /// </summary>
        public static void OnRowFunVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Pager pager = d as Pager;
            if (pager != null)
            {
                DockPanel dp_rowFun = (DockPanel)pager.FindName("dp_rowFun");
                dp_rowFun.Visibility = ((Visibility)e.NewValue);
            }
        }

        /// <summary>
        /// This callback drives only the bn_export button. The other export handler's button is not
        /// touched here.
        /// </summary>
        public static void OnExportVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Pager pager = d as Pager;
            if (pager != null)
            {
                Button bn_export = (Button)pager.FindName("bn_export");
                bn_export.Visibility = ((Visibility)e.NewValue);
            }
        }
        #endregion

        /// <summary>
        /// 只显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowOnlyButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Keeps only rows whose IsSelected column is true. If the column is missing, an
                // ArgumentException is thrown and shown below.
                if (DataTable == null) return;

                if (DataTable.Rows.Equals(0))
                    return;
                //去掉不是选中的行
                List<DataRow> removeRows = DataTable.AsEnumerable().Where(i => !bool.Parse(i["IsSelected"].ToString())).ToList();
                // Rows are collected with ToList first, because removing from DataTable.Rows while
                // enumerating it would throw. bool.Parse accepts only "True" or "False", ignoring
                // case. Any other value, such as "" from DBNull, throws before any row is removed,
                // and the exception is shown.
                foreach (DataRow removeRow in removeRows)
                {
                    DataTable.Rows.Remove(removeRow);
                }
            }
            catch (Exception ex)
            {
                // The error is shown in a message box instead of being thrown, so a bad IsSelected
                // value does not escape the click handler.
                MessageUtils.Show(ex.Message);
            }
        }
        /// <summary>
        /// 不显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NotShowButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no table set, the click does nothing and shows no message.
                if (DataTable == null) return;

                //去掉 是选中的行
                List<DataRow> removeRows = DataTable.AsEnumerable().Where(i => bool.Parse(i["IsSelected"].ToString())).ToList();

                // Removes the rows whose IsSelected is true. The same parsing rule applies, so one
                // unparsable value leaves the table unchanged and is shown.
                foreach (DataRow removeRow in removeRows)
                {
                    DataTable.Rows.Remove(removeRow);
                }
            }
            catch (Exception ex)
            {
                // As in ShowOnlyButton_Click, any failure ends up here after the table has been
                // left unchanged.
                MessageUtils.Show(ex.Message);
            }
        }

        /// <summary>
        /// Exports with NPOI only. Unlike the other handlers, any exception is written to the
        /// console and rethrown, so it reaches the WPF dispatcher instead of a message box.
        /// </summary>
        private void ExportAnotherButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The second argument is the localized text for the resource key Lang.ExportData.
                ExportAnotherUtils.ToExcelNPOI(DataGrid, W.Client.Utils.Language.Get("Lang.ExportData"));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Tries ToExcel first. On any exception it discards that error and retries with
        /// ToExcelNPOI, so the user sees a message only if both attempts fail.
        /// </summary>
        private void ExportButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ExportAnotherUtils.ToExcel(DataGrid, W.Client.Utils.Language.Get("Lang.ExportData"));
            }
            catch (Exception)
            {
                // An error from the fallback is shown, so the user knows no file was written.
                try { ExportAnotherUtils.ToExcelNPOI(DataGrid, W.Client.Utils.Language.Get("Lang.ExportData")); } catch (Exception exex) { MessageUtils.Show(exex.Message); }
                
            }
        }
    }
}
