/*
 * Drives the role add dialog. Query loads one t_role row into Data when Id is set. Add checks the
 * name and posts NAME and DESCRIPTION from Data to /role/add. On success it sets DialogResult to
 * true, so a caller's ShowDialog returns true.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using Smith.WPF.HtmlEditor;
using Spire.Xls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using W.Client.Utils;
using W.Client.Views.CF;

namespace W.Client.ViewModels.CF
{
    public class RolePermissionsAddViewModel : NotificationObject
	{
		private int? _id;

		public DelegateCommand QueryCommand { get; private set; }
		public DelegateCommand<Window> SaveCommand { get; private set; }
		public DelegateCommand<Window> CloseCommand { get; private set; }

        public int? Id
		{
			get { return _id; }
			set
			{
				_id = value;
				this.RaisePropertyChanged("Id");
			}
		}

		/// <summary>
		/// Data starts with the NAME and DESCRIPTION keys that the window binds and Add reads, so a
		/// new role (no Id, nothing loaded) saves with either left empty.
		/// </summary>
		Dictionary<string, object> _data = new Dictionary<string, object> { { "NAME", null }, { "DESCRIPTION", null } };
		public Dictionary<string, object> Data
		{
			get { return _data; }
			set
			{
				_data = value;
				this.RaisePropertyChanged("Data");
			}
		}
		public RolePermissionsAddViewModel()
		{
			this.QueryCommand = new DelegateCommand(this.Query);
			// SaveCommand is wired to Add.
			SaveCommand = new DelegateCommand<Window>(Add);
			CloseCommand = new DelegateCommand<Window>(Close);
		}

		public void Query()
		{
			// Without an Id there is nothing to load, and Data keeps its initial keys.
			if (Id == null) return;
			try
			{
				string sql = @"
                                select
	                                t.id,
	                                t.name,
	                                t.description,
	                                t.permission,
	                                t.status
                                from
	                                t_role t where t.id=?";
				Data = Utils.DataRequest.QueryDictionary(sql, new object[] { Id });
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				// Unlike the save path, a load failure is shown and then rethrown to whoever
				// invoked the command.
				throw;
			}

		}

		/// <summary>
		/// Only the name and description are sent; any id, permission or status in Data is not part
		/// of the request. A blank name stops before any request is made.
		/// </summary>
		public void Add(Window win)
		{
			try
			{
				//Check
				var model = new
				{
					name = Converter.Convert<string>(Data["NAME"]),
					description = Converter.Convert<string>(Data["DESCRIPTION"])
				};

				if (string.IsNullOrWhiteSpace(model.name))
				{
					MessageBox.Show(Language.Get("Lang.Validate.Required", "Lang.RoleName"));
					return;
				}

				var json = JsonConvert.SerializeObject(model);
				var result = DataRequest.Post<int?>("/role/add", json);
				if (result.Status == "success")
				{
					MessageBox.Show(Language.Get("Lang.AddSuccess"));
                    win.DialogResult = true;
                }
				else
				{
					// The failure text is followed by the server message run through EH.Parse.
					MessageBox.Show(Language.Get("Lang.AddFailed") +" "+ EH.Parse(result.Message));
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}

		}

		public void Close(Window win)
		{
			win.Close();
		}
	}
}
