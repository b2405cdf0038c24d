/*
 * Drives a one-window CSV splitting workflow: a CSV path comes from a dialog or drag-and-drop, the
 * user picks rows per file, header copying and an output folder, then runs a background preview
 * and, from that preview, a background split. The shared state is the input path, the optional
 * output folder and the last preview. Changing the file, folder or any row or header setting
 * clears the preview and disables the split button, which is re-enabled only while a preview
 * exists. Both runs call CsvSplitService inside Task.Run, and SetBusy locks the controls around
 * each run.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using CsvWakeru.Models;
using CsvWakeru.Services;

namespace CsvWakeru.Forms
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Set only by SetInputFile after its .csv check; while it is null, SetBusy keeps Preview
        /// disabled.
        /// </summary>
        private string _inputPath;
        /// <summary>
        /// Null means no folder was chosen: the options then carry null, while txtOutput only
        /// displays a folder name derived from the input file.
        /// </summary>
        private string _outputDirectory;
        /// <summary>
        /// The last successful preview, passed on to Split along with its list of existing output
        /// files. Set to null by any setting change, a failed preview or a completed split.
        /// </summary>
        private SplitPreview _preview;
        /// <summary>
        /// Owned by the form and disposed in Dispose alongside components.
        /// </summary>
        private readonly System.Drawing.Icon _applicationIcon;

        public MainForm()
        {
            InitializeComponent();
            _applicationIcon = LoadApplicationIcon();
            Icon = _applicationIcon;
            // This raises settings_Changed, which disables numCustomRows because only index 3 is
            // custom input.
            cmbRows.SelectedIndex = 0;
            numCustomRows.Value = 1000000;
        }

        private static System.Drawing.Icon LoadApplicationIcon()
        {
            // A resource with this name that is not embedded gives a null stream, and startup then
            // fails with the exception below.
            using (Stream stream = Assembly.GetExecutingAssembly()
                .GetManifestResourceStream("CsvWakeru.AppIcon.ico"))
            {
                if (stream == null)
                {
                    throw new InvalidOperationException("アプリケーションアイコンを読み込めませんでした。");
                }

                // The loaded icon is disposed when this block ends, so a clone is what is returned
                // and kept.
                using (System.Drawing.Icon loaded = new System.Drawing.Icon(stream))
                {
                    return (System.Drawing.Icon)loaded.Clone();
                }
            }
        }

        // ---------- 入力 ----------

        private void btnSelectFile_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                SetInputFile(openFileDialog.FileName);
            }
        }

        private void btnSelectOutput_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                _outputDirectory = folderBrowserDialog.SelectedPath;
                txtOutput.Text = _outputDirectory;
                InvalidatePreview();
            }
        }

        private void MainForm_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                // Only a drop of exactly one existing file shows the copy cursor; the extension is
                // checked later in SetInputFile.
                if (files != null && files.Length == 1 && File.Exists(files[0]))
                {
                    e.Effect = DragDropEffects.Copy;
                    return;
                }
            }

            e.Effect = DragDropEffects.None;
        }

        private void MainForm_DragDrop(object sender, DragEventArgs e)
        {
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
            if (files != null && files.Length == 1)
            {
                SetInputFile(files[0]);
            }
        }

        private void SetInputFile(string path)
        {
            // The comparison ignores case, so "DATA.CSV" is accepted; a rejected file leaves the
            // previous input and preview untouched.
            if (!string.Equals(Path.GetExtension(path), ".csv", StringComparison.OrdinalIgnoreCase))
            {
                MessageBox.Show(
                    this,
                    "CSV（.csv）以外のファイルは対象外です。",
                    "CSVわける",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            _inputPath = path;
            txtInput.Text = path;
            // Any folder chosen earlier is dropped. For C:\work\sales.csv the box shows
            // C:\work\sales_split.
            _outputDirectory = null;
            txtOutput.Text = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + "_split");
            InvalidatePreview();
            btnPreview.Enabled = true;
            lblStatus.Text = "分割行数を確認して「プレビュー」を押してください。";
        }

        private long SelectedRowsPerFile()
        {
            // Index 0 gives 1,000,000, 1 gives 500,000, 2 gives 100,000, and any other index reads
            // numCustomRows, which the designer limits to 1 through 2,000,000,000.
            if (cmbRows.SelectedIndex == 0)
            {
                return 1000000;
            }

            if (cmbRows.SelectedIndex == 1)
            {
                return 500000;
            }

            if (cmbRows.SelectedIndex == 2)
            {
                return 100000;
            }

            return (long)numCustomRows.Value;
        }

        /// <summary>
        /// Only btnSplit_Click passes true, and only after the user agrees to overwrite.
        /// </summary>
        private SplitOptions BuildOptions(bool overwrite = false)
        {
            return new SplitOptions
            {
                InputFilePath = _inputPath,
                OutputDirectory = _outputDirectory,
                DataRowsPerFile = SelectedRowsPerFile(),
                CopyHeaderToEveryFile = chkCopyHeader.Checked,
                OverwriteExisting = overwrite
            };
        }

        // ---------- プレビュー ----------

        private async void btnPreview_Click(object sender, EventArgs e)
        {
            SetBusy(true, "CSVを数えています（元ファイルは変更しません）...");
            try
            {
                // The options are read on the UI thread before Task.Run, so the worker never
                // touches controls.
                SplitOptions options = BuildOptions(false);
                _preview = await Task.Run(() => new CsvSplitService().Preview(options));
                ShowPreview(_preview);
            }
            catch (Exception ex)
            {
                // With no preview left, the SetBusy call in finally keeps Split disabled.
                _preview = null;
                lblPreview.Text = "";
                MessageBox.Show(this, ex.Message, "CSVわける", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                SetBusy(false, null);
            }
        }

        private void ShowPreview(SplitPreview preview)
        {
            // With zero data rows only the encoding is shown and Split stays off.
            if (preview.DataRowCount == 0)
            {
                lblPreview.Text = "文字コード: " + preview.EncodingName + "\r\n分割するデータがありません。";
                btnSplit.Enabled = false;
                return;
            }

            // Parts are numbered from 1; per-part counts of 1000000, 1000000 and 500000 read "1:
            // 1,000,000行 / 2: 1,000,000行 / 3: 500,000行".
            string distribution = string.Join(" / ", preview.DataRowsByPart.Select((rows, index) => string.Format("{0}: {1:N0}行", index + 1, rows)));
            lblPreview.Text = string.Format(
                "文字コード: {0}\r\nデータ行: {1:N0}行 → {2}ファイル\r\n{3}",
                preview.EncodingName,
                preview.DataRowCount,
                preview.PartCount,
                distribution);

            // The counts stay visible, but Split is disabled when the preview says no split is
            // needed.
            if (!preview.SplitNeeded)
            {
                lblPreview.Text += "\r\n分割は不要です（このファイルはこのままExcelで開けます）。";
                btnSplit.Enabled = false;
                return;
            }

            if (preview.ExistingFiles.Count > 0)
            {
                lblPreview.Text += string.Format("\r\n注意: 同名ファイルが{0}件あります。", preview.ExistingFiles.Count);
            }

            btnSplit.Enabled = true;
        }

        // ---------- 分割開始 ----------

        private async void btnSplit_Click(object sender, EventArgs e)
        {
            if (_preview == null)
            {
                return;
            }

            bool overwrite = false;
            if (_preview.ExistingFiles.Count > 0)
            {
                // The default button is Cancel (Button3), so pressing Enter never overwrites.
                DialogResult answer = MessageBox.Show(
                    this,
                    "同名の出力ファイルがあります。\r\n\r\n「はい」: 上書き\r\n「いいえ」: 別フォルダを選ぶ\r\n「キャンセル」: 中止",
                    "CSVわける",
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button3);

                if (answer == DialogResult.Cancel)
                {
                    return;
                }

                if (answer == DialogResult.No)
                {
                    // The new folder makes the preview's existing-file list stale, so it is
                    // cleared and a new preview is required; cancelling the dialog changes
                    // nothing.
                    if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        _outputDirectory = folderBrowserDialog.SelectedPath;
                        txtOutput.Text = _outputDirectory;
                        InvalidatePreview();
                        lblStatus.Text = "出力先を変更しました。もう一度プレビューしてください。";
                    }
                    return;
                }

                overwrite = true;
            }

            SetBusy(true, "分割中...");
            progressBar.Style = ProgressBarStyle.Continuous;
            // Created on the UI thread, so the callbacks run there and may set controls directly.
            var progress = new Progress<int>(value =>
            {
                progressBar.Value = value;
                lblStatus.Text = string.Format("分割中... {0}%", value);
            });

            SplitOptions options = BuildOptions(overwrite);
            // The lambda captures these locals, so later changes to the fields cannot affect a
            // split that is already running.
            SplitPreview preview = _preview;
            SplitResult result = await Task.Run(() => new CsvSplitService().Split(options, preview, progress));
            // On failure the preview is kept, so Split is re-enabled and the run can be retried.
            SetBusy(false, null);

            if (!result.Success)
            {
                MessageBox.Show(this, result.ErrorMessage, "CSVわける", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Set to 100 whatever the last reported value was.
            progressBar.Value = 100;
            lblStatus.Text = "完了（検算OK）";
            MessageBox.Show(
                this,
                string.Format("CSVの分割が完了しました。\r\n\r\n分割ファイル: {0}件\r\nデータ行: {1:N0}行\r\n検算OK\r\n\r\n出力先:\r\n{2}", result.FileCount, result.DataRowCount, result.OutputDirectory),
                "CSVわける - 完了",
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);

            // Clearing the preview means the same split cannot run again without a new preview.
            InvalidatePreview();
        }

        // ---------- 設定変更 ----------

        private void settings_Changed(object sender, EventArgs e)
        {
            // The custom row count is editable only when index 3 is selected.
            numCustomRows.Enabled = cmbRows.SelectedIndex == 3;
            InvalidatePreview();
        }

        private void InvalidatePreview()
        {
            _preview = null;
            btnSplit.Enabled = false;
            lblPreview.Text = "";
        }

        private void SetBusy(bool busy, string status)
        {
            btnSelectFile.Enabled = !busy;
            btnSelectOutput.Enabled = !busy;
            btnPreview.Enabled = !busy && !string.IsNullOrEmpty(_inputPath);
            // After a run, Split comes back only if a preview exists and says a split is needed.
            btnSplit.Enabled = !busy && _preview != null && _preview.SplitNeeded;
            cmbRows.Enabled = !busy;
            numCustomRows.Enabled = !busy && cmbRows.SelectedIndex == 3;
            chkCopyHeader.Enabled = !busy;
            AllowDrop = !busy;
            // Marquee style is used while busy because a preview reports no percentage;
            // btnSplit_Click switches to Continuous right after this call.
            progressBar.Style = busy ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks;
            if (busy)
            {
                progressBar.MarqueeAnimationSpeed = 30;
            }

            if (status != null)
            {
                lblStatus.Text = status;
            }
        }
    }
}
