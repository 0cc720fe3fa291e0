namespace Kernel_Salesforce_GUI
{
    partial class SalesforceParenrWizard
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

        private System.Windows.Forms.Label NewLabel(string strText, int nTop)
        {
            return new System.Windows.Forms.Label() { AutoSize = true, Location = new System.Drawing.Point(59, nTop + 3), Text = strText };
        }

        private void InitializeComponent()
        {
            this.m_mainPanel = new System.Windows.Forms.Panel();
            this.m_panelSignIn = new System.Windows.Forms.Panel();
            this.m_textBoxClientId = new System.Windows.Forms.TextBox();
            this.m_textBoxClientSecret = new System.Windows.Forms.TextBox();
            this.m_textBoxDomainUrl = new System.Windows.Forms.TextBox();
            this.m_btnBack = new System.Windows.Forms.Button();
            this.m_btnNext = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_panelSignIn
            // 
            this.m_textBoxClientId.Location = new System.Drawing.Point(171, 40);
            this.m_textBoxClientId.Size = new System.Drawing.Size(400, 20);
            this.m_textBoxClientSecret.Location = new System.Drawing.Point(171, 72);
            this.m_textBoxClientSecret.PasswordChar = '*';
            this.m_textBoxClientSecret.Size = new System.Drawing.Size(400, 20);
            this.m_textBoxDomainUrl.Location = new System.Drawing.Point(171, 104);
            this.m_textBoxDomainUrl.Size = new System.Drawing.Size(400, 20);
            this.m_panelSignIn.BackColor = System.Drawing.Color.White;
            this.m_panelSignIn.Controls.Add(this.m_textBoxClientId);
            this.m_panelSignIn.Controls.Add(this.m_textBoxClientSecret);
            this.m_panelSignIn.Controls.Add(this.m_textBoxDomainUrl);
            this.m_panelSignIn.Controls.Add(NewLabel("Client ID:", 40));
            this.m_panelSignIn.Controls.Add(NewLabel("Client Secret:", 72));
            this.m_panelSignIn.Controls.Add(NewLabel("Domain URL:", 104));
            // 
            // m_mainPanel
            // 
            this.m_mainPanel.BackColor = System.Drawing.Color.White;
            this.m_mainPanel.Location = new System.Drawing.Point(0, 0);
            this.m_mainPanel.Size = new System.Drawing.Size(800, 465);
            // 
            // m_btnBack
            // 
            this.m_btnBack.Location = new System.Drawing.Point(523, 470);
            this.m_btnBack.Size = new System.Drawing.Size(75, 23);
            this.m_btnBack.Text = "< Back";
            this.m_btnBack.Click += new System.EventHandler(this.m_btnBack_Click);
            // 
            // m_btnNext
            // 
            this.m_btnNext.Location = new System.Drawing.Point(604, 470);
            this.m_btnNext.Size = new System.Drawing.Size(75, 23);
            this.m_btnNext.Click += new System.EventHandler(this.m_btnNext_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(685, 470);
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.Text = "Cancel";
            // 
            // SalesforceParenrWizard
            // 
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(800, 500);
            this.Controls.Add(this.m_mainPanel);
            this.Controls.Add(this.m_btnBack);
            this.Controls.Add(this.m_btnNext);
            this.Controls.Add(this.m_btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SalesforceParenrWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel m_mainPanel;
        private System.Windows.Forms.Panel m_panelSignIn;
        private System.Windows.Forms.TextBox m_textBoxClientId;
        private System.Windows.Forms.TextBox m_textBoxClientSecret;
        private System.Windows.Forms.TextBox m_textBoxDomainUrl;
        private System.Windows.Forms.Button m_btnBack;
        private System.Windows.Forms.Button m_btnNext;
        private System.Windows.Forms.Button m_btnCancel;
    }
}
