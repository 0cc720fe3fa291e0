/*
 * Edits one folder path in a reusable modal dialog. The path in effect lives in m_strTempPath,
 * which callers read and write through GetTempPath and SetTempPath. Each showing copies it into
 * the text box, and only an OK on an existing directory copies the box back, so Browse edits and
 * cancelled edits are dropped.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CloudInterfaces;
using ProjectAttributes;

namespace RensaTec
{
    public partial class CAddTempPath : Form
    {
        private CProjectAttribute m_projectAttribute;
        /// <summary>
        /// The folder jobs download into before upload; empty until set, and changed only on OK.
        /// </summary>
        private string m_strTempPath = "";

        public CAddTempPath()
        {
            InitializeComponent();
            // Supplies the title texts for the caption and the message boxes.
            m_projectAttribute = CProjectAttribute.GetObject();
            this.Text = m_projectAttribute.GetProjectTitle() + " ( Temp Path )";
        }

        /// <summary>
        /// The form is reused, so each opening shows the path in effect, not a cancelled one.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            // Only showing reloads the box; hiding leaves it alone.
            if (this.Visible)
            {
                textBoxTempPath.Text = m_strTempPath;
            }
            base.OnVisibleChanged(e);
        }

        public string GetTempPath()
        {
            return m_strTempPath;
        }

        /// <summary>
        /// Not checked here; the value simply appears in the box at the next showing.
        /// </summary>
        public void SetTempPath(string strTempPath)
        {
            m_strTempPath = strTempPath;
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
                // Opens the browser at whatever is typed in the box; a cancelled browse leaves the
                // box unchanged.
                folderBrowserDialog.SelectedPath = textBoxTempPath.Text;
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    textBoxTempPath.Text = folderBrowserDialog.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                string strErrMsg = ex.Message;
                // Messages are joined with no separator (outer "A", inner "B" gives "AB"), and
                // because ex is reassigned the logged stack trace is the innermost one's.
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrMsg, ex.StackTrace, DateTime.Now));
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Directory.Exists is false for empty or blank text, so an empty box is refused
                // too; returning without a DialogResult keeps the dialog open.
                if (!Directory.Exists(textBoxTempPath.Text))
                {
                    MessageBox.Show("Please select a valid temp path.", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                m_strTempPath = textBoxTempPath.Text;
                // Setting DialogResult closes the modal dialog, and ShowDialog returns OK to the
                // caller.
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
