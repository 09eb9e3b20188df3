using System.Collections.Generic;
using System.Data;
using W.Client.Models;
using W.Client.Utils;

namespace W.Client.Data
{
    /// <summary>
    /// 程序缓存：登录用户的权限编码和仓库列表
    /// </summary>
    public class AppData
    {
        public static List<string> UserPermition { get; set; } = new List<string>();

        public static List<TheDepot> DepotList { get; set; } = new List<TheDepot>();

        /// <summary>
        /// Reloads the depot list from the server.
        /// </summary>
        public static void Load()
        {
            var depots = new List<TheDepot>();
            foreach (DataRow row in DataRequest.Query("select t.code, t.name, t.status, t.country from t_depot t").Rows)
            {
                depots.Add(new TheDepot(Converter.Convert<string>(row["NAME"]), Converter.Convert<string>(row["CODE"]))
                {
                    status = Converter.Convert<string>(row["STATUS"]),
                    country = Converter.Convert<string>(row["COUNTRY"])
                });
            }
            DepotList = depots;
        }
    }
}
