/*
 * Lists backup folders under a source path and lets the user pick one. The list holds bare folder
 * names, so GetSelectedValue returns a name, not a full path.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CloudInterfaces;

namespace SalesForceRestore
{
    /// <summary>
    /// Second page: lists the Salesforce_Backup folders found in the source folder.
    /// </summary>
    public partial class CSelectBackUp : UserControl
    {
        public CSelectBackUp()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the list with the backup folders of strSourcePath. False when there is none.
        /// </summary>
        public bool Enumeratedirectory(string strSourcePath, string strMessageTitle)
        {
            bool bFound = false;
            try
            {
                m_lstBackUp.Items.Clear();
                // Only direct subfolders match because EnumerateDirectories searches the top
                // directory by default. The pattern accepts any name starting with
                // Salesforce_Backup, such as Salesforce_Backup_1.
                foreach (string strFolder in Directory.EnumerateDirectories(strSourcePath, "Salesforce_Backup*"))
                {
                    m_lstBackUp.Items.Add(Path.GetFileName(strFolder));
                }
                // If enumeration throws, for example on a missing path, the catch runs instead.
                // bFound stays false and no message box is shown.
                bFound = m_lstBackUp.Items.Count > 0;
                if (!bFound)
                {
                    MessageBox.Show("No Salesforce backup found at the selected location.", strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex) { string strErrMsg = ex.Message; while (ex.InnerException != null) { ex = ex.InnerException; strErrMsg += ex.Message; } CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrMsg, ex.StackTrace, DateTime.Now)); }
            return bFound;
        }

        public bool CheckSelected(string strMessageTitle)
        {
            if (m_lstBackUp.SelectedItem == null)
            {
                MessageBox.Show("Please select a backup to restore.", strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        public string GetSelectedValue()
        {
            // Call CheckSelected first, because this reads SelectedItem with no null check and
            // ToString on null throws.
            return m_lstBackUp.SelectedItem.ToString();
        }
    }
}
