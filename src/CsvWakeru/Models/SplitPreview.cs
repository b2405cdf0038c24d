/*
 * Carries what a dry run over the input found: the encoding, the data row total, the planned rows
 * for each part, whether splitting is needed and which part files already exist.
 */
using System.Collections.Generic;

namespace CsvWakeru.Models
{
    public class SplitPreview
    {
        public string EncodingName { get; set; }

        public long DataRowCount { get; set; }

        public int PartCount { get; set; }

        public IList<long> DataRowsByPart { get; set; }

        public bool SplitNeeded { get; set; }

        public IList<string> ExistingFiles { get; set; }
    }
}
