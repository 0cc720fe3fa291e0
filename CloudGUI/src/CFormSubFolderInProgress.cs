/*
 * Shows a small borderless progress window while the sub-folders of one cloud object are listed on
 * a worker thread. Load starts the thread, which passes the connection, the object and the
 * caller's list to the enumerator's GetSubFolderObjectList. The thread stores the result and error
 * text, then closes the form on the UI thread. The caller reads the outcome with GetSuccessStatus
 * once the form has closed.
 */
using CloudInterfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;

namespace CloudGUI
{
    public partial class CFormSubFolderInProgress : Form
    {
        CloudInterfaces.ICloudConnection m_cloudConnection = null;
        CloudInterfaces.ICloudObjectEnumarator m_cloudObjectEnumarator = null;
        List<CloudInterfaces.ICloudObject> m_listCloudObject = null;
        CloudInterfaces.ICloudObject m_cloudObject = null;

        /// <summary>
        /// Written by the worker thread and read by GetSuccessStatus; until the worker finishes
        /// they hold null and false.
        /// </summary>
        string m_strErr = null;
        bool m_bResult = false;
        public CFormSubFolderInProgress(CloudInterfaces.ICloudConnection cloudConnection, CloudInterfaces.ICloudObjectEnumarator cloudObjectEnumarator, List<CloudInterfaces.ICloudObject> listCloudObject, CloudInterfaces.ICloudObject cloudObject)
        {
            InitializeComponent();
            m_cloudConnection = cloudConnection;
            m_cloudObjectEnumarator = cloudObjectEnumarator;
            m_listCloudObject = listCloudObject;
            m_cloudObject = cloudObject;
        }

        private void CFormSubFolderInProgress_Load(object sender, EventArgs e)
        {
            // The thread is not marked as a background thread, so it runs to the end of the
            // enumeration even if the form goes away.
            Thread threadFolderExpand = new Thread(ThreadTreeViewExpand);
            threadFolderExpand.Start();
        }

        void ThreadTreeViewExpand()
        {
            try
            {
                // Controls belong to the UI thread, so the label change and Close go through
                // Invoke.
                this.Invoke((MethodInvoker)delegate ()
                {
                    m_labelHead.Text = "Please wait while folders are loading";
                });
                
                m_strErr = "";
                // The list is the caller's own object, so anything the enumerator adds to it is
                // visible to the caller after the form closes.
                m_bResult = m_cloudObjectEnumarator.GetSubFolderObjectList(m_cloudConnection, m_cloudObject, m_listCloudObject, ref m_strErr);
                this.Invoke((MethodInvoker)delegate ()
                {
                    Close();
                });
            }
            catch (Exception ex)
            {
                var obj = CLogger.GetInstance();
                obj.WriteErrorLog(String.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                // Records the failure so GetSuccessStatus reports false with the exception
                // message.
                m_bResult = false;
                m_strErr = ex.Message;
                try
                {
                    this.Invoke((MethodInvoker)delegate ()
                    {
                        Close();
                    });
                }
                catch (InvalidOperationException)
                {
                    // The form is already closed or disposed; there is nothing left to close.
                }
            }
        }

        public bool GetSuccessStatus(ref string strErr)
        {
            try
            {
                strErr = m_strErr;
                return m_bResult;
            }
            catch(Exception e)
            {
                var obj = CLogger.GetInstance();
                obj.WriteErrorLog(String.Format(" {0} {1}  {2}", e.Message, e.StackTrace, DateTime.Now));
                return false;
            }
        }

        private void CFormSubFolderInProgress_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // With no form border, this draws a solid outline around the client area in the
                // same blue as the Cancel button's border.
                ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, Color.FromArgb(0, 95, 185), ButtonBorderStyle.Solid);
            }
            catch (Exception ex)
            {
                var obj = CLogger.GetInstance();
                obj.WriteErrorLog(String.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }
    }
}
