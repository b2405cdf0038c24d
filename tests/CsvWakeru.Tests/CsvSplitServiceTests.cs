/*
 * Exercises CsvSplitService end to end against real files. Each test writes an input CSV into its
 * own temp folder, runs Preview and usually Split, then reads the part files back as UTF-8 text.
 * The cases cover record counting with quoted line breaks, encoding detection, finding existing
 * parts, header and BOM placement, refusing to overwrite, the count check after splitting and
 * reporting I/O failures.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CsvWakeru.Models;
using CsvWakeru.Services;
using Xunit;

namespace CsvWakeru.Tests
{
    public class CsvSplitServiceTests : IDisposable
    {
        /// <summary>
        /// Six records: a header and five data rows, the first of which has a quoted CRLF that must
        /// stay inside one record.
        /// </summary>
        private const string Rows = "名前,メモ\r\n山田,\"一行目\r\n二行目\"\r\n佐藤,b\r\n鈴木,c\r\n田中,d\r\n高橋,e\r\n";

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder, which
        /// Dispose deletes recursively.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly CsvSplitService _service = new CsvSplitService();

        public CsvSplitServiceTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Every input is named data.csv, so the parts are data_001.csv and so on under out.
        /// </summary>
        private SplitOptions Options(byte[] content, long rowsPerFile, bool copyHeader = true)
        {
            string path = Path.Combine(_folder, "data.csv");
            File.WriteAllBytes(path, content);
            return new SplitOptions
            {
                InputFilePath = path,
                OutputDirectory = Path.Combine(_folder, "out"),
                DataRowsPerFile = rowsPerFile,
                CopyHeaderToEveryFile = copyHeader
            };
        }

        private string Part(int number)
        {
            return Encoding.UTF8.GetString(File.ReadAllBytes(Path.Combine(_folder, "out", string.Format("data_{0:D3}.csv", number))));
        }

        [Fact]
        public void Preview_CountsRowsAndPlansParts()
        {
            // Two rows per file over five data rows gives parts of 2, 2 and 1.
            SplitPreview preview = _service.Preview(Options(Encoding.UTF8.GetBytes(Rows), 2));

            Assert.Equal("UTF-8", preview.EncodingName);
            Assert.Equal(5, preview.DataRowCount);
            Assert.Equal(3, preview.PartCount);
            Assert.Equal(new long[] { 2, 2, 1 }, preview.DataRowsByPart);
            Assert.True(preview.SplitNeeded);
            Assert.Empty(preview.ExistingFiles);
        }

        /// <summary>
        /// With one row per file, the part count equals the data rows. An empty file and a
        /// header-only file give none, and a last record without an LF still counts. In the fourth
        /// case, the LF inside quotes and the escaped quotes keep the quoted fields in one record.
        /// </summary>
        [Theory]
        [InlineData("", 0)]
        [InlineData("h\r\n", 0)]
        [InlineData("h\n1\n2", 2)]
        [InlineData("h\n\"a\nb\",\"\"\"\n\"\n2\n", 2)]
        public void Preview_CountsRecordsAsExcelDoes(string content, long dataRows)
        {
            SplitPreview preview = _service.Preview(Options(Encoding.UTF8.GetBytes(content), 1));

            Assert.Equal(dataRows, preview.DataRowCount);
            Assert.Equal(dataRows, preview.PartCount);
            Assert.Equal(dataRows > 1, preview.SplitNeeded);
        }

        /// <summary>
        /// E5 90 8D is a lead byte followed by two continuations; 0x96 is neither ASCII nor a lead
        /// byte; E5 90 at end of input is a truncated sequence.
        /// </summary>
        [Theory]
        [InlineData(new byte[] { 0xEF, 0xBB, 0xBF, 0x61, 0x0A, 0x31 }, "UTF-8（BOM付き）")]
        [InlineData(new byte[] { 0xE5, 0x90, 0x8D, 0x0A, 0x31 }, "UTF-8")]
        [InlineData(new byte[] { 0x96, 0xBC, 0x91, 0x4F, 0x0A, 0x31 }, "Shift_JIS")]
        [InlineData(new byte[] { 0x61, 0x0A, 0xE5, 0x90 }, "Shift_JIS")]
        public void Preview_DetectsEncoding(byte[] content, string encodingName)
        {
            Assert.Equal(encodingName, _service.Preview(Options(content, 1)).EncodingName);
        }

        [Fact]
        public void Preview_ListsExistingPartsInTheDefaultFolder()
        {
            SplitOptions options = Options(Encoding.UTF8.GetBytes(Rows), 2);
            // A null output folder makes the service look in data_split beside the input, and only
            // the one part that exists is listed.
            options.OutputDirectory = null;
            string existing = Path.Combine(_folder, "data_split", "data_002.csv");
            Directory.CreateDirectory(Path.GetDirectoryName(existing));
            File.WriteAllText(existing, "x");

            Assert.Equal(new[] { existing }, _service.Preview(options).ExistingFiles);
        }

        [Fact]
        public void Split_WritesThePartsAndChecksThem()
        {
            SplitOptions options = Options(Encoding.UTF8.GetBytes(Rows), 2);
            List<int> reported = new List<int>();

            // SynchronousProgress records each value immediately, whereas Progress<T> posts
            // through a synchronization context.
            SplitResult result = _service.Split(options, _service.Preview(options), new SynchronousProgress(reported));

            Assert.True(result.Success, result.ErrorMessage);
            Assert.Equal(3, result.FileCount);
            Assert.Equal(5, result.DataRowCount);
            Assert.Equal(options.OutputDirectory, result.OutputDirectory);
            // The two-line quoted record stays whole in part 1.
            Assert.Equal("名前,メモ\r\n山田,\"一行目\r\n二行目\"\r\n佐藤,b\r\n", Part(1));
            Assert.Equal("名前,メモ\r\n鈴木,c\r\n田中,d\r\n", Part(2));
            Assert.Equal("名前,メモ\r\n高橋,e\r\n", Part(3));
            Assert.Equal(100, reported.Last());
            // The reports must end at 100 and never decrease.
            Assert.Equal(reported.OrderBy(value => value), reported);
        }

        [Fact]
        public void Split_PutsTheHeaderOnTheFirstPartOnlyAndTheBomOnEach()
        {
            // BOM input at one row per file, with the header only on the first part.
            SplitOptions options = Options(new UTF8Encoding(true).GetPreamble().Concat(Encoding.UTF8.GetBytes("h\n1\n2")).ToArray(), 1, false);

            SplitResult result = _service.Split(options, _service.Preview(options), new SynchronousProgress(new List<int>()));

            Assert.True(result.Success, result.ErrorMessage);
            Assert.Equal("\uFEFFh\n1\n", Part(1));
            // The last part keeps the input's missing trailing newline.
            Assert.Equal("\uFEFF2", Part(2));
        }

        [Fact]
        public void Split_RefusesToOverwriteUnlessAsked()
        {
            SplitOptions options = Options(Encoding.UTF8.GetBytes(Rows), 2);
            Directory.CreateDirectory(options.OutputDirectory);
            File.WriteAllText(Path.Combine(options.OutputDirectory, "data_003.csv"), "keep");
            SplitPreview preview = _service.Preview(options);

            // An existing data_003.csv stops the run before data_001.csv is written.
            SplitResult refused = _service.Split(options, preview, new SynchronousProgress(new List<int>()));
            Assert.False(refused.Success);
            Assert.Contains("data_003.csv", refused.ErrorMessage);
            Assert.Equal("keep", Part(3));
            Assert.False(File.Exists(Path.Combine(options.OutputDirectory, "data_001.csv")));

            options.OverwriteExisting = true;
            // The same preview with OverwriteExisting set replaces the file.
            Assert.True(_service.Split(options, preview, new SynchronousProgress(new List<int>())).Success);
            Assert.Equal("名前,メモ\r\n高橋,e\r\n", Part(3));
        }

        [Fact]
        public void Split_FailsTheCheckWhenTheInputChangedAfterThePreview()
        {
            SplitOptions options = Options(Encoding.UTF8.GetBytes(Rows), 2);
            SplitPreview preview = _service.Preview(options);
            // Appending a row after the preview makes Split count 6 data rows against the planned
            // 5.
            File.AppendAllText(options.InputFilePath, "伊藤,f\r\n");

            SplitResult result = _service.Split(options, preview, new SynchronousProgress(new List<int>()));

            Assert.False(result.Success);
            Assert.Contains("検算エラー", result.ErrorMessage);
        }

        [Fact]
        public void Split_ReportsAnIoErrorAsAFailure()
        {
            SplitOptions options = Options(Encoding.UTF8.GetBytes(Rows), 2);
            // A file at the output folder path makes Directory.CreateDirectory throw, and Split
            // must return that as a failure.
            File.WriteAllText(options.OutputDirectory, "a file where the folder should be");

            SplitResult result = _service.Split(options, _service.Preview(options), new SynchronousProgress(new List<int>()));

            Assert.False(result.Success);
            Assert.False(string.IsNullOrEmpty(result.ErrorMessage));
        }

        /// <summary>
        /// Adds each reported value to a list on the calling thread, so the list is complete when
        /// Split returns.
        /// </summary>
        private sealed class SynchronousProgress : IProgress<int>
        {
            private readonly List<int> _reported;

            public SynchronousProgress(List<int> reported)
            {
                _reported = reported;
            }

            public void Report(int value)
            {
                _reported.Add(value);
            }
        }
    }
}
