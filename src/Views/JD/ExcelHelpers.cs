/*
 * Reads one worksheet, chosen by zero-based index, from an Excel file path or a stream into a
 * DataTable whose columns are all strings. Both public methods load a Spire.Xls workbook and pass
 * the sheet to SheetToDataTable, which names the columns and copies each cell's displayed text row
 * by row.
 */
using System.Data;

namespace W.Client.Views.JD {
    /// <summary>
    /// Excel操作辅助类
    /// </summary>
    public class ExcelHelpers {

        /// <summary>
        /// Excel到DataTable转化【请引用Spire.Xls.dll】
        /// </summary>
        /// <param name="hasTitle">是否将第一行作为标题</param>
        /// <param name="path">文件全路径</param>
        /// <param name="tableindex">工作表索引（从0开始）</param>
        /// <returns>转化后的DataTable</returns>
        public static DataTable ExcelToDataTableFromPath(bool hasTitle = true, string path = "", int tableindex = 0) {
            var workbook = new Spire.Xls.Workbook();
            workbook.LoadFromFile(path);
            var sheet = workbook.Worksheets[tableindex];
            return SheetToDataTable(hasTitle, sheet);
        }
        /// <summary>
        /// Excel文件流到DataTable转化【请引用Spire.Xls.dll】
        /// </summary>
        /// <param name="hasTitle">是否将第一行作为标题</param>
        /// <param name="stream">Excel文件流</param>
        /// <param name="tableindex">工作表索引（从0开始）</param>
        /// <returns>转化后的DataTable</returns>
        public static DataTable ExcelToDataTableFromStream(bool hasTitle = true, System.IO.Stream stream = null, int tableindex = 0) {
            var workbook = new Spire.Xls.Workbook();
            workbook.LoadFromStream(stream);
            var sheet = workbook.Worksheets[tableindex];
            return SheetToDataTable(hasTitle, sheet);
        }


        /// <summary>
        /// Spire ranges are 1-based, while DataTable columns are 0-based, which is why column
        /// indices are shifted by one.
        /// </summary>
        private static DataTable SheetToDataTable(bool hasTitle, Spire.Xls.Worksheet sheet) {
            int rowCount = sheet.Rows.Length;
            int colCount = sheet.Columns.Length;
            var datatable = new DataTable();

            for (int i = 0; i < colCount; i++) {
                // The default name uses the zero-based index, so the third column is column2; when
                // hasTitle is set, a non-empty cell in the first row replaces it.
                string columnName = "column" + i.ToString();
                if (hasTitle) {
                    string v = sheet.Range[1, i + 1].Text;
                    if (!string.IsNullOrEmpty(v))
                        columnName = v;
                }
                // Repeated titles get "_1" appended until the name is unique; three columns titled
                // Name become Name, Name_1 and Name_1_1.
                while (datatable.Columns.Contains(columnName))
                    columnName += "_1";

                datatable.Columns.Add(new DataColumn(columnName, typeof(string)));
            }

            // With a title row, data starts at sheet row 2, so a sheet of 10 rows yields 9 data
            // rows.
            int startRow = hasTitle ? 2 : 1;
            for (int row = startRow; row <= rowCount; row++) {
                DataRow dataRow = datatable.NewRow();
                for (int col = 1; col <= colCount; col++) {
                    // Text is the cell's displayed text, and every row is added without checking
                    // whether it is blank.
                    dataRow[col - 1] = sheet.Range[row, col].Text;
                }
                datatable.Rows.Add(dataRow);
            }
            return datatable;
        }
    }
}
