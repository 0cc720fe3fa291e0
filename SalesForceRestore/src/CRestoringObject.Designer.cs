namespace SalesForceRestore
{
    partial class CRestoringObject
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
            this.m_lblRestoringObject = new System.Windows.Forms.Label();
            this.m_dgRestoringObject = new System.Windows.Forms.DataGridView();
            this.m_btnStop = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgRestoringObject)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lblRestoringObject
            // 
            this.m_lblRestoringObject.AutoSize = true;
            this.m_lblRestoringObject.Location = new System.Drawing.Point(20, 15);
            this.m_lblRestoringObject.Name = "m_lblRestoringObject";
            this.m_lblRestoringObject.Text = "Restoring:";
            // 
            // m_dgRestoringObject
            // 
            this.m_dgRestoringObject.AllowUserToAddRows = false;
            this.m_dgRestoringObject.AllowUserToDeleteRows = false;
            this.m_dgRestoringObject.BackgroundColor = System.Drawing.Color.White;
            this.m_dgRestoringObject.Columns.Add("ObjectName", "Object Name");
            this.m_dgRestoringObject.Columns.Add("ObjectType", "Type");
            this.m_dgRestoringObject.Columns.Add("TotalCount", "Total");
            this.m_dgRestoringObject.Columns.Add("SucessCount", "Success");
            this.m_dgRestoringObject.Columns.Add("UpdateCount", "Updated");
            this.m_dgRestoringObject.Columns.Add("SkipCount", "Skipped");
            this.m_dgRestoringObject.Columns.Add("FailCount", "Failed");
            this.m_dgRestoringObject.Columns.Add("Status", "Status");
            this.m_dgRestoringObject.Columns.Add("Error", "Error");
            this.m_dgRestoringObject.Location = new System.Drawing.Point(20, 40);
            this.m_dgRestoringObject.Name = "m_dgRestoringObject";
            this.m_dgRestoringObject.ReadOnly = true;
            this.m_dgRestoringObject.RowHeadersVisible = false;
            this.m_dgRestoringObject.Size = new System.Drawing.Size(760, 380);
            this.m_dgRestoringObject.TabIndex = 0;
            // 
            // m_btnStop
            // 
            this.m_btnStop.Location = new System.Drawing.Point(705, 430);
            this.m_btnStop.Name = "m_btnStop";
            this.m_btnStop.Size = new System.Drawing.Size(75, 23);
            this.m_btnStop.TabIndex = 1;
            this.m_btnStop.Text = "Stop";
            this.m_btnStop.Click += new System.EventHandler(this.m_btnStop_Click);
            // 
            // CRestoringObject
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.m_lblRestoringObject);
            this.Controls.Add(this.m_dgRestoringObject);
            this.Controls.Add(this.m_btnStop);
            this.Name = "CRestoringObject";
            this.Size = new System.Drawing.Size(800, 465);
            ((System.ComponentModel.ISupportInitialize)(this.m_dgRestoringObject)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private System.Windows.Forms.Label m_lblRestoringObject;
        private System.Windows.Forms.DataGridView m_dgRestoringObject;
        private System.Windows.Forms.Button m_btnStop;
    }
}
