namespace CloudGUI
{
    partial class CFormFileAndFolderEnumeration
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
            this.m_labelHeading = new System.Windows.Forms.Label();
            this.m_treeView = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // m_labelHeading
            // 
            this.m_labelHeading.AutoSize = true;
            this.m_labelHeading.Location = new System.Drawing.Point(37, 12);
            this.m_labelHeading.Name = "m_labelHeading";
            this.m_labelHeading.Size = new System.Drawing.Size(150, 13);
            this.m_labelHeading.TabIndex = 0;
            // 
            // m_treeView
            // 
            this.m_treeView.CheckBoxes = true;
            this.m_treeView.Location = new System.Drawing.Point(37, 35);
            this.m_treeView.Name = "m_treeView";
            this.m_treeView.Size = new System.Drawing.Size(716, 410);
            this.m_treeView.TabIndex = 1;
            this.m_treeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.m_treeView_BeforeExpand);
            this.m_treeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.m_treeView_AfterCheck);
            // 
            // CFormFileAndFolderEnumeration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.m_treeView);
            this.Controls.Add(this.m_labelHeading);
            this.Name = "CFormFileAndFolderEnumeration";
            this.Size = new System.Drawing.Size(800, 465);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label m_labelHeading;
        private System.Windows.Forms.TreeView m_treeView;
    }
}
