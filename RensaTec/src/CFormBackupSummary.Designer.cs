namespace RensaTec
{
    partial class CFormBackupSummary
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CFormBackupSummary));
            this.btnExit = new System.Windows.Forms.Button();
            this.btnSaveReport = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.dataGridViewBackupSummary = new System.Windows.Forms.DataGridView();
            this.panel2 = new System.Windows.Forms.Panel();
            this.imageListCompanyIcon = new System.Windows.Forms.ImageList(this.components);
            this.imageListForBackupStatus = new System.Windows.Forms.ImageList(this.components);
            this.folderBackupStatus = new System.Windows.Forms.DataGridViewImageColumn();
            this.SourcePath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DestinationPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BackupSize = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FileCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Date = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Status = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SummaryRemark = new System.Windows.Forms.DataGridViewLinkColumn();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewBackupSummary)).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExit.Location = new System.Drawing.Point(714, 6);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(75, 23);
            this.btnExit.TabIndex = 2;
            this.btnExit.Text = "Close";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnSaveReport
            // 
            this.btnSaveReport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveReport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveReport.Location = new System.Drawing.Point(592, 6);
            this.btnSaveReport.Name = "btnSaveReport";
            this.btnSaveReport.Size = new System.Drawing.Size(116, 23);
            this.btnSaveReport.TabIndex = 1;
            this.btnSaveReport.Text = "Save Report to CSV";
            this.btnSaveReport.UseVisualStyleBackColor = true;
            this.btnSaveReport.Click += new System.EventHandler(this.btnSaveReport_Click);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.White;
            this.panel3.Controls.Add(this.btnExit);
            this.panel3.Controls.Add(this.btnSaveReport);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(5, 411);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(790, 34);
            this.panel3.TabIndex = 2;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.dataGridViewBackupSummary);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(5, 5);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(790, 406);
            this.panel4.TabIndex = 3;
            // 
            // dataGridViewBackupSummary
            // 
            this.dataGridViewBackupSummary.AllowUserToAddRows = false;
            this.dataGridViewBackupSummary.AllowUserToDeleteRows = false;
            this.dataGridViewBackupSummary.AllowUserToResizeRows = false;
            this.dataGridViewBackupSummary.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewBackupSummary.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Menu;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.Padding = new System.Windows.Forms.Padding(0, 1, 0, 2);
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Menu;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewBackupSummary.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewBackupSummary.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewBackupSummary.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.folderBackupStatus,
            this.SourcePath,
            this.DestinationPath,
            this.BackupSize,
            this.FileCount,
            this.Date,
            this.Status,
            this.SummaryRemark});
            this.dataGridViewBackupSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewBackupSummary.EnableHeadersVisualStyles = false;
            this.dataGridViewBackupSummary.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewBackupSummary.MultiSelect = false;
            this.dataGridViewBackupSummary.Name = "dataGridViewBackupSummary";
            this.dataGridViewBackupSummary.ReadOnly = true;
            this.dataGridViewBackupSummary.RowHeadersVisible = false;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(188)))), ((int)(((byte)(220)))), ((int)(((byte)(244)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            this.dataGridViewBackupSummary.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewBackupSummary.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridViewBackupSummary.Size = new System.Drawing.Size(790, 406);
            this.dataGridViewBackupSummary.TabIndex = 0;
            this.dataGridViewBackupSummary.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewBackupSummary_CellContentClick);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.panel4);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(5);
            this.panel2.Size = new System.Drawing.Size(800, 450);
            this.panel2.TabIndex = 8;
            // 
            // imageListCompanyIcon
            // 
            this.imageListCompanyIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListCompanyIcon.ImageStream")));
            this.imageListCompanyIcon.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListCompanyIcon.Images.SetKeyName(0, "Kernel-favicon.ico");
            this.imageListCompanyIcon.Images.SetKeyName(1, "obveza-favicon-48x48.ico");
            // 
            // imageListForBackupStatus
            // 
            this.imageListForBackupStatus.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListForBackupStatus.ImageStream")));
            this.imageListForBackupStatus.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListForBackupStatus.Images.SetKeyName(0, "complete.png");
            this.imageListForBackupStatus.Images.SetKeyName(1, "failed.png");
            this.imageListForBackupStatus.Images.SetKeyName(2, "abort.png");
            this.imageListForBackupStatus.Images.SetKeyName(3, "processing.png");
            this.imageListForBackupStatus.Images.SetKeyName(4, "pause.png");
            this.imageListForBackupStatus.Images.SetKeyName(5, "license-limit-exceed.png");
            this.imageListForBackupStatus.Images.SetKeyName(6, "abnormal-terminate.png");
            // 
            // folderBackupStatus
            // 
            this.folderBackupStatus.FillWeight = 10F;
            this.folderBackupStatus.HeaderText = "";
            this.folderBackupStatus.Name = "folderBackupStatus";
            this.folderBackupStatus.ReadOnly = true;
            // 
            // SourcePath
            // 
            this.SourcePath.FillWeight = 50.79873F;
            this.SourcePath.HeaderText = "Source Path";
            this.SourcePath.Name = "SourcePath";
            this.SourcePath.ReadOnly = true;
            this.SourcePath.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // DestinationPath
            // 
            this.DestinationPath.FillWeight = 50.79873F;
            this.DestinationPath.HeaderText = "Destination Path";
            this.DestinationPath.Name = "DestinationPath";
            this.DestinationPath.ReadOnly = true;
            this.DestinationPath.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // BackupSize
            // 
            this.BackupSize.FillWeight = 25.39936F;
            this.BackupSize.HeaderText = "Backup Size";
            this.BackupSize.Name = "BackupSize";
            this.BackupSize.ReadOnly = true;
            this.BackupSize.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // FileCount
            // 
            this.FileCount.FillWeight = 18F;
            this.FileCount.HeaderText = "Total File Count";
            this.FileCount.Name = "FileCount";
            this.FileCount.ReadOnly = true;
            this.FileCount.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Date
            // 
            this.Date.FillWeight = 18.1424F;
            this.Date.HeaderText = "Date";
            this.Date.Name = "Date";
            this.Date.ReadOnly = true;
            this.Date.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Status
            // 
            this.Status.FillWeight = 15F;
            this.Status.HeaderText = "Status";
            this.Status.Name = "Status";
            this.Status.ReadOnly = true;
            this.Status.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // SummaryRemark
            // 
            this.SummaryRemark.FillWeight = 31.82741F;
            this.SummaryRemark.HeaderText = "Remark";
            this.SummaryRemark.Name = "SummaryRemark";
            this.SummaryRemark.ReadOnly = true;
            this.SummaryRemark.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // CFormBackupSummary
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnExit;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.panel2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "CFormBackupSummary";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "TalneVo";
            this.panel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewBackupSummary)).EndInit();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Button btnSaveReport;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.DataGridView dataGridViewBackupSummary;
        private System.Windows.Forms.ImageList imageListCompanyIcon;
        private System.Windows.Forms.ImageList imageListForBackupStatus;
        private System.Windows.Forms.DataGridViewImageColumn folderBackupStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn SourcePath;
        private System.Windows.Forms.DataGridViewTextBoxColumn DestinationPath;
        private System.Windows.Forms.DataGridViewTextBoxColumn BackupSize;
        private System.Windows.Forms.DataGridViewTextBoxColumn FileCount;
        private System.Windows.Forms.DataGridViewTextBoxColumn Date;
        private System.Windows.Forms.DataGridViewTextBoxColumn Status;
        private System.Windows.Forms.DataGridViewLinkColumn SummaryRemark;
    }
}
