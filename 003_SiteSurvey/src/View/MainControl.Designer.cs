namespace SiteSurvey.View
{
    partial class MainControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gbOutputfile = new System.Windows.Forms.GroupBox();
            this.cbOutputFormat = new System.Windows.Forms.ComboBox();
            this.tbFolderName = new System.Windows.Forms.TextBox();
            this.tbFileName = new System.Windows.Forms.TextBox();
            this.lblFormat = new System.Windows.Forms.Label();
            this.lblFolder = new System.Windows.Forms.Label();
            this.lblFileName = new System.Windows.Forms.Label();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.gbSurveyControl = new System.Windows.Forms.GroupBox();
            this.btnStop = new System.Windows.Forms.Button();
            this.btnRssi = new System.Windows.Forms.Button();
            this.btnSite = new System.Windows.Forms.Button();
            this.btnStart = new System.Windows.Forms.Button();
            this.gbHistory = new System.Windows.Forms.GroupBox();
            this.lvHistory = new System.Windows.Forms.ListView();
            this.SampleNumber = new System.Windows.Forms.ColumnHeader();
            this.Timestamp = new System.Windows.Forms.ColumnHeader();
            this.Type = new System.Windows.Forms.ColumnHeader();
            this.Latitude = new System.Windows.Forms.ColumnHeader();
            this.Longitude = new System.Windows.Forms.ColumnHeader();
            this.Altitude = new System.Windows.Forms.ColumnHeader();
            this.LevelOfConfidence = new System.Windows.Forms.ColumnHeader();
            this.RssiSignal = new System.Windows.Forms.ColumnHeader();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.gbOutputfile.SuspendLayout();
            this.gbSurveyControl.SuspendLayout();
            this.gbHistory.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // gbOutputfile
            // 
            this.gbOutputfile.Controls.Add(this.cbOutputFormat);
            this.gbOutputfile.Controls.Add(this.tbFolderName);
            this.gbOutputfile.Controls.Add(this.tbFileName);
            this.gbOutputfile.Controls.Add(this.lblFormat);
            this.gbOutputfile.Controls.Add(this.lblFolder);
            this.gbOutputfile.Controls.Add(this.lblFileName);
            this.gbOutputfile.Controls.Add(this.btnBrowse);
            this.gbOutputfile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbOutputfile.Location = new System.Drawing.Point(3, 13);
            this.gbOutputfile.Name = "gbOutputfile";
            this.gbOutputfile.Size = new System.Drawing.Size(295, 120);
            this.gbOutputfile.TabIndex = 0;
            this.gbOutputfile.TabStop = false;
            this.gbOutputfile.Text = "Output File";
            // 
            // cbOutputFormat
            // 
            this.cbOutputFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbOutputFormat.FormattingEnabled = true;
            this.cbOutputFormat.Items.AddRange(new object[] {
            ".KML (Google Earth)",
            ".GPX (GIS Softwares)",
            ".CSV (Excel)"});
            this.cbOutputFormat.Location = new System.Drawing.Point(71, 86);
            this.cbOutputFormat.Name = "cbOutputFormat";
            this.cbOutputFormat.Size = new System.Drawing.Size(207, 21);
            this.cbOutputFormat.TabIndex = 2;
            this.cbOutputFormat.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cbOutputFormat_KeyDown);
            this.cbOutputFormat.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cbOutputFormat_KeyPress);
            this.cbOutputFormat.Leave += new System.EventHandler(this.cbOutputFormat_Leave);
            // 
            // tbFolderName
            // 
            this.tbFolderName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbFolderName.Location = new System.Drawing.Point(71, 55);
            this.tbFolderName.MaxLength = 25;
            this.tbFolderName.Name = "tbFolderName";
            this.tbFolderName.ReadOnly = true;
            this.tbFolderName.Size = new System.Drawing.Size(163, 20);
            this.tbFolderName.TabIndex = 6;
            this.tbFolderName.TabStop = false;
            // 
            // tbFileName
            // 
            this.tbFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbFileName.Location = new System.Drawing.Point(71, 22);
            this.tbFileName.MaxLength = 25;
            this.tbFileName.Name = "tbFileName";
            this.tbFileName.Size = new System.Drawing.Size(207, 20);
            this.tbFileName.TabIndex = 0;
            this.tbFileName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbFileName_KeyPress);
            // 
            // lblFormat
            // 
            this.lblFormat.AutoSize = true;
            this.lblFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormat.Location = new System.Drawing.Point(13, 89);
            this.lblFormat.Name = "lblFormat";
            this.lblFormat.Size = new System.Drawing.Size(42, 13);
            this.lblFormat.TabIndex = 5;
            this.lblFormat.Text = "Format:";
            // 
            // lblFolder
            // 
            this.lblFolder.AutoSize = true;
            this.lblFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFolder.Location = new System.Drawing.Point(13, 58);
            this.lblFolder.Name = "lblFolder";
            this.lblFolder.Size = new System.Drawing.Size(39, 13);
            this.lblFolder.TabIndex = 4;
            this.lblFolder.Text = "Folder:";
            // 
            // lblFileName
            // 
            this.lblFileName.AutoSize = true;
            this.lblFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFileName.Location = new System.Drawing.Point(13, 25);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(52, 13);
            this.lblFileName.TabIndex = 3;
            this.lblFileName.Text = "Filename:";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBrowse.Image = global::SiteSurvey.Properties.Resources.icon_browseFile;
            this.btnBrowse.Location = new System.Drawing.Point(240, 46);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(38, 36);
            this.btnBrowse.TabIndex = 1;
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // gbSurveyControl
            // 
            this.gbSurveyControl.Controls.Add(this.btnStop);
            this.gbSurveyControl.Controls.Add(this.btnRssi);
            this.gbSurveyControl.Controls.Add(this.btnSite);
            this.gbSurveyControl.Controls.Add(this.btnStart);
            this.gbSurveyControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbSurveyControl.Location = new System.Drawing.Point(304, 13);
            this.gbSurveyControl.Name = "gbSurveyControl";
            this.gbSurveyControl.Size = new System.Drawing.Size(475, 120);
            this.gbSurveyControl.TabIndex = 1;
            this.gbSurveyControl.TabStop = false;
            this.gbSurveyControl.Text = "Survey Control";
            // 
            // btnStop
            // 
            this.btnStop.Enabled = false;
            this.btnStop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStop.Image = global::SiteSurvey.Properties.Resources.F8_stop;
            this.btnStop.Location = new System.Drawing.Point(362, 20);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(106, 92);
            this.btnStop.TabIndex = 6;
            this.btnStop.Tag = "F8";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnRssi
            // 
            this.btnRssi.Enabled = false;
            this.btnRssi.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRssi.ForeColor = System.Drawing.Color.Blue;
            this.btnRssi.Image = global::SiteSurvey.Properties.Resources.F7_sampleRssi;
            this.btnRssi.Location = new System.Drawing.Point(241, 20);
            this.btnRssi.Name = "btnRssi";
            this.btnRssi.Size = new System.Drawing.Size(115, 92);
            this.btnRssi.TabIndex = 5;
            this.btnRssi.Tag = "F7";
            this.btnRssi.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnRssi.UseVisualStyleBackColor = true;
            this.btnRssi.Click += new System.EventHandler(this.btnRssi_Click);
            // 
            // btnSite
            // 
            this.btnSite.Enabled = false;
            this.btnSite.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSite.Image = global::SiteSurvey.Properties.Resources.F6_mark;
            this.btnSite.Location = new System.Drawing.Point(120, 20);
            this.btnSite.Name = "btnSite";
            this.btnSite.Size = new System.Drawing.Size(115, 92);
            this.btnSite.TabIndex = 4;
            this.btnSite.Tag = "F6";
            this.btnSite.UseVisualStyleBackColor = true;
            this.btnSite.Click += new System.EventHandler(this.btnSite_Click);
            // 
            // btnStart
            // 
            this.btnStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStart.Image = global::SiteSurvey.Properties.Resources.F5_start;
            this.btnStart.Location = new System.Drawing.Point(8, 20);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(106, 92);
            this.btnStart.TabIndex = 3;
            this.btnStart.Tag = "F5";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // gbHistory
            // 
            this.gbHistory.Controls.Add(this.lvHistory);
            this.gbHistory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbHistory.Location = new System.Drawing.Point(3, 140);
            this.gbHistory.Name = "gbHistory";
            this.gbHistory.Size = new System.Drawing.Size(776, 266);
            this.gbHistory.TabIndex = 2;
            this.gbHistory.TabStop = false;
            this.gbHistory.Text = "Survey History";
            // 
            // lvHistory
            // 
            this.lvHistory.AutoArrange = false;
            this.lvHistory.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.SampleNumber,
            this.Timestamp,
            this.Type,
            this.Latitude,
            this.Longitude,
            this.Altitude,
            this.LevelOfConfidence,
            this.RssiSignal});
            this.lvHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvHistory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lvHistory.ForeColor = System.Drawing.Color.Black;
            this.lvHistory.FullRowSelect = true;
            this.lvHistory.GridLines = true;
            this.lvHistory.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvHistory.LabelWrap = false;
            this.lvHistory.Location = new System.Drawing.Point(3, 16);
            this.lvHistory.Name = "lvHistory";
            this.lvHistory.ShowGroups = false;
            this.lvHistory.Size = new System.Drawing.Size(770, 247);
            this.lvHistory.TabIndex = 7;
            this.lvHistory.TabStop = false;
            this.lvHistory.UseCompatibleStateImageBehavior = false;
            this.lvHistory.View = global::System.Windows.Forms.View.Details;
            // 
            // SampleNumber
            // 
            this.SampleNumber.Text = "#";
            this.SampleNumber.Width = 30;
            // 
            // Timestamp
            // 
            this.Timestamp.Text = "Time";
            this.Timestamp.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.Timestamp.Width = 152;
            // 
            // Type
            // 
            this.Type.Text = "Type";
            this.Type.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.Type.Width = 51;
            // 
            // Latitude
            // 
            this.Latitude.Text = "Latitude";
            this.Latitude.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.Latitude.Width = 102;
            // 
            // Longitude
            // 
            this.Longitude.Text = "Longitude";
            this.Longitude.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.Longitude.Width = 102;
            // 
            // Altitude
            // 
            this.Altitude.Text = "Altitude ({0})";
            this.Altitude.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.Altitude.Width = 85;
            // 
            // LevelOfConfidence
            // 
            this.LevelOfConfidence.Text = "GPS Conf. Level (%)";
            this.LevelOfConfidence.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.LevelOfConfidence.Width = 129;
            // 
            // RssiSignal
            // 
            this.RssiSignal.Text = "RSSI (dBm)";
            this.RssiSignal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.RssiSignal.Width = 96;
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // MainControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbHistory);
            this.Controls.Add(this.gbSurveyControl);
            this.Controls.Add(this.gbOutputfile);
            this.Name = "MainControl";
            this.Size = new System.Drawing.Size(783, 411);
            this.Load += new System.EventHandler(this.MainControl_Load);
            this.gbOutputfile.ResumeLayout(false);
            this.gbOutputfile.PerformLayout();
            this.gbSurveyControl.ResumeLayout(false);
            this.gbHistory.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbOutputfile;
        private System.Windows.Forms.GroupBox gbSurveyControl;
        private System.Windows.Forms.GroupBox gbHistory;
        private System.Windows.Forms.TextBox tbFileName;
        private System.Windows.Forms.Label lblFormat;
        private System.Windows.Forms.Label lblFolder;
        private System.Windows.Forms.Label lblFileName;
        private System.Windows.Forms.ComboBox cbOutputFormat;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.TextBox tbFolderName;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Button btnRssi;
        private System.Windows.Forms.Button btnSite;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.ListView lvHistory;
        private System.Windows.Forms.ColumnHeader SampleNumber;
        private System.Windows.Forms.ColumnHeader Type;
        private System.Windows.Forms.ColumnHeader RssiSignal;
        private System.Windows.Forms.ColumnHeader Latitude;
        private System.Windows.Forms.ColumnHeader Longitude;
        private System.Windows.Forms.ColumnHeader LevelOfConfidence;
        private System.Windows.Forms.ColumnHeader Timestamp;
        private System.Windows.Forms.ColumnHeader Altitude;
        private System.Windows.Forms.ErrorProvider errorProvider;
    }
}
