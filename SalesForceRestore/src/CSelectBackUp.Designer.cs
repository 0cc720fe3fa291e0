namespace SalesForceRestore
{
    partial class CSelectBackUp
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
            this.m_lstBackUp = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // m_lblTitle
            // 
            this.m_lblTitle.AutoSize = true;
            this.m_lblTitle.Location = new System.Drawing.Point(48, 40);
            this.m_lblTitle.Name = "m_lblTitle";
            this.m_lblTitle.Text = "Select the backup to restore";
            // 
            // m_lstBackUp
            // 
            this.m_lstBackUp.Location = new System.Drawing.Point(48, 70);
            this.m_lstBackUp.Name = "m_lstBackUp";
            this.m_lstBackUp.Size = new System.Drawing.Size(647, 340);
            this.m_lstBackUp.TabIndex = 0;
            // 
            // CSelectBackUp
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.m_lblTitle);
            this.Controls.Add(this.m_lstBackUp);
            this.Name = "CSelectBackUp";
            this.Size = new System.Drawing.Size(800, 465);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private System.Windows.Forms.Label m_lblTitle;
        private System.Windows.Forms.ListBox m_lstBackUp;
    }
}
