using System;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using W.Client.Utils;

namespace W.Client.ViewModels.CF
{
    /// <summary>
    /// 新增权限：编码、名称、描述和上级编码，保存时提交 /permition/add
    /// </summary>
    public class AddPermitionViewModel : NotificationObject
    {
        private string _code;
        private string _name;
        private string _description;
        private string _pcode;

        public DelegateCommand<Window> SaveCommand { get; private set; }
        public DelegateCommand<Window> CloseCommand { get; private set; }

        public string Code
        {
            get { return _code; }
            set { _code = value; this.RaisePropertyChanged("Code"); }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; this.RaisePropertyChanged("Name"); }
        }
        public string Description
        {
            get { return _description; }
            set { _description = value; this.RaisePropertyChanged("Description"); }
        }
        public string PCode
        {
            get { return _pcode; }
            set { _pcode = value; this.RaisePropertyChanged("PCode"); }
        }

        public AddPermitionViewModel()
        {
            SaveCommand = new DelegateCommand<Window>(Save);
            CloseCommand = new DelegateCommand<Window>(win => win.Close());
        }

        public void Save(Window win)
        {
            try
            {
                var json = JsonConvert.SerializeObject(new { code = Code, name = Name, description = Description, pcode = PCode });
                var result = DataRequest.Post<int?>("/permition/add", json);
                if (result.Status == "success")
                {
                    win.DialogResult = true;
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.AddFailed") + " " + EH.Parse(result.Message));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
