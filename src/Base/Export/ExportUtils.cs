using System.Collections.Generic;
using System.Data;
using System.IO;
using Microsoft.Win32;
using NPOI.XSSF.UserModel;

namespace Export
{
    /// <summary>
    /// 导出列：表头和绑定字段
    /// </summary>
    public class ExcelGridTextColumn
    {
        public string Header { get; set; }
        public string BindingPath { get; set; }

        public ExcelGridTextColumn(string header, string bindingPath)
        {
            Header = header;
            BindingPath = bindingPath;
        }
    }

    public class ExportUtils
    {
        /// <summary>
        /// 选择保存位置后，把各列的表头和每行绑定字段的值写入 .xlsx
        /// </summary>
        public static void ToExcel(DataTable table, List<ExcelGridTextColumn> columns, string title)
        {
            var dialog = new SaveFileDialog { FileName = title, Filter = "Excel|*.xlsx", AddExtension = true, RestoreDirectory = true };
            if (dialog.ShowDialog() == true)
            {
                WriteExcel(table, columns, title, dialog.FileName);
            }
        }

        public static void WriteExcel(DataTable table, List<ExcelGridTextColumn> columns, string title, string path)
        {
            var workbook = new XSSFWorkbook();
            var sheet = workbook.CreateSheet(title);
            var header = sheet.CreateRow(0);
            for (int c = 0; c < columns.Count; c++)
            {
                header.CreateCell(c).SetCellValue(columns[c].Header);
            }
            for (int r = 0; r < table.Rows.Count; r++)
            {
                var row = sheet.CreateRow(r + 1);
                for (int c = 0; c < columns.Count; c++)
                {
                    // A binding path names the column, as NAME or [NAME].
                    string name = columns[c].BindingPath.Trim('[', ']');
                    row.CreateCell(c).SetCellValue(table.Columns.Contains(name) ? table.Rows[r][name].ToString() : "");
                }
            }
            using (var fs = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(fs);
            }
        }
    }
}
