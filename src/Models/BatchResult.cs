/*
 * Describes a batch outcome: total and ok counts plus lists of per-item entries, each pairing a
 * target object with a message and a success flag.
 */
using System.Collections.Generic;

namespace W.Client.Models
{
    public class ErrorList
    {
        public object target { get; set; }
        public string message { get; set; }
        public bool success { get; set; }
    }
    public class BatchResult
    {
        public int total { get; set; }
        /// <summary>
        /// 成功导入数
        /// </summary>
        public int ok { get; set; }
        public List<ErrorList> resultList { get; set; }
        public List<ErrorList> okList { get; set; }
        public List<ErrorList> errorList { get; set; }
    }
}
