namespace SalesForceRestore
{
    partial class SourceSelection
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
            this.m_lblTitle = new System.Windows.Forms.Label();
            this.m_txtSourcePath = new System.Windows.Forms.TextBox();
            this.m_btnBrowse = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_lblTitle
            // 
            this.m_lblTitle.AutoSize = true;
            this.m_lblTitle.Location = new System.Drawing.Point(48, 40);
            this.m_lblTitle.Name = "m_lblTitle";
            this.m_lblTitle.Text = "Select the location of the Salesforce backups";
            // 
            // m_txtSourcePath
            // 
            this.m_txtSourcePath.Location = new System.Drawing.Point(48, 70);
            this.m_txtSourcePath.Name = "m_txtSourcePath";
            this.m_txtSourcePath.Size = new System.Drawing.Size(560, 20);
            this.m_txtSourcePath.TabIndex = 0;
            // 
            // m_btnBrowse
            // 
            this.m_btnBrowse.Location = new System.Drawing.Point(620, 68);
            this.m_btnBrowse.Name = "m_btnBrowse";
            this.m_btnBrowse.Size = new System.Drawing.Size(75, 23);
            this.m_btnBrowse.TabIndex = 1;
            this.m_btnBrowse.Text = "Browse";
            this.m_btnBrowse.Click += new System.EventHandler(this.m_btnBrowse_Click);
            // 
            // SourceSelection
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.m_lblTitle);
            this.Controls.Add(this.m_txtSourcePath);
            this.Controls.Add(this.m_btnBrowse);
            this.Name = "SourceSelection";
            this.Size = new System.Drawing.Size(800, 465);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private System.Windows.Forms.Label m_lblTitle;
        private System.Windows.Forms.TextBox m_txtSourcePath;
        private System.Windows.Forms.Button m_btnBrowse;
    }
}
