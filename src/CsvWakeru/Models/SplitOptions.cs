/*
 * Holds the settings one split run reads: the input CSV, the output folder, data rows per part,
 * header copying and overwrite permission.
 */
namespace CsvWakeru.Models
{
    public class SplitOptions
    {
        public string InputFilePath { get; set; }

        // null: <入力ファイルのフォルダ>/<ファイル名>_split
        public string OutputDirectory { get; set; }

        public long DataRowsPerFile { get; set; }

        public bool CopyHeaderToEveryFile { get; set; }

        public bool OverwriteExisting { get; set; }
    }
}
