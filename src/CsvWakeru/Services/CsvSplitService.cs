/*
 * Splits a CSV into numbered part files using two passes over the input. Preview reads every
 * record to count rows, detect the encoding and plan how many data rows each part gets. Split
 * takes that plan, writes the parts, then counts both the input and every written file again and
 * fails if any count differs from the plan. Both methods treat the first record as the header and
 * use PartFilePaths, so they agree on file names. Split catches exceptions and returns them as
 * failed results instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CsvWakeru.Models;

namespace CsvWakeru.Services
{
    public class CsvSplitService
    {
        public SplitPreview Preview(SplitOptions options)
        {
            CsvRecordReader reader;
            long recordCount;
            using (FileStream input = File.OpenRead(options.InputFilePath))
            {
                reader = new CsvRecordReader(input);
                recordCount = CountRecords(reader);
            }

            List<long> dataRowsByPart = new List<long>();
            // The first record is the header. Example: 6 records at 2 rows per file gives
            // remaining 5, 3, 1 and parts [2, 2, 1]; with 0 or 1 records no part is planned.
            for (long remaining = recordCount - 1; remaining > 0; remaining -= options.DataRowsPerFile)
            {
                dataRowsByPart.Add(Math.Min(remaining, options.DataRowsPerFile));
            }

            // A BOM takes precedence over the validity check; any input that is not valid UTF-8 is
            // reported as Shift_JIS without further checks.
            return new SplitPreview
            {
                EncodingName = reader.HasUtf8Bom ? "UTF-8（BOM付き）" : reader.IsUtf8 ? "UTF-8" : "Shift_JIS",
                DataRowCount = dataRowsByPart.Sum(),
                PartCount = dataRowsByPart.Count,
                DataRowsByPart = dataRowsByPart,
                SplitNeeded = dataRowsByPart.Count > 1,
                ExistingFiles = PartFilePaths(options, dataRowsByPart.Count).Where(File.Exists).ToList()
            };
        }

        /// <summary>
        /// The preview must come from Preview with the same options, because its plan alone decides
        /// the file count and the rows per file.
        /// </summary>
        public SplitResult Split(SplitOptions options, SplitPreview preview, IProgress<int> progress)
        {
            try
            {
                IList<string> partFilePaths = PartFilePaths(options, preview.PartCount);
                string existing = partFilePaths.FirstOrDefault(File.Exists);
                // This check runs before any folder or file is created, so a refusal leaves the
                // disk untouched.
                if (!options.OverwriteExisting && existing != null)
                {
                    return Failed(string.Format("同名のファイルがあるため中止しました。\r\n{0}", existing));
                }

                Directory.CreateDirectory(OutputDirectoryOf(options));
                progress.Report(0);
                long dataRowCount = 0;
                using (FileStream input = File.OpenRead(options.InputFilePath))
                {
                    CsvRecordReader reader = new CsvRecordReader(input);
                    // Max with 1 avoids dividing by zero for an empty input.
                    long length = Math.Max(input.Length, 1);
                    int percent = 0;
                    MemoryStream header = new MemoryStream();
                    // The header record, with its line ending, is buffered once so it can be
                    // copied into several parts.
                    reader.ReadRecord(header);
                    for (int part = 0; part < partFilePaths.Count; part++)
                    {
                        using (FileStream output = File.Create(partFilePaths[part]))
                        {
                            // Each part repeats the input's BOM, because the reader strips it from
                            // the records.
                            if (reader.HasUtf8Bom)
                            {
                                output.Write(CsvRecordReader.Utf8Bom, 0, CsvRecordReader.Utf8Bom.Length);
                            }

                            if (HasHeader(options, part))
                            {
                                header.WriteTo(output);
                            }

                            // The row count is checked before reading, so the record after a full
                            // part stays in the reader for the next file.
                            for (long row = 0; row < preview.DataRowsByPart[part] && reader.ReadRecord(output); row++)
                            {
                                dataRowCount++;
                                // Percent of input bytes consumed: for example, position 40960 of
                                // 81920 gives 50. Only increases are reported, so the values never
                                // go down.
                                int current = (int)(reader.Position * 100 / length);
                                if (current > percent)
                                {
                                    percent = current;
                                    progress.Report(percent);
                                }
                            }
                        }
                    }

                    // Records beyond the plan, such as rows appended after the preview, are
                    // counted so the check below catches them.
                    dataRowCount += CountRecords(reader);
                }

                progress.Report(100);
                // Files already written stay on disk when this check or the next one fails.
                if (dataRowCount != preview.DataRowCount)
                {
                    return Failed(string.Format(
                        "検算エラー: 元ファイルのデータ行（{0:N0}行）がプレビュー（{1:N0}行）と合いません。プレビューの後に元ファイルが変わった可能性があります。",
                        dataRowCount,
                        preview.DataRowCount));
                }

                for (int part = 0; part < partFilePaths.Count; part++)
                {
                    long written;
                    using (FileStream output = File.OpenRead(partFilePaths[part]))
                    {
                        // Reads the finished part again and subtracts its header record when this
                        // part received one.
                        written = CountRecords(new CsvRecordReader(output)) - (HasHeader(options, part) ? 1 : 0);
                    }

                    if (written != preview.DataRowsByPart[part])
                    {
                        return Failed(string.Format(
                            "検算エラー: {0} のデータ行（{1:N0}行）が予定（{2:N0}行）と合いません。",
                            partFilePaths[part],
                            written,
                            preview.DataRowsByPart[part]));
                    }
                }

                return new SplitResult
                {
                    Success = true,
                    FileCount = partFilePaths.Count,
                    DataRowCount = dataRowCount,
                    OutputDirectory = OutputDirectoryOf(options)
                };
            }
            catch (Exception ex)
            {
                // Any I/O exception, for example when the output folder path is a file, becomes a
                // failed result.
                return Failed(ex.Message);
            }
        }

        private static SplitResult Failed(string message)
        {
            return new SplitResult { Success = false, ErrorMessage = message };
        }

        /// <summary>
        /// The first part always gets the header; later parts get it only when
        /// CopyHeaderToEveryFile is set.
        /// </summary>
        private static bool HasHeader(SplitOptions options, int part)
        {
            return part == 0 || options.CopyHeaderToEveryFile;
        }

        /// <summary>
        /// Reads to the end and discards the bytes, which also makes the reader's encoding flags
        /// final.
        /// </summary>
        private static long CountRecords(CsvRecordReader reader)
        {
            long count = 0;
            while (reader.ReadRecord(Stream.Null))
            {
                count++;
            }

            return count;
        }

        private static string OutputDirectoryOf(SplitOptions options)
        {
            // The default is a sibling folder named after the input: dir/data.csv gives
            // dir/data_split.
            return options.OutputDirectory ?? Path.Combine(
                Path.GetDirectoryName(options.InputFilePath),
                Path.GetFileNameWithoutExtension(options.InputFilePath) + "_split");
        }

        /// <summary>
        /// Names are &lt;input name&gt;_NNN.csv, numbered from 1; D3 pads to at least three digits,
        /// so part 1000 becomes _1000.
        /// </summary>
        private static IList<string> PartFilePaths(SplitOptions options, int partCount)
        {
            string folder = OutputDirectoryOf(options);
            string name = Path.GetFileNameWithoutExtension(options.InputFilePath);
            return Enumerable.Range(1, partCount)
                .Select(number => Path.Combine(folder, string.Format("{0}_{1:D3}.csv", name, number)))
                .ToList();
        }
    }
}
