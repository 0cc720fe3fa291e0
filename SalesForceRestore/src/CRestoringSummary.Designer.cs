namespace SalesForceRestore
{
    partial class CRestoringSummary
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
            this.m_dgSummary = new System.Windows.Forms.DataGridView();
            this.m_lblLogPath = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgSummary)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lblTitle
            // 
            this.m_lblTitle.AutoSize = true;
            this.m_lblTitle.Location = new System.Drawing.Point(20, 15);
            this.m_lblTitle.Name = "m_lblTitle";
            this.m_lblTitle.Text = "Restore summary";
            // 
            // m_dgSummary
            // 
            this.m_dgSummary.AllowUserToAddRows = false;
            this.m_dgSummary.AllowUserToDeleteRows = false;
            this.m_dgSummary.BackgroundColor = System.Drawing.Color.White;
            this.m_dgSummary.Columns.Add("ObjectName", "Object Name");
            this.m_dgSummary.Columns.Add("ObjectType", "Type");
            this.m_dgSummary.Columns.Add("TotalCount", "Total");
            this.m_dgSummary.Columns.Add("SucessCount", "Success");
            this.m_dgSummary.Columns.Add("UpdateCount", "Updated");
            this.m_dgSummary.Columns.Add("SkipCount", "Skipped");
            this.m_dgSummary.Columns.Add("FailCount", "Failed");
            this.m_dgSummary.Columns.Add("Status", "Status");
            this.m_dgSummary.Columns.Add("Error", "Error");
            this.m_dgSummary.Location = new System.Drawing.Point(20, 40);
            this.m_dgSummary.Name = "m_dgSummary";
            this.m_dgSummary.ReadOnly = true;
            this.m_dgSummary.RowHeadersVisible = false;
            this.m_dgSummary.Size = new System.Drawing.Size(760, 380);
            this.m_dgSummary.TabIndex = 0;
            // 
            // m_lblLogPath
            // 
            this.m_lblLogPath.AutoSize = true;
            this.m_lblLogPath.Location = new System.Drawing.Point(20, 430);
            this.m_lblLogPath.Name = "m_lblLogPath";
            // 
            // CRestoringSummary
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.m_lblTitle);
            this.Controls.Add(this.m_dgSummary);
            this.Controls.Add(this.m_lblLogPath);
            this.Name = "CRestoringSummary";
            this.Size = new System.Drawing.Size(800, 465);
            ((System.ComponentModel.ISupportInitialize)(this.m_dgSummary)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private System.Windows.Forms.Label m_lblTitle;
        private System.Windows.Forms.DataGridView m_dgSummary;
        private System.Windows.Forms.Label m_lblLogPath;
    }
}
