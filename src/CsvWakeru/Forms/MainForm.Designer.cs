namespace CsvWakeru.Forms
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                if (_applicationIcon != null)
                {
                    _applicationIcon.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblDrop = new System.Windows.Forms.Label();
            this.txtInput = new System.Windows.Forms.TextBox();
            this.btnSelectFile = new System.Windows.Forms.Button();
            this.lblRows = new System.Windows.Forms.Label();
            this.cmbRows = new System.Windows.Forms.ComboBox();
            this.numCustomRows = new System.Windows.Forms.NumericUpDown();
            this.chkCopyHeader = new System.Windows.Forms.CheckBox();
            this.lblOutput = new System.Windows.Forms.Label();
            this.txtOutput = new System.Windows.Forms.TextBox();
            this.btnSelectOutput = new System.Windows.Forms.Button();
            this.btnPreview = new System.Windows.Forms.Button();
            this.btnSplit = new System.Windows.Forms.Button();
            this.lblPreview = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            ((System.ComponentModel.ISupportInitialize)(this.numCustomRows)).BeginInit();
            this.SuspendLayout();
            //
            // lblTitle
            //
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Meiryo UI", 15F, System.Drawing.FontStyle.Bold);
            this.lblTitle.Location = new System.Drawing.Point(20, 18);
            this.lblTitle.Text = "CSVわける";
            //
            // lblDrop
            //
            this.lblDrop.AutoSize = true;
            this.lblDrop.Location = new System.Drawing.Point(22, 57);
            this.lblDrop.Text = "巨大なCSVファイルをここへドロップ、または選択してください";
            //
            // txtInput
            //
            this.txtInput.Location = new System.Drawing.Point(22, 82);
            this.txtInput.ReadOnly = true;
            this.txtInput.BackColor = System.Drawing.SystemColors.Window;
            this.txtInput.Size = new System.Drawing.Size(455, 23);
            //
            // btnSelectFile
            //
            this.btnSelectFile.Location = new System.Drawing.Point(487, 80);
            this.btnSelectFile.Size = new System.Drawing.Size(105, 28);
            this.btnSelectFile.Text = "ファイル選択...";
            this.btnSelectFile.Click += new System.EventHandler(this.btnSelectFile_Click);
            //
            // lblRows
            //
            this.lblRows.AutoSize = true;
            this.lblRows.Location = new System.Drawing.Point(22, 127);
            this.lblRows.Text = "1ファイルあたりのデータ行数:";
            //
            // cmbRows
            //
            this.cmbRows.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRows.Items.AddRange(new object[] { "1,000,000行（Excel）", "500,000行", "100,000行", "任意入力" });
            this.cmbRows.Location = new System.Drawing.Point(205, 124);
            this.cmbRows.Size = new System.Drawing.Size(190, 23);
            this.cmbRows.SelectedIndexChanged += new System.EventHandler(this.settings_Changed);
            //
            // numCustomRows
            //
            this.numCustomRows.Location = new System.Drawing.Point(405, 124);
            this.numCustomRows.Maximum = new decimal(new int[] { 2000000000, 0, 0, 0 });
            this.numCustomRows.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numCustomRows.Size = new System.Drawing.Size(187, 23);
            this.numCustomRows.ThousandsSeparator = true;
            this.numCustomRows.ValueChanged += new System.EventHandler(this.settings_Changed);
            //
            // chkCopyHeader
            //
            this.chkCopyHeader.AutoSize = true;
            this.chkCopyHeader.Checked = true;
            this.chkCopyHeader.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCopyHeader.Location = new System.Drawing.Point(22, 163);
            this.chkCopyHeader.Text = "ヘッダーをすべての分割ファイルに付ける";
            this.chkCopyHeader.CheckedChanged += new System.EventHandler(this.settings_Changed);
            //
            // lblOutput
            //
            this.lblOutput.AutoSize = true;
            this.lblOutput.Location = new System.Drawing.Point(22, 202);
            this.lblOutput.Text = "出力先:";
            //
            // txtOutput
            //
            this.txtOutput.Location = new System.Drawing.Point(22, 225);
            this.txtOutput.ReadOnly = true;
            this.txtOutput.BackColor = System.Drawing.SystemColors.Window;
            this.txtOutput.Size = new System.Drawing.Size(455, 23);
            //
            // btnSelectOutput
            //
            this.btnSelectOutput.Location = new System.Drawing.Point(487, 223);
            this.btnSelectOutput.Size = new System.Drawing.Size(105, 28);
            this.btnSelectOutput.Text = "出力先変更...";
            this.btnSelectOutput.Click += new System.EventHandler(this.btnSelectOutput_Click);
            //
            // btnPreview
            //
            this.btnPreview.Enabled = false;
            this.btnPreview.Location = new System.Drawing.Point(164, 273);
            this.btnPreview.Size = new System.Drawing.Size(135, 38);
            this.btnPreview.Text = "プレビュー";
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            //
            // btnSplit
            //
            this.btnSplit.Enabled = false;
            this.btnSplit.Font = new System.Drawing.Font("Meiryo UI", 10F, System.Drawing.FontStyle.Bold);
            this.btnSplit.Location = new System.Drawing.Point(315, 273);
            this.btnSplit.Size = new System.Drawing.Size(135, 38);
            this.btnSplit.Text = "分割開始";
            this.btnSplit.Click += new System.EventHandler(this.btnSplit_Click);
            //
            // lblPreview
            //
            this.lblPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPreview.Location = new System.Drawing.Point(22, 329);
            this.lblPreview.Padding = new System.Windows.Forms.Padding(8);
            this.lblPreview.Size = new System.Drawing.Size(570, 92);
            //
            // progressBar
            //
            this.progressBar.Location = new System.Drawing.Point(22, 438);
            this.progressBar.Size = new System.Drawing.Size(570, 22);
            //
            // lblStatus
            //
            this.lblStatus.AutoEllipsis = true;
            this.lblStatus.Location = new System.Drawing.Point(22, 472);
            this.lblStatus.Size = new System.Drawing.Size(500, 36);
            this.lblStatus.Text = "元ファイルは上書きしません。";
            //
            // lblVersion
            //
            this.lblVersion.AutoSize = true;
            this.lblVersion.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblVersion.Location = new System.Drawing.Point(530, 493);
            this.lblVersion.Text = "ver 1.0.0";
            //
            // openFileDialog
            //
            this.openFileDialog.Filter = "CSVファイル (*.csv)|*.csv";
            this.openFileDialog.Title = "分割するCSVファイルを選択してください";
            //
            // folderBrowserDialog
            //
            this.folderBrowserDialog.Description = "分割ファイルの出力先を選択してください";
            //
            // MainForm
            //
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(614, 526);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CSVわける";
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.lblTitle, this.lblDrop, this.txtInput, this.btnSelectFile,
                this.lblRows, this.cmbRows, this.numCustomRows, this.chkCopyHeader,
                this.lblOutput, this.txtOutput, this.btnSelectOutput,
                this.btnPreview, this.btnSplit, this.lblPreview,
                this.progressBar, this.lblStatus, this.lblVersion
            });
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MainForm_DragEnter);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainForm_DragDrop);
            ((System.ComponentModel.ISupportInitialize)(this.numCustomRows)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblDrop;
        private System.Windows.Forms.Label lblRows;
        private System.Windows.Forms.Label lblOutput;
        private System.Windows.Forms.Label lblPreview;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.TextBox txtInput;
        private System.Windows.Forms.TextBox txtOutput;
        private System.Windows.Forms.Button btnSelectFile;
        private System.Windows.Forms.Button btnSelectOutput;
        private System.Windows.Forms.Button btnPreview;
        private System.Windows.Forms.Button btnSplit;
        private System.Windows.Forms.ComboBox cmbRows;
        private System.Windows.Forms.NumericUpDown numCustomRows;
        private System.Windows.Forms.CheckBox chkCopyHeader;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
    }
}
