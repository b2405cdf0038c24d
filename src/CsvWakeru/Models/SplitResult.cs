/*
 * Reports how a split ended: success or an error message, plus the number of files written, the
 * data rows and the output folder.
 */
namespace CsvWakeru.Models
{
    public class SplitResult
    {
        public bool Success { get; set; }

        public string ErrorMessage { get; set; }

        public int FileCount { get; set; }

        public long DataRowCount { get; set; }

        public string OutputDirectory { get; set; }
    }
}
