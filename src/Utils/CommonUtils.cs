/*
 * Looks up a depot's display name by scanning the shared depot list for a matching code, and
 * returns an empty string when no depot matches.
 */
using System.Windows.Controls;
using System.Collections.Generic;
using W.Client.Models;
using NPOI.SS.Formula.Functions;

namespace W.Client.Utils
{
    public class CommonUtils
    {
        public static string GetDepotNameByCode(string aDepotCode)
        {
            foreach (TheDepot depot in Data.AppData.DepotList)
            {
                // The first depot with an equal code wins, so a duplicate code later in the list
                // is never reached.
                if (depot.code == aDepotCode) return depot.name;
            }
            return "";
        }
    }
}
