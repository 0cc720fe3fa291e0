namespace RensaTec
{
    partial class CFormFileErrorList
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CFormFileErrorList));
            this.m_richTextBoxErrorDetail = new System.Windows.Forms.RichTextBox();
            this.m_CloseBtn = new System.Windows.Forms.Button();
            this.m_labelHeading = new System.Windows.Forms.Label();
            this.imageListCompanyIcon = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // m_richTextBoxErrorDetail
            // 
            this.m_richTextBoxErrorDetail.BackColor = System.Drawing.Color.White;
            this.m_richTextBoxErrorDetail.Location = new System.Drawing.Point(18, 32);
            this.m_richTextBoxErrorDetail.Name = "m_richTextBoxErrorDetail";
            this.m_richTextBoxErrorDetail.ReadOnly = true;
            this.m_richTextBoxErrorDetail.Size = new System.Drawing.Size(463, 339);
            this.m_richTextBoxErrorDetail.TabIndex = 1;
            this.m_richTextBoxErrorDetail.Text = "";
            // 
            // m_CloseBtn
            // 
            this.m_CloseBtn.BackColor = System.Drawing.Color.White;
            this.m_CloseBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_CloseBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_CloseBtn.Location = new System.Drawing.Point(406, 377);
            this.m_CloseBtn.Name = "m_CloseBtn";
            this.m_CloseBtn.Size = new System.Drawing.Size(75, 23);
            this.m_CloseBtn.TabIndex = 2;
            this.m_CloseBtn.Text = "Close";
            this.m_CloseBtn.UseVisualStyleBackColor = false;
            this.m_CloseBtn.Click += new System.EventHandler(this.m_CloseBtn_Click);
            // 
            // m_labelHeading
            // 
            this.m_labelHeading.AutoSize = true;
            this.m_labelHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_labelHeading.Location = new System.Drawing.Point(14, 8);
            this.m_labelHeading.Name = "m_labelHeading";
            this.m_labelHeading.Size = new System.Drawing.Size(113, 17);
            this.m_labelHeading.TabIndex = 0;
            this.m_labelHeading.Text = "Remark detail:";
            // 
            // imageListCompanyIcon
            // 
            this.imageListCompanyIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListCompanyIcon.ImageStream")));
            this.imageListCompanyIcon.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListCompanyIcon.Images.SetKeyName(0, "Kernel-favicon.ico");
            this.imageListCompanyIcon.Images.SetKeyName(1, "obveza-favicon-48x48.ico");
            // 
            // CFormFileErrorList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.m_CloseBtn;
            this.ClientSize = new System.Drawing.Size(495, 408);
            this.Controls.Add(this.m_richTextBoxErrorDetail);
            this.Controls.Add(this.m_CloseBtn);
            this.Controls.Add(this.m_labelHeading);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CFormFileErrorList";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "TalneVo";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RichTextBox m_richTextBoxErrorDetail;
        private System.Windows.Forms.Button m_CloseBtn;
        private System.Windows.Forms.Label m_labelHeading;
        private System.Windows.Forms.ImageList imageListCompanyIcon;
    }
}
