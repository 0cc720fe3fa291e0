namespace SalesForceRestore
{
    partial class CSelectProcess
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
            this.m_rbData = new System.Windows.Forms.RadioButton();
            this.m_rbMetadata = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // m_lblTitle
            // 
            this.m_lblTitle.AutoSize = true;
            this.m_lblTitle.Location = new System.Drawing.Point(48, 40);
            this.m_lblTitle.Name = "m_lblTitle";
            this.m_lblTitle.Text = "Select what to restore";
            // 
            // m_rbData
            // 
            this.m_rbData.AutoSize = true;
            this.m_rbData.Checked = true;
            this.m_rbData.Location = new System.Drawing.Point(48, 75);
            this.m_rbData.Name = "m_rbData";
            this.m_rbData.TabIndex = 0;
            this.m_rbData.TabStop = true;
            this.m_rbData.Text = "Data";
            // 
            // m_rbMetadata
            // 
            this.m_rbMetadata.AutoSize = true;
            this.m_rbMetadata.Location = new System.Drawing.Point(48, 105);
            this.m_rbMetadata.Name = "m_rbMetadata";
            this.m_rbMetadata.TabIndex = 1;
            this.m_rbMetadata.Text = "Metadata";
            // 
            // CSelectProcess
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.m_lblTitle);
            this.Controls.Add(this.m_rbData);
            this.Controls.Add(this.m_rbMetadata);
            this.Name = "CSelectProcess";
            this.Size = new System.Drawing.Size(800, 465);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private System.Windows.Forms.Label m_lblTitle;
        private System.Windows.Forms.RadioButton m_rbData;
        private System.Windows.Forms.RadioButton m_rbMetadata;
    }
}
