/*
 * Shows four text boxes for Azure Blob Storage sign-in values and turns them into a credential
 * object for a cloud connection. GetCredentialAuthenticat reads the boxes through Invoke and
 * rejects the first blank field with a message. Otherwise it passes a credential to Connect with a
 * value of 10. CloudCredential builds the same credential without any checks. SaveCredential and
 * LoadCredential build one file path under the executable's folder and store each value encrypted
 * through ReadWriteLicenseInfo under fixed element names. The Load event fills the boxes from that
 * file, and SaveCredential compares the boxes against the same file before asking to overwrite it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CloudInterfaces;
using System.IO;
using System.Xml.Linq;

namespace CloudGUI
{
    /// <summary>
    /// Settings panel for Azure Blob Storage. It collects tenant, client, secret and subscription
    /// values, tests a connection with them, and keeps them encrypted in Setting\Azure\Creden.xml
    /// next to the executable.
    /// </summary>
    public class CFormAuthenticationAzureBlob : UserControl
    {
        System.ComponentModel.IContainer components;
        // Required designer variable.
        private System.Windows.Forms.Label labelHelpGuide;
        private Label labelModule;
        /// <summary>
        /// The four text boxes are the only source of credential values; the labels beside them
        /// only describe them.
        /// </summary>
        private TextBox m_textBoxClientSecret;
        private TextBox m_textBoxClientId;
        private Label labelClientId;
        private Label labelClientSecret;
        private Label labelTenantId;
        private TextBox m_textBoxTenantId;
        private TextBox m_textBoxSubscriptionId;
        private Label labelSubscriptionId;

        public CFormAuthenticationAzureBlob()
        {
            InitializeComponent();
        }
       
        /// <summary>
        /// Returns true only when all four trimmed values are non-empty and Connect returns true.
        /// On false, rstrErr holds a prompt for the first missing field, whatever Connect left
        /// there, or an exception message.
        /// </summary>
        public bool GetCredentialAuthenticat(ICloudConnection cloudConnection, ref string rstrErr)
        {
            try
            {
                // These locals are given values here because the compiler does not count
                // assignments made inside the delegate; without them, reading the locals in the
                // checks below would not compile.
                string strClientId = "";
                string strClientSecret = "";
                string strTenantId = "";
                string strSubscriptionId = "";
                // Control reads go through Invoke, so this method can run off the UI thread.
                // Invoke waits for the delegate to finish, so the locals are filled before the
                // checks below.
                this.Invoke((MethodInvoker)delegate
                {
                    strClientId = m_textBoxClientId.Text.Trim();
                    strClientSecret = m_textBoxClientSecret.Text.Trim();
                    strTenantId = m_textBoxTenantId.Text.Trim();
                    strSubscriptionId = m_textBoxSubscriptionId.Text.Trim();
                });

                // Fields are checked in a fixed order and only the first empty one is reported.
                // Whitespace-only input counts as empty because of the Trim above.
                if (strTenantId == "")
                {
                    // For example, a tenant of "  " together with an empty client ID gets this
                    // message, not the client one, because the tenant check runs first and
                    // returns.
                    rstrErr = "Please enter Tenant Id.";

                    return false;
                }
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

                if (strSubscriptionId == "")
                {
                    rstrErr = "Please enter Subscription Id.";

                    return false;
                }

                // The object is created on the calling thread; only its setters run inside the
                // second Invoke.
                AzureBlobImplementation.CAzureBlobCredential azureBlobCredential = new AzureBlobImplementation.CAzureBlobCredential();

                this.Invoke((MethodInvoker)delegate
                {
                    // The setters receive the already-trimmed locals, so the box text is not read
                    // a second time.
                    azureBlobCredential.SetClientId(strClientId);
                    azureBlobCredential.SetClientSecret(strClientSecret);
                    azureBlobCredential.SetTenantId(strTenantId);
                    azureBlobCredential.SetSubScriptionid(strSubscriptionId);
                    // CloudCredential sets this flag the same way, so the two credential paths
                    // differ only in the checks and the Invoke use.
                    azureBlobCredential.SetIsForStorageAccount(true);
                });

                // The emptiness checks above mean Connect is never reached with a blank field.
                return cloudConnection.Connect(azureBlobCredential, ref rstrErr, 10);
            }
            catch (Exception ex)
            {
                // Every exception, including one from Invoke or Connect, is logged and turned into
                // a false result with its message in rstrErr.
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));

                // The caller gets only the outer message, while the log line above also carries
                // the stack trace and the time.
                rstrErr = ex.Message;

                return false;
            }
        }

        /// <summary>
        /// Builds a credential from the trimmed box text with no emptiness check and no Invoke.
        /// Returns null only when building the credential throws.
        /// </summary>
        public ICloudCredential CloudCredential()
        {
            try
            {
                // Unlike GetCredentialAuthenticat, this method reads the boxes directly rather
                // than through Invoke. Blank boxes give empty strings in the credential instead of
                // an error.
                AzureBlobImplementation.CAzureBlobCredential azureBlobCredential = new AzureBlobImplementation.CAzureBlobCredential();

                azureBlobCredential.SetClientId(m_textBoxClientId.Text.Trim());
                azureBlobCredential.SetClientSecret(m_textBoxClientSecret.Text.Trim());
                azureBlobCredential.SetTenantId(m_textBoxTenantId.Text.Trim());
                azureBlobCredential.SetSubScriptionid(m_textBoxSubscriptionId.Text.Trim());
                azureBlobCredential.SetIsForStorageAccount(true);

                return azureBlobCredential;
            }
            catch (Exception ex)
            {
                string strErrMsg = ex.Message;

                while (ex.InnerException != null)
                {
                    strErrMsg += ex.Message;

                    ex = ex.InnerException;
                }

                // The loop leaves ex at the innermost exception, so the logged stack trace belongs
                // to the deepest cause, not to the exception first caught.
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrMsg, ex.StackTrace, DateTime.Now));
            }

            // Reached only after the catch, because the try returns on success.
            return null;
        }

        /// <summary>
        /// Asks before writing, and only when the box text differs from what is saved. Errors are
        /// logged and never shown or rethrown.
        /// </summary>
        public void SaveCredential()
        {
            try
            {
                // One instance both decrypts the old file and encrypts the new one, each call
                // passing true. LoadCredential must decrypt the same way to read the file back.
                ReadWriteLicenseInfo licenseInfo = new ReadWriteLicenseInfo();

                String l_strDirectory = Path.GetDirectoryName(Application.ExecutablePath);

                // The path becomes <executable folder>\Setting\Azure\Creden.xml; LoadCredential
                // builds the same path, so a rename must be made in both methods.
                l_strDirectory = Path.Combine(l_strDirectory, "Setting");
                l_strDirectory = Path.Combine(l_strDirectory, "Azure");

                if (!Directory.Exists(l_strDirectory))
                {
                    // The folder is created before the prompt, so it exists even if the user
                    // answers No.
                    Directory.CreateDirectory(l_strDirectory);
                }

                // From here on l_strDirectory holds the file path, not a folder.
                l_strDirectory = Path.Combine(l_strDirectory, "Creden.xml");

                // Raw text is both compared and saved, so saved values keep any surrounding
                // spaces. GetCredentialAuthenticat and CloudCredential trim those spaces when they
                // use the values.
                string strClientId = m_textBoxClientId.Text;
                string strClientSecret = m_textBoxClientSecret.Text;
                string strTenantId = m_textBoxTenantId.Text;
                string strSubscriptionId = m_textBoxSubscriptionId.Text;

                if (File.Exists(l_strDirectory))
                {
                    // A file lacking any of the four elements makes Element return null and the
                    // Value read throw, so the method ends in the catch with no prompt and no
                    // save.
                    XDocument l_XDocument = XDocument.Load(l_strDirectory);

                    string l_strClientId = licenseInfo.Decrypt(l_XDocument.Root.Element("ClientId").Value, true);
                    string l_strClientSecret = licenseInfo.Decrypt(l_XDocument.Root.Element("ClientSecret").Value, true);


                    string l_strTenantId = licenseInfo.Decrypt(l_XDocument.Root.Element("TenantId").Value, true);
                    string l_strSubscriptionId = licenseInfo.Decrypt(l_XDocument.Root.Element("SubscriptionId").Value, true);



                    // The comparison uses the untrimmed box text, so a change in surrounding
                    // spaces alone still counts as a change and prompts again.
                    if (strClientId == l_strClientId && strClientSecret == l_strClientSecret && strTenantId == l_strTenantId && strSubscriptionId == l_strSubscriptionId)
                    {
                        // Nothing has changed, so there is no prompt and no write.
                        return;
                    }
                }

                // Answering No leaves any saved file as it was.
                if (MessageBox.Show("Do you want to save credential?", ProjectAttributes.CProjectAttribute.GetObject().GetMessageTitle(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }

                // The old file is removed before the new values are encrypted. If Encrypt or Save
                // then throws, no credential file remains.
                if (File.Exists(l_strDirectory))
                    File.Delete(l_strDirectory);


                // These element names must match the ones read back in LoadCredential and in the
                // comparison above.
                XElement l_xElement = new XElement("SourceCredential",

                new XElement("ClientId", licenseInfo.Encrypt(strClientId, true)),
                new XElement("ClientSecret", licenseInfo.Encrypt(strClientSecret, true)),
                new XElement("TenantId", licenseInfo.Encrypt(strTenantId, true)),
                new XElement("SubscriptionId", licenseInfo.Encrypt(strSubscriptionId, true))
                );

                // Neither reader checks the root element's name; only the four child element names
                // must match.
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
        /// Fills the boxes from the saved file if there is one; without it the boxes keep their
        /// current text. The settings folder is created even though this only reads.
        /// </summary>
        public void LoadCredential()
        {
            try
            {
                ReadWriteLicenseInfo licenseInfo = new ReadWriteLicenseInfo();

                // This is the same path SaveCredential uses, so the folder and file names here
                // must stay in step with it.
                String l_strDirectory = Path.GetDirectoryName(Application.ExecutablePath);

                l_strDirectory = Path.Combine(l_strDirectory, "Setting");
                l_strDirectory = Path.Combine(l_strDirectory, "Azure");

                if (!Directory.Exists(l_strDirectory))
                {
                    Directory.CreateDirectory(l_strDirectory);
                }

                l_strDirectory = Path.Combine(l_strDirectory, "Creden.xml");



                if (File.Exists(l_strDirectory))
                {
                    // A file without one of the four elements throws on that element's Value read
                    // and falls into the catch, so a partial file loads nothing.
                    XDocument l_XDocument = XDocument.Load(l_strDirectory);

                    string strClientId = licenseInfo.Decrypt(l_XDocument.Root.Element("ClientId").Value, true);

                    string strClientSecret = licenseInfo.Decrypt(l_XDocument.Root.Element("ClientSecret").Value, true);

                    string strTenantId = licenseInfo.Decrypt(l_XDocument.Root.Element("TenantId").Value, true);
                    string strSubscriptionId = licenseInfo.Decrypt(l_XDocument.Root.Element("SubscriptionId").Value, true);

                    // Boxes are set only after all four values decrypt, so a failure part-way
                    // leaves every box unchanged.
                    m_textBoxClientId.Text = strClientId;
                    m_textBoxClientSecret.Text = strClientSecret;
                    m_textBoxTenantId.Text = strTenantId;
                    m_textBoxSubscriptionId.Text = strSubscriptionId;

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

                // Failures are only logged, so a file that cannot be read or decrypted leaves the
                // boxes as they were, with no message to the user.
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrMsg, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Runs when the panel loads, so saved values show before the user types.
        /// </summary>
        private void CFormAuthenticationAzureBlob_Load(object sender, EventArgs e)
        {
            try
            {
                // LoadCredential catches its own exceptions. This catch is reached only by an
                // exception that escapes LoadCredential's catch block, such as one thrown by its
                // logging.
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
            // The disposing flag is true only on an explicit Dispose call, and only then are the
            // contained components released.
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
            this.labelHelpGuide = new System.Windows.Forms.Label();
            this.labelModule = new System.Windows.Forms.Label();
            this.m_textBoxClientSecret = new System.Windows.Forms.TextBox();
            this.m_textBoxClientId = new System.Windows.Forms.TextBox();
            this.labelClientId = new System.Windows.Forms.Label();
            this.labelClientSecret = new System.Windows.Forms.Label();
            this.labelTenantId = new System.Windows.Forms.Label();
            this.m_textBoxTenantId = new System.Windows.Forms.TextBox();
            this.m_textBoxSubscriptionId = new System.Windows.Forms.TextBox();
            this.labelSubscriptionId = new System.Windows.Forms.Label();
            this.SuspendLayout();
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
            // labelModule
            // 
            this.labelModule.AutoSize = true;
            this.labelModule.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelModule.Location = new System.Drawing.Point(39, 10);
            this.labelModule.Name = "labelModule";
            this.labelModule.Size = new System.Drawing.Size(300, 17);
            this.labelModule.TabIndex = 0;
            this.labelModule.Text = "Azure Blob Storage Connection Details: ";
            // 
            // m_textBoxClientSecret
            // 
            this.m_textBoxClientSecret.Location = new System.Drawing.Point(151, 131);
            this.m_textBoxClientSecret.Name = "m_textBoxClientSecret";
            this.m_textBoxClientSecret.PasswordChar = '*';
            this.m_textBoxClientSecret.Size = new System.Drawing.Size(324, 20);
            this.m_textBoxClientSecret.TabIndex = 5;
            // 
            // m_textBoxClientId
            // 
            this.m_textBoxClientId.Location = new System.Drawing.Point(151, 99);
            this.m_textBoxClientId.Name = "m_textBoxClientId";
            this.m_textBoxClientId.Size = new System.Drawing.Size(324, 20);
            this.m_textBoxClientId.TabIndex = 3;
            // 
            // labelClientId
            // 
            this.labelClientId.AutoSize = true;
            this.labelClientId.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelClientId.Location = new System.Drawing.Point(59, 101);
            this.labelClientId.Name = "labelClientId";
            this.labelClientId.Size = new System.Drawing.Size(56, 15);
            this.labelClientId.TabIndex = 2;
            this.labelClientId.Text = "Client ID:";
            // 
            // labelClientSecret
            // 
            this.labelClientSecret.AutoSize = true;
            this.labelClientSecret.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelClientSecret.Location = new System.Drawing.Point(59, 133);
            this.labelClientSecret.Name = "labelClientSecret";
            this.labelClientSecret.Size = new System.Drawing.Size(79, 15);
            this.labelClientSecret.TabIndex = 4;
            this.labelClientSecret.Text = "Client Secret:";
            // 
            // labelTenantId
            // 
            this.labelTenantId.AutoSize = true;
            this.labelTenantId.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTenantId.Location = new System.Drawing.Point(59, 69);
            this.labelTenantId.Name = "labelTenantId";
            this.labelTenantId.Size = new System.Drawing.Size(63, 15);
            this.labelTenantId.TabIndex = 6;
            this.labelTenantId.Text = "Tenant ID:";
            // 
            // m_textBoxTenantId
            // 
            this.m_textBoxTenantId.Location = new System.Drawing.Point(151, 67);
            this.m_textBoxTenantId.Name = "m_textBoxTenantId";
            this.m_textBoxTenantId.Size = new System.Drawing.Size(324, 20);
            this.m_textBoxTenantId.TabIndex = 7;
            // 
            // m_textBoxSubscriptionId
            // 
            this.m_textBoxSubscriptionId.Location = new System.Drawing.Point(151, 163);
            this.m_textBoxSubscriptionId.Name = "m_textBoxSubscriptionId";
            this.m_textBoxSubscriptionId.Size = new System.Drawing.Size(324, 20);
            this.m_textBoxSubscriptionId.TabIndex = 9;
            // 
            // labelSubscriptionId
            // 
            this.labelSubscriptionId.AutoSize = true;
            this.labelSubscriptionId.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSubscriptionId.Location = new System.Drawing.Point(59, 165);
            this.labelSubscriptionId.Name = "labelSubscriptionId";
            this.labelSubscriptionId.Size = new System.Drawing.Size(93, 15);
            this.labelSubscriptionId.TabIndex = 8;
            this.labelSubscriptionId.Text = "Subscription ID:";
            // 
            // CFormAuthenticationAzureBlob
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(250)))), ((int)(((byte)(254)))));
            this.Controls.Add(this.m_textBoxSubscriptionId);
            this.Controls.Add(this.labelSubscriptionId);
            this.Controls.Add(this.m_textBoxTenantId);
            this.Controls.Add(this.labelHelpGuide);
            this.Controls.Add(this.labelModule);
            this.Controls.Add(this.m_textBoxClientSecret);
            this.Controls.Add(this.m_textBoxClientId);
            this.Controls.Add(this.labelClientId);
            this.Controls.Add(this.labelClientSecret);
            this.Controls.Add(this.labelTenantId);
            this.Name = "CFormAuthenticationAzureBlob";
            this.Size = new System.Drawing.Size(800, 195);
            this.Load += new System.EventHandler(this.CFormAuthenticationAzureBlob_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
