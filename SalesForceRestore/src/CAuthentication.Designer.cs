namespace SalesForceRestore
{
    partial class CAuthentication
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
            this.m_lblDomainUrl = new System.Windows.Forms.Label();
            this.m_lblClientId = new System.Windows.Forms.Label();
            this.m_lblClientSecret = new System.Windows.Forms.Label();
            this.m_txtDomainUrl = new System.Windows.Forms.TextBox();
            this.m_txtClientId = new System.Windows.Forms.TextBox();
            this.m_txtClientSecret = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // m_lblDomainUrl
            // 
            this.m_lblDomainUrl.AutoSize = true;
            this.m_lblDomainUrl.Location = new System.Drawing.Point(48, 60);
            this.m_lblDomainUrl.Name = "m_lblDomainUrl";
            this.m_lblDomainUrl.Text = "Domain URL";
            // 
            // m_lblClientId
            // 
            this.m_lblClientId.AutoSize = true;
            this.m_lblClientId.Location = new System.Drawing.Point(48, 100);
            this.m_lblClientId.Name = "m_lblClientId";
            this.m_lblClientId.Text = "Client ID";
            // 
            // m_lblClientSecret
            // 
            this.m_lblClientSecret.AutoSize = true;
            this.m_lblClientSecret.Location = new System.Drawing.Point(48, 140);
            this.m_lblClientSecret.Name = "m_lblClientSecret";
            this.m_lblClientSecret.Text = "Client Secret";
            // 
            // m_txtDomainUrl
            // 
            this.m_txtDomainUrl.Location = new System.Drawing.Point(160, 57);
            this.m_txtDomainUrl.Name = "m_txtDomainUrl";
            this.m_txtDomainUrl.Size = new System.Drawing.Size(450, 20);
            this.m_txtDomainUrl.TabIndex = 0;
            // 
            // m_txtClientId
            // 
            this.m_txtClientId.Location = new System.Drawing.Point(160, 97);
            this.m_txtClientId.Name = "m_txtClientId";
            this.m_txtClientId.Size = new System.Drawing.Size(450, 20);
            this.m_txtClientId.TabIndex = 1;
            // 
            // m_txtClientSecret
            // 
            this.m_txtClientSecret.Location = new System.Drawing.Point(160, 137);
            this.m_txtClientSecret.Name = "m_txtClientSecret";
            this.m_txtClientSecret.PasswordChar = '*';
            this.m_txtClientSecret.Size = new System.Drawing.Size(450, 20);
            this.m_txtClientSecret.TabIndex = 2;
            // 
            // CAuthentication
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.m_lblDomainUrl);
            this.Controls.Add(this.m_lblClientId);
            this.Controls.Add(this.m_lblClientSecret);
            this.Controls.Add(this.m_txtDomainUrl);
            this.Controls.Add(this.m_txtClientId);
            this.Controls.Add(this.m_txtClientSecret);
            this.Name = "CAuthentication";
            this.Size = new System.Drawing.Size(800, 465);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private System.Windows.Forms.Label m_lblDomainUrl;
        private System.Windows.Forms.Label m_lblClientId;
        private System.Windows.Forms.Label m_lblClientSecret;
        private System.Windows.Forms.TextBox m_txtDomainUrl;
        private System.Windows.Forms.TextBox m_txtClientId;
        private System.Windows.Forms.TextBox m_txtClientSecret;
    }
}
