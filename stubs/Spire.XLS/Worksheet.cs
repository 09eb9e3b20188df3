// Stand-in for Spire.XLS's Spire.Xls.Worksheet (no registry serves Spire.XLS); over an NPOI
// sheet. Only the members W.Client calls (Views/JD/ExcelHelpers.cs, SpireXLSSheetHelper.cs).
using System;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace Spire.Xls
{
    /// <summary>
    /// One sheet of a Workbook. Rows and columns are numbered from 1, as in Excel.
    /// The used range always starts at A1 and reaches the last row that has content and the
    /// widest column that has content in any row; a cell has content unless it is blank or an
    /// empty string.
    /// </summary>
    public class Worksheet
    {
        private readonly ISheet sheet;
        private readonly IFormulaEvaluator evaluator;
        private readonly DataFormatter formatter;
        private CellRange[] rows;
        private CellRange[] columns;
        private int lastRow;
        private int lastColumn;

        internal Worksheet(ISheet sheet, IFormulaEvaluator evaluator, DataFormatter formatter)
        {
            this.sheet = sheet;
            this.evaluator = evaluator;
            this.formatter = formatter;
        }

        /// <summary>
        /// One range per row of the used range, each spanning the used columns; an empty sheet
        /// has none. Worked out once: the same array comes back each time.
        /// </summary>
        public CellRange[] Rows
        {
            get
            {
                FindUsedRange();
                return rows;
            }
        }

        /// <summary>
        /// One range per column of the used range, each spanning the used rows; an empty sheet
        /// has none. Worked out once: the same array comes back each time.
        /// </summary>
        public CellRange[] Columns
        {
            get
            {
                FindUsedRange();
                return columns;
            }
        }

        /// <summary>
        /// The used range; index it with Range[row, column] to get one cell.
        /// </summary>
        public CellRange Range
        {
            get
            {
                FindUsedRange();
                return new CellRange(this, 1, 1, lastRow, lastColumn);
            }
        }

        /// <summary>
        /// The cell at the 1-based row and column; it may lie outside the used range.
        /// </summary>
        public CellRange this[int row, int column]
        {
            get
            {
                return new CellRange(this, row, column, row, column);
            }
        }

        /// <summary>
        /// The cell at an A1-style address such as "B3" or "$B$3" (one cell, not an area).
        /// </summary>
        public CellRange this[string name]
        {
            get
            {
                CellReference reference = new CellReference(name);
                return this[reference.Row + 1, reference.Col + 1];
            }
        }

        /// <summary>
        /// The NPOI cell at the 1-based row and column, or null where the sheet has none.
        /// </summary>
        internal ICell GetCell(int row, int column)
        {
            if (row < 1 || column < 1)
            {
                throw new ArgumentOutOfRangeException(row < 1 ? "row" : "column", "Rows and columns are numbered from 1.");
            }
            IRow sheetRow = sheet.GetRow(row - 1);
            return sheetRow == null ? null : sheetRow.GetCell(column - 1);
        }

        /// <summary>
        /// Evaluates a formula cell with NPOI's evaluator and stores the result in the cell.
        /// Where NPOI cannot evaluate the formula (a function it lacks, a link to another
        /// workbook) the result saved in the file stays.
        /// </summary>
        internal void Evaluate(ICell cell)
        {
            try
            {
                evaluator.EvaluateFormulaCell(cell);
            }
            catch (Exception)
            {
                // Keep the cached result from the file.
            }
        }

        /// <summary>
        /// The cell's text as Excel shows it under its number format; for a formula cell, its
        /// result (call Evaluate first).
        /// </summary>
        internal string Format(ICell cell)
        {
            return formatter.FormatCellValue(cell);
        }

        private void FindUsedRange()
        {
            if (rows != null)
            {
                return;
            }
            for (int r = sheet.FirstRowNum; r <= sheet.LastRowNum; r++)
            {
                IRow row = sheet.GetRow(r);
                if (row == null)
                {
                    continue;
                }
                foreach (ICell cell in row)
                {
                    if (HasContent(cell))
                    {
                        lastRow = Math.Max(lastRow, r + 1);
                        lastColumn = Math.Max(lastColumn, cell.ColumnIndex + 1);
                    }
                }
            }
            columns = new CellRange[lastColumn];
            for (int c = 1; c <= lastColumn; c++)
            {
                columns[c - 1] = new CellRange(this, 1, c, lastRow, c);
            }
            rows = new CellRange[lastRow];
            for (int r = 1; r <= lastRow; r++)
            {
                rows[r - 1] = new CellRange(this, r, 1, r, lastColumn);
            }
        }

        private static bool HasContent(ICell cell)
        {
            if (cell.CellType == CellType.Blank)
            {
                return false;
            }
            if (cell.CellType == CellType.String)
            {
                return !string.IsNullOrEmpty(cell.StringCellValue);
            }
            return true;
        }
    }
}
