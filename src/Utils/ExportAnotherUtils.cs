/*
 * Exports a DataGrid's bound DataTable to a file. ToExcel copies the grid's cells with headers
 * through the clipboard, writes the clipboard's comma-separated text to a file the user picks, and
 * restores the user's earlier clipboard text. If anything in that path throws, it reports the
 * error and falls back to ToExcelNPOI. ToExcelNPOI builds a column list from the grid's text
 * columns, filtered by any stored column settings for that grid, and passes the table to
 * ExportUtils.ToExcel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Windows.Controls;
using System.Windows.Data;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.HSSF.UserModel;
using System.Text;
using System.Collections;
using Export;
using W.Client.Ext;
using System.Windows.Input;
using System.Windows;

namespace W.Client.Utils
{
    public class ExportAnotherUtils
    {
        /// <summary>
        /// 引用外部程序导出
        /// </summary>
        /// <param name="dg"></param>
        /// <param name="defaultFileName"></param>
        public static void ToExcel(DataGrid dg, string defaultFileName)
        {
            // Saves the user's clipboard text before the grid copy overwrites the clipboard, so it
            // can be put back once the copy has been read.
            string paste =(string) Clipboard.GetData(DataFormats.Text);
            // The grid must be bound to a DataView; this cast is outside the try, so any other
            // source throws to the caller and does not reach the fallback.
            DataTable dataTable = ((DataView)dg.ItemsSource).Table;//获取datagrid绑定的数据源
            if (dataTable == null || dataTable.Rows.Count == 0)
            {
                MessageBox.Show(Language.Get("Lang.PleaseCheckTheSata"));
                return;
            }
            try
            {
                // Marked rows come from a boolean IsSelected column. If the table has no such
                // column, Select throws, which sends control to the catch and so to the NPOI
                // fallback.
                DataRow[] selectedRows = dataTable.Select("IsSelected = True");

                // When no rows are marked, the user must confirm exporting everything, and Cancel
                // returns before any file dialog opens.
                if (selectedRows.Length == 0)
                {
                    //要将datagrid中的数据整体导出(分为两步，第一步：全选，第二步：给datagrid中的所有对象表明是选中状态)
                    var msgResult = MessageBox.Show(Language.Get("Lang.ConfirmExportAll"), Language.Get("Lang.Title.Alert"), MessageBoxButton.OKCancel, MessageBoxImage.Question);
                    if (msgResult == MessageBoxResult.OK)
                    {
                        // Selecting all cells makes the copy command take every row, and the cells
                        // are deselected again right after the copy.
                        dg.SelectAllCells();
                        dg.ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader;
                        ApplicationCommands.Copy.Execute(null, dg);
                        dg.UnselectAllCells();
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    // With marked rows, the copy takes whatever cells the grid currently has
                    // selected; the IsSelected rows are only counted and do not choose what is
                    // copied.
                    dg.ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader;
                    ApplicationCommands.Copy.Execute(null, dg);//复制导出部分数据  
                }

                // The default name is today's date as yyyyMMdd, and a name such as "Orders"
                // becomes "Orders-" followed by that date.
                string fileName = DateTime.Now.ToString("yyyyMMdd");
                if (!string.IsNullOrWhiteSpace(defaultFileName))
                {
                    fileName = defaultFileName + "-" + DateTime.Now.ToString("yyyyMMdd");
                }
                Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
                saveFileDialog.FileName = fileName;
                saveFileDialog.DefaultExt = "xlsx";
                saveFileDialog.Filter = "excel|*.xlsx";
                saveFileDialog.AddExtension = true;
                saveFileDialog.RestoreDirectory = true;
                if (saveFileDialog.ShowDialog() == true)
                {
                    if (!string.IsNullOrWhiteSpace(saveFileDialog.FileName))
                    {

                        // The copy left the grid text on the clipboard in CSV format, and it must
                        // be read here before SetText replaces the clipboard contents.
                        string result_win = (string)Clipboard.GetData(DataFormats.CommaSeparatedValue);
                        // Puts back the text saved at the start, or an empty string if there was
                        // none, because Clipboard.SetText rejects null.
                        Clipboard.SetText(paste ?? "");
                        // Encoding.UTF8 writes a byte-order mark before the text.
                        File.WriteAllText(saveFileDialog.FileName, result_win, System.Text.Encoding.UTF8);
                        if (MessageBox.Show(Language.Get("Lang.ExportCompletedOpenNow"), Language.Get("Lang.Title.Alert"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            // Opens the saved file with the program that the shell associates with
                            // its extension.
                            System.Diagnostics.Process.Start(saveFileDialog.FileName);
                        }
                    }
                }
            }
            catch (Exception e1)
            {
                MessageBox.Show(Language.Get("Lang.ExportFailed") + ":" + Language.Get("Lang.CloseFile") + ":" + e1.Message);
                // Any failure above, such as writing to a file that is open elsewhere, leads to
                // the NPOI export after the message.
                ToExcelNPOI(dg, defaultFileName);
            }

        }


        /// <summary>
        /// Builds the export columns from the grid and passes the whole bound table, without
        /// narrowing rows by selection.
        /// </summary>
        public static void ToExcelNPOI(DataGrid dg, string defaultFileName)
        {
            try
            {
                DataGrid tableView = dg;
                IList sels = tableView.SelectedItems;
                DataTable dataTable = ((DataView)tableView.ItemsSource).Table;//获取datagrid绑定的数据源

                List<ExcelGridTextColumn> excelGridTextColumnLists = new List<ExcelGridTextColumn>();

                // The grid's ColumnManager id is the key into the stored column settings. With no
                // id, no stored settings or no entry for that id, column stays empty and every
                // text column is exported.
                string columnId = (string)tableView.GetValue(ColumnManager.IdProperty);
                var storageCols = SerializeUtils.Deserialize<ColumnSettingModel>();
                List<Column> column = new List<Column>();

                if (columnId != null && storageCols != null)
                {
                    if (storageCols.Setting.ContainsKey(columnId))
                    {
                        column = storageCols.Setting[columnId];
                    }
                }

                foreach (DataGridColumn dependencyObject in tableView.Columns)
                {
                    // Only text columns are exported, and columns of any other kind are skipped.
                    if (dependencyObject is DataGridTextColumn)
                    {
                        DataGridTextColumn dataGridTextColumn = dependencyObject as DataGridTextColumn;
                        string name = dependencyObject.Header?.ToString();
                        string bindingPath = "";
                        if (dataGridTextColumn != null)
                        {
                            // Takes the column's bound property path to pass with its header; if
                            // the column's Binding is not a Binding, this throws into the catch.
                            bindingPath = (dataGridTextColumn.Binding as Binding).Path.Path.ToString();
                        }

                        if (column != null && column.Count > 0)
                        {
                            foreach (var col in column)
                            {
                                // Matching is by substring: a grid header "Order No" matches a
                                // stored header "Order", and a column that matches several stored
                                // entries is added once for each match.
                                if (name.Contains(col.Header.ToString()))
                                {
                                    excelGridTextColumnLists.Add(new ExcelGridTextColumn(name, bindingPath));
                                }
                            }
                        }
                        else
                        {
                            // Without stored settings, the text columns keep their grid order.
                            excelGridTextColumnLists.Add(new ExcelGridTextColumn(name, bindingPath));
                        }
                    }
                }

                ExportUtils.ToExcel(dataTable, excelGridTextColumnLists, Language.Get("Lang.ExportData"));
            }
            catch (Exception e1)
            {
                MessageBox.Show(Language.Get("Lang.ExportFailed") + ":" + Language.Get("Lang.CloseFile") + ":" + e1.Message);
            }
        }
    }
}
