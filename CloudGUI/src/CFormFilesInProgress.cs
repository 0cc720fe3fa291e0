/*
 * A borderless wait dialog that loads one folder's file list on a worker thread while a marquee
 * bar runs. On Load it starts FilesLoad, which sets the heading through Invoke, asks the
 * enumerator for the file objects, then closes the form on the UI thread. Outcome travels through
 * m_bResult and m_strErr, which the worker writes and the caller reads with GetSuccessStatus once
 * the form has closed.
 */
using CloudInterfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace CloudGUI
{
    public partial class CFormFilesInProgress : Form
    {
        ICloudConnection m_cloudConnection;
        ICloudObjectEnumarator m_cloudObjectEnumarator;
        /// <summary>
        /// The caller's own list object, handed straight to the enumerator; the form never reads it
        /// itself.
        /// </summary>
        List<ICloudObject> m_listCloudObject;
        ICloudObject m_cloudObject;
        /// <summary>
        /// Both written on the worker thread and read by GetSuccessStatus after the dialog closes.
        /// </summary>
        string m_strErr;
        bool m_bResult;

        public CFormFilesInProgress(ICloudConnection cloudConnection, ICloudObjectEnumarator cloudObjectEnumarator, List<ICloudObject> listCloudObject, ICloudObject cloudObject)
        {
            InitializeComponent();
            m_cloudConnection = cloudConnection;
            m_cloudObjectEnumarator = cloudObjectEnumarator;
            m_listCloudObject = listCloudObject;
            m_cloudObject = cloudObject;
        }

        private void CFormFilesInProgress_Load(object sender, EventArgs e)
        {
            try
            {
                // A separate foreground thread keeps the UI responsive during the load and keeps
                // the process alive until the enumeration returns.
                Thread threadFolderLoad = new Thread(FilesLoad);
                threadFolderLoad.Start();
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        void FilesLoad()
        {
            m_strErr = "";
            try
            {
                // Controls may only be touched on the UI thread, so the update is marshalled and
                // the worker waits for it.
                this.Invoke(new MethodInvoker(() =>
                {
                    m_labelHead.Text = "Please wait while files are loading";
                }));
                m_bResult = m_cloudObjectEnumarator.GetFileObjectList(m_cloudConnection, m_cloudObject, m_listCloudObject, ref m_strErr);
                // Closes whether or not the load succeeded; failure is reported only through
                // GetSuccessStatus.
                this.Invoke(new MethodInvoker(() =>
                {
                    Close();
                }));
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                m_bResult = false;
                m_strErr = ex.Message;
                try
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        Close();
                    }));
                }
                catch (InvalidOperationException)
                {
                    // The form is already closed or disposed; there is nothing left to close.
                }
            }
        }

        /// <summary>
        /// Before the worker runs, this returns false with null error text.
        /// </summary>
        public bool GetSuccessStatus(ref string strErr)
        {
            try
            {
                strErr = m_strErr;
                return m_bResult;
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                return false;
            }
        }

        private void CFormFilesInProgress_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // With no system border, the form draws a one-pixel frame in the cancel button's
                // blue.
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, Color.FromArgb(0, 95, 185), ButtonBorderStyle.Solid);
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }
    }
}
