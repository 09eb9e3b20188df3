// Stand-in for Spire.XLS's Spire.Xls.Workbook (no registry serves Spire.XLS); reads .xls and
// .xlsx files through NPOI. Only the members W.Client calls (Views/JD/ExcelHelpers.cs).
using System;
using System.IO;
using NPOI.SS.UserModel;

namespace Spire.Xls
{
    /// <summary>
    /// An Excel workbook read from a file or a stream (.xls or .xlsx, told apart by content).
    /// </summary>
    public class Workbook
    {
        private readonly WorksheetsCollection worksheets = new WorksheetsCollection();

        public Workbook()
        {
        }

        /// <summary>
        /// The sheets of the loaded workbook, by 0-based index; empty until something is loaded.
        /// </summary>
        public WorksheetsCollection Worksheets
        {
            get { return worksheets; }
        }

        /// <summary>
        /// Reads the workbook at fileName. The file is opened for reading only and may be open
        /// in another program; it is closed again before this returns.
        /// </summary>
        public void LoadFromFile(string fileName)
        {
            using (FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                LoadFromStream(file);
            }
        }

        /// <summary>
        /// Reads the workbook from the stream's current position to its end. The stream is not
        /// closed.
        /// </summary>
        public void LoadFromStream(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            // Copied first, so that NPOI neither needs a seekable stream nor closes the caller's.
            MemoryStream copy = new MemoryStream();
            stream.CopyTo(copy);
            copy.Position = 0;
            IWorkbook book = WorkbookFactory.Create(copy);
            worksheets.Load(book);
        }
    }
}
