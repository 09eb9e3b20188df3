// Stand-in for Spire.XLS's Spire.Xls.Core.Spreadsheet.XlsRange (no registry serves Spire.XLS);
// over NPOI. Only the members W.Client calls (Views/JD/ExcelHelpers.cs, SpireXLSSheetHelper.cs).
using System;
using System.Globalization;
using NPOI.SS.UserModel;

namespace Spire.Xls.Core.Spreadsheet
{
    /// <summary>
    /// A rectangle of cells on a Worksheet, 1-based. Text, Value, HasFormula and FormulaValue
    /// read its top-left cell (the only cell of a one-cell range); a cell missing from the
    /// file reads as empty.
    /// </summary>
    public class XlsRange
    {
        private readonly Worksheet sheet;
        private readonly int row;
        private readonly int column;
        private readonly int lastRow;
        private readonly int lastColumn;

        internal XlsRange(Worksheet sheet, int row, int column, int lastRow, int lastColumn)
        {
            this.sheet = sheet;
            this.row = row;
            this.column = column;
            this.lastRow = lastRow;
            this.lastColumn = lastColumn;
        }

        /// <summary>
        /// The cell at the 1-based row and column of the sheet (not counted from this range).
        /// </summary>
        public CellRange this[int row, int column]
        {
            get { return sheet[row, column]; }
        }

        /// <summary>
        /// The text Excel shows: the value under the cell's number format (e.g. "12.50",
        /// "2024/1/31"), for a formula cell its result.
        /// </summary>
        public string Text
        {
            get
            {
                ICell cell = Cell();
                if (cell == null)
                {
                    return "";
                }
                if (cell.CellType == CellType.Formula)
                {
                    sheet.Evaluate(cell);
                }
                return sheet.Format(cell);
            }
        }

        /// <summary>
        /// The cell's own value as text: the formula with a leading "=" for a formula cell,
        /// the string, the number without its number format (invariant culture, e.g. "12.5"),
        /// the shown text of a date, TRUE or FALSE, or the error code such as "#DIV/0!".
        /// </summary>
        public string Value
        {
            get
            {
                ICell cell = Cell();
                if (cell == null)
                {
                    return "";
                }
                switch (cell.CellType)
                {
                    case CellType.Formula:
                        return "=" + cell.CellFormula;
                    case CellType.String:
                        return cell.StringCellValue;
                    case CellType.Numeric:
                        if (DateUtil.IsCellDateFormatted(cell))
                        {
                            return sheet.Format(cell);
                        }
                        return cell.NumericCellValue.ToString(CultureInfo.InvariantCulture);
                    case CellType.Boolean:
                        return cell.BooleanCellValue ? "TRUE" : "FALSE";
                    case CellType.Error:
                        return FormulaError.ForInt(cell.ErrorCellValue).String;
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Whether the cell holds a formula.
        /// </summary>
        public bool HasFormula
        {
            get
            {
                ICell cell = Cell();
                return cell != null && cell.CellType == CellType.Formula;
            }
        }

        /// <summary>
        /// The result of the cell's formula, worked out by NPOI's evaluator: a double, a
        /// DateTime where the cell has a date format, a string, a bool, or the error code as a
        /// string such as "#DIV/0!". Null when the cell has no formula.
        /// </summary>
        public object FormulaValue
        {
            get
            {
                ICell cell = Cell();
                if (cell == null || cell.CellType != CellType.Formula)
                {
                    return null;
                }
                sheet.Evaluate(cell);
                switch (cell.CachedFormulaResultType)
                {
                    case CellType.Numeric:
                        if (DateUtil.IsCellDateFormatted(cell))
                        {
                            return cell.DateCellValue;
                        }
                        return cell.NumericCellValue;
                    case CellType.String:
                        return cell.StringCellValue;
                    case CellType.Boolean:
                        return cell.BooleanCellValue;
                    case CellType.Error:
                        return FormulaError.ForInt(cell.ErrorCellValue).String;
                    default:
                        return "";
                }
            }
        }

        private ICell Cell()
        {
            return sheet.GetCell(row, column);
        }
    }
}
