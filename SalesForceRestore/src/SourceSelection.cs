/*
 * Lets the user choose the backup folder, either by typing it or through a folder dialog, and
 * hands it to the caller. CheckPath tests the text, warns the user when it is not usable, and
 * returns the verdict. The caller then reads the path with getPath. Both methods trim the text, so
 * surrounding spaces never reach the folder check or the returned path.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CloudInterfaces;

namespace SalesForceRestore
{
    /// <summary>
    /// First page: the folder that holds the Salesforce backups.
    /// </summary>
    public partial class SourceSelection : UserControl
    {
        public SourceSelection()
        {
            InitializeComponent();
        }

        /// <summary>
        /// True when a source folder is given and exists; otherwise tells the user why.
        /// </summary>
        public bool CheckPath(string strMessageTitle)
        {
            // Stays false on each warning branch and when an exception is caught and logged, so
            // any error counts as an invalid path.
            bool bValid = false;
            try
            {
                // Text of only spaces counts as empty. The Exists check trims, so " C:\Backups "
                // passes and getPath returns "C:\Backups".
                if (string.IsNullOrWhiteSpace(m_txtSourcePath.Text))
                {
                    MessageBox.Show("Please select the backup location.", strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else if (!Directory.Exists(m_txtSourcePath.Text.Trim()))
                {
                    MessageBox.Show("Selected backup location does not exist.", strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    bValid = true;
                }
            }
            catch (Exception ex) { string strErrMsg = ex.Message; while (ex.InnerException != null) { ex = ex.InnerException; strErrMsg += ex.Message; } CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrMsg, ex.StackTrace, DateTime.Now)); }
            return bValid;
        }

        public string getPath()
        {
            // Returns whatever the box holds, checked or not; call CheckPath first to make sure
            // the folder exists.
            return m_txtSourcePath.Text.Trim();
        }

        private void m_btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                using (FolderBrowserDialog folderBrowser = new FolderBrowserDialog())
                {
                    // Cancelling the dialog leaves the current text as it was. The using block
                    // disposes the dialog either way.
                    if (folderBrowser.ShowDialog() == DialogResult.OK)
                    {
                        // Replaces any typed path; the choice is not checked here but only when
                        // CheckPath runs.
                        m_txtSourcePath.Text = folderBrowser.SelectedPath;
                    }
                }
            }
            catch (Exception ex) { string strErrMsg = ex.Message; while (ex.InnerException != null) { ex = ex.InnerException; strErrMsg += ex.Message; } CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrMsg, ex.StackTrace, DateTime.Now)); }
        }
    }
}
