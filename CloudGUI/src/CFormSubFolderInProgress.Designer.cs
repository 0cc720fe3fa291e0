namespace CloudGUI
{
    partial class CFormSubFolderInProgress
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CFormSubFolderInProgress));
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.m_labelHead = new System.Windows.Forms.Label();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 31);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(305, 16);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 1;
            // 
            // m_labelHead
            // 
            this.m_labelHead.AutoSize = true;
            this.m_labelHead.Location = new System.Drawing.Point(10, 9);
            this.m_labelHead.Name = "m_labelHead";
            this.m_labelHead.Size = new System.Drawing.Size(47, 13);
            this.m_labelHead.TabIndex = 2;
            this.m_labelHead.Text = "Working";
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.BackColor = System.Drawing.Color.White;
            this.m_btnCancel.Enabled = false;
            this.m_btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 95, 185);
            this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_btnCancel.Location = new System.Drawing.Point(242, 50);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 5;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = false;
            this.m_btnCancel.Visible = false;
            // 
            // CFormSubFolderInProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(329, 78);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_labelHead);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CFormSubFolderInProgress";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Obveza Cloud Backup ";
            this.Load += new System.EventHandler(this.CFormSubFolderInProgress_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.CFormSubFolderInProgress_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label m_labelHead;
        private System.Windows.Forms.Button m_btnCancel;
    }
}
