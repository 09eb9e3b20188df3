/*
 * Serializable login settings: account, password, remember-password and auto-login flags, plus
 * permissions as a string-to-bool dictionary and as a separate string.
 */
using System;
using System.Collections.Generic;

namespace W.Client.Models
{
    [Serializable]
    public class LoginSettingModel
    {
        public int? Id { get; set; }
        public Dictionary<string,bool> Permission { get; set; }
        public string Account { get; set; }
        public string Password { get; set; }
        public bool IsRememberPassword { get; set; }
        public bool IsAutoLogin { get; set; }
        public string PermissionStr { get; set; }
    }
}
