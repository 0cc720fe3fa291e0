/*
 * Collects four Azure identifiers in a fixed-size dialog, shows a help page beside them, and saves
 * them only after a live connection check. The constructor builds the window, takes its title and
 * icon from the shared project attributes, and streams the help HTML into a browser control.
 * Pressing Add or Enter rejects blank fields, packs the values into a storage-account credential,
 * and runs a modal progress form that tries to authenticate. Only if that succeeds does
 * WriteCredentialsInFile append an entry to the XML settings file, and then the form closes with
 * OK; Cancel or Esc closes it with Cancel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CloudInterfaces;
using AzureBlobImplementation;
using ProjectAttributes;
using System.Xml.Linq;
using System.Diagnostics;

namespace CloudGUI
{
    /// <summary>
    /// Dialog that collects storage credentials and checks them by connecting. If the check passes,
    /// it appends them to the destination settings file. DialogResult becomes OK only when both
    /// steps succeed.
    /// </summary>
    public class CFormAzureBlobDestinationAuthentication : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shared object from CProjectAttribute.GetObject() that supplies the window title, the
        /// icon index and every message-box caption. The constructor sets it, and both handlers
        /// depend on it.
        /// </summary>
        private CProjectAttribute m_projectAttribute;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Panel panelWebBrowser;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox m_textBoxSubscriptionId;
        private System.Windows.Forms.Label labelSubscriptionId;
        private System.Windows.Forms.TextBox m_textBoxTenantId;
        private System.Windows.Forms.Label labelHelpGuide;
        private System.Windows.Forms.TextBox m_textBoxClientSecret;
        private System.Windows.Forms.TextBox m_textBoxClientId;
        private System.Windows.Forms.Label labelClientId;
        private System.Windows.Forms.Label labelClientSecret;
        private System.Windows.Forms.Label labelTenantId;
        private System.Windows.Forms.Label labelModule;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ImageList imageListCompanyIcon;
        /// <summary>
        /// The help page is read from the executable's folder, and the constructor throws if this
        /// file is absent.
        /// </summary>
        private string m_htmlPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "HELPGUIDE - FOR AzureBlob.html");

        /// <summary>
        /// InitializeComponent must run first, because the image list and the help panel used below
        /// are created there. m_htmlPath is already set by its field initializer when this body
        /// starts.
        /// </summary>
        public CFormAzureBlobDestinationAuthentication()
        {
            InitializeComponent();
            m_projectAttribute = CProjectAttribute.GetObject();
            this.Text = m_projectAttribute.GetWizardTitle();
            // The icon index comes from the project attributes and must be a valid index into
            // imageListCompanyIcon.
            Bitmap bmpIcon = new Bitmap(imageListCompanyIcon.Images[(int)m_projectAttribute.GetIconIndex()], new Size(48, 48));
            // The list image is redrawn at 48 by 48 whatever its stored size, then turned into an
            // icon handle, which replaces the icon set from resources in InitializeComponent.
            IntPtr ptrIcon = bmpIcon.GetHicon();
            this.Icon = System.Drawing.Icon.FromHandle(ptrIcon);

            // The browser is built here rather than in InitializeComponent. Dock Fill makes it
            // take the whole bordered panel under the Help Guide label.
            WebBrowser webBrowser = new WebBrowser();
            webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            webBrowser.Location = new System.Drawing.Point(42, 261);
            webBrowser.Size = new System.Drawing.Size(716, 130);
            panelWebBrowser.Controls.Add(webBrowser);
            // ReadAllBytes reads the whole file and closes it at once, so the help file is not
            // held open while the dialog is shown.
            Stream stream = new MemoryStream(File.ReadAllBytes(m_htmlPath));
            // The browser reads the page from this in-memory stream, so it never navigates to the
            // file path itself.
            webBrowser.DocumentStream = stream;
        }

        /// <summary>
        /// Also runs when Enter is pressed, because btnAdd is the form's AcceptButton. Each press
        /// builds a new credential and connection, so a retry after a failure starts from scratch.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Checks run in field order and stop at the first blank field. Whitespace-only text
            // counts as blank, but the untrimmed text is what gets stored.
            if(m_textBoxTenantId.Text.Trim() == "")
            {
                MessageBox.Show("Please enter the Tenant ID", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (m_textBoxClientId.Text.Trim() == "")
            {
                MessageBox.Show("Please enter the Client ID", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (m_textBoxClientSecret.Text.Trim() == "")
            {
                MessageBox.Show("Please enter the Client Secret", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (m_textBoxSubscriptionId.Text.Trim() == "")
            {
                MessageBox.Show("Please enter the Subscription ID", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            CAzureBlobCredential cAzureBlobCredential = new CAzureBlobCredential();
            // Values are passed untrimmed, so leading or trailing spaces reach the connection test
            // and the saved file.
            cAzureBlobCredential.SetClientId(m_textBoxClientId.Text);
            cAzureBlobCredential.SetClientSecret(m_textBoxClientSecret.Text);
            cAzureBlobCredential.SetTenantId(m_textBoxTenantId.Text);
            cAzureBlobCredential.SetSubScriptionid(m_textBoxSubscriptionId.Text);
            cAzureBlobCredential.SetIsForStorageAccount(true);

            CAzureBlobConnection cAzureBlobConnection = new CAzureBlobConnection();
            List<ICloudObject> cloudFolders = new List<ICloudObject>();
            CFormAuthenticateAndGetFoldersProgress cFormAuthenticateAndGetFoldersProgress = new CFormAuthenticateAndGetFoldersProgress(cAzureBlobCredential, cAzureBlobConnection, EnumDestinationType.backupToAzureBlobStorage, cloudFolders);
            // This is modal and blocks until the progress form has tried to authenticate and list
            // folders into cloudFolders.
            cFormAuthenticateAndGetFoldersProgress.ShowDialog();
            string strErr = "";
            // strErr receives the progress form's error text, but the failure message below is
            // fixed and does not show it.
            if (cFormAuthenticateAndGetFoldersProgress.GetSuccessStatus(ref strErr))
            {
                // Saving happens only after validation succeeds. A save failure keeps the dialog
                // open with the entered values.
                if (!WriteCredentialsInFile(cAzureBlobCredential))
                {
                    MessageBox.Show("Error while saving connection details", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                // ShowDialog's caller sees OK only on this path. Every other return leaves the
                // dialog open, so the user can correct the fields and press Add again.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                // Authentication failure writes nothing to disk, so a bad credential is never
                // added to the saved list.
                MessageBox.Show("Error while validating Credential please check and try again after some time", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Appends one connection to Setting\Azure\DestCreden.xml beside the executable, creating
        /// the folder and file on first use. Client ID and secret are stored encrypted; tenant and
        /// subscription IDs are stored as plain text. Any exception is logged and returns false.
        /// </summary>
        private bool WriteCredentialsInFile(CAzureBlobCredential cAzureBlobCredential)
        {
            try
            {
                CloudInterfaces.ReadWriteLicenseInfo readWriteRegistry = new CloudInterfaces.ReadWriteLicenseInfo();
                string strModuleFolderPath = Path.GetDirectoryName(Application.ExecutablePath);
                // The folder is always beside the executable, not in a per-user location, so every
                // user of the same install shares one file.
                strModuleFolderPath = Path.Combine(strModuleFolderPath, "Setting", "Azure");
                if (!Directory.Exists(strModuleFolderPath))
                {
                    Directory.CreateDirectory(strModuleFolderPath);
                }

                strModuleFolderPath = Path.Combine(strModuleFolderPath, "DestCreden.xml");

                if (!File.Exists(strModuleFolderPath))
                {
                    // A new file starts with a count of 1, and its first entry is named
                    // AzureBlobConnection_1.
                    XElement TotalConnections = new XElement("TotalConnections", 1);
                    XElement ConnectionDetail = new XElement("ConnectionDetail",
                    new XElement("ConnectionName", "AzureBlobConnection_1"),
                    new XElement("ClientID", readWriteRegistry.Encrypt(cAzureBlobCredential.GetClientId(), true)),
                    new XElement("ClientSecret", readWriteRegistry.Encrypt(cAzureBlobCredential.GetClientSecret(), true)),
                    new XElement("TenantID", cAzureBlobCredential.GetTenantId()),
                    new XElement("SubscriptionID", cAzureBlobCredential.GetSubcriptionId()));

                    // Gives the layout that the append branch relies on: root
                    // AzureBlobSavedConnections, then TotalConnections, then ConnectionDetails
                    // holding ConnectionDetail entries. Renaming any element here means changing
                    // the lookups in the else branch too.
                    XDocument xmlDocument = new XDocument(new XElement("AzureBlobSavedConnections", TotalConnections, new XElement("ConnectionDetails", ConnectionDetail)));
                    xmlDocument.Save(strModuleFolderPath);
                }
                else
                {
                    XDocument xdoc = XDocument.Load(strModuleFolderPath);
                    // If ConnectionDetails is missing, Element returns null and the Add below
                    // throws. The count has then changed only in memory, nothing is saved, and the
                    // method returns false.
                    XElement ConnectionDetails = xdoc.Root.Element("ConnectionDetails");
                    // The name suffix comes from the stored count, not from counting entries. With
                    // TotalConnections 3, the new entry is AzureBlobConnection_4 and the count
                    // becomes 4. A missing or non-numeric count throws, which ends as a false
                    // return.
                    int nTotalConnections = Convert.ToInt32(xdoc.Root.Element("TotalConnections").Value);
                    XElement ConnectionDetail = new XElement("ConnectionDetail",
                    new XElement("ConnectionName", "AzureBlobConnection_" + (nTotalConnections + 1)),
                    new XElement("ClientID", readWriteRegistry.Encrypt(cAzureBlobCredential.GetClientId(), true)),
                    new XElement("ClientSecret", readWriteRegistry.Encrypt(cAzureBlobCredential.GetClientSecret(), true)),
                    new XElement("TenantID", cAzureBlobCredential.GetTenantId()),
                    new XElement("SubscriptionID", cAzureBlobCredential.GetSubcriptionId()));
                    // The count and the new entry change only in memory until the single Save
                    // below writes both.
                    xdoc.Root.Element("TotalConnections").Value = (nTotalConnections + 1).ToString();
                    ConnectionDetails.Add(ConnectionDetail);
                    xdoc.Save(strModuleFolderPath);
                }
            }
            catch (Exception ex)
            {
                // The log line holds the message, stack trace and current time. The false return
                // makes btnAdd_Click show the save error and keep the dialog open.
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                return false;
            }
            return true;
        }

        /// <summary>
        /// btnCancel has DialogResult Cancel and is the form's CancelButton, so Esc also closes the
        /// form, and ShowDialog returns Cancel.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// components owns the image list, which is created with it in InitializeComponent.
        /// base.Dispose then disposes child controls, including the browser added to
        /// panelWebBrowser.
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
        /// The image list holds two entries, at indexes 0 and 1, so the icon index from the project
        /// attributes must be 0 or 1 or the constructor throws. The fixed-dialog border and the
        /// missing maximize and minimize boxes keep the layout at its 800 by 500 client size.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CFormAzureBlobDestinationAuthentication));
            this.btnAdd = new System.Windows.Forms.Button();
            this.panelWebBrowser = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.m_textBoxSubscriptionId = new System.Windows.Forms.TextBox();
            this.labelSubscriptionId = new System.Windows.Forms.Label();
            this.m_textBoxTenantId = new System.Windows.Forms.TextBox();
            this.labelHelpGuide = new System.Windows.Forms.Label();
            this.m_textBoxClientSecret = new System.Windows.Forms.TextBox();
            this.m_textBoxClientId = new System.Windows.Forms.TextBox();
            this.labelClientId = new System.Windows.Forms.Label();
            this.labelClientSecret = new System.Windows.Forms.Label();
            this.labelTenantId = new System.Windows.Forms.Label();
            this.labelModule = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.imageListCompanyIcon = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // btnAdd
            // 
            this.btnAdd.BackColor = System.Drawing.Color.White;
            this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAdd.Location = new System.Drawing.Point(602, 468);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 22;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = false;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // panelWebBrowser
            // 
            this.panelWebBrowser.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelWebBrowser.Location = new System.Drawing.Point(42, 223);
            this.panelWebBrowser.Name = "panelWebBrowser";
            this.panelWebBrowser.Size = new System.Drawing.Size(716, 239);
            this.panelWebBrowser.TabIndex = 21;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(39, 199);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(69, 15);
            this.label6.TabIndex = 20;
            this.label6.Text = "Help Guide";
            // 
            // m_textBoxSubscriptionId
            // 
            this.m_textBoxSubscriptionId.Location = new System.Drawing.Point(151, 165);
            this.m_textBoxSubscriptionId.Name = "m_textBoxSubscriptionId";
            this.m_textBoxSubscriptionId.Size = new System.Drawing.Size(324, 20);
            this.m_textBoxSubscriptionId.TabIndex = 32;
            // 
            // labelSubscriptionId
            // 
            this.labelSubscriptionId.AutoSize = true;
            this.labelSubscriptionId.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSubscriptionId.Location = new System.Drawing.Point(58, 165);
            this.labelSubscriptionId.Name = "labelSubscriptionId";
            this.labelSubscriptionId.Size = new System.Drawing.Size(93, 15);
            this.labelSubscriptionId.TabIndex = 31;
            this.labelSubscriptionId.Text = "Subscription ID:";
            // 
            // m_textBoxTenantId
            // 
            this.m_textBoxTenantId.Location = new System.Drawing.Point(151, 71);
            this.m_textBoxTenantId.Name = "m_textBoxTenantId";
            this.m_textBoxTenantId.Size = new System.Drawing.Size(324, 20);
            this.m_textBoxTenantId.TabIndex = 30;
            // 
            // labelHelpGuide
            // 
            this.labelHelpGuide.AutoSize = true;
            this.labelHelpGuide.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHelpGuide.Location = new System.Drawing.Point(49, 37);
            this.labelHelpGuide.Name = "labelHelpGuide";
            this.labelHelpGuide.Size = new System.Drawing.Size(468, 15);
            this.labelHelpGuide.TabIndex = 24;
            this.labelHelpGuide.Text = "Please follow the instructions to generate the key described in the Help Guide below. ";
            // 
            // m_textBoxClientSecret
            // 
            this.m_textBoxClientSecret.Location = new System.Drawing.Point(151, 132);
            this.m_textBoxClientSecret.Name = "m_textBoxClientSecret";
            this.m_textBoxClientSecret.PasswordChar = '*';
            this.m_textBoxClientSecret.Size = new System.Drawing.Size(324, 20);
            this.m_textBoxClientSecret.TabIndex = 28;
            // 
            // m_textBoxClientId
            // 
            this.m_textBoxClientId.Location = new System.Drawing.Point(151, 101);
            this.m_textBoxClientId.Name = "m_textBoxClientId";
            this.m_textBoxClientId.Size = new System.Drawing.Size(324, 20);
            this.m_textBoxClientId.TabIndex = 26;
            // 
            // labelClientId
            // 
            this.labelClientId.AutoSize = true;
            this.labelClientId.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelClientId.Location = new System.Drawing.Point(59, 101);
            this.labelClientId.Name = "labelClientId";
            this.labelClientId.Size = new System.Drawing.Size(56, 15);
            this.labelClientId.TabIndex = 25;
            this.labelClientId.Text = "Client ID:";
            // 
            // labelClientSecret
            // 
            this.labelClientSecret.AutoSize = true;
            this.labelClientSecret.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelClientSecret.Location = new System.Drawing.Point(59, 133);
            this.labelClientSecret.Name = "labelClientSecret";
            this.labelClientSecret.Size = new System.Drawing.Size(79, 15);
            this.labelClientSecret.TabIndex = 27;
            this.labelClientSecret.Text = "Client Secret:";
            // 
            // labelTenantId
            // 
            this.labelTenantId.AutoSize = true;
            this.labelTenantId.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTenantId.Location = new System.Drawing.Point(59, 73);
            this.labelTenantId.Name = "labelTenantId";
            this.labelTenantId.Size = new System.Drawing.Size(63, 15);
            this.labelTenantId.TabIndex = 29;
            this.labelTenantId.Text = "Tenant ID:";
            // 
            // labelModule
            // 
            this.labelModule.AutoSize = true;
            this.labelModule.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelModule.Location = new System.Drawing.Point(39, 14);
            this.labelModule.Name = "labelModule";
            this.labelModule.Size = new System.Drawing.Size(303, 17);
            this.labelModule.TabIndex = 23;
            this.labelModule.Text = "Add New Azure Blob Storage Connection";
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.White;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Location = new System.Drawing.Point(683, 468);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 33;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // imageListCompanyIcon
            // 
            this.imageListCompanyIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListCompanyIcon.ImageStream")));
            this.imageListCompanyIcon.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListCompanyIcon.Images.SetKeyName(0, "Kernel-favicon.ico");
            this.imageListCompanyIcon.Images.SetKeyName(1, "obveza-favicon-48x48.ico");
            // 
            // CFormAzureBlobDestinationAuthentication
            // 
            this.AcceptButton = this.btnAdd;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(250)))), ((int)(((byte)(254)))));
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(800, 500);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.m_textBoxSubscriptionId);
            this.Controls.Add(this.labelSubscriptionId);
            this.Controls.Add(this.m_textBoxTenantId);
            this.Controls.Add(this.labelHelpGuide);
            this.Controls.Add(this.m_textBoxClientSecret);
            this.Controls.Add(this.m_textBoxClientId);
            this.Controls.Add(this.labelClientId);
            this.Controls.Add(this.labelClientSecret);
            this.Controls.Add(this.labelTenantId);
            this.Controls.Add(this.labelModule);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.panelWebBrowser);
            this.Controls.Add(this.label6);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CFormAzureBlobDestinationAuthentication";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
