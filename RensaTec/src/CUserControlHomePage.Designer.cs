namespace RensaTec
{
    partial class CUserControlHomePage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CUserControlHomePage));
            this.labelCloudStorage = new System.Windows.Forms.Label();
            this.labelUnderLine = new System.Windows.Forms.Label();
            this.panelHome = new System.Windows.Forms.Panel();
            this.pictureBoxSalesforce = new System.Windows.Forms.PictureBox();
            this.pictureBoxAzure = new System.Windows.Forms.PictureBox();
            this.pictureBoxBox = new System.Windows.Forms.PictureBox();
            this.pictureBoxDropBox = new System.Windows.Forms.PictureBox();
            this.pictureBoxAWS = new System.Windows.Forms.PictureBox();
            this.panelHome.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSalesforce)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAzure)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDropBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAWS)).BeginInit();
            this.SuspendLayout();
            // 
            // labelCloudStorage
            // 
            this.labelCloudStorage.AutoSize = true;
            this.labelCloudStorage.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCloudStorage.Location = new System.Drawing.Point(0, 11);
            this.labelCloudStorage.Name = "labelCloudStorage";
            this.labelCloudStorage.Size = new System.Drawing.Size(111, 17);
            this.labelCloudStorage.TabIndex = 3;
            this.labelCloudStorage.Text = "Cloud Storage";
            // 
            // labelUnderLine
            // 
            this.labelUnderLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelUnderLine.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelUnderLine.Location = new System.Drawing.Point(0, 31);
            this.labelUnderLine.Margin = new System.Windows.Forms.Padding(0);
            this.labelUnderLine.Name = "labelUnderLine";
            this.labelUnderLine.Size = new System.Drawing.Size(5000, 2);
            this.labelUnderLine.TabIndex = 4;
            this.labelUnderLine.Text = "                                                                        ";
            // 
            // panelHome
            // 
            this.panelHome.Controls.Add(this.pictureBoxSalesforce);
            this.panelHome.Controls.Add(this.pictureBoxAzure);
            this.panelHome.Controls.Add(this.pictureBoxBox);
            this.panelHome.Controls.Add(this.pictureBoxDropBox);
            this.panelHome.Controls.Add(this.pictureBoxAWS);
            this.panelHome.Controls.Add(this.labelUnderLine);
            this.panelHome.Controls.Add(this.labelCloudStorage);
            this.panelHome.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelHome.Location = new System.Drawing.Point(23, 0);
            this.panelHome.Name = "panelHome";
            this.panelHome.Size = new System.Drawing.Size(1194, 714);
            this.panelHome.TabIndex = 5;
            // 
            // pictureBoxSalesforce
            // 
            this.pictureBoxSalesforce.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxSalesforce.Image")));
            this.pictureBoxSalesforce.Location = new System.Drawing.Point(763, 59);
            this.pictureBoxSalesforce.Name = "pictureBoxSalesforce";
            this.pictureBoxSalesforce.Size = new System.Drawing.Size(177, 125);
            this.pictureBoxSalesforce.TabIndex = 9;
            this.pictureBoxSalesforce.TabStop = false;
            this.pictureBoxSalesforce.Click += new System.EventHandler(this.pictureBoxSalesforce_Click);
            // 
            // pictureBoxAzure
            // 
            this.pictureBoxAzure.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxAzure.Image")));
            this.pictureBoxAzure.Location = new System.Drawing.Point(573, 59);
            this.pictureBoxAzure.Name = "pictureBoxAzure";
            this.pictureBoxAzure.Size = new System.Drawing.Size(177, 125);
            this.pictureBoxAzure.TabIndex = 8;
            this.pictureBoxAzure.TabStop = false;
            this.pictureBoxAzure.Click += new System.EventHandler(this.pictureBoxAzure_Click);
            // 
            // pictureBoxBox
            // 
            this.pictureBoxBox.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxBox.Image")));
            this.pictureBoxBox.Location = new System.Drawing.Point(383, 59);
            this.pictureBoxBox.Name = "pictureBoxBox";
            this.pictureBoxBox.Size = new System.Drawing.Size(177, 125);
            this.pictureBoxBox.TabIndex = 7;
            this.pictureBoxBox.TabStop = false;
            this.pictureBoxBox.Click += new System.EventHandler(this.pictureBoxBox_Click);
            // 
            // pictureBoxDropBox
            // 
            this.pictureBoxDropBox.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxDropBox.Image")));
            this.pictureBoxDropBox.Location = new System.Drawing.Point(193, 59);
            this.pictureBoxDropBox.Name = "pictureBoxDropBox";
            this.pictureBoxDropBox.Size = new System.Drawing.Size(177, 125);
            this.pictureBoxDropBox.TabIndex = 6;
            this.pictureBoxDropBox.TabStop = false;
            this.pictureBoxDropBox.Click += new System.EventHandler(this.pictureBoxDropBox_Click);
            // 
            // pictureBoxAWS
            // 
            this.pictureBoxAWS.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxAWS.Image")));
            this.pictureBoxAWS.Location = new System.Drawing.Point(3, 59);
            this.pictureBoxAWS.Name = "pictureBoxAWS";
            this.pictureBoxAWS.Size = new System.Drawing.Size(177, 125);
            this.pictureBoxAWS.TabIndex = 5;
            this.pictureBoxAWS.TabStop = false;
            this.pictureBoxAWS.Click += new System.EventHandler(this.pictureBoxAWS_Click);
            // 
            // CUserControlHomePage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.panelHome);
            this.Name = "CUserControlHomePage";
            this.Padding = new System.Windows.Forms.Padding(23, 0, 23, 0);
            this.Size = new System.Drawing.Size(1240, 714);
            this.panelHome.ResumeLayout(false);
            this.panelHome.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSalesforce)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAzure)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDropBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAWS)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label labelCloudStorage;
        private System.Windows.Forms.Label labelUnderLine;
        private System.Windows.Forms.Panel panelHome;
        private System.Windows.Forms.PictureBox pictureBoxAzure;
        private System.Windows.Forms.PictureBox pictureBoxBox;
        private System.Windows.Forms.PictureBox pictureBoxDropBox;
        private System.Windows.Forms.PictureBox pictureBoxAWS;
        private System.Windows.Forms.PictureBox pictureBoxSalesforce;
    }
}
