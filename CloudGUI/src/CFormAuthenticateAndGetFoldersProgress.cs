/*
 * Shows a borderless progress dialog while a worker thread first connects to a cloud store and
 * then loads its root folder list into a list supplied by the caller. The destination type selects
 * the S3 or Azure Blob path in both steps. In each step the credential is cast to the matching
 * concrete type, or the matching enumerator is created. The steps run strictly in order, and the
 * first failure sets the success flag to false and closes the dialog without running later steps.
 * Label updates and Close reach the UI thread through Invoke. After the dialog closes,
 * GetSuccessStatus reports the flag and the last error text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using AzureBlobImplementation;
using CloudInterfaces;
using S3Implementation;

namespace CloudGUI
{
    public class CFormAuthenticateAndGetFoldersProgress : Form
    {
        /// <summary>
        /// Cast in CreateConnection to CS3Credential or CAzureBlobCredential according to
        /// m_DestinationType; a non-matching object makes the cast throw, which is caught, logged
        /// and turned into error text.
        /// </summary>
        private readonly ICloudCredential m_CloudCredential;
        /// <summary>
        /// The same connection object is connected first and then handed to the enumerator, so
        /// enumeration depends on the state left by Connect.
        /// </summary>
        private readonly ICloudConnection m_CloudConnection;
        private readonly EnumDestinationType m_DestinationType;
        /// <summary>
        /// The caller's own list, filled in place by the enumerator, so the caller sees the loaded
        /// folders once the dialog closes.
        /// </summary>
        private readonly List<ICloudObject> m_CloudObjects;
        /// <summary>
        /// Holds whatever error text a Connect or GetRootObjectList call, or a caught exception,
        /// last wrote; it stays null if none of them wrote anything.
        /// </summary>
        private string m_strErrMsg;
        /// <summary>
        /// Defaults to false, so reading the status before the worker finishes reports failure.
        /// </summary>
        private bool m_bIsSuccessFull;
        private IContainer components;
        private Button m_btnCancel;
        private Label m_labelHead;
        private ProgressBar progressBar;

        public CFormAuthenticateAndGetFoldersProgress(ICloudCredential cloudCredential,
            ICloudConnection cloudConnection, EnumDestinationType destinationType,
            List<ICloudObject> cloudObjects)
        {
            InitializeComponent();
            m_CloudCredential = cloudCredential;
            m_CloudConnection = cloudConnection;
            m_DestinationType = destinationType;
            m_CloudObjects = cloudObjects;
        }

        private void CFormAuthenticateAndGetFoldersProgress_Load(object sender, EventArgs e)
        {
            // The blocking network calls run off the UI thread, so the marquee keeps animating.
            Thread thread = new Thread(CreateConnetionAndEnumrateFolders);
            thread.Start();
        }

        private void CFormAuthenticateAndGetFoldersProgress_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, Color.FromArgb(0, 95, 185),
                    ButtonBorderStyle.Solid);
            }
            catch (Exception exception)
            {
                CLogger.GetInstance()
                    .WriteErrorLog(
                        $" {exception.Message} {exception.StackTrace}  {DateTime.Now}");
            }
        }

        private bool CreateConnection()
        {
            try
            {
                // For a destination type other than these two, neither branch runs and the method
                // returns true without connecting.
                if (m_DestinationType == EnumDestinationType.BackupToAWSS3)
                {
                    CS3Credential cs3Credential = (CS3Credential)m_CloudCredential;
                    if (!m_CloudConnection.Connect(cs3Credential, ref m_strErrMsg, 10)) return false;
                }
                else if (m_DestinationType == EnumDestinationType.backupToAzureBlobStorage)
                {
                    CAzureBlobCredential azureBlobCredential = (CAzureBlobCredential)m_CloudCredential;
                    if (!m_CloudConnection.Connect(azureBlobCredential, ref m_strErrMsg, 10))
                    {
                        return false;
                    }
                }
            }
            catch (Exception exception)
            {
                CLogger.GetInstance()
                    .WriteErrorLog(
                        $" {exception.Message} {exception.StackTrace}  {DateTime.Now}");
                m_strErrMsg = exception.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates a fresh enumerator on each call and asks it to fill m_CloudObjects from the
        /// connection; it must run only after CreateConnection has succeeded. An unmatched
        /// destination type returns true and leaves the list unchanged.
        /// </summary>
        private bool EnumrateFolders()
        {
            try
            {
                if (m_DestinationType == EnumDestinationType.BackupToAWSS3)
                {
                    CS3ObjectEnumarator s3ObjectEnumarator = new CS3ObjectEnumarator();
                    if (!s3ObjectEnumarator.GetRootObjectList(m_CloudConnection, m_CloudObjects, ref m_strErrMsg))
                        return false;
                }
                else if (m_DestinationType == EnumDestinationType.backupToAzureBlobStorage)
                {
                    CAzureBlobObjectEnumrator azureBlobObjectEnumrator = new CAzureBlobObjectEnumrator();
                    if (!azureBlobObjectEnumrator.GetRootObjectList(m_CloudConnection, m_CloudObjects, ref m_strErrMsg))
                        return false;
                }
            }
            catch (Exception exception)
            {
                CLogger.GetInstance()
                    .WriteErrorLog(
                        $" {exception.Message} {exception.StackTrace}  {DateTime.Now}");
                m_strErrMsg = exception.Message;
                return false;
            }

            return true;
        }

        private void CreateConnetionAndEnumrateFolders()
        {
            try
            {
                // The label text is set through Invoke because this method runs on the worker
                // thread.
                Invoke((MethodInvoker)delegate
               {
                   m_labelHead.Text = "Please wait while connecting";
               });

                // A failed connection stops the sequence here, so enumeration is never attempted
                // and the caller's list stays as it was.
                if (CreateConnection() != true)
                {
                    m_bIsSuccessFull = false;
                    Invoke((MethodInvoker)delegate
                   {
                       Close();
                   });
                    return;
                }

                Invoke((MethodInvoker)delegate
               {
                   m_labelHead.Text = "Please wait while loading directories";
               });

                if (EnumrateFolders() != true)
                {
                    m_bIsSuccessFull = false;
                    Invoke((MethodInvoker)delegate
                   {
                       Close();
                   });
                    return;
                }

                // The flag is set before the synchronous Close, so the caller resumes after the
                // dialog closes and reads true.
                m_bIsSuccessFull = true;
                Invoke((MethodInvoker)delegate
               {
                   Close();
               });
            }
            catch (Exception exception)
            {
                CLogger.GetInstance()
                    .WriteErrorLog(
                        $" {exception.Message} {exception.StackTrace}  {DateTime.Now}");
                m_bIsSuccessFull = false;
                m_strErrMsg = exception.Message;
                // Close is guarded separately because the exception may have come from an Invoke
                // on a form that is already closed or disposed.
                try
                {
                    Invoke((MethodInvoker)delegate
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

        /// <summary>
        /// Returns the success flag and copies the stored error text into the ref argument; call it
        /// after the dialog has closed so the worker has finished writing both.
        /// </summary>
        public bool GetSuccessStatus(ref string strErrMsg)
        {
            try
            {
                strErrMsg = m_strErrMsg;
                return m_bIsSuccessFull;
            }
            catch (Exception exception)
            {
                CLogger.GetInstance()
                    .WriteErrorLog(
                        $" {exception.Message} {exception.StackTrace}  {DateTime.Now}");
                return false;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            m_btnCancel = new System.Windows.Forms.Button();
            m_labelHead = new System.Windows.Forms.Label();
            progressBar = new System.Windows.Forms.ProgressBar();
            SuspendLayout();
            // 
            // m_btnCancel
            // 
            m_btnCancel.BackColor = System.Drawing.Color.White;
            m_btnCancel.Enabled = false;
            m_btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 95, 185);
            m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            m_btnCancel.Location = new System.Drawing.Point(243, 48);
            m_btnCancel.Name = "m_btnCancel";
            m_btnCancel.Size = new System.Drawing.Size(75, 23);
            m_btnCancel.TabIndex = 9;
            m_btnCancel.Text = "Cancel";
            m_btnCancel.UseVisualStyleBackColor = false;
            m_btnCancel.Visible = false;
            // 
            // m_labelHead
            // 
            m_labelHead.AutoSize = true;
            m_labelHead.Location = new System.Drawing.Point(11, 7);
            m_labelHead.Name = "m_labelHead";
            m_labelHead.Size = new System.Drawing.Size(47, 13);
            m_labelHead.TabIndex = 8;
            m_labelHead.Text = "Working";
            // 
            // progressBar
            // 
            progressBar.Location = new System.Drawing.Point(13, 29);
            progressBar.Name = "progressBar";
            progressBar.Size = new System.Drawing.Size(305, 16);
            progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            progressBar.TabIndex = 7;
            // 
            // CFormAuthenticateAndGetFoldersProgress
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.White;
            ClientSize = new System.Drawing.Size(329, 78);
            Controls.Add(m_btnCancel);
            Controls.Add(m_labelHead);
            Controls.Add(progressBar);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Name = "CFormAuthenticateAndGetFoldersProgress";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "CFormAuthenticateAndGetFoldersProgress";
            Load += new System.EventHandler(CFormAuthenticateAndGetFoldersProgress_Load);
            Paint += new System.Windows.Forms.PaintEventHandler(CFormAuthenticateAndGetFoldersProgress_Paint);
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion
    }
}
