/*
 * Holds app-wide state: AppDictionary wraps a string-keyed dictionary created on demand, and
 * Environmental keeps account, name, permission and organization values as statics shared by the
 * whole process.
 */
using System;
using System.Collections.Generic;

namespace W.Client.Models
{
    [Serializable]
    public class AppDictionary
    {
        private Dictionary<string, object> _seting;
        public Dictionary<string, object> Setting
        {
            get
            {
                // Created lazily, so Setting never returns null, even after null has been
                // assigned.
                if (_seting == null)
                {
                    _seting = new Dictionary<string, object>(); 
                }
                return _seting;
            }
            set
            {
                _seting = value;
            }
        }
    }
    public class Environmental
    {
        public static string Account { get; set; }
        public static string Name { get; set; }
        public static string Permission { get; set; }
        public static string OrganizationName { get; set; }
        public static string OrganizationId { get; set; }
    }
}
