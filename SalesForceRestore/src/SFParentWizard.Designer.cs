namespace SalesForceRestore
{
    partial class SFParentWizard
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SFParentWizard));
            this.MainPanel = new System.Windows.Forms.Panel();
            this.m_btnNext = new System.Windows.Forms.Button();
            this.m_btnBack = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.imageListCompanyIcon = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // MainPanel
            // 
            this.MainPanel.BackColor = System.Drawing.Color.White;
            this.MainPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.MainPanel.Location = new System.Drawing.Point(0, 0);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.Size = new System.Drawing.Size(800, 465);
            this.MainPanel.TabIndex = 0;
            // 
            // m_btnNext
            // 
            this.m_btnNext.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(95)))), ((int)(((byte)(185)))));
            this.m_btnNext.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(95)))), ((int)(((byte)(185)))));
            this.m_btnNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_btnNext.ForeColor = System.Drawing.Color.White;
            this.m_btnNext.Location = new System.Drawing.Point(604, 470);
            this.m_btnNext.Name = "m_btnNext";
            this.m_btnNext.Size = new System.Drawing.Size(75, 23);
            this.m_btnNext.TabIndex = 2;
            this.m_btnNext.Text = "Next >";
            this.m_btnNext.UseVisualStyleBackColor = false;
            this.m_btnNext.Click += new System.EventHandler(this.m_btnNext_Click);
            this.m_btnNext.MouseLeave += new System.EventHandler(this.m_btnNext_MouseLeave);
            this.m_btnNext.MouseHover += new System.EventHandler(this.m_btnNext_MouseHover);
            // 
            // m_btnBack
            // 
            this.m_btnBack.BackColor = System.Drawing.Color.White;
            this.m_btnBack.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(95)))), ((int)(((byte)(185)))));
            this.m_btnBack.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_btnBack.Location = new System.Drawing.Point(523, 469);
            this.m_btnBack.Name = "m_btnBack";
            this.m_btnBack.Size = new System.Drawing.Size(75, 23);
            this.m_btnBack.TabIndex = 1;
            this.m_btnBack.Text = "< Back";
            this.m_btnBack.UseVisualStyleBackColor = false;
            this.m_btnBack.Click += new System.EventHandler(this.m_btnBack_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.BackColor = System.Drawing.Color.White;
            this.m_btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(95)))), ((int)(((byte)(185)))));
            this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_btnCancel.Location = new System.Drawing.Point(685, 470);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 3;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = false;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            this.m_btnCancel.MouseLeave += new System.EventHandler(this.m_btnCancel_MouseLeave);
            this.m_btnCancel.MouseHover += new System.EventHandler(this.m_btnCancel_MouseHover);
            //
            //imageListCompanyIcon 
            //
            this.imageListCompanyIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListCompanyIcon.ImageStream")));
            this.imageListCompanyIcon.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListCompanyIcon.Images.SetKeyName(0, "Kernel-favicon.ico");
            this.imageListCompanyIcon.Images.SetKeyName(1, "obveza-favicon-48x48.ico");
            // 
            // SFParentWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(800, 500);
            this.Controls.Add(this.m_btnNext);
            this.Controls.Add(this.m_btnBack);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.MainPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SFParentWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Kernel Salesforce Restore";
            this.Load += new System.EventHandler(this.SFParentWizard_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SFParentWizard_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Panel MainPanel;
        private System.Windows.Forms.Button m_btnNext;
        private System.Windows.Forms.Button m_btnBack;
        public System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.ImageList imageListCompanyIcon;
    }
}
