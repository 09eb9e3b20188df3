/*
 * Rewrites a waybill number using regex rules stored under the transfernum.rule config key, each
 * VALUE written as pattern→replacement.
 */
using System.Data;
using System.Text.RegularExpressions;

namespace W.Client.Utils
{
    /// <summary>
    /// 单号规则
    /// </summary>
    public class WaybillNumberRule
    {
        public static string ReturnNo(string WaybillNumber)
        {
            int strlength = WaybillNumber.Length;
            string mailNo = WaybillNumber;
            DataTable dt = DataRequest.Query("SELECT * FROM t_config where key = 'transfernum.rule'", DataColumnUtils.IsSelectedDefaultFalse);
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    string valueStr = row["VALUE"].ToString();
                    string[] parts = Regex.Split(valueStr, "→");
                    string patternStr = parts[0];
                    // Every rule is tested against the original number, not the previous result,
                    // so when several match only the last one's rewrite is kept; a value of ^0+→
                    // turns 00123 into 123.
                    if (Regex.IsMatch(WaybillNumber, patternStr))
                    {
                        mailNo = Regex.Replace(WaybillNumber, patternStr, parts[1]);
                    }
                }
            }
            return mailNo;
        }
    }
}
