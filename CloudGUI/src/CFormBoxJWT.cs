/*
 * Holds a path box and a Browse button for the JWT configuration file and signs in from it.
 * GetAuthenticatJWT reads the path on the UI thread, rejects an empty path, then hands the
 * credential to the connection's Connect; any exception is turned into an error string and logged.
 */
using System;
using System.Windows.Forms;
using CloudInterfaces;
using BoxImplementation;

namespace CloudGUI
{
    /// <summary>
    /// Box JWT sign-in: the app's JSON configuration file, as downloaded from the Box developer
    /// console, holds every key; the connection reads it.
    /// </summary>
    public class CFormBoxJWT : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private TextBox m_textBoxConfigFilePath;
        private Button m_btnBrowse;
        private Label label1;

        public CFormBoxJWT()
        {
            InitializeComponent();
        }

        private void m_btnBrowse_Click(object sender, EventArgs e)
        {
            // Only .json files are offered in the dialog.
            OpenFileDialog openFileDialog = new OpenFileDialog() { Filter = "JSON files (*.json)|*.json" };
            if (openFileDialog.ShowDialog() == DialogResult.OK)
                m_textBoxConfigFilePath.Text = openFileDialog.FileName;
        }

        /// <summary>
        /// Called on the sign-in worker thread, so the path is read through Invoke.
        /// </summary>
        public bool GetAuthenticatJWT(ICloudConnection cloudConnection, ref string rstrErr)
        {
            try
            {
                ICloudCredential cloudCredential = null;
                // Invoke runs synchronously on the UI thread, so cloudCredential is set before the
                // next line reads it.
                Invoke((MethodInvoker)(() => { cloudCredential = CloudCredential(); }));
                // The cast holds because CloudCredential always builds a CBoxCredential; a path of
                // only spaces is trimmed to "" and refused here.
                if (((CBoxCredential)cloudCredential).GetConfigFilePath() == "")
                {
                    rstrErr = "Please select the configuration file.";
                    return false;
                }
                return cloudConnection.Connect(cloudCredential, ref rstrErr, 10);
            }
            catch (Exception ex)
            {
                rstrErr = ex.Message;
                // Inner messages are appended without a separator, and the stack trace logged is
                // the innermost exception's.
                while (ex.InnerException != null) { ex = ex.InnerException; rstrErr += ex.Message; }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", rstrErr, ex.StackTrace, DateTime.Now));
            }
            return false;
        }

        public ICloudCredential CloudCredential()
        {
            CBoxCredential cBoxCredential = new CBoxCredential();
            // Trimmed so surrounding spaces from pasting do not reach the file path.
            cBoxCredential.SetConfigFilePath(m_textBoxConfigFilePath.Text.Trim());
            return cBoxCredential;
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
            this.label1 = new System.Windows.Forms.Label();
            this.m_textBoxConfigFilePath = new System.Windows.Forms.TextBox();
            this.m_btnBrowse = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(59, 12);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "Configuration File:";
            // 
            // m_textBoxConfigFilePath
            // 
            this.m_textBoxConfigFilePath.Location = new System.Drawing.Point(151, 10);
            this.m_textBoxConfigFilePath.Name = "m_textBoxConfigFilePath";
            this.m_textBoxConfigFilePath.Size = new System.Drawing.Size(324, 20);
            this.m_textBoxConfigFilePath.TabIndex = 1;
            // 
            // m_btnBrowse
            // 
            this.m_btnBrowse.Location = new System.Drawing.Point(481, 8);
            this.m_btnBrowse.Name = "m_btnBrowse";
            this.m_btnBrowse.Size = new System.Drawing.Size(75, 23);
            this.m_btnBrowse.TabIndex = 2;
            this.m_btnBrowse.Text = "Browse";
            this.m_btnBrowse.Click += new System.EventHandler(this.m_btnBrowse_Click);
            // 
            // CFormBoxJWT
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.m_btnBrowse);
            this.Controls.Add(this.m_textBoxConfigFilePath);
            this.Controls.Add(this.label1);
            this.Name = "CFormBoxJWT";
            this.Size = new System.Drawing.Size(600, 110);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
