/*
 * Lets the user pick one of two authentication sub-forms with a pair of radio buttons and shows
 * the chosen one inside a bottom panel. The constructor creates both sub-forms once. The radio
 * handlers pass them to ShowForm, and the load handler checks the first radio button so a sub-form
 * is visible from the start. GetCredentialAuthenticat, CloudCredential and SaveCredential forward
 * to whichever sub-form the checked radio button selects.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CloudInterfaces;

namespace CloudGUI
{
    public class CFormAuthenticationBox : UserControl
    {
        /// <summary>
        /// Created once in the constructor and reused on every switch, so the panel is handed the
        /// same sub-form instances each time rather than new ones.
        /// </summary>
        CFormBoxJWT m_formBoxJWT;
        CFormBoxCCG m_formBoxCCG;
        IContainer components;
        RadioButton radioButtonJWT;
        RadioButton radioButtonCCG;
        Panel m_InputPanel;
        Label labelModule;
        Label labelHelpGuide;

        public CFormAuthenticationBox()
        {
            InitializeComponent();

            m_formBoxJWT = new CFormBoxJWT();
            m_formBoxCCG = new CFormBoxCCG();
        }

        /// <summary>
        /// Clearing first keeps at most one sub-form in the panel, and Fill docking sizes it to the
        /// panel. Errors are logged and not rethrown.
        /// </summary>
        void ShowForm(UserControl form)
        {
            try
            {
                form.Dock = DockStyle.Fill;
                m_InputPanel.Controls.Clear();
                m_InputPanel.Controls.Add(form);
                form.Visible = true;
            }
            catch (Exception exp)
            {
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", exp.Message, exp.StackTrace, DateTime.Now));
            }
        }

        private void radioButtonJWT_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ShowForm(m_formBoxJWT);
            }
            catch (Exception exp)
            {
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", exp.Message, exp.StackTrace, DateTime.Now));
            }
        }

        private void radioButtonCCG_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ShowForm(m_formBoxCCG);
            }
            catch (Exception exp)
            {
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", exp.Message, exp.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Returns the selected sub-form's result and error text. With neither button checked it
        /// fails with a request for details, and any exception becomes false with its message in
        /// rstrErr.
        /// </summary>
        public bool GetCredentialAuthenticat(ICloudConnection cloudConnection, ref string rstrErr)
        {
            try
            {
                if (radioButtonJWT.Checked)
                {
                    return m_formBoxJWT.GetAuthenticatJWT(cloudConnection, ref rstrErr);
                }
                else if (radioButtonCCG.Checked)
                {
                    return m_formBoxCCG.GetAuthenticatCCG(cloudConnection, ref rstrErr);
                }
                else
                {
                    rstrErr = "Please give all details.";
                    return false;
                }
            }
            catch (Exception exp)
            {
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", exp.Message, exp.StackTrace, DateTime.Now));
                rstrErr = exp.Message;
                return false;
            }
        }

        /// <summary>
        /// Setting Checked raises CheckedChanged, which puts the first sub-form into the panel when
        /// the control first loads.
        /// </summary>
        private void CFormAuthenticationBox_Load(object sender, EventArgs e)
        {
            try
            {
                radioButtonJWT.Checked = true;
            }
            catch (Exception exp)
            {
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", exp.Message, exp.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Any state other than the first button being checked falls through to the second
        /// sub-form. Null is returned only after an exception has been logged.
        /// </summary>
        public ICloudCredential CloudCredential()
        {
            try
            {
                if (radioButtonJWT.Checked)
                {
                    return m_formBoxJWT.CloudCredential();
                }
                else
                {
                    return m_formBoxCCG.CloudCredential();
                }
            }
            catch (Exception exp)
            {
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", exp.Message, exp.StackTrace, DateTime.Now));
            }
            return null;
        }

        /// <summary>
        /// Only the second sub-form persists anything, so with the first button checked this does
        /// nothing. On failure, inner exception messages are joined and the innermost stack trace
        /// is logged.
        /// </summary>
        public void SaveCredential()
        {
            try
            {
                if (radioButtonCCG.Checked)
                {
                    m_formBoxCCG.SaveCredential();
                }
            }
            catch (Exception exp)
            {
                string strMessage = exp.Message;
                while (exp.InnerException != null)
                {
                    exp = exp.InnerException;
                    strMessage += exp.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strMessage, exp.StackTrace, DateTime.Now));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// The bottom-docked 800 by 109 panel is where ShowForm places the sub-forms, and the Load
        /// handler is wired at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.radioButtonJWT = new System.Windows.Forms.RadioButton();
            this.radioButtonCCG = new System.Windows.Forms.RadioButton();
            this.m_InputPanel = new System.Windows.Forms.Panel();
            this.labelModule = new System.Windows.Forms.Label();
            this.labelHelpGuide = new System.Windows.Forms.Label();
            this.SuspendLayout();
            //
            // radioButtonJWT
            //
            this.radioButtonJWT.AutoSize = true;
            this.radioButtonJWT.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonJWT.Location = new System.Drawing.Point(63, 62);
            this.radioButtonJWT.Name = "radioButtonJWT";
            this.radioButtonJWT.Size = new System.Drawing.Size(129, 19);
            this.radioButtonJWT.TabIndex = 2;
            this.radioButtonJWT.TabStop = true;
            this.radioButtonJWT.Text = "JWT Authentication";
            this.radioButtonJWT.UseVisualStyleBackColor = true;
            this.radioButtonJWT.CheckedChanged += new System.EventHandler(this.radioButtonJWT_CheckedChanged);
            //
            // radioButtonCCG
            //
            this.radioButtonCCG.AutoSize = true;
            this.radioButtonCCG.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonCCG.Location = new System.Drawing.Point(210, 62);
            this.radioButtonCCG.Name = "radioButtonCCG";
            this.radioButtonCCG.Size = new System.Drawing.Size(130, 19);
            this.radioButtonCCG.TabIndex = 3;
            this.radioButtonCCG.TabStop = true;
            this.radioButtonCCG.Text = "CCG Authentication";
            this.radioButtonCCG.UseVisualStyleBackColor = true;
            this.radioButtonCCG.CheckedChanged += new System.EventHandler(this.radioButtonCCG_CheckedChanged);
            //
            // m_InputPanel
            //
            this.m_InputPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_InputPanel.Location = new System.Drawing.Point(0, 86);
            this.m_InputPanel.Name = "m_InputPanel";
            this.m_InputPanel.Size = new System.Drawing.Size(800, 109);
            this.m_InputPanel.TabIndex = 2;
            this.m_InputPanel.TabStop = true;
            //
            // labelModule
            //
            this.labelModule.AutoSize = true;
            this.labelModule.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelModule.Location = new System.Drawing.Point(39, 10);
            this.labelModule.Name = "labelModule";
            this.labelModule.Size = new System.Drawing.Size(185, 17);
            this.labelModule.TabIndex = 0;
            this.labelModule.Text = "Box Connection Details: ";
            //
            // labelHelpGuide
            //
            this.labelHelpGuide.AutoSize = true;
            this.labelHelpGuide.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHelpGuide.Location = new System.Drawing.Point(49, 33);
            this.labelHelpGuide.Name = "labelHelpGuide";
            this.labelHelpGuide.Size = new System.Drawing.Size(468, 15);
            this.labelHelpGuide.TabIndex = 1;
            this.labelHelpGuide.Text = "Please follow the instructions to generate the key described in the Help Guide be" +
    "low. ";
            //
            // CFormAuthenticationBox
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(250)))), ((int)(((byte)(254)))));
            this.Controls.Add(this.labelHelpGuide);
            this.Controls.Add(this.labelModule);
            this.Controls.Add(this.m_InputPanel);
            this.Controls.Add(this.radioButtonCCG);
            this.Controls.Add(this.radioButtonJWT);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Name = "CFormAuthenticationBox";
            this.Size = new System.Drawing.Size(800, 195);
            this.Load += new System.EventHandler(this.CFormAuthenticationBox_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
