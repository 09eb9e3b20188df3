/*
 * Guards actions that need selected rows. Each method shows a localized message box and returns
 * false when the selection is empty; ValidateOne also rejects more than one row. The DataTable
 * overloads work out the selection from the IsSelected column, while the list overloads take rows
 * already chosen.
 */
using System.Collections.Generic;
using System.Windows;

using System.Data;

using System.Linq;

namespace W.Client.Utils
{
    public class ValidateSelectData
    {
        /// <summary>
        /// 验证是否勾选1个数据
        /// </summary>
        public static bool ValidateOne(List<DataRow> rowList)
        {
            if (rowList == null || rowList.Count == 0)
            {
                MessageBox.Show(Language.Get("Lang.PleaseCheckTheSata"));
                return false;
            }
            else if (rowList.Count > 1)
            {
                MessageBox.Show(Language.Get("Lang.OnlyOneCanBeSelected"));
                return false;
            }

            return true;
        }
        /// <summary>
        /// 验证是否勾选1个数据
        /// </summary>
        public static bool ValidateOne(DataTable dataList)
        {
            // Every row's IsSelected value goes through bool.Parse, so anything other than True or
            // False, such as the empty string from a null cell, throws FormatException. A null
            // table gives a null list and takes the empty branch.
            var list = dataList?.AsEnumerable().Where(i => bool.Parse(i["IsSelected"].ToString())).ToList();
            if (list == null || list.Count == 0)
            {
                MessageBox.Show(Language.Get("Lang.PleaseCheckTheSata"));
                return false;
            }
            else if (list.Count > 1)
            {
                MessageBox.Show(Language.Get("Lang.OnlyOneCanBeSelected"));
                return false;
            }

            return true;
        }

        /// <summary>
        /// 验证是否有选择数据
        /// </summary>
        public static bool Validate(List<DataRow> rowList)
        {
            if (rowList == null || rowList.Count == 0)
            {
                MessageBox.Show(Language.Get("Lang.PleaseCheckTheSata"));
                return false;
            }

            return true;
        }

        /// <summary>
        /// 验证是否有选择数据
        /// </summary>
        public static bool Validate(DataTable dataList)
        {
            // Uses the same selection rule as ValidateOne, so with two of three rows selected this
            // returns true where ValidateOne returns false.
            var list = dataList?.AsEnumerable().Where(i => bool.Parse(i["IsSelected"].ToString())).ToList();
            if (list == null || list.Count == 0)
            {
                MessageBox.Show(Language.Get("Lang.PleaseCheckTheSata"));
                return false;
            }

            return true;
        }
    }
}
