/*
 * Reads trimmed cell text from a Spire.Xls worksheet by 1-based row and column or by cell name,
 * returning the computed value for formula cells, and counts non-empty cells along a row or column
 * up to the sheet's Rows and Columns counts.
 */
using Spire.Xls;
using System;
using System.Linq;

namespace W.Client.Views.JD
{
    public class SpireXLSSheetHelper
    {
        private Worksheet sheet;
        public SpireXLSSheetHelper(Worksheet sheet)
        {
            // A null sheet fails here with an Exception, so later calls need no null check on
            // sheet.
            this.sheet = sheet ?? throw new Exception("输入 Sheet 不能为空。");
        }
        public int RowCount()
        {
            return this.sheet.Rows.Count();
        }
        public int ColumnCount()
        {
            return this.sheet.Columns.Count();
        }

        public bool IsCellAvailable(int row, int column)
        {
            // True only for row 1..Rows count and column 1..Columns count, so row 0 gives false.
            return !(row <= 0 || row > this.sheet.Rows.Count() || column <= 0 || column > this.sheet.Columns.Count());
        }

        public string GetValue(int row , int column)
        {
            return this.sheet[row,column].HasFormula ? this.sheet[row, column].FormulaValue.ToString() .Trim() : this.sheet[row,column].Value.Trim();
        }
        public string GetValue(string name)
        {
            return this.sheet[name].HasFormula ? this.sheet[name].FormulaValue.ToString().Trim() : this.sheet[name].Value.Trim();
        }
        public int GetRowDataCount(int row)
        {
            int i = 0;
            if (!this.IsCellAvailable(row, 1))
                return i;
            for (int column = 1; column <= sheet.Columns.Count(); ++column)
            {
                // Whitespace-only cells trim to empty and are not counted; cells "a", " ", "b"
                // give 2.
                if (this.GetValue(row,column).Length > 0)
                    ++i;
            }
            return i;
        }

        public int GetColumnDataCount(int column)
        {
            int i = 0;
            if (!this.IsCellAvailable(1 , column))
                return i;
            for (int row = 1; row <= sheet.Rows.Count(); ++row)
            {
                if (this.GetValue(row ,column).Length > 0)
                    ++i;
            }
            return i;
        }
    }
}
