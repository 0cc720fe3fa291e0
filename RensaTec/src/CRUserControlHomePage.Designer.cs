namespace RensaTec
{
    partial class CRUserControlHomePage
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CRUserControlHomePage));
            this.panelHome = new System.Windows.Forms.Panel();
            this.SalesforceBtn = new System.Windows.Forms.Button();
            this.AzureblobStorageBtn = new System.Windows.Forms.Button();
            this.BoxBtn = new System.Windows.Forms.Button();
            this.DropboxBtn = new System.Windows.Forms.Button();
            this.AwsBtn = new System.Windows.Forms.Button();
            this.labelUnderLine = new System.Windows.Forms.Label();
            this.labelCloudStorage = new System.Windows.Forms.Label();
            this.panelHome.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelHome
            // 
            this.panelHome.Controls.Add(this.SalesforceBtn);
            this.panelHome.Controls.Add(this.AzureblobStorageBtn);
            this.panelHome.Controls.Add(this.BoxBtn);
            this.panelHome.Controls.Add(this.DropboxBtn);
            this.panelHome.Controls.Add(this.AwsBtn);
            this.panelHome.Controls.Add(this.labelUnderLine);
            this.panelHome.Controls.Add(this.labelCloudStorage);
            this.panelHome.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelHome.Location = new System.Drawing.Point(23, 0);
            this.panelHome.Name = "panelHome";
            this.panelHome.Size = new System.Drawing.Size(1194, 714);
            this.panelHome.TabIndex = 6;
            // 
            // SalesforceBtn
            // 
            this.SalesforceBtn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.SalesforceBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SalesforceBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SalesforceBtn.Image = ((System.Drawing.Image)(resources.GetObject("SalesforceBtn.Image")));
            this.SalesforceBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.SalesforceBtn.Location = new System.Drawing.Point(3, 343);
            this.SalesforceBtn.Name = "SalesforceBtn";
            this.SalesforceBtn.Size = new System.Drawing.Size(230, 65);
            this.SalesforceBtn.TabIndex = 5;
            this.SalesforceBtn.Text = "Salesforce               ";
            this.SalesforceBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.SalesforceBtn.UseVisualStyleBackColor = true;
            this.SalesforceBtn.Click += new System.EventHandler(this.SalesforceBtn_Click);
            // 
            // AzureblobStorageBtn
            // 
            this.AzureblobStorageBtn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.AzureblobStorageBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AzureblobStorageBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AzureblobStorageBtn.Image = ((System.Drawing.Image)(resources.GetObject("AzureblobStorageBtn.Image")));
            this.AzureblobStorageBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.AzureblobStorageBtn.Location = new System.Drawing.Point(3, 272);
            this.AzureblobStorageBtn.Name = "AzureblobStorageBtn";
            this.AzureblobStorageBtn.Size = new System.Drawing.Size(230, 65);
            this.AzureblobStorageBtn.TabIndex = 5;
            this.AzureblobStorageBtn.Text = "Azure Blob Storage";
            this.AzureblobStorageBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.AzureblobStorageBtn.UseVisualStyleBackColor = true;
            this.AzureblobStorageBtn.Click += new System.EventHandler(this.AzureblobStorageBtn_Click);
            // 
            // BoxBtn
            // 
            this.BoxBtn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.BoxBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BoxBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BoxBtn.Image = ((System.Drawing.Image)(resources.GetObject("BoxBtn.Image")));
            this.BoxBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.BoxBtn.Location = new System.Drawing.Point(3, 201);
            this.BoxBtn.Name = "BoxBtn";
            this.BoxBtn.Size = new System.Drawing.Size(230, 65);
            this.BoxBtn.TabIndex = 5;
            this.BoxBtn.Text = "Box                           ";
            this.BoxBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BoxBtn.UseVisualStyleBackColor = true;
            this.BoxBtn.Click += new System.EventHandler(this.BoxBtn_Click);
            // 
            // DropboxBtn
            // 
            this.DropboxBtn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.DropboxBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.DropboxBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DropboxBtn.Image = ((System.Drawing.Image)(resources.GetObject("DropboxBtn.Image")));
            this.DropboxBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.DropboxBtn.Location = new System.Drawing.Point(3, 130);
            this.DropboxBtn.Name = "DropboxBtn";
            this.DropboxBtn.Size = new System.Drawing.Size(230, 65);
            this.DropboxBtn.TabIndex = 5;
            this.DropboxBtn.Text = "Dropbox                   ";
            this.DropboxBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.DropboxBtn.UseVisualStyleBackColor = true;
            this.DropboxBtn.Click += new System.EventHandler(this.DropboxBtn_Click);
            // 
            // AwsBtn
            // 
            this.AwsBtn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.AwsBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AwsBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AwsBtn.Image = ((System.Drawing.Image)(resources.GetObject("AwsBtn.Image")));
            this.AwsBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.AwsBtn.Location = new System.Drawing.Point(3, 59);
            this.AwsBtn.Name = "AwsBtn";
            this.AwsBtn.Size = new System.Drawing.Size(230, 65);
            this.AwsBtn.TabIndex = 5;
            this.AwsBtn.Text = "Amazon S3               ";
            this.AwsBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.AwsBtn.UseVisualStyleBackColor = true;
            this.AwsBtn.Click += new System.EventHandler(this.AwsBtn_Click);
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
            // CRUserControlHomePage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panelHome);
            this.Name = "CRUserControlHomePage";
            this.Padding = new System.Windows.Forms.Padding(23, 0, 23, 0);
            this.Size = new System.Drawing.Size(1240, 714);
            this.panelHome.ResumeLayout(false);
            this.panelHome.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelHome;
        private System.Windows.Forms.Label labelUnderLine;
        private System.Windows.Forms.Label labelCloudStorage;
        private System.Windows.Forms.Button SalesforceBtn;
        private System.Windows.Forms.Button AzureblobStorageBtn;
        private System.Windows.Forms.Button BoxBtn;
        private System.Windows.Forms.Button DropboxBtn;
        private System.Windows.Forms.Button AwsBtn;
    }
}
