/*
 * Holds one row range as static values shared by every caller in the process.
 */
namespace W.Client.Utils
{
    public class PageArgument
    {
        public static int RowsStart { get; set; }
        public static int RowsEnd { get; set; }
    }
}
