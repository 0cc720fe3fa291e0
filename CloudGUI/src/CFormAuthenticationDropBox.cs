/*
 * A Windows Forms user control that collects a Dropbox client ID and client secret, turns them
 * into a CDropBoxCredential and keeps them in an encrypted XML file under Setting\DropBox beside
 * the executable. When the control loads, it fills its two text boxes from that file.
 * GetCredentialAuthenticat reads the boxes through Invoke, checks them and hands the credential to
 * an ICloudConnection. SaveCredential compares the boxes with the stored values and asks the user
 * before rewriting the file only when they differ or no file exists. The credential methods catch
 * their exceptions and log them through CLogger instead of rethrowing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml.Linq;
using CloudInterfaces;


namespace CloudGUI
{
    public class CFormAuthenticationDropBox : UserControl
    {
        System.ComponentModel.IContainer components;
        // Required designer variable.
        private TextBox m_textBoxClientSecret;
        private TextBox m_textBoxClientId;
        private Label label5;
        private Label label4;
        private Label labelModule;
        private System.Windows.Forms.Label labelHelpGuide;

        public CFormAuthenticationDropBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns false with a user-facing message in rstrErr when either field is blank or an
        /// exception occurs. Otherwise it returns whatever Connect returns, and Connect sets
        /// rstrErr itself.
        /// </summary>
        public bool GetCredentialAuthenticat(ICloudConnection cloudConnection, ref string rstrErr)
        {
            try
            {
                string strClientId = "";
                string strClientSecret = "";
                // Invoke runs the delegate synchronously on the control's thread, so the captured
                // locals are filled before the checks below run, even when this method is called
                // from a worker thread.
                this.Invoke((MethodInvoker)delegate
                {
                    strClientId = m_textBoxClientId.Text.Trim();
                    strClientSecret = m_textBoxClientSecret.Text.Trim();
                });
                // The values were trimmed, so a field holding only spaces, such as "   ", becomes
                // "" and fails here.
                if (strClientId == "")
                {
                    rstrErr = "Please enter the Client ID.";

                    return false;
                }
                if (strClientSecret == "")
                {
                    rstrErr = "Please enter the Client Secret.";

                    return false;
                }
                DropBoxImplementation.CDropBoxCredential dropBoxCredential = new DropBoxImplementation.CDropBoxCredential();
                // The setters are also marshalled to the control's thread.
                this.Invoke((MethodInvoker)delegate
                {
                    dropBoxCredential.SetClientId(strClientId);
                    dropBoxCredential.SetClientSecret(strClientSecret);
                });

                return cloudConnection.Connect(dropBoxCredential, ref rstrErr, 10);
            }
            catch (Exception ex)
            {
                // The log entry holds the message, the stack trace and the current time, in that
                // order.
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));

                rstrErr = ex.Message;

                return false;
            }
        }

        /// <summary>
        /// Unlike GetCredentialAuthenticat, this reads the text boxes directly without Invoke, so
        /// it expects to run on the control's thread. It returns null only after a failure has been
        /// logged.
        /// </summary>
        public ICloudCredential CloudCredential()
        {
            try
            {
                DropBoxImplementation.CDropBoxCredential dropBoxCredential = new DropBoxImplementation.CDropBoxCredential();

                dropBoxCredential.SetClientId(m_textBoxClientId.Text.Trim());
                dropBoxCredential.SetClientSecret(m_textBoxClientSecret.Text.Trim());

                return dropBoxCredential;
            }
            catch (Exception ex)
            {
                string strErrMsg = ex.Message;

                // Walks down to the innermost exception, so the stack trace logged below belongs
                // to that innermost exception.
                while (ex.InnerException != null)
                {
                    strErrMsg += ex.Message;

                    ex = ex.InnerException;
                }

                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrMsg, ex.StackTrace, DateTime.Now));
            }

            return null;
        }

        /// <summary>
        /// The boxes are read untrimmed here, while the other methods trim them. For example, a
        /// stored "abc" and a typed "abc " count as different, and the user is prompted.
        /// </summary>
        public void SaveCredential()
        {
            try
            {
                ReadWriteLicenseInfo licenseInfo = new ReadWriteLicenseInfo();

                String l_strDirectory = Path.GetDirectoryName(Application.ExecutablePath);

                l_strDirectory = Path.Combine(l_strDirectory, "Setting");
                l_strDirectory = Path.Combine(l_strDirectory, "DropBox");

                // The folder is created before any read or write, so a later Save does not fail on
                // a missing directory.
                if (!Directory.Exists(l_strDirectory))
                {
                    Directory.CreateDirectory(l_strDirectory);
                }

                l_strDirectory = Path.Combine(l_strDirectory, "Creden.xml");

                string strClientId = m_textBoxClientId.Text;
                string strClientSecret = m_textBoxClientSecret.Text;

                if (File.Exists(l_strDirectory))
                {
                    XDocument l_XDocument = XDocument.Load(l_strDirectory);

                    string l_strClientId = licenseInfo.Decrypt(l_XDocument.Root.Element("ClientId").Value, true);

                    string l_strClientSecret = licenseInfo.Decrypt(l_XDocument.Root.Element("ClientSecret").Value, true);

                    // When both decrypted stored values equal the current ones, nothing is written
                    // and no prompt appears.
                    if (strClientId == l_strClientId && strClientSecret == l_strClientSecret)
                    {
                        return;
                    }
                }

                // Answering No leaves any existing file untouched.
                if (MessageBox.Show("Do you want to save credential?", ProjectAttributes.CProjectAttribute.GetObject().GetMessageTitle(),
                  MessageBoxButtons.YesNo,
                  MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }

                if (File.Exists(l_strDirectory))
                    File.Delete(l_strDirectory);


                // The element names ClientId and ClientSecret must match the names LoadCredential
                // and the comparison above read. Both values pass through Encrypt with the same
                // true flag that Decrypt uses.
                XElement l_xElement = new XElement("SourceCredential",
                new XElement("ClientId", licenseInfo.Encrypt(strClientId, true)),
                new XElement("ClientSecret", licenseInfo.Encrypt(strClientSecret, true))
                );

                l_xElement.Save(l_strDirectory);
            }
            catch (Exception ex)
            {
                string strErrMsg = ex.Message;

                while (ex.InnerException != null)
                {
                    strErrMsg += ex.Message;

                    ex = ex.InnerException;
                }

                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrMsg, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// If the file is absent, the boxes keep their current text. If an element is missing,
        /// Element returns null, and the resulting exception is caught and logged.
        /// </summary>
        public void LoadCredential()
        {
            try
            {
                ReadWriteLicenseInfo licenseInfo = new ReadWriteLicenseInfo();

                String l_strDirectory = Path.GetDirectoryName(Application.ExecutablePath);

                l_strDirectory = Path.Combine(l_strDirectory, "Setting");
                l_strDirectory = Path.Combine(l_strDirectory, "DropBox");

                if (!Directory.Exists(l_strDirectory))
                {
                    Directory.CreateDirectory(l_strDirectory);
                }

                l_strDirectory = Path.Combine(l_strDirectory, "Creden.xml");



                // The directory is still created above even when only reading.
                if (File.Exists(l_strDirectory))
                {
                    XDocument l_XDocument = XDocument.Load(l_strDirectory);

                    string strClientId = licenseInfo.Decrypt(l_XDocument.Root.Element("ClientId").Value, true);

                    string strClientSecret = licenseInfo.Decrypt(l_XDocument.Root.Element("ClientSecret").Value, true);

                    m_textBoxClientId.Text = strClientId;
                    m_textBoxClientSecret.Text = strClientSecret;

                }
            }
            catch (Exception ex)
            {
                string strErrMsg = ex.Message;

                while (ex.InnerException != null)
                {
                    strErrMsg += ex.Message;

                    ex = ex.InnerException;
                }

                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrMsg, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Wired to the Load event in InitializeComponent, so the stored credentials appear when
        /// the control is first shown.
        /// </summary>
        private void CFormAuthenticationDropBox_Load(object sender, EventArgs e)
        {
            try
            {
                LoadCredential();
            }
            catch (Exception ex)
            {
                string strErrMsg = ex.Message;

                while (ex.InnerException != null)
                {
                    strErrMsg += ex.Message;

                    ex = ex.InnerException;
                }

                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrMsg, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released when disposing is true. The base class then
            // releases the control's own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_textBoxClientSecret = new System.Windows.Forms.TextBox();
            this.m_textBoxClientId = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.labelModule = new System.Windows.Forms.Label();
            this.labelHelpGuide = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_textBoxClientSecret
            // 
            this.m_textBoxClientSecret.Location = new System.Drawing.Point(151, 99);
            this.m_textBoxClientSecret.Name = "m_textBoxClientSecret";
            this.m_textBoxClientSecret.PasswordChar = '*';
            this.m_textBoxClientSecret.Size = new System.Drawing.Size(324, 20);
            this.m_textBoxClientSecret.TabIndex = 5;
            // 
            // m_textBoxClientId
            // 
            this.m_textBoxClientId.Location = new System.Drawing.Point(151, 67);
            this.m_textBoxClientId.Name = "m_textBoxClientId";
            this.m_textBoxClientId.Size = new System.Drawing.Size(324, 20);
            this.m_textBoxClientId.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(59, 69);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(56, 15);
            this.label5.TabIndex = 2;
            this.label5.Text = "Client ID:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(59, 101);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(79, 15);
            this.label4.TabIndex = 4;
            this.label4.Text = "Client Secret:";
            // 
            // labelModule
            // 
            this.labelModule.AutoSize = true;
            this.labelModule.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelModule.Location = new System.Drawing.Point(39, 10);
            this.labelModule.Name = "labelModule";
            this.labelModule.Size = new System.Drawing.Size(219, 17);
            this.labelModule.TabIndex = 0;
            this.labelModule.Text = "Dropbox Connection Details: ";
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
            // CFormAuthenticationDropBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(250)))), ((int)(((byte)(254)))));
            this.Controls.Add(this.labelHelpGuide);
            this.Controls.Add(this.labelModule);
            this.Controls.Add(this.m_textBoxClientSecret);
            this.Controls.Add(this.m_textBoxClientId);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Name = "CFormAuthenticationDropBox";
            this.Size = new System.Drawing.Size(800, 177);
            this.Load += new System.EventHandler(this.CFormAuthenticationDropBox_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
