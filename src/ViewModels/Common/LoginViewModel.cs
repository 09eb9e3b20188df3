using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using W.Client.Data;
using W.Client.Models;
using W.Client.Utils;

namespace W.Client.ViewModels.Common
{
    /// <summary>
    /// 登录：账号和密码提交 /login，成功后填写 Environmental 和 AppData.UserPermition，
    /// 并保存记住密码、自动登录的选择
    /// </summary>
    public class LoginViewModel : NotificationObject
    {
        private string _account;
        private bool _isRememberPassword;
        private bool _isAutoLogin;

        public string Account
        {
            get { return _account; }
            set { _account = value; this.RaisePropertyChanged("Account"); }
        }

        /// <summary>
        /// Not bindable from a PasswordBox: the window sets it before signing in.
        /// </summary>
        public string Password { get; set; }

        public bool IsRememberPassword
        {
            get { return _isRememberPassword; }
            set { _isRememberPassword = value; this.RaisePropertyChanged("IsRememberPassword"); }
        }

        public bool IsAutoLogin
        {
            get { return _isAutoLogin; }
            set { _isAutoLogin = value; this.RaisePropertyChanged("IsAutoLogin"); }
        }

        /// <summary>
        /// Starts from the saved sign-in settings.
        /// </summary>
        public LoginViewModel()
        {
            var setting = SerializeUtils.Get<LoginSettingModel>();
            Account = setting.Account;
            // A saved password is used only if remembering was on when it was saved.
            Password = setting.IsRememberPassword ? setting.Password : null;
            IsRememberPassword = setting.IsRememberPassword;
            IsAutoLogin = setting.IsAutoLogin;
        }

        /// <summary>
        /// Returns null when signed in, else the server's reason; a failure leaves the user's
        /// permissions empty.
        /// </summary>
        public string Login()
        {
            // Cleared before the request, so a failed or throwing sign-in leaves no permissions
            // from an earlier user.
            AppData.UserPermition = new List<string>();
            var result = DataRequest.Post<Dictionary<string, string>>("/login", JsonConvert.SerializeObject(new { account = Account, password = Password }));
            if (result.Status != "success")
            {
                return EH.Parse(result.Message);
            }
            // A key absent from Data throws KeyNotFoundException, which LoginWindow shows as the
            // reason.
            Environmental.Account = result.Data["account"];
            Environmental.Name = result.Data["name"];
            Environmental.Permission = result.Data["permission"];
            Environmental.OrganizationId = result.Data["organizationId"];
            Environmental.OrganizationName = result.Data["organizationName"];
            // Empty entries are dropped, e.g. "a,,b," gives [a, b]; a null permission gives an
            // empty list.
            AppData.UserPermition = (Environmental.Permission ?? "").Split(',').Where(i => i.Length > 0).ToList();

            // Saved only after a successful sign-in; a failed attempt keeps the previous choices.
            var setting = SerializeUtils.Get<LoginSettingModel>();
            setting.Account = Account;
            // Stored only when remembering is on; otherwise the stored password is cleared.
            setting.Password = IsRememberPassword ? Password : null;
            setting.IsRememberPassword = IsRememberPassword;
            setting.IsAutoLogin = IsAutoLogin;
            setting.PermissionStr = Environmental.Permission;
            SerializeUtils.Save<LoginSettingModel>();
            return null;
        }
    }
}
