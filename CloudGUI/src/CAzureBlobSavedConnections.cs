/*
 * Shows the saved Azure connections from an XML settings file in a grid, lets the user check one
 * row, and adds or removes connections by rewriting that file and rebuilding the grid. Each grid
 * row keeps its credential in the row Tag. Browse reads the Tag, authenticates through a modal
 * progress dialog and then opens a modal destination picker on the same connection and object
 * list. Browse stores the credential and the picker form in fields, which GetCredentials,
 * GetSelectedCredential and GetSelectedCloudObject later return. GetSelectedCloudObject therefore
 * needs a Browse whose authentication succeeded first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

using CloudInterfaces;
using ProjectAttributes;

using AzureBlobImplementation;


namespace CloudGUI
{
	/// <summary>
	/// Lists the saved Azure connections read from Setting\Azure\DestCreden.xml beside the
	/// executable. At most one row is checked at a time, and Browse uses it to authenticate and
	/// pick the backup path.
	/// </summary>
	public class CAzureBlobSavedConnections : UserControl
	{
		/// <summary>
		/// A new connection is created on each Browse with a checked row. The progress dialog and
		/// the destination picker receive this same instance, so the picker works on the connection
		/// the progress dialog authenticated.
		/// </summary>
		private AzureBlobImplementation.CAzureBlobConnection m_azureBlobConnection;
        /// <summary>
        /// Stays null until Browse finds a checked row. After that it is replaced on each later
        /// Browse with a checked row, whether or not authentication succeeds.
        /// </summary>
        private CloudInterfaces.ICloudCredential m_AzureBlobCredential;
        /// <summary>
        /// Holds the destination picker after an authentication succeeds. A later failed Browse
        /// does not replace it, so GetSelectedCloudObject still reads the earlier picker.
        /// </summary>
        private Form m_FileFolderEnumration;
        /// <summary>
        /// Supplies the title used by every message box in this control.
        /// </summary>
        private CProjectAttribute m_ProjectAttribute;

        private System.ComponentModel.IContainer components = null;
        private Button button1;
        private DataGridView dataGridSavedConnections;
        private Label label1;
        private Button BrowseBtn;
        private TextBox m_TestBoxDestinationPath;
        private Label label2;
        private GroupBox groupBox1;
        private Label label3;
        private DataGridViewCheckBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewTextBoxColumn Column4;
        private DataGridViewTextBoxColumn Column5;
        private Button btnRemoveConnection;

        #region Constructor

        public CAzureBlobSavedConnections()
		{
			// InitializeComponent creates the buttons and the grid and wires their handlers, so it
			// must run before the Remove button is configured below.
			InitializeComponent();
			m_ProjectAttribute = CProjectAttribute.GetObject();

            // Remove stays disabled with white and black colours until a row is checked. Every
            // path that clears the check resets this same trio.
            btnRemoveConnection.Enabled = false;
            // The designer gives Remove blue and white colours, and these lines override them.
            btnRemoveConnection.BackColor = Color.White;
            btnRemoveConnection.ForeColor = Color.Black;
        }

		#endregion

		#region Button Click Event Handler

		/// <summary>
		/// Opens Azure Blob destination authentication form.
		/// </summary>
		/// <param name="sender">Button button1</param>
		/// <param name="e">Mouse Click Event</param>
		private void button1_Click(object sender, EventArgs e)
		{
			
				CFormAzureBlobDestinationAuthentication destinationForm = new CFormAzureBlobDestinationAuthentication();
			// Only an OK result rereads the file. On cancel the grid and its check are left
			// unchanged.
			if (DialogResult.OK == destinationForm.ShowDialog())
			{
				// The file is reread after a successful add. Reloading clears every check, so
				// Remove is reset to match.
				Dictionary<string, CAzureBlobCredential> myConnections = GetSavedConnections();
				btnRemoveConnection.Enabled = false;
				btnRemoveConnection.BackColor = Color.White;
				btnRemoveConnection.ForeColor = Color.Black;
				LoadSavedConnections(myConnections);
			}
		}
        /// <summary>
        /// Authenticates the first checked connection and, on success, lets the user pick a
        /// destination whose path goes into the read-only text box. An empty grid and a grid with
        /// no checked row both show the same prompt.
        /// </summary>
        private void BrowseBtn_Click(object sender, EventArgs e)
        {
				// Browse acts on the first checked row. The check cell is cast to bool, which
				// works because LoadSavedConnections fills it with false.
				if (dataGridSavedConnections.Rows.Count != 0)
				{
					bool Checked = false;
					foreach (DataGridViewRow row in dataGridSavedConnections.Rows)
					{
						if ((bool)row.Cells["Column1"].Value == true)
						{
							// Cleared before authenticating, so a failed attempt leaves no path
							// from an earlier connection.
							m_TestBoxDestinationPath.Text = "";
							// This is set even when authentication later fails. GetCredentials
							// then returns this credential.
							m_AzureBlobCredential = (CAzureBlobCredential)row.Tag;
							((CAzureBlobCredential)m_AzureBlobCredential).SetIsForStorageAccount(true);
                            // The progress form fills this list, which is then handed to the
                            // enumeration form.
                            List<CloudInterfaces.ICloudObject> myCloudObjectsStorage = new List<CloudInterfaces.ICloudObject>();
							m_azureBlobConnection = new CAzureBlobConnection();

							// ShowDialog blocks until the progress dialog closes. GetSuccessStatus
							// then reports the outcome, and on failure it fills ErrorMessage
							// through the ref parameter for the box below.
							CFormAuthenticateAndGetFoldersProgress formUploadProgress = new CFormAuthenticateAndGetFoldersProgress(m_AzureBlobCredential, m_azureBlobConnection, CloudInterfaces.EnumDestinationType.backupToAzureBlobStorage, myCloudObjectsStorage);
							formUploadProgress.ShowDialog();
                            string ErrorMessage = "";
                            if(formUploadProgress.GetSuccessStatus(ref ErrorMessage))
                            {
                                // The picker receives the list that the progress dialog filled. A
                                // cancelled picker leaves the path box empty because it was
                                // cleared above.
                                m_FileFolderEnumration = new CFormEnumrateDestination(CloudInterfaces.EnumDestinationType.backupToAzureBlobStorage, m_azureBlobConnection, myCloudObjectsStorage);
                                if (m_FileFolderEnumration.ShowDialog() == DialogResult.OK)
                                {
                                    m_TestBoxDestinationPath.Text = ((CFormEnumrateDestination)m_FileFolderEnumration).GetSelectedPath();
                                }
                            }
                            else
                            {
                                MessageBox.Show(ErrorMessage, m_ProjectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
							// Set whether or not authentication succeeded, so the "select" prompt
							// appears only when no row is checked. The break limits Browse to the
							// first checked row.
							Checked = true;
							break;
						}
					}
					if (Checked == false)
					{
						MessageBox.Show("Please select any one connection.", m_ProjectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						return;
					}
				}
                else
                {
                    MessageBox.Show("Please select any one connection.", m_ProjectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
        }


        #endregion

        #region User Methods

        /// <summary>
        /// Gets selected object.
        /// </summary>
        /// <returns>Selected cloud object</returns>
        public CloudInterfaces.ICloudObject GetSelectedCloudObject()
		{
			// The field stays null until a Browse authenticates successfully, so this call needs
			// that first.
			return ((CFormEnumrateDestination)m_FileFolderEnumration).GetSelectedObject();
		}

		/// <summary>
		/// Gets selected path.
		/// </summary>
		/// <returns>Selected path</returns>
		public string GetSelectedPath()
		{
			// Returns an empty string until a picker returns OK. Each Browse on a checked row
			// clears it first.
			return m_TestBoxDestinationPath.Text;
		}
        /// <summary>
        /// Returns the same field as GetSelectedCredential.
        /// </summary>
        public CloudInterfaces.ICloudCredential GetCredentials()
        {
			return m_AzureBlobCredential;
        }


        /// <summary>
        /// Returns connections keyed by ConnectionName, or an empty set when the file is absent.
        /// Any error is logged, and the connections read before it are kept. The folder is created
        /// as a side effect.
        /// </summary>
        private Dictionary<string, CAzureBlobCredential> GetSavedConnections()
        {
            // Declared outside the try so that entries added before an exception are still
            // returned.
            Dictionary<string, CAzureBlobCredential> savedConnections = new Dictionary<string, CAzureBlobCredential>();
            try
            {
                ReadWriteLicenseInfo objReadWriteMachineInfo = new ReadWriteLicenseInfo();

                // btnRemoveConnection_Click rebuilds this same path from the executable folder.
                // The two must change together, or Remove would edit a different file than the one
                // read here.
                string savedIpPath = System.IO.Path.GetDirectoryName(Application.ExecutablePath);

				savedIpPath = System.IO.Path.Combine(savedIpPath, "Setting");
				savedIpPath = System.IO.Path.Combine(savedIpPath, "Azure");

				if (!System.IO.Directory.Exists(savedIpPath))
				{
					System.IO.Directory.CreateDirectory(savedIpPath);
				}

				savedIpPath = System.IO.Path.Combine(savedIpPath, "DestCreden.xml");
                if (System.IO.File.Exists(savedIpPath))
                {
                    // A malformed file makes Load throw. A missing ConnectionDetails element makes
                    // the chained call throw. A connection missing any of the five children throws
                    // at that child. Each case ends in the catch, and the dictionary keeps only
                    // the entries read before the failure.
                    XDocument xdoc = XDocument.Load(savedIpPath);
                    // Expected layout: root, then ConnectionDetails, then one element per
                    // connection with children ConnectionName, ClientID, ClientSecret, TenantID
                    // and SubscriptionID.
                    List<XElement> connectiondet = xdoc.Root.Element("ConnectionDetails").Elements().ToList<XElement>();

                    foreach (XElement connection in connectiondet)
                    {
                        CAzureBlobCredential AzureCred = new CAzureBlobCredential();
                        // Only ClientID and ClientSecret are stored encrypted. TenantID and
                        // SubscriptionID are read as plain text.
                        AzureCred.SetClientId(objReadWriteMachineInfo.Decrypt(((XElement)connection.Element("ClientID")).Value, true));
                        AzureCred.SetClientSecret(objReadWriteMachineInfo.Decrypt(((XElement)connection.Element("ClientSecret")).Value, true));
                        AzureCred.SetTenantId(((XElement)connection.Element("TenantID")).Value);
                        AzureCred.SetSubScriptionid(((XElement)connection.Element("SubscriptionID")).Value);
                        // A repeated name makes Dictionary.Add throw, which stops reading at that
                        // entry.
                        savedConnections.Add(((XElement)connection.Element("ConnectionName")).Value, AzureCred);
                    }
                }
            }
            catch (Exception ex)
            {
                // The message, the stack trace and the current time are logged in the same format
                // used by the other two catch blocks.
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
            return savedConnections;
        }

        /// <summary>
        /// Clears the grid and adds one row per dictionary entry. Every check cell starts as false,
        /// which the bool casts elsewhere rely on.
        /// </summary>
        private void LoadSavedConnections(Dictionary<string, CAzureBlobCredential> s3SavedConnections)
        {
            try
            {
				// Only Enabled is reset here. Callers set the Remove colours themselves before
				// calling.
				btnRemoveConnection.Enabled = false;
				dataGridSavedConnections.Rows.Clear();
                foreach (KeyValuePair<string, CAzureBlobCredential> keyValue in s3SavedConnections)
                {
                    // Values must follow the column order: check, name, tenant, client,
                    // subscription. The Tag carries the credential that Browse reads.
                    int i = dataGridSavedConnections.Rows.Add(new object[] { false, keyValue.Key, keyValue.Value.GetTenantId(), keyValue.Value.GetClientId(),keyValue.Value.GetSubcriptionId()});
					// Rows.Add returns the index of the new row, which is used to attach the
					// credential to that exact row.
					dataGridSavedConnections.Rows[i].Tag = keyValue.Value;
				
                }
				// Without this, the grid would show its first row as current.
				dataGridSavedConnections.CurrentCell = null;
			}
            catch (Exception ex)
            {
                // A failure here leaves whatever rows were added before the exception.
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        #endregion

        /// <summary>
        /// When the file is missing or holds no connections, the grid keeps the empty state it has
        /// after InitializeComponent.
        /// </summary>
        private void CAzureBlobSavedConnections_Load(object sender, EventArgs e)
        {
			Dictionary<string, CAzureBlobCredential> myConnections = GetSavedConnections();
			// The grid is filled only when there is at least one connection.
			if (myConnections.Count != 0)
			{
				LoadSavedConnections(myConnections);
			}
		}

		/// <summary>
		/// Fires when the checkbox content is clicked. For example, if row A is checked and row B
		/// is clicked, every row is set to false, then B is set to true, and Remove stays enabled.
		/// Clicking the checked B again unchecks it and disables Remove.
		/// </summary>
		private void dataGridSavedConnections_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			// Column1 is read-only, so the check is toggled here. Checking one row unchecks all
			// others, giving single selection.
			if (e.ColumnIndex == dataGridSavedConnections.Columns["Column1"].Index)
			{
				// A row index of -1 is the header row.
				if (e.RowIndex >= 0)
				{
					if (((bool)dataGridSavedConnections.Rows[e.RowIndex].Cells[e.ColumnIndex].Value) == false)
					{
						foreach (DataGridViewRow row in dataGridSavedConnections.Rows)
						{
							((DataGridViewCheckBoxCell)row.Cells["Column1"]).Value = false;
						}
						((DataGridViewCheckBoxCell)dataGridSavedConnections.Rows[e.RowIndex].Cells["Column1"]).Value = true;
						dataGridSavedConnections.Rows[e.RowIndex].Selected = true;
						btnRemoveConnection.Enabled = true;
						// These are the same blue and white colours the designer gives the Add
						// button, used to mark Remove as active.
						btnRemoveConnection.BackColor = Color.FromArgb(0, 95, 185);
						btnRemoveConnection.ForeColor = Color.White;
					}
					else
					{
						dataGridSavedConnections.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = false;
						btnRemoveConnection.Enabled = false;
						btnRemoveConnection.BackColor = Color.White;
						btnRemoveConnection.ForeColor = Color.Black;
					}

				}
			}
		}
		/// <summary>
		/// Returns the credential from the last Browse on a checked row, or null before any.
		/// </summary>
		public CloudInterfaces.ICloudCredential GetSelectedCredential()
		{
			return m_AzureBlobCredential;
		}

		/// <summary>
		/// Asks for confirmation, deletes the matching entries from the XML file, saves it, and
		/// reloads the grid from disk. Any exception is logged, and the grid is then left as it was
		/// before the click.
		/// </summary>
		private void btnRemoveConnection_Click(object sender, EventArgs e)
		{
			try
			{
				
				// Only the first checked row is removed, matched by the name shown in Column2.
				// Every file entry with that name is deleted.
				if (MessageBox.Show("Do you want to remove connection?", m_ProjectAttribute.GetMessageTitle(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
				{
					foreach (DataGridViewRow row in dataGridSavedConnections.Rows)
					{
						// Looks the column up by the designer name of Column1, which is the same
						// key BrowseBtn_Click uses as a string.
						if ((bool)row.Cells[Column1.Name].Value == true)
						{
							ReadWriteLicenseInfo objReadWriteMachineInfo = new ReadWriteLicenseInfo();
							string savedIpPath = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
							savedIpPath = System.IO.Path.Combine(savedIpPath, "Setting");
							savedIpPath = System.IO.Path.Combine(savedIpPath, "Azure");
							// The folder is created even though a removal only needs an existing
							// file.
							if (!System.IO.Directory.Exists(savedIpPath))
							{
								System.IO.Directory.CreateDirectory(savedIpPath);
							}
							
							savedIpPath = System.IO.Path.Combine(savedIpPath, "DestCreden.xml");
							// When the file is missing, nothing is saved, but the loop still stops
							// and the grid is reloaded below.
							if (System.IO.File.Exists(savedIpPath))
							{
								XDocument xdoc = XDocument.Load(savedIpPath);
								// ToList takes a copy, so connection.Remove can detach elements
								// while this loop runs.
								List<XElement> connectiondet = xdoc.Root.Element("ConnectionDetails").Elements().ToList<XElement>();
								
								foreach (XElement connection in connectiondet)
								{
									// The stored name is compared by value with the text shown in
									// the row's Connection Name cell.
									if (((XElement)connection.Element("ConnectionName")).Value == (string)row.Cells[Column2.Name].Value)
									{
										connection.Remove();
									}
								}
								// Save rewrites the whole file from the in-memory document, so the
								// other connections are written back unchanged.
								xdoc.Save(savedIpPath);
							}
							break;
						}
					}
					// The grid is rebuilt from the saved file, so it shows only what survived the
					// save.
					Dictionary<string, CAzureBlobCredential> myConnections = GetSavedConnections();
					btnRemoveConnection.Enabled = false;
					btnRemoveConnection.BackColor = Color.White;
					btnRemoveConnection.ForeColor = Color.Black;
					LoadSavedConnections(myConnections);
				}
			}
			catch (Exception ex)
			{
				CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
			}
		}

        /// <summary>
        /// Disposes the designer container when disposing is true. The base call then releases the
        /// control and its children.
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
        /// Builds the layout and wires the Click, CellContentClick and Load handlers. The grid and
        /// Column1 are read-only, which is why the check is toggled in code. The column names
        /// "Column1" and "Column2" must match the string lookups in the handlers.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            this.button1 = new Button();
            this.dataGridSavedConnections = new DataGridView();
            this.Column1 = new DataGridViewCheckBoxColumn();
            this.Column2 = new DataGridViewTextBoxColumn();
            this.Column3 = new DataGridViewTextBoxColumn();
            this.Column4 = new DataGridViewTextBoxColumn();
            this.Column5 = new DataGridViewTextBoxColumn();
            this.label1 = new Label();
            this.BrowseBtn = new Button();
            this.m_TestBoxDestinationPath = new TextBox();
            this.label2 = new Label();
            this.groupBox1 = new GroupBox();
            this.label3 = new Label();
            this.btnRemoveConnection = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridSavedConnections)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.BackColor = Color.FromArgb(0, 95, 185);
            this.button1.FlatAppearance.BorderColor = SystemColors.ActiveCaption;
            this.button1.FlatStyle = FlatStyle.Flat;
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(625, 176);
            this.button1.Name = "button1";
            this.button1.Size = new Size(128, 23);
            this.button1.TabIndex = 5;
            this.button1.Text = "Add New Connection";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // dataGridSavedConnections
            // 
            this.dataGridSavedConnections.AllowUserToAddRows = false;
            this.dataGridSavedConnections.AllowUserToDeleteRows = false;
            this.dataGridSavedConnections.AllowUserToResizeRows = false;
            this.dataGridSavedConnections.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridSavedConnections.BackgroundColor = Color.White;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Menu;
            dataGridViewCellStyle1.SelectionForeColor = Color.Black;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.dataGridSavedConnections.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridSavedConnections.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridSavedConnections.Columns.AddRange(new DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4,
            this.Column5});
            this.dataGridSavedConnections.EnableHeadersVisualStyles = false;
            this.dataGridSavedConnections.Location = new Point(37, 30);
            this.dataGridSavedConnections.MultiSelect = false;
            this.dataGridSavedConnections.Name = "dataGridSavedConnections";
            this.dataGridSavedConnections.ReadOnly = true;
            this.dataGridSavedConnections.RowHeadersVisible = false;
            dataGridViewCellStyle2.SelectionBackColor = Color.FromArgb(188, 220, 244);
            dataGridViewCellStyle2.SelectionForeColor = Color.Black;
            this.dataGridSavedConnections.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridSavedConnections.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridSavedConnections.Size = new Size(716, 140);
            this.dataGridSavedConnections.TabIndex = 4;
            this.dataGridSavedConnections.CellContentClick += new DataGridViewCellEventHandler(this.dataGridSavedConnections_CellContentClick);
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.Column1.FillWeight = 10F;
            this.Column1.Frozen = true;
            this.Column1.HeaderText = "";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Width = 35;
            // 
            // Column2
            // 
            this.Column2.HeaderText = "Connection Name";
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            this.Column2.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Column3
            // 
            this.Column3.HeaderText = "Tenant ID";
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            this.Column3.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Column4
            // 
            this.Column4.HeaderText = "Client ID";
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            this.Column4.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Column5
            // 
            this.Column5.HeaderText = "Subscription ID";
            this.Column5.Name = "Column5";
            this.Column5.ReadOnly = true;
            this.Column5.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 8.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(42, 7);
            this.label1.Name = "label1";
            this.label1.Size = new Size(112, 15);
            this.label1.TabIndex = 3;
            this.label1.Text = "Saved Connections";
            // 
            // BrowseBtn
            // 
            this.BrowseBtn.BackColor = Color.White;
            this.BrowseBtn.FlatAppearance.BorderColor = SystemColors.ActiveCaption;
            this.BrowseBtn.FlatStyle = FlatStyle.Flat;
            this.BrowseBtn.Location = new Point(624, 45);
            this.BrowseBtn.Name = "BrowseBtn";
            this.BrowseBtn.Size = new Size(77, 23);
            this.BrowseBtn.TabIndex = 8;
            this.BrowseBtn.Text = "Browse";
            this.BrowseBtn.UseVisualStyleBackColor = false;
            this.BrowseBtn.Click += new EventHandler(this.BrowseBtn_Click);
            // 
            // m_TestBoxDestinationPath
            // 
            this.m_TestBoxDestinationPath.Location = new Point(75, 46);
            this.m_TestBoxDestinationPath.Name = "m_TestBoxDestinationPath";
            this.m_TestBoxDestinationPath.ReadOnly = true;
            this.m_TestBoxDestinationPath.Size = new Size(543, 20);
            this.m_TestBoxDestinationPath.TabIndex = 7;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(6, 49);
            this.label2.Name = "label2";
            this.label2.Size = new Size(63, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "Destination:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.m_TestBoxDestinationPath);
            this.groupBox1.Controls.Add(this.BrowseBtn);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.FlatStyle = FlatStyle.Flat;
            this.groupBox1.Location = new Point(37, 212);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(716, 80);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Backup Path";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(6, 21);
            this.label3.Name = "label3";
            this.label3.Size = new Size(339, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "Please browse and select the location where you want to take backup";
            // 
            // btnRemoveConnection
            // 
            this.btnRemoveConnection.BackColor = Color.FromArgb(0, 95, 185);
            this.btnRemoveConnection.Enabled = false;
            this.btnRemoveConnection.FlatAppearance.BorderColor = SystemColors.ActiveCaption;
            this.btnRemoveConnection.FlatStyle = FlatStyle.Flat;
            this.btnRemoveConnection.ForeColor = Color.White;
            this.btnRemoveConnection.Location = new Point(491, 176);
            this.btnRemoveConnection.Name = "btnRemoveConnection";
            this.btnRemoveConnection.Size = new Size(125, 23);
            this.btnRemoveConnection.TabIndex = 10;
            this.btnRemoveConnection.Text = "Remove Connection";
            this.btnRemoveConnection.UseVisualStyleBackColor = false;
            this.btnRemoveConnection.Click += new EventHandler(this.btnRemoveConnection_Click);
            // 
            // CAzureBlobSavedConnections
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(245, 250, 255);
            this.Controls.Add(this.btnRemoveConnection);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.dataGridSavedConnections);
            this.Controls.Add(this.label1);
            this.Name = "CAzureBlobSavedConnections";
            this.Size = new Size(788, 294);
            this.Load += new EventHandler(this.CAzureBlobSavedConnections_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridSavedConnections)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
	}
}
