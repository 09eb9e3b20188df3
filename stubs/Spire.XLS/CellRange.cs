// Stand-in for Spire.XLS's Spire.Xls.CellRange (no registry serves Spire.XLS); over NPOI.
// Only what W.Client calls; the members live in the base class XlsRange.
namespace Spire.Xls
{
    /// <summary>
    /// A rectangle of cells on a Worksheet, 1-based; see XlsRange for what can be read.
    /// </summary>
    public class CellRange : Core.Spreadsheet.XlsRange
    {
        internal CellRange(Worksheet sheet, int row, int column, int lastRow, int lastColumn)
            : base(sheet, row, column, lastRow, lastColumn)
        {
        }
    }
}
