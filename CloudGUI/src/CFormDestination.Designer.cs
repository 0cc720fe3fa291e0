namespace CloudGUI
{
    partial class CFormDestination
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
            this.radioButtonLocal = new System.Windows.Forms.RadioButton();
            this.radioButtonAWSS3 = new System.Windows.Forms.RadioButton();
            this.radioButtonAzure = new System.Windows.Forms.RadioButton();
            this.m_panelDestination = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // radioButtonLocal
            // 
            this.radioButtonLocal.AutoSize = true;
            this.radioButtonLocal.Location = new System.Drawing.Point(40, 15);
            this.radioButtonLocal.Name = "radioButtonLocal";
            this.radioButtonLocal.TabIndex = 0;
            this.radioButtonLocal.Text = "Local / Network Drive";
            this.radioButtonLocal.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButtonAWSS3
            // 
            this.radioButtonAWSS3.AutoSize = true;
            this.radioButtonAWSS3.Location = new System.Drawing.Point(240, 15);
            this.radioButtonAWSS3.Name = "radioButtonAWSS3";
            this.radioButtonAWSS3.TabIndex = 1;
            this.radioButtonAWSS3.Text = "Amazon S3";
            this.radioButtonAWSS3.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButtonAzure
            // 
            this.radioButtonAzure.AutoSize = true;
            this.radioButtonAzure.Location = new System.Drawing.Point(400, 15);
            this.radioButtonAzure.Name = "radioButtonAzure";
            this.radioButtonAzure.TabIndex = 2;
            this.radioButtonAzure.Text = "Azure Blob Storage";
            this.radioButtonAzure.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // m_panelDestination
            // 
            this.m_panelDestination.Location = new System.Drawing.Point(0, 45);
            this.m_panelDestination.Name = "m_panelDestination";
            this.m_panelDestination.Size = new System.Drawing.Size(800, 410);
            this.m_panelDestination.TabIndex = 3;
            // 
            // CFormDestination
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(245, 250, 255);
            this.Controls.Add(this.m_panelDestination);
            this.Controls.Add(this.radioButtonAzure);
            this.Controls.Add(this.radioButtonAWSS3);
            this.Controls.Add(this.radioButtonLocal);
            this.Name = "CFormDestination";
            this.Size = new System.Drawing.Size(800, 465);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RadioButton radioButtonLocal;
        private System.Windows.Forms.RadioButton radioButtonAWSS3;
        private System.Windows.Forms.RadioButton radioButtonAzure;
        private System.Windows.Forms.Panel m_panelDestination;
    }
}
