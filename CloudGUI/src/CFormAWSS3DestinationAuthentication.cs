/*
 * Lets the user enter an S3 access key, secret key and region, checks them, and stores them as a
 * new saved connection. The constructor builds the form and loads a help HTML page into a
 * WebBrowser inside a panel. It also stores a list of region codes in the combo box's Tag, kept
 * parallel to the combo items. Picking the last item opens a dialog for a custom end point, which
 * is added to both lists. Clicking Add checks the keys through a modal progress form, then appends
 * the keys and region to an XML file; the dialog returns OK only when both steps succeed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CloudInterfaces;
using ProjectAttributes;
using S3Implementation;
using System.Drawing.Drawing2D;
using System.Xml.Linq;


namespace CloudGUI
{
    /// <summary>
    /// Dialog that collects S3 keys and a region, validates them through the progress form, and
    /// saves the connection locally.
    /// </summary>
    public class CFormAWSS3DestinationAuthentication : Form
    {
        /// <summary>
        /// Supplies the window title, the icon index and the caption used by every message box in
        /// this form.
        /// </summary>
        private CProjectAttribute m_projectAttribute;
        /// <summary>
        /// Index of the last ordinary combo selection, restored when the user cancels adding a new
        /// end point.
        /// </summary>
        private int m_nLastIndex;
        private IContainer components;
        private Panel panelWebBrowser;
        private Label label6;
        private Button btnAdd;
        private Label labelHelpGuide;
        private Label labelModule;
        private Label label3;
        private ComboBox m_comboBoxEndPoint;
        private Label label4;
        private TextBox m_textBoxSecretKey;
        private Label label5;
        private TextBox m_textBoxAccessKey;
        private Button btnCancel;
        private ImageList imageListCompanyIcon;
        //member variable
        private String m_htmlPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "HelpGuide - For AWS S3.html");
        /// <summary>
        /// Builds the form, replaces the designer icon, hosts the help page and pairs each combo
        /// item with a region code.
        /// </summary>
        public CFormAWSS3DestinationAuthentication()
        {
            // Must run first: it creates every control used below and wires the combo handler that
            // the SelectedIndex assignment at the end of the constructor triggers.
            InitializeComponent();

            //get Project specific attributes
            this.m_projectAttribute = CProjectAttribute.GetObject();

            //get the wizard title
            this.Text = this.m_projectAttribute.GetWizardTitle();
            // The icon image is chosen by the project's icon index and scaled to 48x48.
            Bitmap bitmap = new Bitmap(this.imageListCompanyIcon.Images[(int)this.m_projectAttribute.GetIconIndex()], new Size(48, 48));
            // The scaled bitmap's native icon handle becomes the form icon, overriding the
            // resource icon that InitializeComponent set.
            IntPtr intPtr = bitmap.GetHicon();
            this.Icon = Icon.FromHandle(intPtr);

            // The help browser is created here rather than in the designer, and the panel is its
            // only host.
            WebBrowser webBrowser = new WebBrowser();
            webBrowser.Dock = DockStyle.Fill;
            // With Dock set to Fill, the browser takes the panel's client area, so this location
            // and size do not decide its final bounds.
            webBrowser.Location = new Point(42, 261);
            webBrowser.Size = new Size(716, 130);
            this.panelWebBrowser.Controls.Add(webBrowser);

            // Throws if the help HTML file is absent next to the executable, so the dialog cannot
            // be constructed.
            Stream stream = new MemoryStream(File.ReadAllBytes(this.m_htmlPath));
            // The whole file is read into memory first, and the browser renders the page from that
            // stream.
            webBrowser.DocumentStream = stream;

            m_nLastIndex = 0;
            List<string> endPointLst = new List<string>();
            // Listed twice because items 0 ("(Default)") and 1 (N. Virginia) both map to
            // us-east-1. This keeps Tag index equal to combo item index.
            endPointLst.Add("us-east-1");
            endPointLst.Add("us-east-1");
            endPointLst.Add("us-east-2");
            endPointLst.Add("us-west-1");
            endPointLst.Add("us-west-2");
            endPointLst.Add("ap-south-1");
            endPointLst.Add("ap-south-2");
            endPointLst.Add("ap-northeast-1");
            endPointLst.Add("ap-northeast-2");
            endPointLst.Add("ap-northeast-3");
            endPointLst.Add("ap-southeast-1");
            endPointLst.Add("ap-southeast-2");
            endPointLst.Add("ap-southeast-3");
            endPointLst.Add("ap-southeast-4");
            endPointLst.Add("ap-east-1");
            endPointLst.Add("ca-central-1");
            endPointLst.Add("eu-central-1");
            endPointLst.Add("eu-central-2");
            endPointLst.Add("eu-west-1");
            endPointLst.Add("eu-west-2");
            endPointLst.Add("eu-west-3");
            endPointLst.Add("eu-north-1");
            endPointLst.Add("eu-south-1");
            endPointLst.Add("eu-south-2");
            endPointLst.Add("sa-east-1");
            endPointLst.Add("af-south-1");
            endPointLst.Add("me-south-1");
            endPointLst.Add("me-central-1");
            endPointLst.Add("il-central-1");
            // Holds 29 codes for items 0 to 28; item 29, "Add new end point", has no entry here.
            m_comboBoxEndPoint.Tag = endPointLst;
            // Fires the selection handler once. Index 0 is a normal region, so it only records the
            // last index as 0.
            m_comboBoxEndPoint.SelectedIndex = 0;

        }

        /// <summary>
        /// Also runs on Enter, since Add is the form's AcceptButton. Validates input, checks it
        /// online, then saves.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Whitespace-only input is rejected, but the text is passed on as typed.
            if (m_textBoxAccessKey.Text.Trim() == "")
            {
                MessageBox.Show("Please Enter the Access Key", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return;
            }

            if (m_textBoxSecretKey.Text.Trim() == "")
            {
                MessageBox.Show("Please Enter the Secret Key", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return;
            }

            // Built from the raw box text, so leading or trailing spaces reach the check and the
            // saved file.
            CS3Credential cS3Credential = new CS3Credential();
            cS3Credential.SetAccessKey(this.m_textBoxAccessKey.Text);
            cS3Credential.SetSecretKey(this.m_textBoxSecretKey.Text);
            // Tag list indices line up with combo items, so the selected index maps straight to a
            // region code. "Add new end point" is never left selected, so the index always has a
            // Tag entry.
            cS3Credential.SetRegionEndPoint(((m_comboBoxEndPoint.Tag as List<string>)[this.m_comboBoxEndPoint.SelectedIndex]));

            CS3Connection cS3Connection = new CS3Connection();
            List<ICloudObject> lstCloudObjects = new List<ICloudObject>();

            // The progress form gets the credential, a new connection object and the S3 backup
            // destination type. Its result is read through GetSuccessStatus after it closes.
            CFormAuthenticateAndGetFoldersProgress cFormAuthenticateAndGetFoldersProgress =
                new CFormAuthenticateAndGetFoldersProgress(cS3Credential, cS3Connection, EnumDestinationType.BackupToAWSS3, lstCloudObjects);

            // Blocks until the progress form closes; its status is read only afterwards.
            // Credentials are saved only when that check succeeds.
            cFormAuthenticateAndGetFoldersProgress.ShowDialog();
            string strError = "";
            if (cFormAuthenticateAndGetFoldersProgress.GetSuccessStatus(ref strError))
            {

                // Saving runs only after a successful check. If it fails, DialogResult is left
                // unset and the user can try again.
                if (!WriteCredentialsInFile(cS3Credential))
                {
                    MessageBox.Show("Error while saving connection details", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    return;
                }
                // OK tells the caller a connection was validated and saved. On any failure the
                // dialog stays open so the user can retry.
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MessageBox.Show("Error while validating Credential please check and try again after some time", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Appends one connection to Setting\S3\DestCreden.xml under the executable's folder. Keys
        /// are stored encrypted and the region as plain text. Returns false on any exception.
        /// </summary>
        private bool WriteCredentialsInFile(CS3Credential cS3Credential)
        {
            // Any failure, from folder creation to Save, ends in the catch block below, so callers
            // only see true or false.
            try
            {
                // Used here only for its Encrypt method on the two keys.
                ReadWriteLicenseInfo drive = new ReadWriteLicenseInfo();
                string exePath = Path.GetDirectoryName(Application.ExecutablePath);
                // Gives the folder Setting\S3 under the executable's folder; CreateDirectory also
                // creates Setting if it is missing.
                exePath = Path.Combine(exePath, "Setting", "S3");
                if (!System.IO.Directory.Exists(exePath))
                {
                    System.IO.Directory.CreateDirectory(exePath);
                }
                exePath = Path.Combine(exePath, "DestCreden.xml");
                // On the first save, the file is created with a count of 1 and a single
                // "AWSConnection_1" entry.
                if (!System.IO.File.Exists(exePath))
                {
                    XElement xElementConnectionCount = new XElement("TotalConnections", 1);
                    XElement xElementConnectionDetail = new XElement("ConnectionDetail",
                        new XElement("ConnectionName", "AWSConnection_1"),
                        new XElement("AccessKey", drive.Encrypt(cS3Credential.GetAccessKey(), true)),
                        new XElement("SecretKey", drive.Encrypt(cS3Credential.GetSecretKey(), true)),
                        new XElement("EndPointRegion", cS3Credential.GetRegionEndPoint()));
                    // The file layout is a root AWSS3SavedConnections element holding
                    // TotalConnections and a ConnectionDetails list of ConnectionDetail entries.
                    XDocument xDocument = new XDocument(
                                         new XElement("AWSS3SavedConnections", xElementConnectionCount, new XElement("ConnectionDetails", xElementConnectionDetail)));
                    xDocument.Save(exePath);
                }
                else
                {
                    XDocument xDocument = XDocument.Load(exePath);
                    // The next name comes from the stored count. For example, TotalConnections 3
                    // gives "AWSConnection_4" and the count becomes 4. A missing or non-numeric
                    // count throws, which is logged and returns false.
                    int nConnectionCount = Convert.ToInt32(xDocument.Root.Element("TotalConnections").Value);
                    // If ConnectionDetails is missing, this is null and the Add below throws
                    // before Save, so the file on disk stays unchanged.
                    XElement xElementConnection = xDocument.Root.Element("ConnectionDetails");
                    XElement xElementConnectionDetail = new XElement("ConnectionDetail",
                        new XElement("ConnectionName", "AWSConnection_" + (nConnectionCount + 1).ToString()),
                        new XElement("AccessKey", drive.Encrypt(cS3Credential.GetAccessKey(), true)),
                        new XElement("SecretKey", drive.Encrypt(cS3Credential.GetSecretKey(), true)),
                        new XElement("EndPointRegion", cS3Credential.GetRegionEndPoint()));
                    // The count and the new entry are written by the single Save that follows, so
                    // the file never holds one without the other.
                    xDocument.Root.Element("TotalConnections").Value = ((nConnectionCount + 1).ToString());
                    xElementConnection.Add(xElementConnectionDetail);
                    xDocument.Save(exePath);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Logs the message, stack trace and current time; the caller then shows its own
                // save error.
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                return false;
            }
        }

        /// <summary>
        /// Runs on every index change, including those set in code by the constructor and by the
        /// cancel branch below.
        /// </summary>
        private void m_comboBoxEndPoint_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The sentinel is found by its text, so it must match both the designer item and
                // the text added back below.
                if (this.m_comboBoxEndPoint.Text == "Add new end point")
                {
                    CFormNewEndPoint newEndPoint = new CFormNewEndPoint();
                    // Modal; GetValue returns whether values were given and fills the end point
                    // and region through ref.
                    newEndPoint.ShowDialog();
                    string strEndPoint = "";
                    string strRegion = "";
                    if (newEndPoint.GetValue(ref strEndPoint, ref strRegion))
                    {
                        // The "Add new end point" item is replaced in place and its region is
                        // appended to Tag, so both lists grow by one at the same index. A fresh
                        // "Add new end point" item then goes back at the end.
                        this.m_comboBoxEndPoint.Items[this.m_comboBoxEndPoint.SelectedIndex] = strEndPoint + " -> " + strRegion;
                        (m_comboBoxEndPoint.Tag as List<string>).Add(strRegion);
                        // Example: the first custom end point replaces item 29 and adds Tag entry
                        // 29, and the sentinel moves to item 30.
                        this.m_comboBoxEndPoint.Items.Add("Add new end point");
                    }
                    else
                    {
                        // When the new end point dialog is cancelled, selection goes back to the
                        // previous entry. That re-enters this handler with ordinary text, which
                        // only records the index.
                        this.m_comboBoxEndPoint.SelectedIndex = this.m_nLastIndex;
                    }
                }
                // Also runs after a successful add, recording the replaced item's index as the new
                // fallback.
                this.m_nLastIndex = this.m_comboBoxEndPoint.SelectedIndex;
            }
            catch (Exception ex)
            {
                // A failure is logged, and the selection and both lists stay as they were at the
                // point of failure.
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// The button's DialogResult is Cancel and it is the CancelButton, so Esc also closes the
        /// dialog with Cancel.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Disposing the components container also disposes the ImageList it owns.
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
        /// Creates and lays out the controls. It fills the combo with 29 region items plus the
        /// sentinel, in the same order as the constructor's Tag list, wires both button handlers
        /// and the combo handler, and sets Add and Cancel as the accept and cancel buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CFormAWSS3DestinationAuthentication));
            this.panelWebBrowser = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.btnAdd = new System.Windows.Forms.Button();
            this.labelHelpGuide = new System.Windows.Forms.Label();
            this.labelModule = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.m_comboBoxEndPoint = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.m_textBoxSecretKey = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.m_textBoxAccessKey = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.imageListCompanyIcon = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // panelWebBrowser
            // 
            this.panelWebBrowser.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelWebBrowser.Location = new System.Drawing.Point(42, 217);
            this.panelWebBrowser.Name = "panelWebBrowser";
            this.panelWebBrowser.Size = new System.Drawing.Size(716, 239);
            this.panelWebBrowser.TabIndex = 17;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(39, 193);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(69, 15);
            this.label6.TabIndex = 16;
            this.label6.Text = "Help Guide";
            // 
            // btnAdd
            // 
            this.btnAdd.BackColor = System.Drawing.Color.White;
            this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAdd.Location = new System.Drawing.Point(602, 465);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 18;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = false;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // labelHelpGuide
            // 
            this.labelHelpGuide.AutoSize = true;
            this.labelHelpGuide.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHelpGuide.Location = new System.Drawing.Point(49, 37);
            this.labelHelpGuide.Name = "labelHelpGuide";
            this.labelHelpGuide.Size = new System.Drawing.Size(468, 15);
            this.labelHelpGuide.TabIndex = 20;
            this.labelHelpGuide.Text = "Please follow the instructions to generate the key described in the Help Guide below. ";
            // 
            // labelModule
            // 
            this.labelModule.AutoSize = true;
            this.labelModule.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelModule.Location = new System.Drawing.Point(39, 14);
            this.labelModule.Name = "labelModule";
            this.labelModule.Size = new System.Drawing.Size(220, 17);
            this.labelModule.TabIndex = 19;
            this.labelModule.Text = "Add New AWS S3 Connection";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(59, 137);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(63, 15);
            this.label3.TabIndex = 25;
            this.label3.Text = "End Point:";
            // 
            // m_comboBoxEndPoint
            // 
            this.m_comboBoxEndPoint.BackColor = System.Drawing.SystemColors.Window;
            this.m_comboBoxEndPoint.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxEndPoint.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_comboBoxEndPoint.FormattingEnabled = true;
            this.m_comboBoxEndPoint.Items.AddRange(new object[] {
            "(Default) -> us-east-1",
            "US East(N. Virginia) -> us-east-1",
            "US East(Ohio) -> us-east-2",
            "US West(N. California)  ->  us-west-1",
            "US West(Oregon)  ->  us-west-2",
            "Asia Pacific(Mumbai)  ->  ap-south-1",
            "Asia Pacific(Hyderabad)  ->  ap-south-2",
            "Asia Pacific(Tokyo)  ->  ap-northeast-1",
            "Asia Pacific(Seoul)  ->  ap-northeast-2",
            "Asia Pacific(Osaka)  ->  ap-northeast-3",
            "Asia Pacific(Singapore)  ->  ap-southeast-1",
            "Asia Pacific(Sydney)  -> ap-southeast-2",
            "Asia Pacific(Jakarta)  -> ap-southeast-3",
            "Asia Pacific(Melbourna)  -> ap-southeast-4",
            "Asia Pacific(Hong Kong)  ->  ap-east-1",
            "Canada(Central)  ->  ca-central-1",
            "Europe(Frankfurt)  ->  eu-central-1",
            "Europe(Zurich)  ->  eu-central-2",
            "Europe(Ireland)  ->  eu-west-1",
            "Europe(London)  ->  eu-west-2",
            "Europe(Paris)  ->  eu-west-3",
            "Europe(Stockholm)  ->  eu-north-1",
            "Europe(Milan)  ->  eu-south-1",
            "Europe(Spain)  ->  eu-south-2",
            "South America(Sao Paulo)  ->  sa-east-1",
            "Africa(Cape Town)  ->  af-south-1",
            "Middle East(Bahrain)  ->  me-south-1",
            "Middle East(UAE)  ->  me-central-1",
            "Israel  ->  il-central-1",
            "Add new end point"});
            this.m_comboBoxEndPoint.Location = new System.Drawing.Point(151, 135);
            this.m_comboBoxEndPoint.Name = "m_comboBoxEndPoint";
            this.m_comboBoxEndPoint.Size = new System.Drawing.Size(324, 21);
            this.m_comboBoxEndPoint.TabIndex = 26;
            this.m_comboBoxEndPoint.SelectedIndexChanged += new System.EventHandler(this.m_comboBoxEndPoint_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(59, 105);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(68, 15);
            this.label4.TabIndex = 23;
            this.label4.Text = "Secret Key:";
            // 
            // m_textBoxSecretKey
            // 
            this.m_textBoxSecretKey.Location = new System.Drawing.Point(151, 103);
            this.m_textBoxSecretKey.Name = "m_textBoxSecretKey";
            this.m_textBoxSecretKey.PasswordChar = '*';
            this.m_textBoxSecretKey.Size = new System.Drawing.Size(324, 20);
            this.m_textBoxSecretKey.TabIndex = 24;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(59, 73);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(71, 15);
            this.label5.TabIndex = 21;
            this.label5.Text = "Access Key:";
            // 
            // m_textBoxAccessKey
            // 
            this.m_textBoxAccessKey.Location = new System.Drawing.Point(151, 71);
            this.m_textBoxAccessKey.Name = "m_textBoxAccessKey";
            this.m_textBoxAccessKey.Size = new System.Drawing.Size(324, 20);
            this.m_textBoxAccessKey.TabIndex = 22;
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.White;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Location = new System.Drawing.Point(683, 465);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 27;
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
            // CFormAWSS3DestinationAuthentication
            // 
            this.AcceptButton = this.btnAdd;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(250)))), ((int)(((byte)(254)))));
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(800, 500);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.labelHelpGuide);
            this.Controls.Add(this.labelModule);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.m_comboBoxEndPoint);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.m_textBoxSecretKey);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.m_textBoxAccessKey);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.panelWebBrowser);
            this.Controls.Add(this.label6);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CFormAWSS3DestinationAuthentication";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
