namespace SalesForceRestore
{
    partial class CAuthInProgress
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.m_lblMessage = new System.Windows.Forms.Label();
            this.m_progressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // m_lblMessage
            // 
            this.m_lblMessage.AutoSize = true;
            this.m_lblMessage.Location = new System.Drawing.Point(20, 20);
            this.m_lblMessage.Name = "m_lblMessage";
            this.m_lblMessage.Text = "Authenticating, please wait...";
            // 
            // m_progressBar
            // 
            this.m_progressBar.Location = new System.Drawing.Point(20, 50);
            this.m_progressBar.Name = "m_progressBar";
            this.m_progressBar.Size = new System.Drawing.Size(300, 20);
            this.m_progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // CAuthInProgress
            // 
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(340, 90);
            this.ControlBox = false;
            this.Controls.Add(this.m_lblMessage);
            this.Controls.Add(this.m_progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "CAuthInProgress";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Authentication";
            this.Shown += new System.EventHandler(this.CAuthInProgress_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private System.Windows.Forms.Label m_lblMessage;
        private System.Windows.Forms.ProgressBar m_progressBar;
    }
}
