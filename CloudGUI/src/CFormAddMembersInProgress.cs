/*
 * Shows a borderless, centred marquee dialog while a background thread passes the member list to
 * the license validator's AddMembers, and then closes itself. Load starts the worker. The worker
 * sends its label update and Close back to the UI thread through Invoke, because controls may only
 * be touched from the thread that created them. The result and error text end up in fields that
 * GetError reads, so callers should query it only after the dialog has closed. Any exception is
 * logged with its message, stack trace and time, and its message becomes the error text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using CloudInterfaces;

namespace CloudGUI
{
    public class CFormAddMembersInProgress : Form
    {
        /// <summary>
        /// Validator that does the actual work; it is called only from the worker thread.
        /// </summary>
        private readonly ILicenseValidator m_licenseValidator;
        private readonly List<string> m_lstrMembers;
        private string m_strError = "";
        /// <summary>
        /// Starts true and changes only when AddMembers returns, so if AddMembers throws, only
        /// m_strError changes.
        /// </summary>
        private bool m_bIsValid = true;
        private IContainer components;
        private Button m_btnCancel;
        private Label m_labelHead;
        private ProgressBar progressBar;

        public CFormAddMembersInProgress(ILicenseValidator licenseValidator, List<string> lstrMembers)
        {
            InitializeComponent();
            m_licenseValidator = licenseValidator;
            m_lstrMembers = lstrMembers;
        }

        private void CFormAddMembersInProgress_Load(object sender, EventArgs e)
        {
            try
            {

                // Running the work on a separate thread keeps the UI thread free to animate the
                // marquee and repaint while AddMembers blocks.
                Thread thread = new Thread(CheckAndAddMembers);
                thread.Start();
            }
            catch (Exception exception)
            {
                CLogger.GetInstance()
                    .WriteErrorLog(
                        $" {exception.Message} {exception.StackTrace}  {DateTime.Now}");
                m_strError = exception.Message;
                Close();
            }
        }

        private void CheckAndAddMembers()
        {
            try
            {
                // Invoke runs the delegate synchronously on the UI thread; setting the label
                // directly from this thread would raise a cross-thread exception.
                Invoke((MethodInvoker)delegate
                {
                    m_labelHead.Text = "Please wait while validating members";
                });

                // Passing the field by ref lets AddMembers write its error text straight into the
                // value that GetError later returns.
                m_bIsValid = m_licenseValidator.AddMembers(m_lstrMembers, ref m_strError);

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
                m_strError = exception.Message;
                // Close gets its own guard because the exception may itself have come from an
                // Invoke on a form whose handle is gone.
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
        /// With no failure this yields empty error text and true.
        /// </summary>
        public bool GetError(ref string rstrError)
        {
            try
            {
                rstrError = m_strError;
                return m_bIsValid;
            }
            catch (Exception exception)
            {
                CLogger.GetInstance()
                    .WriteErrorLog(
                        $" {exception.Message} {exception.StackTrace}  {DateTime.Now}");
                rstrError = exception.Message;
                return false;
            }
        }

        private void CFormAddMembersInProgress_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // Draws a solid one-pixel border in the accent colour around the client area,
                // since FormBorderStyle is None and the form has no frame of its own.
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, Color.FromArgb(0, 95, 185), ButtonBorderStyle.Solid);
            }
            catch (Exception exception)
            {
                CLogger.GetInstance()
                    .WriteErrorLog(
                        $" {exception.Message} {exception.StackTrace}  {DateTime.Now}");
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the validator and member list are left
            // untouched.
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
            m_btnCancel.Location = new System.Drawing.Point(242, 50);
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
            m_labelHead.Location = new System.Drawing.Point(10, 9);
            m_labelHead.Name = "m_labelHead";
            m_labelHead.Size = new System.Drawing.Size(47, 13);
            m_labelHead.TabIndex = 8;
            m_labelHead.Text = "Working";
            // 
            // progressBar
            // 
            progressBar.Location = new System.Drawing.Point(12, 31);
            progressBar.Name = "progressBar";
            progressBar.Size = new System.Drawing.Size(305, 16);
            progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            progressBar.TabIndex = 7;
            // 
            // CFormAddMembersInProgress
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(329, 78);
            Controls.Add(m_btnCancel);
            Controls.Add(m_labelHead);
            Controls.Add(progressBar);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Name = "CFormAddMembersInProgress";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "CFormAddMembersInProgress";
            Load += new System.EventHandler(CFormAddMembersInProgress_Load);
            Paint += new System.Windows.Forms.PaintEventHandler(CFormAddMembersInProgress_Paint);
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion
    }
}
