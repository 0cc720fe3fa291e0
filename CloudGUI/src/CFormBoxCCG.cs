/*
 * A user control that collects a client ID, client secret and enterprise ID, checks them, and
 * passes them to a cloud connection as a CBoxCredential. The three text boxes are the only shared
 * state. GetAuthenticatCCG and CloudCredential read them. LoadCredential fills them from an
 * encrypted XML file under Setting\Box beside the executable when the control loads.
 * SaveCredential writes them back to that file after asking the user, and does not ask when the
 * stored values already match. Failures are logged or reported through rstrErr, not rethrown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CloudInterfaces;
using BoxImplementation;
using System.IO;
using System.Diagnostics;
using System.Xml.Linq;
using ProjectAttributes;

namespace CloudGUI
{
    public class CFormBoxCCG : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox m_textBoxClientSecret;
        private System.Windows.Forms.TextBox m_textBoxEnterprisesId;
        private System.Windows.Forms.TextBox m_textBoxClientId;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;

        #region Constructor
        public CFormBoxCCG()
        {
            InitializeComponent();
        }
        #endregion
        #region Function

        /// <summary>
        /// Checks the fields in order (client ID, secret, enterprise ID) and returns false with a
        /// message for the first blank one. Text of only spaces counts as blank because it is
        /// trimmed first. Any exception is logged, its message is copied to rstrErr, and the method
        /// falls through to return false.
        /// </summary>
        public bool GetAuthenticatCCG(ICloudConnection cloudConnection, ref string rstrErr)
        {
            try
            {
                if(m_textBoxClientId.Text.Trim() == "")
                {
                    rstrErr = "Please enter the Client ID.";
                    return false;
                }
                if (m_textBoxClientSecret.Text.Trim() == "")
                {
                    rstrErr = "Please enter the Client Secret.";
                    return false;
                }
                if (m_textBoxEnterprisesId.Text.Trim() == "")
                {
                    rstrErr = "Please enter the Enterprise ID.";
                    return false;
                }
                CBoxCredential cBoxCredential = new CBoxCredential();
                cBoxCredential.SetClientId(m_textBoxClientId.Text.Trim());
                cBoxCredential.SetClientSecret(m_textBoxClientSecret.Text.Trim());
                cBoxCredential.SetEnterpriseId(m_textBoxEnterprisesId.Text.Trim());
                // The trimmed values go to Connect with 10 as its third argument. Its result and
                // any message it puts in rstrErr are passed straight back to the caller.
                return cloudConnection.Connect(cBoxCredential, ref rstrErr, 10);
            }
            catch (Exception exc)
            {
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", exc.Message, exc.StackTrace, DateTime.Now));
                rstrErr = exc.Message;
            }
            return false;
        }

        /// <summary>
        /// Unlike GetAuthenticatCCG, this does no blank checks, so empty strings can reach the
        /// credential. Null is returned only when building the credential throws.
        /// </summary>
        public ICloudCredential CloudCredential()
        {
            try
            {
                CBoxCredential cloudCredential = new CBoxCredential();
                cloudCredential.SetClientId(m_textBoxClientId.Text.Trim());
                cloudCredential.SetClientSecret(m_textBoxClientSecret.Text.Trim());
                cloudCredential.SetEnterpriseId(m_textBoxEnterprisesId.Text.Trim());
                return cloudCredential;
            }
            catch (Exception exc)
            {
                string strErrMsg = exc.Message;
                // Each inner exception's message is appended with no separator. Because exc is
                // reassigned, the logged stack trace belongs to the innermost exception.
                while (exc.InnerException != null)
                {
                    exc = exc.InnerException;
                    strErrMsg += exc.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrMsg, exc.StackTrace, DateTime.Now));
            }
            return null;
        }

        public void SaveCredential()
        {
            try
            {
                ReadWriteLicenseInfo readWriteRegistry = new ReadWriteLicenseInfo();
                string strModuleFolderPath = Path.GetDirectoryName(Application.ExecutablePath);
                strModuleFolderPath = Path.Combine(strModuleFolderPath, "Setting", "Box");
                if (!Directory.Exists(strModuleFolderPath))
                {
                    Directory.CreateDirectory(strModuleFolderPath);
                }

                strModuleFolderPath = Path.Combine(strModuleFolderPath, "Creden.xml");
                // These untrimmed values are the ones compared and saved, so surrounding spaces
                // are stored as typed, while GetAuthenticatCCG connects with trimmed values.
                string ClientId = m_textBoxClientId.Text;
                string ClientSecret = m_textBoxClientSecret.Text;
                string EnterprisesId = m_textBoxEnterprisesId.Text;
                if (File.Exists(strModuleFolderPath))
                {
                    XDocument xdoc = XDocument.Load(strModuleFolderPath);
                    string ClientIdEn = readWriteRegistry.Decrypt(xdoc.Root.Element("ClientId").Value, true);
                    string ClientSecretEn = readWriteRegistry.Decrypt(xdoc.Root.Element("ClientSecret").Value, true);
                    string EnterprisesIdEn = readWriteRegistry.Decrypt(xdoc.Root.Element("EnterprisesId").Value, true);
                    // When all three decrypted values equal the current text, nothing has changed
                    // and the prompt is skipped. If the file lacks one of these elements, Element
                    // returns null and reading Value throws. The catch below logs that, and
                    // nothing is saved.
                    if (ClientId == ClientIdEn && ClientSecret == ClientSecretEn && EnterprisesId == EnterprisesIdEn)
                        return;
                }

                // Answering No leaves any existing file as it was.
                if (MessageBox.Show("Do you want to save credential?", CProjectAttribute.GetObject().GetMessageTitle(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;
                // The old file is removed so the freshly built element becomes the whole file.
                if (File.Exists(strModuleFolderPath))
                {
                    File.Delete(strModuleFolderPath);
                }
                // Each value is encrypted with the same helper and flag that the Decrypt calls
                // use, so this method and LoadCredential can read the file back. Reads look up the
                // child elements by name and never check the root element's name.
                XElement SourceCredential = new XElement("SourceCredential",
                new XElement("ClientId", readWriteRegistry.Encrypt(ClientId, true)),
                new XElement("ClientSecret", readWriteRegistry.Encrypt(ClientSecret, true)),
                new XElement("EnterprisesId", readWriteRegistry.Encrypt(EnterprisesId, true)));
                SourceCredential.Save(strModuleFolderPath);
            }
            catch (Exception exc)
            {
                string strErrMsg = exc.Message;
                while (exc.InnerException != null)
                {
                    exc = exc.InnerException;
                    strErrMsg += exc.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrMsg, exc.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// The folder is created even when only reading. If the file is absent, the text boxes keep
        /// whatever they already hold.
        /// </summary>
        public void LoadCredential()
        {
            try
            {
                ReadWriteLicenseInfo readWriteRegistry = new ReadWriteLicenseInfo();
                string strModuleFolderPath = Path.GetDirectoryName(Application.ExecutablePath);
                strModuleFolderPath = Path.Combine(strModuleFolderPath, "Setting", "Box");
                if (!Directory.Exists(strModuleFolderPath))
                {
                    Directory.CreateDirectory(strModuleFolderPath);
                }

                strModuleFolderPath = Path.Combine(strModuleFolderPath, "Creden.xml");
                if (File.Exists(strModuleFolderPath))
                {
                    XDocument xdoc = XDocument.Load(strModuleFolderPath);
                    m_textBoxClientId.Text = readWriteRegistry.Decrypt(xdoc.Root.Element("ClientId").Value, true);
                    m_textBoxClientSecret.Text = readWriteRegistry.Decrypt(xdoc.Root.Element("ClientSecret").Value, true);
                    m_textBoxEnterprisesId.Text = readWriteRegistry.Decrypt(xdoc.Root.Element("EnterprisesId").Value, true);
                }
            }
            catch (Exception exc)
            {
                string strErrMsg = exc.Message;
                while (exc.InnerException != null)
                {
                    exc = exc.InnerException;
                    strErrMsg += exc.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrMsg, exc.StackTrace, DateTime.Now));
            }
        }

        #endregion

        /// <summary>
        /// LoadCredential catches its own exceptions, so this catch is a second guard around the
        /// call.
        /// </summary>
        private void CFormBoxCCG_Load(object sender, EventArgs e)
        {
            try
            {
                LoadCredential();
            }
            catch (Exception exc)
            {
                string strErrMsg = exc.Message;
                while (exc.InnerException != null)
                {
                    exc = exc.InnerException;
                    strErrMsg += exc.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrMsg, exc.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Disposes the designer container only when disposing is true and the container exists,
        /// then lets the base control release the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out three rows at y 10, 42 and 74. Each label's tab index comes just before its
        /// text box (0 then 1, 2 then 3, 4 then 5), so Tab moves through the fields in the same
        /// order the validation checks them. The secret box masks input with '*', and the Load
        /// event is wired here so saved credentials appear when the control is first shown.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_textBoxClientSecret = new System.Windows.Forms.TextBox();
            this.m_textBoxEnterprisesId = new System.Windows.Forms.TextBox();
            this.m_textBoxClientId = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_textBoxClientSecret
            // 
            this.m_textBoxClientSecret.Location = new System.Drawing.Point(151, 42);
            this.m_textBoxClientSecret.Name = "m_textBoxClientSecret";
            this.m_textBoxClientSecret.PasswordChar = '*';
            this.m_textBoxClientSecret.Size = new System.Drawing.Size(324, 20);
            this.m_textBoxClientSecret.TabIndex = 3;
            // 
            // m_textBoxEnterprisesId
            // 
            this.m_textBoxEnterprisesId.Location = new System.Drawing.Point(151, 74);
            this.m_textBoxEnterprisesId.Name = "m_textBoxEnterprisesId";
            this.m_textBoxEnterprisesId.Size = new System.Drawing.Size(324, 20);
            this.m_textBoxEnterprisesId.TabIndex = 5;
            // 
            // m_textBoxClientId
            // 
            this.m_textBoxClientId.Location = new System.Drawing.Point(151, 10);
            this.m_textBoxClientId.Name = "m_textBoxClientId";
            this.m_textBoxClientId.Size = new System.Drawing.Size(324, 20);
            this.m_textBoxClientId.TabIndex = 1;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(59, 12);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(56, 15);
            this.label5.TabIndex = 0;
            this.label5.Text = "Client ID:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(59, 44);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(79, 15);
            this.label4.TabIndex = 2;
            this.label4.Text = "Client Secret:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(59, 76);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(81, 15);
            this.label3.TabIndex = 4;
            this.label3.Text = "Enterprise ID:";
            // 
            // CFormBoxCCG
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(250)))), ((int)(((byte)(254)))));
            this.Controls.Add(this.m_textBoxClientSecret);
            this.Controls.Add(this.m_textBoxEnterprisesId);
            this.Controls.Add(this.m_textBoxClientId);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Name = "CFormBoxCCG";
            this.Size = new System.Drawing.Size(800, 109);
            this.Load += new System.EventHandler(this.CFormBoxCCG_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
