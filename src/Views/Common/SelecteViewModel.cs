/*
 * Backs a pick-list dialog whose rows sit in a DataTable with Value, VALUE and IsSelected columns.
 * LoadedCommand must run first: it keeps a reference to the table in DataTableCopy, and filtering
 * narrows that table's default view by keyword and then reassigns DataTable so bindings refresh.
 * OK gathers the VALUE of each checked row into Value and closes the dialog with a true result. It
 * shows a message and stays open when nothing is checked. Cancel closes it with a false result.
 * GetDataFilter is a standalone helper that copies the rows matching an expression into a new
 * table.
 */
using System;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using W.Client.Utils;
using W.Client.Models;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using System.Text;

namespace W.Client.Views.Common
{
    public class SelecteViewModel : NotificationObject
    {
        public SelecteViewModel()
        {
            OKCommand = new DelegateCommand<System.Windows.Window>(OK);
            CancelCommand = new DelegateCommand<System.Windows.Window>(Cancel);
            FilterCommand = new DelegateCommand(Filter);
            LoadedCommand = new DelegateCommand(Loaded);
        }

        public void Loaded() {
            // Only the reference is stored, so both properties point to the same table and its
            // checked rows.
            DataTableCopy = this.DataTable;
        }

        public System.Windows.Window Win { get; set; }

        public void Filter()
        {
            // Loaded must have run before this, because DataTableCopy is dereferenced whenever
            // DataTable is set.
            if (DataTable != null) {
                // The keyword is escaped before it is put in the filter expression, so typed
                // wildcards and quotes match literally instead of changing the condition. The
                // snapshot's own view is filtered, so checks made on its rows survive a new keyword.
                DataTableCopy.DefaultView.RowFilter = "Value like '%" + EscapeLikeValue((KeyWords ?? "").Trim()) + "%'";
                // Reassigning the same table still raises PropertyChanged, which makes bound views
                // re-read the filtered default view.
                DataTable = DataTableCopy;
            }
        }

        /// <summary>
        /// Brackets make LIKE wildcards and brackets literal, and quotes are doubled for the string
        /// literal: "50%" becomes "50[%]" and "O'Neil" becomes "O''Neil".
        /// </summary>
        private static string EscapeLikeValue(string value)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in value)
            {
                if (c == '*' || c == '%' || c == '[' || c == ']')
                {
                    sb.Append('[').Append(c).Append(']');
                }
                else if (c == '\'')
                {
                    sb.Append("''");
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns null when the source is null or has no rows; a blank condition returns the
        /// source itself, not a copy.
        /// </summary>
        public static DataTable GetDataFilter(DataTable data, string condition){
            if (data != null && data.Rows.Count > 0) {
                if (condition.Trim() == "") {
                    return data;
                }
                DataTable NewTable = new DataTable();
                // Clone copies only the schema, which replaces the empty table from the line
                // before and gives ImportRow matching columns.
                NewTable = data.Clone();
                // The condition uses DataTable expression syntax, for example "Value like '%a%'".
                DataRow[] newRows = data.Select(condition);
                for (int i = 0; i < newRows.Length; i++) {
                    NewTable.ImportRow(newRows[i]);
                }
                return NewTable;
            }
            else {
                return null;
            }       
        }

        public DelegateCommand FilterCommand { get; private set; }
        public DelegateCommand<System.Windows.Window> OKCommand { get; private set; }
        public DelegateCommand<System.Windows.Window> CancelCommand { get; private set; }

        public DelegateCommand LoadedCommand { get; private set; }

        private string _keyWords;
        public string KeyWords
        {
            get { return _keyWords; }
            set {
                _keyWords = value;
                this.RaisePropertyChanged("KeyWords");
            }
        }

        private List<StringEntry> _data;
        public List<StringEntry> Data
        {
            get { return _data; }
            set {
                _data = value;
                this.RaisePropertyChanged("Data");
            }
        }

        private DataTable _dataTable;
        public DataTable DataTable
        {
            get { return _dataTable; }
            set {
                _dataTable = value;
                this.RaisePropertyChanged("DataTable");
            }
        }

        private List<String> _value = new List<string>();
        public List<String> Value
        {
            get { return _value; }
            set {
                _value = value;
                this.RaisePropertyChanged("Value");
            }
        }

        private DataTable _dataTableCopy;
        public DataTable DataTableCopy
        {
            get { return _dataTableCopy; }
            set
            {
                _dataTableCopy = value;
                this.RaisePropertyChanged("DataTableCopy");
            }
        }

        public void OK(System.Windows.Window window)
        {
            // AsEnumerable walks every row in the table and ignores the RowFilter, so rows checked
            // before a filter hid them are still collected.
            List<DataRow> data = DataTable?.AsEnumerable().Where(a => Converter.Convert<bool>(a["IsSelected"])).ToList();
            if (data != null && data.Count > 0) {
                foreach (var row in data)
                {
                    // Rows with a null or empty VALUE are skipped, and the other values are
                    // appended to whatever Value already holds.
                    if (!string.IsNullOrEmpty(row["VALUE"]?.ToString())) {
                        this.Value.Add(row["VALUE"].ToString());
                    }
                }
                // Setting DialogResult closes a window opened with ShowDialog and hands true back
                // to the caller.
                window.DialogResult = true;
            }
            else {
                System.Windows.MessageBox.Show(Language.Get("Lang.PleaseCheckTheSata"));
            }
        }

        public void Cancel(System.Windows.Window window)
        {
            // A null window is ignored, so the command does nothing without a parameter.
            if (window != null)
            {
                window.DialogResult = false;
                window.Close();
            }
        }
        string _resultId;
        public string ResultId
        {
            get { return _resultId; }
            set
            {
                this._resultId = value;
                this.RaisePropertyChanged("ResultId");
            }
        }
        string _resultName;
        public string ResultName
        {
            get { return _resultName; }
            set
            {
                this._resultName = value;
                this.RaisePropertyChanged("ResultName");
            }
        }
    }
}
