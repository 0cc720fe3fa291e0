namespace RensaTec
{
    partial class CRUserControlRestorePage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CRUserControlRestorePage));
            this.panelHome = new System.Windows.Forms.Panel();
            this.SalesforceBtn = new System.Windows.Forms.Button();
            this.labelUnderLine = new System.Windows.Forms.Label();
            this.labelCloudStorage = new System.Windows.Forms.Label();
            this.panelHome.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelHome
            // 
            this.panelHome.Controls.Add(this.SalesforceBtn);
            this.panelHome.Controls.Add(this.labelUnderLine);
            this.panelHome.Controls.Add(this.labelCloudStorage);
            this.panelHome.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelHome.Location = new System.Drawing.Point(23, 0);
            this.panelHome.Name = "panelHome";
            this.panelHome.Size = new System.Drawing.Size(1194, 714);
            this.panelHome.TabIndex = 7;
            // 
            // SalesforceBtn
            // 
            this.SalesforceBtn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.SalesforceBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SalesforceBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SalesforceBtn.Image = ((System.Drawing.Image)(resources.GetObject("SalesforceBtn.Image")));
            this.SalesforceBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.SalesforceBtn.Location = new System.Drawing.Point(3, 59);
            this.SalesforceBtn.Name = "SalesforceBtn";
            this.SalesforceBtn.Size = new System.Drawing.Size(230, 65);
            this.SalesforceBtn.TabIndex = 6;
            this.SalesforceBtn.Text = "Salesforce               ";
            this.SalesforceBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.SalesforceBtn.UseVisualStyleBackColor = true;
            this.SalesforceBtn.Click += new System.EventHandler(this.SalesforceBtn_Click);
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
            // CRUserControlRestorePage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panelHome);
            this.Name = "CRUserControlRestorePage";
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
    }
}
