/*
 * Lists the S3 connections saved in an XML settings file and lets the user add one, remove one, or
 * pick one and browse its folders as a backup destination. On Load, GetSavedConnections reads the
 * file into a dictionary keyed by connection name, and LoadSavedConnections turns that into grid
 * rows, each carrying its credential in the row Tag. The check-column click handler keeps at most
 * one row checked and switches Remove on or off to match. Browse takes the checked row's
 * credential, runs the authentication progress form and then the folder dialog, and writes the
 * chosen path into the read-only text box. The host reads the result back through GetCredentials,
 * GetSelectedPath and GetSelectedCloudObject, and both Add and Remove rebuild the grid from the
 * file afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using CloudInterfaces;
using S3Implementation;

namespace CloudGUI
{
    /// <summary>
    /// Settings panel listing saved S3 connections from Setting\S3\DestCreden.xml beside the
    /// executable. A destination is picked by checking one row and browsing its folders.
    /// </summary>
    public class CAWSS3SavedConnections : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Set by Browse from the checked row's Tag before authentication runs, so it holds that
        /// credential even when authentication then fails; it is null until the first Browse with a
        /// checked row.
        /// </summary>
        private ICloudCredential m_AWSCredential;
        /// <summary>
        /// Holds the folder dialog from the most recent successful authentication and outlives the
        /// dialog closing, so GetSelectedCloudObject can still query it; a failed Browse does not
        /// replace it, so an earlier dialog stays here.
        /// </summary>
        private Form m_FileFolderEnumration;
        /// <summary>
        /// A new connection is made on each Browse and shared by the progress form and the folder
        /// dialog, so the folders listed come from the session just authenticated.
        /// </summary>
        private ICloudConnection m_awsS3Connection;
        /// <summary>
        /// Supplies the title for every message box shown by this control.
        /// </summary>
        private ProjectAttributes.CProjectAttribute m_ProjectAttribute;

        /// <summary>
        /// InitializeComponent never assigns this container, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridView dataGridSavedConnections;
        private System.Windows.Forms.Button ADDNewConnectionBtn;
        private System.Windows.Forms.Button BrowseBtn;
        private System.Windows.Forms.TextBox m_TestBoxDestinationPath;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnRemoveConnection;
        /// <summary>
        /// Check column whose cells hold bool values; LoadSavedConnections sets every one to false,
        /// and the casts in Browse, Remove and the click handler depend on that.
        /// </summary>
        private System.Windows.Forms.DataGridViewCheckBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column4;

        public CAWSS3SavedConnections()
        {
            // InitializeComponent must run first, because the lines below change
            // btnRemoveConnection, which it creates.
            InitializeComponent();
            m_ProjectAttribute = ProjectAttributes.CProjectAttribute.GetObject();
            // Remove stays disabled and drawn white until a row is checked. The blue colours
            // elsewhere mark it as enabled.
            btnRemoveConnection.Enabled = false;
            btnRemoveConnection.BackColor = System.Drawing.Color.White;
            btnRemoveConnection.ForeColor = System.Drawing.Color.Black;
        }
        private void ADDNewConnectionBtn_Click(object sender, EventArgs e)
        {
            CFormAWSS3DestinationAuthentication fSAAuth = new CFormAWSS3DestinationAuthentication();
            // Only an OK result reloads the grid; on cancel the rows, the check and the Remove
            // button stay as they were.
            if (DialogResult.OK == fSAAuth.ShowDialog())
            {
                // The grid is rebuilt from the file, which clears every check, so Remove is reset
                // to disabled.
                Dictionary<string, CS3Credential> result = GetSavedConnections();
                btnRemoveConnection.Enabled = false;
                btnRemoveConnection.BackColor = System.Drawing.Color.White;
                btnRemoveConnection.ForeColor = System.Drawing.Color.Black;
                LoadSavedConnections(result);
            }
        }

        /// <summary>
        /// Valid only after a Browse has reached the folder dialog; before that
        /// m_FileFolderEnumration is null.
        /// </summary>
        public ICloudObject GetSelectedCloudObject()
        {
            // The cast holds because Browse is the only code that assigns this field, and it only
            // ever stores a CFormEnumrateDestination.
            return ((CFormEnumrateDestination)m_FileFolderEnumration).GetSelectedObject();
        }

        public string GetSelectedPath()
        {
            // Only Browse writes this read-only box, so it stays empty until a browse ends with OK
            // in the folder dialog.
            return m_TestBoxDestinationPath.Text;
        }

        public ICloudCredential GetCredentials()
        {
            // Can be non-null while GetSelectedPath is empty, because Browse stores the credential
            // before authentication and folder selection.
            return m_AWSCredential;
        }

        private void BrowseBtn_Click(object sender, EventArgs e)
        {
            // An empty grid and a grid with no checked row both end in the same prompt, one from
            // the else branch and one from the flag test below.
            if (dataGridSavedConnections.Rows.Count != 0)
            {
                bool isAnyOneSelected = false;
                foreach (DataGridViewRow row in dataGridSavedConnections.Rows)
                {
                    // The cast relies on LoadSavedConnections filling this cell with false for
                    // every row, so the value is never null.
                    if ((bool)row.Cells[0].Value)
                    {
                        // The path is cleared first, so a failed or cancelled browse leaves it
                        // empty. The checked row's credential is kept either way.
                        m_TestBoxDestinationPath.Text = "";
                        m_AWSCredential = (CS3Credential)row.Tag;
                        // The same list goes to both the progress form and the folder dialog.
                        List<ICloudObject> m_PreSelectedCloudObjects = new List<ICloudObject>();

                        // A fresh connection per browse, so nothing from an earlier authentication
                        // is reused.
                        m_awsS3Connection = new CS3Connection();
                        CFormAuthenticateAndGetFoldersProgress oCFormAuthenticateAndGetFolders = new CFormAuthenticateAndGetFoldersProgress(m_AWSCredential, m_awsS3Connection, EnumDestinationType.BackupToAWSS3, m_PreSelectedCloudObjects);

                        // Modal: the code below runs only after the progress form closes, by which
                        // time its success status is settled.
                        oCFormAuthenticateAndGetFolders.ShowDialog();
                        string exstatus = "";
                        // The progress dialog's own result is not used; success and the failure
                        // text come from GetSuccessStatus.
                        if (oCFormAuthenticateAndGetFolders.GetSuccessStatus(ref exstatus))
                        {
                            // The same list filled during authentication is passed on, so the
                            // folder dialog starts from the objects gathered there.
                            m_FileFolderEnumration = new CFormEnumrateDestination(EnumDestinationType.BackupToAWSS3, m_awsS3Connection, m_PreSelectedCloudObjects);

                            // Cancelling the folder dialog leaves the path empty, because it was
                            // cleared before authentication.
                            if (m_FileFolderEnumration.ShowDialog() == DialogResult.OK)
                            {
                                m_TestBoxDestinationPath.Text = ((CFormEnumrateDestination)m_FileFolderEnumration).GetSelectedPath();
                            }
                        }
                        else
                        {
                            MessageBox.Show(exstatus, m_ProjectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        // Set whether authentication succeeded or failed, so a failed attempt
                        // shows only its own error and not the "select a connection" prompt.
                        isAnyOneSelected = true;
                        // Stops at the first checked row; the click handler already keeps at most
                        // one row checked.
                        break;
                    }
                }
                if (!isAnyOneSelected)
                {
                    MessageBox.Show("Please select any one connection.", m_ProjectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
            else
            {
                MessageBox.Show("Please select any one connection.", m_ProjectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
        }
        private void CAWSS3SavedConnections_Load(object sender, EventArgs e)
        {
            // The dictionary is never null, because GetSavedConnections returns the one it created
            // even after an exception.
            Dictionary<string, CS3Credential> result = GetSavedConnections();
            // With no saved connections the grid keeps its empty design-time state.
            if (result.Count != 0)
            {
                LoadSavedConnections(result);
            }
        }
        /// <summary>
        /// Returns an empty dictionary when the file does not exist, and creates the Setting\S3
        /// folder on the way.
        /// </summary>
        private Dictionary<string, CS3Credential> GetSavedConnections()
        {
            // Keyed by ConnectionName, which the grid shows in column 1 and Remove matches
            // against.
            Dictionary<string, CS3Credential> s3SavedConnections = new Dictionary<string, CS3Credential>();
            try
            {
                // Used only for Decrypt on the two keys.
                ReadWriteLicenseInfo readWriteXml = new ReadWriteLicenseInfo();
                // The path is built from the executable's folder on every call, the same way the
                // remove handler builds it, so both work on the same file.
                string sCurrentDirectory = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                sCurrentDirectory = System.IO.Path.Combine(sCurrentDirectory, "Setting", "S3");
                if (!System.IO.Directory.Exists(sCurrentDirectory))
                {
                    // The folder is created even though this method only reads, so a first run
                    // leaves an empty Setting\S3 behind.
                    System.IO.Directory.CreateDirectory(sCurrentDirectory);
                }
                sCurrentDirectory = System.IO.Path.Combine(sCurrentDirectory, "DestCreden.xml");
                if (System.IO.File.Exists(sCurrentDirectory))
                {
                    // Every child of ConnectionDetails must hold ConnectionName, AccessKey,
                    // SecretKey and EndPointRegion. A missing one throws inside the loop, and the
                    // entries read before it are still returned.
                    XElement element = XDocument.Load(sCurrentDirectory).Root.Element("ConnectionDetails");
                    // If the root has no ConnectionDetails element, element is null and this call
                    // throws; the catch then returns an empty dictionary, so the grid shows no
                    // rows.
                    IEnumerable<XElement> resultElementList = element.Elements().ToList();
                    foreach (XElement connection in resultElementList)
                    {
                        CS3Credential s3Credentials = new CS3Credential();
                        // The keys are stored encrypted in the file and decrypted here, so the
                        // grid and the credential object hold the plain values.
                        s3Credentials.SetAccessKey(readWriteXml.Decrypt(connection.Element("AccessKey").Value, true));
                        s3Credentials.SetSecretKey(readWriteXml.Decrypt(connection.Element("SecretKey").Value, true));
                        s3Credentials.SetRegionEndPoint(connection.Element("EndPointRegion").Value);
                        // Add throws on a repeated ConnectionName, so only entries before the
                        // duplicate are kept; the catch below returns that partial dictionary.
                        s3SavedConnections.Add(connection.Element("ConnectionName").Value, s3Credentials);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged, not shown, so the user only sees a shorter list or an empty
                // one.
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now), @"D:\Alex Projects\Source\KernelCloud Backup(24.2)\CloudBackup\ObveZaCloudBackup_(25.0)\src\Obveza Cloud Backup\CloudGUI\CAWSS3SavedConnections.cs",
                "GetSavedConnections", 145);
            }
            return s3SavedConnections;
        }
        private void LoadSavedConnections(Dictionary<string, CS3Credential> s3SavedConnections)
        {
            try
            {
                // Disabled again here, but only the callers reset the button colours.
                btnRemoveConnection.Enabled = false;
                // Clearing removes every row together with its Tag, so no old credential survives
                // the reload.
                dataGridSavedConnections.Rows.Clear();
                foreach (KeyValuePair<string, CS3Credential> connect in s3SavedConnections)
                {
                    // The Tag carries the credential object that Browse reads back, so each row
                    // must keep its Tag.
                    int index = dataGridSavedConnections.Rows.Add(new object[] { false, connect.Key, connect.Value.GetAccessKey(), connect.Value.GetRegionEndPoint() });
                    dataGridSavedConnections.Rows[index].Tag = connect.Value;
                }
                // Clearing CurrentCell leaves no row highlighted, matching the cleared checks and
                // the disabled Remove button.
                dataGridSavedConnections.CurrentCell = null;
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now),
                   @"D:\Alex Projects\Source\KernelCloud Backup(24.2)\CloudBackup\ObveZaCloudBackup_(25.0)\src\Obveza Cloud Backup\CloudGUI\CAWSS3SavedConnections.cs",
                   "LoadSavedConnections", 168);
            }
        }

        /// <summary>
        /// Wired to CellContentClick, so it fires on clicks on the checkbox itself, not anywhere in
        /// the row.
        /// </summary>
        private void dataGridSavedConnections_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // The check column is read-only, so this handler sets the value itself; RowIndex of -1
            // is a header click and is ignored.
            if (e.ColumnIndex == dataGridSavedConnections.Columns[0].Index && e.RowIndex >= 0)
            {
                // Clicking a checked row unchecks it, which leaves no row checked and Remove
                // disabled.
                if ((bool)dataGridSavedConnections.Rows[e.RowIndex].Cells[e.ColumnIndex].Value)
                {
                    dataGridSavedConnections.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = false;
                    btnRemoveConnection.Enabled = false;
                    btnRemoveConnection.BackColor = System.Drawing.Color.White;
                    btnRemoveConnection.ForeColor = System.Drawing.Color.Black;
                }
                else
                {
                    // Unchecking every row before checking the clicked one keeps at most one row
                    // checked. Browse and Remove both act on the first checked row only.
                    foreach (DataGridViewRow dgvr in dataGridSavedConnections.Rows)
                    {
                        ((DataGridViewCheckBoxCell)dgvr.Cells[0]).Value = false;
                    }

                    ((DataGridViewCheckBoxCell)dataGridSavedConnections.Rows[e.RowIndex].Cells[0]).Value = true;
                    // Highlighting the row keeps the visible selection in step with the check,
                    // because CurrentCell was cleared on load.
                    dataGridSavedConnections.Rows[e.RowIndex].Selected = true;
                    // Remove is enabled only here, that is, only while exactly one row is checked.
                    btnRemoveConnection.Enabled = true;
                    btnRemoveConnection.BackColor = System.Drawing.Color.FromArgb(0, 95, 185);
                    btnRemoveConnection.ForeColor = System.Drawing.Color.White;
                }
            }
        }

        private void btnRemoveConnection_Click(object sender, EventArgs e)
        {
            try
            {
                // Answering No leaves the file and the grid untouched.
                if (MessageBox.Show("Do you want to remove connection?", m_ProjectAttribute.GetMessageTitle(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    foreach (DataGridViewRow row in dataGridSavedConnections.Rows)
                {
                    // The cast relies on LoadSavedConnections writing false into every check cell.
                    if ((bool)row.Cells[0].Value)
                    {
                        ReadWriteLicenseInfo readWriteXml = new ReadWriteLicenseInfo();
                        string sCurrentDirectory = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                        sCurrentDirectory = System.IO.Path.Combine(sCurrentDirectory, "Setting", "S3");
                        if (!System.IO.Directory.Exists(sCurrentDirectory))
                        {
                            System.IO.Directory.CreateDirectory(sCurrentDirectory);
                        }
                        sCurrentDirectory = System.IO.Path.Combine(sCurrentDirectory, "DestCreden.xml");
                        if (System.IO.File.Exists(sCurrentDirectory))
                        {
                            // The whole document is loaded and saved back, so other content in the
                            // file is kept.
                            XDocument xd = XDocument.Load(sCurrentDirectory);
                            XElement element = xd.Root.Element("ConnectionDetails");
                            // The list is a snapshot, so connection.Remove() inside the loop does
                            // not disturb the iteration.
                            IEnumerable<XElement> resultElementList = element.Elements().ToList();
                            foreach (XElement connection in resultElementList)
                            {
                                // Matches on the name in column 1, so every entry with that name
                                // is removed, not just the first.
                                if (connection.Element("ConnectionName").Value == (string)row.Cells[1].Value)
                                {
                                    connection.Remove();
                                }
                            }
                            // The file is rewritten even when no entry matched.
                            xd.Save(sCurrentDirectory);
                        }
                        // Stops after the first checked row; with no checked row the loop does
                        // nothing and only the reload below runs.
                        break;
                    }
                }
                    // Reloading from the file after the save makes the grid show what is actually
                    // stored.
                    Dictionary<string, CS3Credential> result = GetSavedConnections();
                    btnRemoveConnection.Enabled = false;
                    btnRemoveConnection.BackColor = System.Drawing.Color.White;
                    btnRemoveConnection.ForeColor = System.Drawing.Color.Black;
                    LoadSavedConnections(result);
                }
            }
            catch (Exception ex)
            {
                // A failure while loading or saving is only logged; the grid is not reloaded, so
                // it may no longer match the file.
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now),
                    @"D:\Alex Projects\Source\KernelCloud Backup(24.2)\CloudBackup\ObveZaCloudBackup_(25.0)\src\Obveza Cloud Backup\CloudGUI\CAWSS3SavedConnections.cs",
                    "btnRemoveConnection_Click", 251);
            }
        }

        /// <summary>
        /// Disposes the designer container when there is one, then lets the base class dispose the
        /// child controls.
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
        /// Builds the layout and wires the Load, CellContentClick and three button Click handlers;
        /// the grid and Column1 are read-only, so a click on a checkbox never toggles it by itself
        /// and the click handler has to set the value.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.label1 = new System.Windows.Forms.Label();
            this.dataGridSavedConnections = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ADDNewConnectionBtn = new System.Windows.Forms.Button();
            this.BrowseBtn = new System.Windows.Forms.Button();
            this.m_TestBoxDestinationPath = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnRemoveConnection = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridSavedConnections)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(42, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(112, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Saved Connections";
            // 
            // dataGridSavedConnections
            // 
            this.dataGridSavedConnections.AllowUserToAddRows = false;
            this.dataGridSavedConnections.AllowUserToDeleteRows = false;
            this.dataGridSavedConnections.AllowUserToResizeRows = false;
            this.dataGridSavedConnections.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridSavedConnections.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Menu;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridSavedConnections.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridSavedConnections.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridSavedConnections.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4});
            this.dataGridSavedConnections.EnableHeadersVisualStyles = false;
            this.dataGridSavedConnections.Location = new System.Drawing.Point(37, 30);
            this.dataGridSavedConnections.MultiSelect = false;
            this.dataGridSavedConnections.Name = "dataGridSavedConnections";
            this.dataGridSavedConnections.ReadOnly = true;
            this.dataGridSavedConnections.RowHeadersVisible = false;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(188, 220, 244);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            this.dataGridSavedConnections.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridSavedConnections.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridSavedConnections.Size = new System.Drawing.Size(716, 140);
            this.dataGridSavedConnections.TabIndex = 1;
            this.dataGridSavedConnections.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridSavedConnections_CellContentClick);
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Column1.FillWeight = 10F;
            this.Column1.Frozen = true;
            this.Column1.HeaderText = "";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Width = 35;
            // 
            // Column2
            // 
            this.Column2.FillWeight = 109.6447F;
            this.Column2.HeaderText = "Connection Name";
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column3
            // 
            this.Column3.FillWeight = 109.6447F;
            this.Column3.HeaderText = "Access Key";
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            this.Column3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column4
            // 
            this.Column4.FillWeight = 109.6447F;
            this.Column4.HeaderText = "End Point Region";
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            this.Column4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ADDNewConnectionBtn
            // 
            this.ADDNewConnectionBtn.BackColor = System.Drawing.Color.FromArgb(0, 95, 185);
            this.ADDNewConnectionBtn.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveCaption;
            this.ADDNewConnectionBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ADDNewConnectionBtn.ForeColor = System.Drawing.Color.White;
            this.ADDNewConnectionBtn.Location = new System.Drawing.Point(625, 176);
            this.ADDNewConnectionBtn.Name = "ADDNewConnectionBtn";
            this.ADDNewConnectionBtn.Size = new System.Drawing.Size(128, 23);
            this.ADDNewConnectionBtn.TabIndex = 2;
            this.ADDNewConnectionBtn.Text = "Add New Connection";
            this.ADDNewConnectionBtn.UseVisualStyleBackColor = false;
            this.ADDNewConnectionBtn.Click += new System.EventHandler(this.ADDNewConnectionBtn_Click);
            // 
            // BrowseBtn
            // 
            this.BrowseBtn.BackColor = System.Drawing.Color.White;
            this.BrowseBtn.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveCaption;
            this.BrowseBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BrowseBtn.Location = new System.Drawing.Point(624, 45);
            this.BrowseBtn.Name = "BrowseBtn";
            this.BrowseBtn.Size = new System.Drawing.Size(77, 23);
            this.BrowseBtn.TabIndex = 5;
            this.BrowseBtn.Text = "Browse";
            this.BrowseBtn.UseVisualStyleBackColor = false;
            this.BrowseBtn.Click += new System.EventHandler(this.BrowseBtn_Click);
            // 
            // m_TestBoxDestinationPath
            // 
            this.m_TestBoxDestinationPath.Location = new System.Drawing.Point(75, 46);
            this.m_TestBoxDestinationPath.Name = "m_TestBoxDestinationPath";
            this.m_TestBoxDestinationPath.ReadOnly = true;
            this.m_TestBoxDestinationPath.Size = new System.Drawing.Size(543, 20);
            this.m_TestBoxDestinationPath.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 49);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(63, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Destination:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.m_TestBoxDestinationPath);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.BrowseBtn);
            this.groupBox1.Location = new System.Drawing.Point(37, 212);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(716, 80);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Backup Path";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 21);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(339, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "Please browse and select the location where you want to take backup";
            // 
            // btnRemoveConnection
            // 
            this.btnRemoveConnection.BackColor = System.Drawing.Color.FromArgb(0, 95, 185);
            this.btnRemoveConnection.Enabled = false;
            this.btnRemoveConnection.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveCaption;
            this.btnRemoveConnection.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRemoveConnection.ForeColor = System.Drawing.Color.White;
            this.btnRemoveConnection.Location = new System.Drawing.Point(491, 176);
            this.btnRemoveConnection.Name = "btnRemoveConnection";
            this.btnRemoveConnection.Size = new System.Drawing.Size(125, 23);
            this.btnRemoveConnection.TabIndex = 7;
            this.btnRemoveConnection.Text = "Remove Connection";
            this.btnRemoveConnection.UseVisualStyleBackColor = false;
            this.btnRemoveConnection.Click += new System.EventHandler(this.btnRemoveConnection_Click);
            // 
            // CAWSS3SavedConnections
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(245, 250, 255);
            this.Controls.Add(this.btnRemoveConnection);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.ADDNewConnectionBtn);
            this.Controls.Add(this.dataGridSavedConnections);
            this.Controls.Add(this.label1);
            this.Name = "CAWSS3SavedConnections";
            this.Size = new System.Drawing.Size(788, 294);
            this.Load += new System.EventHandler(this.CAWSS3SavedConnections_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridSavedConnections)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
