namespace RensaTec
{
    partial class CUserControlProjectJobList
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

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CUserControlProjectJobList));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridViewJobsList = new System.Windows.Forms.DataGridView();
            this.ColumnJobName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CloudServices = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CreationDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ScheduleSummary = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnNextRunTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnLastRunTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FilterDetails = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.labelProjectName = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.btnStop = new System.Windows.Forms.Button();
            this.btnPauseResume = new System.Windows.Forms.Button();
            this.buttonAddJob = new System.Windows.Forms.Button();
            this.buttonBackupReport = new System.Windows.Forms.Button();
            this.buttonRemoveJob = new System.Windows.Forms.Button();
            this.buttonStartJob = new System.Windows.Forms.Button();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panel4 = new System.Windows.Forms.Panel();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.dataGridViewBackupSummary = new System.Windows.Forms.DataGridView();
            this.dataGridCurrentjobstatus = new System.Windows.Forms.DataGridView();
            this.panel7 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.labelLastStatus = new System.Windows.Forms.Label();
            this.timerForCurrentSummary = new System.Windows.Forms.Timer(this.components);
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuStripJobs = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.startJobToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pauseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopJobToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeJobToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.backupReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timerRefreshJobList = new System.Windows.Forms.Timer(this.components);
            this.timerForCurrentStatus = new System.Windows.Forms.Timer(this.components);
            this.imageListForBackupStatus = new System.Windows.Forms.ImageList(this.components);
            this.imageListForCurrentbackupStatus = new System.Windows.Forms.ImageList(this.components);
            this.Column4 = new System.Windows.Forms.DataGridViewImageColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Type = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewImageColumn();
            this.SourcePath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DestinationPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BackupSize = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FileCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Date = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Status = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SummaryRemark = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewJobsList)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewBackupSummary)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridCurrentjobstatus)).BeginInit();
            this.panel7.SuspendLayout();
            this.panel3.SuspendLayout();
            this.contextMenuStripJobs.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridViewJobsList
            // 
            this.dataGridViewJobsList.AllowUserToAddRows = false;
            this.dataGridViewJobsList.AllowUserToDeleteRows = false;
            this.dataGridViewJobsList.AllowUserToResizeRows = false;
            this.dataGridViewJobsList.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewJobsList.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Menu;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.Padding = new System.Windows.Forms.Padding(0, 1, 0, 2);
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Menu;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewJobsList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewJobsList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewJobsList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnJobName,
            this.CloudServices,
            this.CreationDate,
            this.ColumnStatus,
            this.ScheduleSummary,
            this.ColumnNextRunTime,
            this.ColumnLastRunTime,
            this.FilterDetails});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewJobsList.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewJobsList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewJobsList.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dataGridViewJobsList.EnableHeadersVisualStyles = false;
            this.dataGridViewJobsList.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewJobsList.MultiSelect = false;
            this.dataGridViewJobsList.Name = "dataGridViewJobsList";
            this.dataGridViewJobsList.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewJobsList.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridViewJobsList.RowHeadersVisible = false;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(188)))), ((int)(((byte)(220)))), ((int)(((byte)(244)))));
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.Black;
            this.dataGridViewJobsList.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridViewJobsList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewJobsList.Size = new System.Drawing.Size(1240, 261);
            this.dataGridViewJobsList.TabIndex = 8;
            this.dataGridViewJobsList.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewJobsList_CellMouseClick);
            this.dataGridViewJobsList.CurrentCellChanged += new System.EventHandler(this.dataGridViewJobsList_CurrentCellChanged);
            // 
            // ColumnJobName
            // 
            this.ColumnJobName.FillWeight = 28.62944F;
            this.ColumnJobName.HeaderText = "Job Name";
            this.ColumnJobName.Name = "ColumnJobName";
            this.ColumnJobName.ReadOnly = true;
            this.ColumnJobName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // CloudServices
            // 
            this.CloudServices.FillWeight = 15F;
            this.CloudServices.HeaderText = "Cloud Services";
            this.CloudServices.Name = "CloudServices";
            this.CloudServices.ReadOnly = true;
            this.CloudServices.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // CreationDate
            // 
            this.CreationDate.FillWeight = 15F;
            this.CreationDate.HeaderText = "Creation Date";
            this.CreationDate.Name = "CreationDate";
            this.CreationDate.ReadOnly = true;
            this.CreationDate.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnStatus
            // 
            this.ColumnStatus.FillWeight = 10F;
            this.ColumnStatus.HeaderText = "State";
            this.ColumnStatus.Name = "ColumnStatus";
            this.ColumnStatus.ReadOnly = true;
            this.ColumnStatus.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ScheduleSummary
            // 
            this.ScheduleSummary.FillWeight = 28.62944F;
            this.ScheduleSummary.HeaderText = "Schedule Summary";
            this.ScheduleSummary.Name = "ScheduleSummary";
            this.ScheduleSummary.ReadOnly = true;
            this.ScheduleSummary.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnNextRunTime
            // 
            this.ColumnNextRunTime.FillWeight = 15F;
            this.ColumnNextRunTime.HeaderText = "Next run on";
            this.ColumnNextRunTime.Name = "ColumnNextRunTime";
            this.ColumnNextRunTime.ReadOnly = true;
            this.ColumnNextRunTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnLastRunTime
            // 
            this.ColumnLastRunTime.FillWeight = 15F;
            this.ColumnLastRunTime.HeaderText = "Last run on";
            this.ColumnLastRunTime.Name = "ColumnLastRunTime";
            this.ColumnLastRunTime.ReadOnly = true;
            this.ColumnLastRunTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // FilterDetails
            // 
            this.FilterDetails.FillWeight = 28F;
            this.FilterDetails.HeaderText = "Filter Details";
            this.FilterDetails.Name = "FilterDetails";
            this.FilterDetails.ReadOnly = true;
            this.FilterDetails.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel6);
            this.panel1.Controls.Add(this.panel5);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1240, 32);
            this.panel1.TabIndex = 7;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.labelProjectName);
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Margin = new System.Windows.Forms.Padding(0);
            this.panel6.MinimumSize = new System.Drawing.Size(100, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(628, 30);
            this.panel6.TabIndex = 8;
            // 
            // labelProjectName
            // 
            this.labelProjectName.AutoEllipsis = true;
            this.labelProjectName.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.labelProjectName.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.labelProjectName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelProjectName.Location = new System.Drawing.Point(0, 4);
            this.labelProjectName.Name = "labelProjectName";
            this.labelProjectName.Size = new System.Drawing.Size(628, 26);
            this.labelProjectName.TabIndex = 0;
            this.labelProjectName.Text = "label1";
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.btnStop);
            this.panel5.Controls.Add(this.btnPauseResume);
            this.panel5.Controls.Add(this.buttonAddJob);
            this.panel5.Controls.Add(this.buttonBackupReport);
            this.panel5.Controls.Add(this.buttonRemoveJob);
            this.panel5.Controls.Add(this.buttonStartJob);
            this.panel5.Controls.Add(this.buttonRefresh);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel5.Location = new System.Drawing.Point(628, 0);
            this.panel5.Margin = new System.Windows.Forms.Padding(0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(612, 32);
            this.panel5.TabIndex = 0;
            // 
            // btnStop
            // 
            this.btnStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStop.Enabled = false;
            this.btnStop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnStop.Image = ((System.Drawing.Image)(resources.GetObject("btnStop.Image")));
            this.btnStop.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnStop.Location = new System.Drawing.Point(341, 0);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(75, 28);
            this.btnStop.TabIndex = 5;
            this.btnStop.Text = "Stop Job";
            this.btnStop.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnPauseResume
            // 
            this.btnPauseResume.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPauseResume.Enabled = false;
            this.btnPauseResume.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPauseResume.Image = ((System.Drawing.Image)(resources.GetObject("btnPauseResume.Image")));
            this.btnPauseResume.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnPauseResume.Location = new System.Drawing.Point(261, 0);
            this.btnPauseResume.Name = "btnPauseResume";
            this.btnPauseResume.Size = new System.Drawing.Size(75, 28);
            this.btnPauseResume.TabIndex = 4;
            this.btnPauseResume.Text = "Pause";
            this.btnPauseResume.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnPauseResume.UseVisualStyleBackColor = true;
            this.btnPauseResume.Click += new System.EventHandler(this.btnPauseResume_Click);
            // 
            // buttonAddJob
            // 
            this.buttonAddJob.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAddJob.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonAddJob.Image = ((System.Drawing.Image)(resources.GetObject("buttonAddJob.Image")));
            this.buttonAddJob.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonAddJob.Location = new System.Drawing.Point(6, 0);
            this.buttonAddJob.Name = "buttonAddJob";
            this.buttonAddJob.Size = new System.Drawing.Size(72, 28);
            this.buttonAddJob.TabIndex = 1;
            this.buttonAddJob.Text = "Add Job";
            this.buttonAddJob.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonAddJob.UseVisualStyleBackColor = true;
            this.buttonAddJob.Click += new System.EventHandler(this.buttonAddJob_Click);
            // 
            // buttonBackupReport
            // 
            this.buttonBackupReport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonBackupReport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonBackupReport.Image = ((System.Drawing.Image)(resources.GetObject("buttonBackupReport.Image")));
            this.buttonBackupReport.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonBackupReport.Location = new System.Drawing.Point(496, 0);
            this.buttonBackupReport.Name = "buttonBackupReport";
            this.buttonBackupReport.Size = new System.Drawing.Size(112, 28);
            this.buttonBackupReport.TabIndex = 7;
            this.buttonBackupReport.Text = "Backup Report";
            this.buttonBackupReport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonBackupReport.UseVisualStyleBackColor = true;
            this.buttonBackupReport.Click += new System.EventHandler(this.buttonBackupReport_Click);
            // 
            // buttonRemoveJob
            // 
            this.buttonRemoveJob.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRemoveJob.Enabled = false;
            this.buttonRemoveJob.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonRemoveJob.Image = ((System.Drawing.Image)(resources.GetObject("buttonRemoveJob.Image")));
            this.buttonRemoveJob.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonRemoveJob.Location = new System.Drawing.Point(83, 0);
            this.buttonRemoveJob.Name = "buttonRemoveJob";
            this.buttonRemoveJob.Size = new System.Drawing.Size(93, 28);
            this.buttonRemoveJob.TabIndex = 2;
            this.buttonRemoveJob.Text = "Remove Job";
            this.buttonRemoveJob.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonRemoveJob.UseVisualStyleBackColor = true;
            this.buttonRemoveJob.Click += new System.EventHandler(this.buttonRemoveJob_Click);
            // 
            // buttonStartJob
            // 
            this.buttonStartJob.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonStartJob.Enabled = false;
            this.buttonStartJob.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonStartJob.Image = ((System.Drawing.Image)(resources.GetObject("buttonStartJob.Image")));
            this.buttonStartJob.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonStartJob.Location = new System.Drawing.Point(181, 0);
            this.buttonStartJob.Name = "buttonStartJob";
            this.buttonStartJob.Size = new System.Drawing.Size(75, 28);
            this.buttonStartJob.TabIndex = 3;
            this.buttonStartJob.Text = "Start Job";
            this.buttonStartJob.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonStartJob.UseVisualStyleBackColor = true;
            this.buttonStartJob.Click += new System.EventHandler(this.buttonStartJob_Click);
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonRefresh.Image = ((System.Drawing.Image)(resources.GetObject("buttonRefresh.Image")));
            this.buttonRefresh.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonRefresh.Location = new System.Drawing.Point(421, 0);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(70, 28);
            this.buttonRefresh.TabIndex = 6;
            this.buttonRefresh.Text = "Refresh";
            this.buttonRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonRefresh.UseVisualStyleBackColor = true;
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.splitContainer1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 32);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1240, 682);
            this.panel2.TabIndex = 8;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.dataGridViewJobsList);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panel4);
            this.splitContainer1.Panel2.Controls.Add(this.panel3);
            this.splitContainer1.Size = new System.Drawing.Size(1240, 682);
            this.splitContainer1.SplitterDistance = 261;
            this.splitContainer1.TabIndex = 2;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.splitContainer2);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(0, 31);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(1240, 386);
            this.panel4.TabIndex = 1;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.dataGridViewBackupSummary);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.dataGridCurrentjobstatus);
            this.splitContainer2.Panel2.Controls.Add(this.panel7);
            this.splitContainer2.Size = new System.Drawing.Size(1240, 386);
            this.splitContainer2.SplitterDistance = 168;
            this.splitContainer2.TabIndex = 0;
            // 
            // dataGridViewBackupSummary
            // 
            this.dataGridViewBackupSummary.AllowUserToAddRows = false;
            this.dataGridViewBackupSummary.AllowUserToDeleteRows = false;
            this.dataGridViewBackupSummary.AllowUserToResizeRows = false;
            this.dataGridViewBackupSummary.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewBackupSummary.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Menu;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle5.Padding = new System.Windows.Forms.Padding(0, 1, 0, 2);
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Menu;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewBackupSummary.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            this.dataGridViewBackupSummary.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewBackupSummary.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column3,
            this.SourcePath,
            this.DestinationPath,
            this.BackupSize,
            this.FileCount,
            this.Date,
            this.Status,
            this.SummaryRemark});
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewBackupSummary.DefaultCellStyle = dataGridViewCellStyle6;
            this.dataGridViewBackupSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewBackupSummary.EnableHeadersVisualStyles = false;
            this.dataGridViewBackupSummary.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewBackupSummary.MultiSelect = false;
            this.dataGridViewBackupSummary.Name = "dataGridViewBackupSummary";
            this.dataGridViewBackupSummary.ReadOnly = true;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewBackupSummary.RowHeadersDefaultCellStyle = dataGridViewCellStyle7;
            this.dataGridViewBackupSummary.RowHeadersVisible = false;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.Color.Black;
            this.dataGridViewBackupSummary.RowsDefaultCellStyle = dataGridViewCellStyle8;
            this.dataGridViewBackupSummary.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridViewBackupSummary.Size = new System.Drawing.Size(1240, 168);
            this.dataGridViewBackupSummary.TabIndex = 10;
            // 
            // dataGridCurrentjobstatus
            // 
            this.dataGridCurrentjobstatus.AllowUserToAddRows = false;
            this.dataGridCurrentjobstatus.AllowUserToDeleteRows = false;
            this.dataGridCurrentjobstatus.AllowUserToResizeRows = false;
            this.dataGridCurrentjobstatus.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridCurrentjobstatus.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Menu;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle9.Padding = new System.Windows.Forms.Padding(0, 1, 0, 2);
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Menu;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridCurrentjobstatus.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle9;
            this.dataGridCurrentjobstatus.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridCurrentjobstatus.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column4,
            this.Column1,
            this.dataGridViewTextBoxColumn1,
            this.Type,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn3,
            this.Column2});
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle10.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle10.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridCurrentjobstatus.DefaultCellStyle = dataGridViewCellStyle10;
            this.dataGridCurrentjobstatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridCurrentjobstatus.EnableHeadersVisualStyles = false;
            this.dataGridCurrentjobstatus.Location = new System.Drawing.Point(0, 31);
            this.dataGridCurrentjobstatus.MultiSelect = false;
            this.dataGridCurrentjobstatus.Name = "dataGridCurrentjobstatus";
            this.dataGridCurrentjobstatus.ReadOnly = true;
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle11.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle11.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle11.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle11.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle11.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridCurrentjobstatus.RowHeadersDefaultCellStyle = dataGridViewCellStyle11;
            this.dataGridCurrentjobstatus.RowHeadersVisible = false;
            dataGridViewCellStyle12.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle12.SelectionForeColor = System.Drawing.Color.Black;
            this.dataGridCurrentjobstatus.RowsDefaultCellStyle = dataGridViewCellStyle12;
            this.dataGridCurrentjobstatus.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridCurrentjobstatus.Size = new System.Drawing.Size(1240, 183);
            this.dataGridCurrentjobstatus.TabIndex = 11;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.label1);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel7.Location = new System.Drawing.Point(0, 0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(1240, 31);
            this.panel7.TabIndex = 10;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(0, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(131, 15);
            this.label1.TabIndex = 9;
            this.label1.Text = "Current Backup Status:";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.labelLastStatus);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(1240, 31);
            this.panel3.TabIndex = 0;
            // 
            // labelLastStatus
            // 
            this.labelLastStatus.AutoSize = true;
            this.labelLastStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLastStatus.Location = new System.Drawing.Point(0, 8);
            this.labelLastStatus.Name = "labelLastStatus";
            this.labelLastStatus.Size = new System.Drawing.Size(114, 15);
            this.labelLastStatus.TabIndex = 9;
            this.labelLastStatus.Text = "Last Backup Status:";
            // 
            // timerForCurrentSummary
            // 
            this.timerForCurrentSummary.Interval = 5000;
            this.timerForCurrentSummary.Tick += new System.EventHandler(this.timerForCurrentSummary_Tick);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "pause-job.png");
            this.imageList.Images.SetKeyName(1, "resume-job.png");
            // 
            // contextMenuStripJobs
            // 
            this.contextMenuStripJobs.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.startJobToolStripMenuItem,
            this.pauseToolStripMenuItem,
            this.stopJobToolStripMenuItem,
            this.removeJobToolStripMenuItem,
            this.backupReportToolStripMenuItem});
            this.contextMenuStripJobs.Name = "contextMenuStripJobs";
            this.contextMenuStripJobs.Size = new System.Drawing.Size(152, 114);
            // 
            // startJobToolStripMenuItem
            // 
            this.startJobToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("startJobToolStripMenuItem.Image")));
            this.startJobToolStripMenuItem.Name = "startJobToolStripMenuItem";
            this.startJobToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.startJobToolStripMenuItem.Text = "Start Job";
            this.startJobToolStripMenuItem.Click += new System.EventHandler(this.startJobToolStripMenuItem_Click);
            // 
            // pauseToolStripMenuItem
            // 
            this.pauseToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("pauseToolStripMenuItem.Image")));
            this.pauseToolStripMenuItem.Name = "pauseToolStripMenuItem";
            this.pauseToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.pauseToolStripMenuItem.Text = "Pause";
            this.pauseToolStripMenuItem.Click += new System.EventHandler(this.pauseToolStripMenuItem_Click);
            // 
            // stopJobToolStripMenuItem
            // 
            this.stopJobToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("stopJobToolStripMenuItem.Image")));
            this.stopJobToolStripMenuItem.Name = "stopJobToolStripMenuItem";
            this.stopJobToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.stopJobToolStripMenuItem.Text = "Stop Job";
            this.stopJobToolStripMenuItem.Click += new System.EventHandler(this.stopJobToolStripMenuItem_Click);
            // 
            // removeJobToolStripMenuItem
            // 
            this.removeJobToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("removeJobToolStripMenuItem.Image")));
            this.removeJobToolStripMenuItem.Name = "removeJobToolStripMenuItem";
            this.removeJobToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.removeJobToolStripMenuItem.Text = "Remove Job";
            this.removeJobToolStripMenuItem.Click += new System.EventHandler(this.removeJobToolStripMenuItem_Click);
            // 
            // backupReportToolStripMenuItem
            // 
            this.backupReportToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("backupReportToolStripMenuItem.Image")));
            this.backupReportToolStripMenuItem.Name = "backupReportToolStripMenuItem";
            this.backupReportToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.backupReportToolStripMenuItem.Text = "Backup Report";
            this.backupReportToolStripMenuItem.Click += new System.EventHandler(this.backupReportToolStripMenuItem_Click);
            // 
            // timerRefreshJobList
            // 
            this.timerRefreshJobList.Enabled = true;
            this.timerRefreshJobList.Interval = 20000;
            this.timerRefreshJobList.Tick += new System.EventHandler(this.timerRefreshJobList_Tick);
            // 
            // timerForCurrentStatus
            // 
            this.timerForCurrentStatus.Interval = 1000;
            this.timerForCurrentStatus.Tick += new System.EventHandler(this.timerForCurrentStatus_Tick);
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
            // imageListForCurrentbackupStatus
            // 
            this.imageListForCurrentbackupStatus.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListForCurrentbackupStatus.ImageStream")));
            this.imageListForCurrentbackupStatus.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListForCurrentbackupStatus.Images.SetKeyName(0, "complete.png");
            this.imageListForCurrentbackupStatus.Images.SetKeyName(1, "failed.png");
            this.imageListForCurrentbackupStatus.Images.SetKeyName(2, "abort.png");
            this.imageListForCurrentbackupStatus.Images.SetKeyName(3, "processing.png");
            this.imageListForCurrentbackupStatus.Images.SetKeyName(4, "pause.png");
            // 
            // Column4
            // 
            this.Column4.FillWeight = 10F;
            this.Column4.HeaderText = "";
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            // 
            // Column1
            // 
            this.Column1.FillWeight = 84.729F;
            this.Column1.HeaderText = "File Path/Folder Path";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.FillWeight = 61.62109F;
            this.dataGridViewTextBoxColumn1.HeaderText = "File/Folder Name";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Type
            // 
            this.Type.FillWeight = 38.51318F;
            this.Type.HeaderText = "Type";
            this.Type.Name = "Type";
            this.Type.ReadOnly = true;
            this.Type.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.FillWeight = 50.06713F;
            this.dataGridViewTextBoxColumn2.HeaderText = "Total (File Count/ File Size)";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn3
            // 
            dataGridViewCellStyle13.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle13;
            this.dataGridViewTextBoxColumn3.FillWeight = 84.729F;
            this.dataGridViewTextBoxColumn3.HeaderText = "Processed (File Count/ File Size)";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            this.dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column2
            // 
            this.Column2.FillWeight = 38.51318F;
            this.Column2.HeaderText = "Remark";
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column3
            // 
            this.Column3.FillWeight = 10F;
            this.Column3.HeaderText = "";
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            // 
            // SourcePath
            // 
            this.SourcePath.FillWeight = 105F;
            this.SourcePath.HeaderText = "Source Path";
            this.SourcePath.Name = "SourcePath";
            this.SourcePath.ReadOnly = true;
            this.SourcePath.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // DestinationPath
            // 
            this.DestinationPath.HeaderText = "Destination Path";
            this.DestinationPath.Name = "DestinationPath";
            this.DestinationPath.ReadOnly = true;
            this.DestinationPath.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // BackupSize
            // 
            this.BackupSize.FillWeight = 30F;
            this.BackupSize.HeaderText = "Backup Size";
            this.BackupSize.Name = "BackupSize";
            this.BackupSize.ReadOnly = true;
            this.BackupSize.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // FileCount
            // 
            this.FileCount.FillWeight = 30F;
            this.FileCount.HeaderText = "Total File Count";
            this.FileCount.Name = "FileCount";
            this.FileCount.ReadOnly = true;
            this.FileCount.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Date
            // 
            this.Date.FillWeight = 35F;
            this.Date.HeaderText = "Date";
            this.Date.Name = "Date";
            this.Date.ReadOnly = true;
            this.Date.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Status
            // 
            this.Status.FillWeight = 20F;
            this.Status.HeaderText = "Status";
            this.Status.Name = "Status";
            this.Status.ReadOnly = true;
            this.Status.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // SummaryRemark
            // 
            this.SummaryRemark.FillWeight = 40F;
            this.SummaryRemark.HeaderText = "Remark";
            this.SummaryRemark.Name = "SummaryRemark";
            this.SummaryRemark.ReadOnly = true;
            this.SummaryRemark.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // CUserControlProjectJobList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.Name = "CUserControlProjectJobList";
            this.Size = new System.Drawing.Size(1240, 714);
            this.Load += new System.EventHandler(this.CUserControlProjectJobList_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewJobsList)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewBackupSummary)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridCurrentjobstatus)).EndInit();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.contextMenuStripJobs.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridViewJobsList;
        private System.Windows.Forms.Button buttonBackupReport;
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.Button buttonRemoveJob;
        private System.Windows.Forms.Button buttonStartJob;
        private System.Windows.Forms.Button buttonAddJob;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.DataGridView dataGridViewBackupSummary;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label labelProjectName;
        private System.Windows.Forms.Label labelLastStatus;
        private System.Windows.Forms.Button btnPauseResume;
        private System.Windows.Forms.Timer timerForCurrentSummary;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripJobs;
        private System.Windows.Forms.ToolStripMenuItem startJobToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pauseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeJobToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem backupReportToolStripMenuItem;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.ToolStripMenuItem stopJobToolStripMenuItem;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnJobName;
        private System.Windows.Forms.DataGridViewTextBoxColumn CloudServices;
        private System.Windows.Forms.DataGridViewTextBoxColumn CreationDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn ScheduleSummary;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnNextRunTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnLastRunTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn FilterDetails;
        private System.Windows.Forms.Timer timerRefreshJobList;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.DataGridView dataGridCurrentjobstatus;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Timer timerForCurrentStatus;
        private System.Windows.Forms.ImageList imageListForBackupStatus;
        private System.Windows.Forms.ImageList imageListForCurrentbackupStatus;
        private System.Windows.Forms.DataGridViewImageColumn Column4;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Type;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewImageColumn Column3;
        private System.Windows.Forms.DataGridViewTextBoxColumn SourcePath;
        private System.Windows.Forms.DataGridViewTextBoxColumn DestinationPath;
        private System.Windows.Forms.DataGridViewTextBoxColumn BackupSize;
        private System.Windows.Forms.DataGridViewTextBoxColumn FileCount;
        private System.Windows.Forms.DataGridViewTextBoxColumn Date;
        private System.Windows.Forms.DataGridViewTextBoxColumn Status;
        private System.Windows.Forms.DataGridViewTextBoxColumn SummaryRemark;
    }
}
