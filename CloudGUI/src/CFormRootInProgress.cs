/*
 * Shows a borderless progress window while a worker thread first authenticates the connection and
 * then fills a caller-supplied list with the root cloud objects. The Load handler starts the
 * thread, and the thread posts every label change and the final Close back to the UI thread with
 * Invoke. The outcome is kept in two fields that the worker writes. The caller reads them through
 * GetSuccessStatus once the form has closed. The window closes itself in every path: success,
 * failure of either step, or an exception.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CloudInterfaces;


namespace CloudGUI
{
    public class CFormRootInProgress : Form
    {
        /// <summary>
        /// Owned by the caller and filled in place by the enumerator, so after closing the caller's
        /// own list holds the results.
        /// </summary>
        private List<ICloudObject> m_listCloudObject;

        private ICloudObjectEnumarator m_cloudObjectEnumarator;

        private ICloudConnection m_cloudConnection;

        private CFormAuthentication m_formAuthentication;

        /// <summary>
        /// Both fields are written on the worker thread; m_strError stays null on success, because
        /// only failure paths assign it.
        /// </summary>
        private bool m_bResult;
        private string m_strError;

        private IContainer components;
        private ProgressBar progressBar;
        private Label m_labelHead;
        private Button m_btnCancel;

        public CFormRootInProgress(CFormAuthentication formAuthentication, ICloudConnection cloudConnection, ICloudObjectEnumarator cloudObjectEnumarator, List<ICloudObject> listCloudObject)
        {
            InitializeComponent();

            m_formAuthentication = formAuthentication;
            m_cloudConnection = cloudConnection;
            m_cloudObjectEnumarator = cloudObjectEnumarator;
            m_listCloudObject = listCloudObject;
        }

        /// <summary>
        ///     thread the root enumaration
        /// </summary>
        public void CFormInProgress_Load(object sender, EventArgs e)
        {
            // Starting the work from Load ensures the window handle exists, which Invoke needs.
            var threadGetObjectList = new System.Threading.Thread(LoadRootEnumaration);
            threadGetObjectList.Start();
        }

        /// <summary>
        ///     load the directory from the root
        /// </summary>
        public void LoadRootEnumaration()
        {
            string strErr;
            try
            {
                // Controls may only be touched on the UI thread; Invoke blocks the worker until
                // the label is updated.
                Invoke((MethodInvoker)(() =>
                {
                    m_labelHead.Text = "Please wait while connecting";                  
                }));

                // The same error string is reused by the second call, so a successful
                // authentication leaves it empty going into enumeration.
                strErr = "";
                var bRet = m_formAuthentication.GetAuthenticat(m_cloudConnection, ref strErr);
                m_bResult = bRet;
                if (!bRet)
                {
                    m_strError = strErr;
                    Invoke((MethodInvoker)(() =>
                    {                       
                        Close();
                    }));

                    return;
                }

                Invoke((MethodInvoker)(() =>
                {
                    m_labelHead.Text = "Please wait while loading directories";
                }));

                // Only reached when authentication succeeded; m_bResult is overwritten, so true at
                // the end means both steps passed.
                bRet = m_cloudObjectEnumarator.GetRootObjectList(m_cloudConnection, m_listCloudObject, ref strErr);
                m_bResult = bRet;
                if (!bRet)
                {
                    m_strError = strErr;
                    Invoke((MethodInvoker)(() =>
                    {
                        Close();
                    }));
                    return;
                }

                Invoke((MethodInvoker)(() =>
                {
                    Close();
                }));
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                m_bResult = false;
                // A null message becomes "", so callers get a non-null error string after an
                // exception.
                m_strError = ex.Message ?? "";

                // Invoke throws InvalidOperationException once the form's handle is gone; that
                // case is caught here.
                try
                {
                    Invoke((MethodInvoker)(() =>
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
        ///     get the success and error string 
        /// </summary>
        public bool GetSuccessStatus(ref string strErr)
        {
            try
            {
                // Before the worker finishes this returns false with a null string, so it should
                // be called only after the form has closed.
                strErr = m_strError;
                return m_bResult;
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                return false;
            }
        }

        /// <summary>
        ///     draw the boundary line
        /// </summary>
        private void CFormRootInProgress_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // The form has no border style, so this paints a one-pixel frame around the client
                // area on every repaint.
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, Color.FromArgb(0, 95, 185), ButtonBorderStyle.Solid);
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));                
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a marquee progress bar that runs without steps, and a Cancel button
        /// that is disabled and hidden. It also hooks the Load handler that starts the work and the
        /// Paint handler that draws the frame.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(CFormRootInProgress));
            progressBar = new ProgressBar();
            m_labelHead = new Label();
            m_btnCancel = new Button();
            SuspendLayout();

            progressBar.Location = new Point(12, 31);
            progressBar.Name = "progressBar";
            progressBar.Size = new Size(305, 16);
            progressBar.Style = ProgressBarStyle.Marquee;
            progressBar.TabIndex = 0;

            m_labelHead.AutoSize = true;
            m_labelHead.Location = new Point(10, 9);
            m_labelHead.Name = "m_labelHead";
            m_labelHead.Size = new Size(47, 13);
            m_labelHead.TabIndex = 1;
            m_labelHead.Text = "Working";

            m_btnCancel.BackColor = Color.White;
            m_btnCancel.Enabled = false;
            m_btnCancel.FlatAppearance.BorderColor = Color.FromArgb(0, 95, 185);
            m_btnCancel.FlatStyle = FlatStyle.Flat;
            m_btnCancel.Location = new Point(242, 50);
            m_btnCancel.Name = "m_btnCancel";
            m_btnCancel.Size = new Size(75, 23);
            m_btnCancel.TabIndex = 3;
            m_btnCancel.Text = "Cancel";
            m_btnCancel.UseVisualStyleBackColor = false;
            m_btnCancel.Visible = false;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(329, 78);
            Controls.Add(m_btnCancel);
            Controls.Add(m_labelHead);
            Controls.Add(progressBar);
            FormBorderStyle = FormBorderStyle.None;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "CFormRootInProgress";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Obveza Cloud Backup ";
            Load += CFormInProgress_Load;
            Paint += CFormRootInProgress_Paint;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
