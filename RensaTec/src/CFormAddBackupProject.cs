/*
 * Adds a project record after checking that its name is non-blank and not already taken by a live
 * project, then closes with OK.
 */
using System;
using System.Windows.Forms;
using CloudInterfaces;
using ProjectAttributes;
using ReadWriteXml;

namespace RensaTec
{
    public partial class CFormAddBackupProject : Form
    {
        private CProjectAttribute m_projectAttribute;

        public CFormAddBackupProject()
        {
            InitializeComponent();
            m_projectAttribute = CProjectAttribute.GetObject();
            this.Text = m_projectAttribute.GetProjectTitle() + " ( Add Project )";
        }

        /// <summary>
        /// The form is reused, so each opening starts on an empty name.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (this.Visible)
            {
                textBoxProjectName.Text = "";
            }
            base.OnVisibleChanged(e);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Surrounding spaces are trimmed, so "  " counts as empty and " Sales " is stored
                // as "Sales".
                string strProjectName = textBoxProjectName.Text.Trim();
                if (strProjectName == "")
                {
                    MessageBox.Show("Please enter a Project name.", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // Live project names are unique, compared lower-cased as the job wizard keys them.
                foreach (CProjectDetail projectDetail in new CReadWriteProjectInfo().ReadProjectInfo())
                {
                    // Only records whose DeleteStatus is empty take part, so a deleted project's
                    // name may be used again.
                    if (projectDetail.DeleteStatus == "" && projectDetail.ProjectName.ToLower() == strProjectName.ToLower())
                    {
                        MessageBox.Show("\"" + strProjectName + "\" Project already exists.", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                // Each new project gets a fresh GUID, and an empty DeleteStatus marks it as live.
                new CReadWriteProjectInfo().WriteProjectInfo(new CProjectDetail() { ProjectName = strProjectName, ProjectGuid = Guid.NewGuid().ToString(), DeleteStatus = "" });
                // The dialog closes only once the write has returned; an exception skips this
                // line, is logged, and leaves the dialog open.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                string strErrMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrMsg, ex.StackTrace, DateTime.Now));
            }
        }
    }
}
