/*
 * Lets the user choose a backup folder by typing a path or by picking one in the Windows Shell
 * folder dialog, which copies its result into the text box. Callers read the choice through
 * GetDestinationPath, which checks it against the file system.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Shell32;
using CloudInterfaces;

namespace CloudGUI
{
    public class CBrowseDestination : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private TextBox m_TestBoxDestinationPath;
        private Button BrowseBtn;
        private GroupBox groupBox1;
        private Label label3;

        #region Constructor

        public CBrowseDestination()
        {
            InitializeComponent();
        }

        #endregion

        #region User Event Handler
        private void BrowseBtn_Click(object sender, EventArgs e)
        {

            try
            {
                Shell shell = new Shell();
                Folder folder = shell.BrowseForFolder(
                    this.Handle.ToInt32(),
                    "Select local drive or network drive",
                    81,
                    0);



                // Cancelling the dialog yields null, which leaves the text box unchanged.
                if (folder == null)
                {
                    return;
                }

                // The folder's Self item supplies its full path.
                FolderItem retItem = ((Folder3)folder).Self;

                m_TestBoxDestinationPath.Text = retItem.Path;
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the user sees no message.
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        #endregion
        /// <summary>
        /// Returns "" when the box is empty, the text when it names an existing directory, and null
        /// otherwise. For example, an entered "C:\missing" yields null.
        /// </summary>
        public string GetDestinationPath()
        {
            if (m_TestBoxDestinationPath.Text == "")
            {
                return "";
            }
            if (System.IO.Directory.Exists(m_TestBoxDestinationPath.Text))
            {
                return m_TestBoxDestinationPath.Text;
            }
            return null;
        }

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
            this.label1 = new Label();
            this.m_TestBoxDestinationPath = new TextBox();
            this.BrowseBtn = new Button();
            this.groupBox1 = new GroupBox();
            this.label3 = new Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(18, 49);
            this.label1.Name = "label1";
            this.label1.Size = new Size(63, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Destination:";
            // 
            // m_TestBoxDestinationPath
            // 
            this.m_TestBoxDestinationPath.Location = new Point(87, 46);
            this.m_TestBoxDestinationPath.MaxLength = 255;
            this.m_TestBoxDestinationPath.Name = "m_TestBoxDestinationPath";
            this.m_TestBoxDestinationPath.Size = new Size(531, 20);
            this.m_TestBoxDestinationPath.TabIndex = 1;
            // 
            // BrowseBtn
            // 
            this.BrowseBtn.BackColor = Color.White;
            this.BrowseBtn.FlatAppearance.BorderColor = SystemColors.ActiveCaption;
            this.BrowseBtn.FlatStyle = FlatStyle.Flat;
            this.BrowseBtn.Location = new Point(624, 44);
            this.BrowseBtn.Name = "BrowseBtn";
            this.BrowseBtn.Size = new Size(75, 23);
            this.BrowseBtn.TabIndex = 2;
            this.BrowseBtn.Text = "Browse";
            this.BrowseBtn.UseVisualStyleBackColor = false;
            this.BrowseBtn.Click += new EventHandler(this.BrowseBtn_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.m_TestBoxDestinationPath);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.BrowseBtn);
            this.groupBox1.Location = new Point(37, 21);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(713, 80);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Backup Path";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(18, 25);
            this.label3.Name = "label3";
            this.label3.Size = new Size(339, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "Please browse and select the location where you want to take backup";
            // 
            // CBrowseDestination
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(245, 250, 255);
            this.Controls.Add(this.groupBox1);
            this.Name = "CBrowseDestination";
            this.Size = new Size(800, 147);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
