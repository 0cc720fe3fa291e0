/*
 * A dialog that lists, as read-only text, the files that failed and the files that were renamed.
 * The constructor takes the window title and icon from the shared project attribute object. The
 * caller then passes both lists to ShowError, which adds a numbered section for each non-empty
 * list. Both methods log exceptions instead of throwing them. The Close button is also the form's
 * cancel button, so Escape closes the dialog too.
 */
using ProjectAttributes;
using CloudInterfaces;
using ReadWriteXml;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace RensaTec
{
    public partial class CFormFileErrorList : Form
    {
        CProjectAttribute m_projectAttribute;

        public CFormFileErrorList()
        {
            InitializeComponent();
            m_projectAttribute = CProjectAttribute.GetObject();
            this.Text = m_projectAttribute.GetProjectTitle();

            // The project's icon index picks an image from the designer's image list, which is
            // scaled to 48x48 and turned into the window icon.
            Bitmap ncBmp = new Bitmap(this.imageListCompanyIcon.Images[(int)m_projectAttribute.GetIconIndex()], new Size(48, 48));
            IntPtr Hicon = ncBmp.GetHicon();
            this.Icon = System.Drawing.Icon.FromHandle(Hicon);
        }

        /// <summary>
        /// Appends to the existing text rather than replacing it, so a second call adds to the
        /// first report. An empty list adds no heading, and a null list throws, which is caught and
        /// logged.
        /// </summary>
        public void ShowError(List<CErrorDetail> listError, List<CRenameFileDetail> listRename)
        {
            try
            {
                if (listError.Count > 0)
                {
                    m_richTextBoxErrorDetail.Text += "File error details:\n\n";
                    int i = 1;
                    foreach (CErrorDetail errDetail in listError)
                    {
                        // Only the file name is shown, without its folder. For two errors, the
                        // entries read "File 1:" and "File 2:".
                        m_richTextBoxErrorDetail.Text += "File "+i.ToString()+":"+ "\nFile name: " + Path.GetFileName(errDetail.FileName) + "\n\nError detail: " + errDetail.ErrorInfo + "\n\n";
                        ++i;
                    }
                   
                }
                
                if (listRename.Count > 0)
                {
                    m_richTextBoxErrorDetail.Text += "File rename details:\n\n";
                    // Numbering starts again at 1 for renames.
                    int i = 1;
                    foreach (CRenameFileDetail renameFileDetal in listRename)
                    {
                        m_richTextBoxErrorDetail.Text += "File "+i.ToString() +":"+ "\nOrignal name: " + Path.GetFileName(renameFileDetal.OldFileName) + "\nNew name: " + Path.GetFileName(renameFileDetal.NewFileName) + "\n\n";
                        ++i;
                    }
                }
            }
            catch (Exception exp)
            {
                String strErrorMessage = exp.Message;
                // The loop ends on the innermost exception, so the stack trace that gets logged
                // comes from that exception.
                while (exp.InnerException != null)
                {
                    strErrorMessage += exp.Message;
                    exp = exp.InnerException;
                }

                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, exp.StackTrace, DateTime.Now));
            }
        }

        private void m_CloseBtn_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception exp)
            {
                String strErrorMessage = exp.Message;
                while (exp.InnerException != null)
                {
                    strErrorMessage += exp.Message;
                    exp = exp.InnerException;
                }

                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, exp.StackTrace, DateTime.Now));
            }
        }
    }
}
