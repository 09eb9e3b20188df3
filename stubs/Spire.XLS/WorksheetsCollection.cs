// Stand-in for Spire.XLS's collection behind Workbook.Worksheets (no registry serves
// Spire.XLS); over NPOI. Only the indexer W.Client calls.
using System;
using System.Collections.Generic;
using NPOI.SS.UserModel;

namespace Spire.Xls
{
    /// <summary>
    /// The worksheets of a Workbook, by 0-based index.
    /// </summary>
    public class WorksheetsCollection
    {
        private readonly List<Worksheet> sheets = new List<Worksheet>();

        internal WorksheetsCollection()
        {
        }

        /// <summary>
        /// The sheet at the 0-based index; an index outside the workbook's sheets throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Worksheet this[int index]
        {
            get
            {
                if (index < 0 || index >= sheets.Count)
                {
                    throw new ArgumentOutOfRangeException("index", index, "The workbook has " + sheets.Count + " worksheet(s).");
                }
                return sheets[index];
            }
        }

        internal void Load(IWorkbook book)
        {
            sheets.Clear();
            IFormulaEvaluator evaluator = book.GetCreationHelper().CreateFormulaEvaluator();
            DataFormatter formatter = new DataFormatter();
            // Formula cells are evaluated by Worksheet first; the formatter then shows the
            // result stored in the cell instead of the formula text.
            formatter.UseCachedValuesForFormulaCells = true;
            for (int i = 0; i < book.NumberOfSheets; i++)
            {
                sheets.Add(new Worksheet(book.GetSheetAt(i), evaluator, formatter));
            }
        }
    }
}
