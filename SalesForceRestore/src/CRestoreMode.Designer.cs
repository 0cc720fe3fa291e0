namespace SalesForceRestore
{
    partial class CRestoreMode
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
            this.m_rbSkipExisting = new System.Windows.Forms.RadioButton();
            this.m_rbUpdateExisting = new System.Windows.Forms.RadioButton();
            this.m_rbCreateDuplicate = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // m_lblTitle
            // 
            this.m_lblTitle.AutoSize = true;
            this.m_lblTitle.Location = new System.Drawing.Point(48, 40);
            this.m_lblTitle.Name = "m_lblTitle";
            this.m_lblTitle.Text = "Records that already exist in Salesforce";
            // 
            // m_rbSkipExisting
            // 
            this.m_rbSkipExisting.AutoSize = true;
            this.m_rbSkipExisting.Checked = true;
            this.m_rbSkipExisting.Location = new System.Drawing.Point(48, 75);
            this.m_rbSkipExisting.Name = "m_rbSkipExisting";
            this.m_rbSkipExisting.TabIndex = 0;
            this.m_rbSkipExisting.TabStop = true;
            this.m_rbSkipExisting.Text = "Skip existing records";
            // 
            // m_rbUpdateExisting
            // 
            this.m_rbUpdateExisting.AutoSize = true;
            this.m_rbUpdateExisting.Location = new System.Drawing.Point(48, 105);
            this.m_rbUpdateExisting.Name = "m_rbUpdateExisting";
            this.m_rbUpdateExisting.TabIndex = 1;
            this.m_rbUpdateExisting.Text = "Update existing records";
            // 
            // m_rbCreateDuplicate
            // 
            this.m_rbCreateDuplicate.AutoSize = true;
            this.m_rbCreateDuplicate.Location = new System.Drawing.Point(48, 135);
            this.m_rbCreateDuplicate.Name = "m_rbCreateDuplicate";
            this.m_rbCreateDuplicate.TabIndex = 2;
            this.m_rbCreateDuplicate.Text = "Create duplicate records";
            // 
            // CRestoreMode
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.m_lblTitle);
            this.Controls.Add(this.m_rbSkipExisting);
            this.Controls.Add(this.m_rbUpdateExisting);
            this.Controls.Add(this.m_rbCreateDuplicate);
            this.Name = "CRestoreMode";
            this.Size = new System.Drawing.Size(800, 465);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private System.Windows.Forms.Label m_lblTitle;
        private System.Windows.Forms.RadioButton m_rbSkipExisting;
        private System.Windows.Forms.RadioButton m_rbUpdateExisting;
        private System.Windows.Forms.RadioButton m_rbCreateDuplicate;
    }
}
