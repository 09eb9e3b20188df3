/*
 * Two view models handle organization records: a list that loads up to 5000 rows from
 * t_organization in the background, and an input dialog that loads one row by id and posts it to
 * the server as an add or an update. The list opens OrganizationInputWindow and passes the
 * selected row's ID through that window's OrganizationInputViewModel. It re-queries whenever
 * ShowDialog returns true, which the input model causes by setting DialogResult after a successful
 * post. Deletion sends the IDs of rows whose IsSelected column is true. Permition carries the add,
 * update and delete visibilities, which are set once from user permissions at construction.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using W.Client.Utils;
using W.Client.Views.CF;

namespace W.Client.ViewModels.CF
{
    /// <summary>
    /// Backs the organization input dialog: Id selects the record and Query fills Data from it, but
    /// Save chooses between add and edit by the ID value inside Data, not by Id.
    /// </summary>
    public class OrganizationInputViewModel : NotificationObject
    {
        private int? _id;

        public DelegateCommand<Window> SaveCommand { get; private set; }
        public DelegateCommand<Window> CloseCommand { get; private set; }

        public DelegateCommand QueryCommand { get; private set; }


        /// <summary>
        /// Setting Id also raises Visibility, because that property is computed from Id and has no
        /// setter of its own.
        /// </summary>
        public int? Id
        {
            get { return _id; }
            set
            {
                _id = value;
                this.RaisePropertyChanged("Id");
                this.RaisePropertyChanged("Visibility");
            }
        }

        /// <summary>
        /// Save reads upper-case keys (ID, NAME, TYPE, STATUS and so on) from this dictionary; a
        /// missing key throws KeyNotFoundException, which Save's catch shows as a message.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, object> _data;
        public System.Collections.Generic.Dictionary<string, object> Data
        {
            get { return _data; }
            set
            {
                _data = value;
                this.RaisePropertyChanged("Data");
            }
        }

        /// <summary>
        /// Returned as a string: "Collapsed" while Id is null and "Visible" once an Id is set.
        /// </summary>
        public string Visibility
        {
            get
            {
                return Id == null ? "Collapsed" : "Visible";
            }
        }

        public OrganizationInputViewModel()
        {
            this.QueryCommand = new DelegateCommand(this.Query);
            SaveCommand = new DelegateCommand<Window>(Save);
            CloseCommand = new DelegateCommand<Window>(CloseWindow);
        }

        /// <summary>
        /// Runs one parameterized select with Id as the only positional ? argument and replaces
        /// Data with the result; any failure only shows a message and leaves Data as it was.
        /// </summary>
        public void Query()
        {
            try
            {
                var sql = @"
                            select
                                o.id,
	                            o.name,
	                            o.alias,
	                            o.type,
	                            o.address,
	                            o.contact,
                                o.status,
                                o.memo,
	                            o.phone
                            from
	                            t_organization o where o.id = ?";

                Data = DataRequest.QueryDictionary(sql, new object[] { this.Id });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }
        /// <summary>
        /// Does nothing when Data is null. Otherwise a null ID in Data means add and any other
        /// value means edit. Each path checks required fields in order and stops at the first blank
        /// one, so one message shows per attempt. Example: ID 12, NAME "A", TYPE "B" and a blank
        /// STATUS stops at the STATUS check and posts nothing.
        /// </summary>
        public void Save(Window win)
        {
            if (Data == null)
            {
                return;
            }
            else
            {
                try
                {
                    var id = Converter.Convert<int?>(Data["ID"]);
                    if (id == null)
                    {
                        //add

                        var model = new
                        {
                            name = Converter.Convert<string>(Data["NAME"]),
                            alias = Converter.Convert<string>(Data["ALIAS"]),
                            type = Converter.Convert<string>(Data["TYPE"]),
                            address = Converter.Convert<string>(Data["ADDRESS"]),
                            contact = Converter.Convert<string>(Data["CONTACT"]),
                            phone = Converter.Convert<string>(Data["PHONE"]),
                            memo = Converter.Convert<string>(Data["MEMO"]),
                            
                            
                        };

                        // Add requires only NAME and TYPE; STATUS is neither checked nor sent on
                        // this path.
                        if (string.IsNullOrWhiteSpace(model.name))
                        {
                            MessageBox.Show(Language.Get("Lang.Alert.Required", "Lang.Name"));
                            return;
                        }
                        if (string.IsNullOrWhiteSpace(model.type))
                        {
                            MessageBox.Show(Language.Get("Lang.Alert.Required", "Lang.Types"));
                            return;
                        }

                        // The anonymous object's property names become the JSON field names, and
                        // null fields are still written, e.g. {"name":"A","alias":null,...}.
                        var json = JsonConvert.SerializeObject(model);
                        var result = DataRequest.Post<int?>("/organization/add", json);
                        // Only the exact string "success" counts; any other status leaves the
                        // dialog open so the user can correct the input and retry.
                        if (result.Status == "success")
                        {
							Toast.Show(Language.Get("Lang.AddSuccess"));
                            // Setting DialogResult on a window opened with ShowDialog closes it
                            // and makes ShowDialog return true, which is what makes the list
                            // re-query.
                            win.DialogResult = true;
                        }
                        else
                        {
                            MessageBox.Show(Language.Get("Lang.AddFailed"));
                        }
                    }
                    else
                    {
                        // edit
                        var model = new
                        {
                            id =id,
                            name = Converter.Convert<string>(Data["NAME"]),
                            alias = Converter.Convert<string>(Data["ALIAS"]),
                            type = Converter.Convert<string>(Data["TYPE"]),
                            address = Converter.Convert<string>(Data["ADDRESS"]),
                            contact = Converter.Convert<string>(Data["CONTACT"]),
                            phone = Converter.Convert<string>(Data["PHONE"]),
                            status = Converter.Convert<string>(Data["STATUS"]),
                            memo = Converter.Convert<string>(Data["MEMO"])
                        };
                        if (string.IsNullOrWhiteSpace(model.name))
                        {
                            MessageBox.Show(Language.Get("Lang.Alert.Required", "Lang.Name"));
                            return;
                        }
                        if (string.IsNullOrWhiteSpace(model.type))
                        {
                            MessageBox.Show(Language.Get("Lang.Alert.Required", "Lang.Types"));
                            return;
                        }
                        // Edit also requires STATUS, and it sends id with the other fields so that
                        // the update names its record.
                        if (string.IsNullOrWhiteSpace(model.status))
                        {
                            MessageBox.Show(Language.Get("Lang.Alert.Required", "Lang.State"));
                            return;
                        }

                        var json = JsonConvert.SerializeObject(model);
                        // Uses the same success test as add; only the endpoint and the messages
                        // differ.
                        var result = DataRequest.Post<int?>("/organization/update", json);
                        if (result.Status == "success")
                        {
							Toast.Show(Language.Get("Lang.UpdateSuccess"));
                            win.DialogResult = true;
                        }
                        else
                        {
                            MessageBox.Show(Language.Get("Lang.UpdateFailed"));
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }

        }


        /// <summary>
        /// Closes without setting DialogResult, so ShowDialog returns false and the list does not
        /// re-query.
        /// </summary>
        public void CloseWindow(Window win)
        {
            win.Close();
        }
    }

    /// <summary>
    /// Backs the organization list. DataTable holds the loaded rows, and Row is the current row
    /// that Update uses. Each row's IsSelected column drives both Delete and IsSelectAll.
    /// </summary>
    public class OrganizationListViewModel : NotificationObject
    {
        private DataTable _dataTable;
        private bool _isLoading = false;
        private DataRowView _row = null;
        /// <summary>
        /// Nullable to allow a third, indeterminate state; it starts as false.
        /// </summary>
        private bool? _IsSelectAll = false;

        public DelegateCommand AddCommand { get; private set; }
        public DelegateCommand DeleteCommand { get; private set; }
        public DelegateCommand UpdateCommand { get; private set; }
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                this.RaisePropertyChanged("IsLoading");
            }
        }

        public DataTable DataTable
        {
            get { return _dataTable; }
            set
            {
                _dataTable = value;
                this.RaisePropertyChanged("DataTable");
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

        public bool? IsSelectAll
        {
            get
            {
                return _IsSelectAll;
            }

            set
            {
                _IsSelectAll = value;
                // A null value only stores the state and leaves the rows untouched. A true or
                // false value is copied into every row's IsSelected. No row changes while
                // DataTable is null.
                if (_IsSelectAll != null)
                {
                    if (DataTable != null)
                        foreach (DataRow dr in DataTable.Rows)
                        {
                            dr["IsSelected"] = value;
                        }
                }
                this.RaisePropertyChanged("IsSelectAll");
            }
        }

        #region Permition
        /// <summary>
        /// Each visibility starts as Collapsed, and MenuInit only ever raises it to Visible, so a
        /// missing permission keeps its action hidden.
        /// </summary>
        public class MenuPermition : NotificationObject
        {
            public MenuPermition()
            {

            }

            private Visibility _addVisibleVisibility = Visibility.Collapsed;

            public Visibility AddVisible
            {
                get { return _addVisibleVisibility; }
                set
                {
                    _addVisibleVisibility = value;
                    this.RaisePropertyChanged("AddVisible");
                }
            }

            private Visibility _modVisibleVisibility = Visibility.Collapsed;

            public Visibility ModVisible
            {
                get { return _modVisibleVisibility; }
                set
                {
                    _modVisibleVisibility = value;
                    this.RaisePropertyChanged("ModVisible");
                }
            }

            private Visibility _delVisibleVisibility = Visibility.Collapsed;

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

        /// <summary>
        /// Created eagerly because MenuInit writes into it from the constructor before anything
        /// else could assign one.
        /// </summary>
        private MenuPermition _permition = new MenuPermition();

        public MenuPermition Permition
        {
            get { return _permition; }
            set
            {
                _permition = value;
                this.RaisePropertyChanged("Permition");
            }
        }

        #endregion Permition


        /// <summary>
        /// Permissions are applied first, then the commands are created, and the constructor ends
        /// by starting the first background load.
        /// </summary>
        public OrganizationListViewModel()
        {
            MenuInit();

            this.AddCommand = new DelegateCommand(this.Add);
            this.DeleteCommand = new DelegateCommand(this.Delete);
            this.UpdateCommand = new DelegateCommand(this.Update);


            this.Query();

        }

        /// <summary>
        /// Starts the load on a BackgroundWorker so that the select does not block the caller. The
        /// outer try only covers creating and starting the worker, since DoWork's errors happen
        /// later on another thread.
        /// </summary>
        public void Query()
        {
            try
            {
                // The rows are sorted by create_date first, then rownum keeps the newest 5000.
                var sql = @"
                                select * from (select
	                                o.id,
	                                o.name,
	                                o.alias,
	                                o.type,
	                                o.address,
	                                o.contact,
	                                o.phone,
                                    o.status,
	                                o.memo
                                from
	                                t_organization o   
                                   order by o.create_date desc)
                                   where rownum <= 5000
                            ";
                if (!string.IsNullOrEmpty(sql))
                {
                    var worker = new BackgroundWorker();
                    worker.DoWork += (sender, e) =>
                    {
                        try
                        {
                            DataTable = null;
                            IsLoading = true;
                            // IsSelectAll and Delete index an IsSelected column that the SQL does
                            // not select, so each row needs that column from this call.
                            e.Result = DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse);
                        }
                        catch (Exception ex)
                        {
                            // If the query fails, e.Result is never set, so the completion handler
                            // assigns null to DataTable.
                            MessageBox.Show(ex.Message);
                        }
                    };
                    worker.RunWorkerCompleted += (sender, e) =>
                    {
                        // RunWorkerCompleted runs after DoWork finishes. It runs on the thread
                        // that started the worker when that thread has a synchronization context,
                        // as a WPF UI thread does.
                        DataTable = (DataTable)e.Result;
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
        /// Opens a blank input dialog whose Id stays null, and reloads the list only when the
        /// dialog reports success.
        /// </summary>
        public void Add()
        {
            try
            {
                var form = new OrganizationInputWindow();
                if (form.ShowDialog() == true)
                {
                    Query();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public void Update()
        {
            int? id = null;
            if (Row != null)
            {
                // The ID is converted to int? and handed to the dialog's view model before
                // ShowDialog, so the dialog starts with that Id. If the DataContext is some other
                // type, the as-cast yields null, and the resulting exception is shown by the
                // catch.
                id = Converter.Convert<int?>(Row["ID"]);
                try
                {
                    OrganizationInputWindow form = new OrganizationInputWindow();
                    (form.DataContext as OrganizationInputViewModel).Id = id;
                    if (form.ShowDialog() == true)
                    {
                        Query();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            else
            {
                // Without a current row, no dialog opens and only a message is shown.
                MessageBox.Show(Language.Get("Lang.PleaseCheckTheSata"));
            }
        }

        public void Delete()
        {
            try
            {
                // Collects the ID text of rows whose IsSelected value, read through ToString,
                // parses as true. A value that bool.Parse cannot read throws and is handled by the
                // outer catch.
                var ids = DataTable.AsEnumerable()
                        .Where(i => bool.Parse(i["IsSelected"].ToString()))
                        .Select(i => i["ID"].ToString()).ToList();

                if (ids.Count > 0)
                {

                    // Nothing is sent unless the user confirms with OK.
                    var res = MessageBox.Show(Language.Get("Lang.ConfirmDeleteSelected", "Lang.Organization"), Language.Get("Lang.Title.Hint"), MessageBoxButton.OKCancel, MessageBoxImage.Question);
                    if (res == MessageBoxResult.OK)
                    {

                        // Each ID becomes its own object; for selected IDs 3 and 7 the body is
                        // [{"id":3},{"id":7}].
                        var objectsJson = new List<object>();
                        foreach (var id in ids)
                        {
                            var obj = new Dictionary<string, long>();
                            obj.Add("id", long.Parse(id));
                            objectsJson.Add(obj);
                        }

                        try
                        {
                            var json = JsonConvert.SerializeObject(objectsJson);

                            var result = DataRequest.Post<int?>("/organization/delete", json);
                            if (result.Status == "success")
                            {
                                MessageBox.Show(Language.Get("Lang.DeleteSuccess"));
                                // After a successful delete the list reloads; on failure, the
                                // server's message is appended to the failure text through
                                // EH.Parse.
                                Query();
                            }
                            else
                            {
                                MessageBox.Show(Language.Get("Lang.DeleteFailed") + " " + EH.Parse(result.Message));
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                            return;
                        }
                    }
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.PleaseCheckTheSata"));
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Checks three permission names independently. Each grant only sets its own visibility to
        /// Visible, and nothing here sets one back to Collapsed.
        /// </summary>
        private void MenuInit()
        {
            if (UserPermition.HasPermition("OrganizationManagementAdd"))
            {
                Permition.AddVisible = Visibility.Visible;
            }
            if (UserPermition.HasPermition("OrganizationManagementDelete"))
            {
                Permition.DelVisible = Visibility.Visible;
            }

            if (UserPermition.HasPermition("OrganizationManagementUpdate"))
            {
                Permition.ModVisible = Visibility.Visible;
            }
        }
    }
}
