/*
 * Steps the user through restoring a Salesforce backup: pick the source folder, a backup, Data or
 * Metadata, the objects, a restore mode (Data only) and credentials, then watch the restore and
 * its summary. m_nPageIndex indexes m_formPages. Nextpage checks the current page, stores its
 * choice in a field, moves the index forward and calls LoadNewPage to swap that page into
 * MainPanel. LoadBackPage reverses those steps. The constructor reads and deletes the license
 * file, and Load closes the form unless that license is valid. Once authentication succeeds, the
 * restore runs on a background task with a session record made by CreateSession.
 */
using ProjectAttributes;
using SalesforceHelper;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SalesForceRestore
{

    /// <summary>
    /// SFParentWizard class to select the backups to restore
    /// </summary>
    public partial class SFParentWizard : Form
    {
        /// <summary>
        /// Supplies the wizard title, message box title, icon index and Salesforce module name and
        /// GUID used throughout the form.
        /// </summary>
        CProjectAttribute m_projectAttribute = null;
        /// <summary>
        /// Page order is fixed: Nextpage, LoadBackPage, LoadNewPage and the close check all refer
        /// to pages by these positions (0 source through 7 summary).
        /// </summary>
        public UserControl[] m_formPages;
        /// <summary>
        /// Starts at 0 by default, so Load shows the source page first.
        /// </summary>
        public int m_nPageIndex;
        private String m_SourcePath;
        private string m_SelectedBackUp;
        private string m_SelectedProcess;
        private List<ObjectInfo> m_SelctedObjects;
        private SelectedMode m_SelectedMode;
        /// <summary>
        /// Entry i is the Next tooltip while page i is showing; there are entries only for pages 0
        /// to 5.
        /// </summary>
        private string[] m_strNextButtonMessage;
        /// <summary>
        /// Stays null when no license entry matches the Salesforce module, and Load then refuses to
        /// open the wizard.
        /// </summary>
        CloudInterfaces.ILicenseValidator m_licenseValidator = null;
        /// <summary>
        /// When true, FormClosing closes without asking the user to confirm.
        /// </summary>
        private bool bisClosed = false;
        private ToolTip toolTip;

        /// <summary>
        /// Load the initialized pages and get productName
        /// </summary>
        /// <param name="strLicenseFilePath"></param>
        public SFParentWizard(string strLicenseFilePath)
        {
            // Must run first, because the lines below read imageListCompanyIcon and replace the
            // designer's title and icon.
            InitializeComponent();
            // The restoring page receives this form, unlike the other pages, which are built
            // without arguments.
            m_formPages = new UserControl[] {
                 new
                SourceSelection(),
                new CSelectBackUp(),
                new
                CSelectProcess(),
                new
                CSelectRestoreObject(),
                new
                CRestoreMode(),
                new
                CAuthentication(),
                new
                CRestoringObject(this),
                new
                CRestoringSummary()
                 };
            m_projectAttribute = CProjectAttribute.GetObject();
            this.Text = m_projectAttribute.GetWizardTitle();
            // The project attribute's icon index picks an image from the designer's image list,
            // which is scaled to 48 by 48 before it is turned into the window icon.
            Bitmap bitmap = new Bitmap(this.imageListCompanyIcon.Images[(int)m_projectAttribute.GetIconIndex()], new Size(48, 48));
            System.IntPtr Hicon = bitmap.GetHicon();
            this.Icon = System.Drawing.Icon.FromHandle(Hicon);
            CloudInterfaces.ReadWriteLicenseInfo readWriteLicenseInfo = new CloudInterfaces.ReadWriteLicenseInfo();
            string strLicenseFile = "";
            // Returns one license entry per module; the license file name comes back through
            // strLicenseFile.
            List<CloudInterfaces.ModuleWiseLicenseDetails> listOfModuleWiseLicenseDetails = readWriteLicenseInfo.ReadLicenseInfoFromXMLFile(strLicenseFilePath, ref strLicenseFile);
            // The license file is deleted as soon as it has been read, so it serves only this
            // wizard instance.
            System.IO.File.Delete(strLicenseFilePath);
            // The first entry whose module name equals the Salesforce module name is used, and the
            // loop stops there.
            foreach (CloudInterfaces.ModuleWiseLicenseDetails oModuleWiseLicenseDetails in listOfModuleWiseLicenseDetails)
            {
                if (oModuleWiseLicenseDetails.m_strModuleName == m_projectAttribute.GetSalesforceModuleName())
                {
                    m_licenseValidator = new CloudInterfaces.CLicenseValidator(oModuleWiseLicenseDetails, m_projectAttribute.GetSalesforceModuleGuid());
                    break;
                }
            }
            //tooltip next button
            m_strNextButtonMessage = new string[] { "Select Backup to be restore", "Select Type", "Select Object to be restore", "Select Restore Mode", "Authentication", "Start process" };
        }

        /// <summary>
        /// For controlling the page index
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnNext_Click(object sender, EventArgs e)
        {
            Nextpage();
        }
        /// <summary>
        /// Each branch validates the page at m_nPageIndex, and if the check fails the index is left
        /// unchanged so the same page stays on screen. Every exception is logged rather than shown
        /// to the user.
        /// </summary>
        private void Nextpage()
        {
            SalesForceRestoreImplementation.CSfConnection sfConnection;
            CRestoringObject restoringObject;
            try
            {
                if (m_nPageIndex == 0)
                {
                    SourceSelection source = (SourceSelection)m_formPages[0];
                    if (source.CheckPath(m_projectAttribute.GetMessageTitle()) == true)
                    {
                        m_SourcePath = source.getPath();
                        m_nPageIndex = m_nPageIndex + 1;
                        // The index is raised before the backup page lists the source folder, so
                        // m_formPages[1] is the page used; if listing fails, the index is put back
                        // to 0 and the source page stays.
                        if (((CSelectBackUp)m_formPages[m_nPageIndex]).Enumeratedirectory(m_SourcePath, m_projectAttribute.GetMessageTitle()) == true)
                        {
                            LoadNewPage();
                        }
                        else
                        {
                            m_nPageIndex = m_nPageIndex - 1;
                        }
                    }
                }
                else if (m_nPageIndex == 1)
                {
                    CSelectBackUp backSelection = (CSelectBackUp)m_formPages[m_nPageIndex];
                    if (backSelection.CheckSelected(m_projectAttribute.GetMessageTitle()) == true)
                    {
                        m_SelectedBackUp = backSelection.GetSelectedValue();
                        m_nPageIndex = m_nPageIndex + 1;
                        LoadNewPage();
                    }
                }
                else if (m_nPageIndex == 2)
                {
                    // No check is made here; the chosen process is taken as is and decides both
                    // the folder checked next and the path through later pages.
                    CSelectProcess processSelection = (CSelectProcess)m_formPages[2];
                    m_SelectedProcess = processSelection.GetSelectedProcess();
                    m_nPageIndex = m_nPageIndex + 1;
                    CSelectRestoreObject selectionRestore = (CSelectRestoreObject)m_formPages[m_nPageIndex];
                    // The source path, backup and process must together name a folder that exists
                    // before the objects are listed; otherwise the index returns to 2.
                    if (selectionRestore.CheckFolder(m_SourcePath, m_SelectedBackUp, m_SelectedProcess, m_projectAttribute.GetMessageTitle()) == true)
                    {
                        selectionRestore.EnumerateFolder(m_SourcePath, m_SelectedBackUp, m_SelectedProcess);
                        LoadNewPage();
                    }
                    else
                    {
                        m_nPageIndex = m_nPageIndex - 1;
                    }
                }
                else if (m_nPageIndex == 3)

                {
                    CSelectRestoreObject selectionRestore = (CSelectRestoreObject)m_formPages[m_nPageIndex];
                    // The selected list is read even when the count check fails, but the page only
                    // advances when it passes.
                    bool bisSelected = selectionRestore.CheckSelectedCount(m_projectAttribute.GetMessageTitle());
                    m_SelctedObjects = new List<ObjectInfo>();
                    m_SelctedObjects = selectionRestore.GetSelectedObjectList();
                    if (bisSelected)
                    {
                        // Data goes to the restore mode page (3 to 4). Metadata skips it (3 to 5),
                        // leaving m_SelectedMode at its earlier value. Any other process string
                        // leaves the page where it is.
                        if (m_SelectedProcess == "Data")
                        {
                            m_nPageIndex = m_nPageIndex + 1;
                            LoadNewPage();
                        }
                        else if (m_SelectedProcess == "Metadata")
                        {
                            m_nPageIndex = m_nPageIndex + 2;
                            LoadNewPage();
                        }
                    }
                }
                else if (m_nPageIndex == 4)
                {
                    CRestoreMode restoreModePage = (CRestoreMode)m_formPages[m_nPageIndex];
                    m_SelectedMode = restoreModePage.GetSelectedMode();
                    m_nPageIndex = m_nPageIndex + 1;
                    LoadNewPage();
                }
                else if (m_nPageIndex == 5)
                {
                    CAuthentication authPage = (CAuthentication)m_formPages[m_nPageIndex];
                    if (authPage.Validation(m_projectAttribute.GetMessageTitle()) == true)
                    {
                        sfConnection = new SalesForceRestoreImplementation.CSfConnection();
                        // The credentials come from the authentication page; the connection
                        // created on the line above is replaced by them.
                        sfConnection = authPage.GetCredtionals();
                        CAuthInProgress cAuthInProgress = new CAuthInProgress(sfConnection);
                        // ShowDialog blocks until the authentication dialog closes, so its result
                        // can be read right after.
                        cAuthInProgress.ShowDialog();
                        string strAuthenticationMessage = "";
                        // On failure the message is shown and the wizard stays on the
                        // authentication page.
                        if (cAuthInProgress.GetSuccessStatus(ref strAuthenticationMessage) == false)
                        {
                            MessageBox.Show(strAuthenticationMessage, m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                        else
                        {
                            // All navigation buttons are hidden before the restoring page (index
                            // 6) appears, so the user cannot step away while the restore runs.
                            m_btnBack.Visible = false;
                            m_btnNext.Visible = false;
                            m_btnCancel.Visible = false;
                            m_nPageIndex = m_nPageIndex + 1;
                            LoadNewPage();
                            // The session folders and record are created on the UI thread before
                            // the restore starts, and are sized by the number of selected objects.
                            SessionDetails sessionInfo = CreateSession(m_SelectedProcess, m_SelctedObjects.Count());
                            restoringObject = (CRestoringObject)m_formPages[m_nPageIndex];
                            // Runs on a thread-pool thread so the form stays responsive. Nextpage
                            // returns at once, and the task is not awaited, so exceptions inside
                            // StartRestoring never reach this method's catch.
                            var task = Task.Run(() => restoringObject.StartRestoring(m_SourcePath, m_SelectedBackUp, m_SelectedProcess, m_SelctedObjects, sfConnection, sessionInfo, m_SelectedMode));/*Restore operation is performing in differnet thread*/
                        }

                    }
                }
            }
            catch (System.Exception ex)
            {
                // The log line gets the joined message text, the innermost exception's stack trace
                // and the current time.
                string strExceptionMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strExceptionMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strExceptionMessage, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// The default text is shown if there is no validator; otherwise CheckForFullValid can
        /// replace it through the ref argument.
        /// </summary>
        private void SFParentWizard_Load(object sender, EventArgs e)
        {
            string errorMessage = "Please purchase License to perform this operation.";
            if (m_licenseValidator == null || m_licenseValidator.CheckForFullValid(ref errorMessage) == false)
            {
                MessageBox.Show(errorMessage, m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Set before Close so FormClosing does not ask for confirmation when the license
                // check fails.
                bisClosed = true;
                this.Close();
                return;
            }
            LoadNewPage();
        }

        /// <summary>
        /// Mirrors the forward skip: with Metadata selected, Back on page 5 goes two steps to page
        /// 3. For example, 5 becomes 4 and then 3. On page 0 it does nothing.
        /// </summary>
        private void LoadBackPage()
        {
            try
            {
                if (m_nPageIndex == 0)
                {
                    return;
                }
                else if (m_nPageIndex == 5 && m_SelectedProcess == "Metadata")
                {
                    m_nPageIndex = m_nPageIndex - 1;
                }
                m_nPageIndex = m_nPageIndex - 1;
                LoadNewPage();
            }
            catch (System.Exception ex)
            {
                string strExceptionMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strExceptionMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strExceptionMessage, ex.StackTrace, System.DateTime.Now));
            }
        }
        /// <summary>
        /// Shows the page at m_nPageIndex in MainPanel. Back is hidden on the first, restoring and
        /// summary pages (0, 6, 7).
        /// </summary>
        public void LoadNewPage()
        {
            try
            {
                if (m_nPageIndex == 0 || m_nPageIndex == 6 || m_nPageIndex == 7)
                {
                    m_btnBack.Visible = false;
                }
                else
                {
                    m_btnBack.Visible = true;
                }

                m_formPages[m_nPageIndex].Dock = DockStyle.Fill;
                // Clear only removes the previous page from the panel. Each page is a kept
                // instance in m_formPages, so a page shown again still holds its earlier
                // selections.
                MainPanel.Controls.Clear();

                MainPanel.Controls.Add(m_formPages[m_nPageIndex]);
                m_formPages[m_nPageIndex].Show();
            }
            catch (System.Exception ex)
            {
                string strExceptionMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strExceptionMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strExceptionMessage, ex.StackTrace, System.DateTime.Now));
            }
        }
        /// <summary>
        /// Close raises FormClosing, which decides whether the form really closes.
        /// </summary>
        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (System.Exception ex)
            {
                string strExceptionMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strExceptionMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strExceptionMessage, ex.StackTrace, System.DateTime.Now));
            }
        }

        private void m_btnBack_Click(object sender, EventArgs e)
        {
            LoadBackPage();
        }

        /// <summary>
        /// Blocks closing on the restoring page, and asks for confirmation unless bisClosed is
        /// already set.
        /// </summary>
        private void SFParentWizard_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // On page 6 the close is refused unless a newly built CRestoringObject reports
                // true from CheckCancellationToken.
                if (m_nPageIndex == 6 && new CRestoringObject(null).CheckCancellationToken() == false)
                {
                    MessageBox.Show("Please stop the process", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    e.Cancel = true;
                    return;
                }
                if (!bisClosed)
                {
                    DialogResult isOk = MessageBox.Show("Do you want to close?", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    // Any answer other than No closes the form. bisClosed is set first so the
                    // FormClosing raised again by Close skips the prompt.
                    if (isOk != DialogResult.No)
                    {
                        bisClosed = true;
                        this.Close();
                    }
                    else
                    {
                        e.Cancel = true;
                    }
                }

            }
            catch (System.Exception ex)
            {
                string strExceptionMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strExceptionMessage = strExceptionMessage + ex.Message;
                    ex = ex.InnerException;
                }
                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strExceptionMessage, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Builds the record and folders for one restore run: a start stamp, a new GUID session id,
        /// an info file in the restore data folder and a per-session folder.
        /// </summary>
        public SessionDetails CreateSession(string m_SelectedProcess, int Count)
        {
            SessionDetails sessionDetails = new SessionDetails();
            try
            {

                // Parts are not zero padded and are joined with underscores; for example day 5,
                // month 3, hour 9, minute 7, second 3 give "5_3_<year>_9_7_3".
                String date = (DateTime.Now).Day.ToString() + "_" +
                    (DateTime.Now).Month.ToString() + "_" +
                    (DateTime.Now).Year.ToString() + "_" +
                    (DateTime.Now).Hour.ToString() + "_" +
                    (DateTime.Now).Minute.ToString() + "_" +
                    (DateTime.Now).Second.ToString();
                SalesForceRestoreImplementation.CLogs oLog = new SalesForceRestoreImplementation.CLogs();
                // EndDate starts empty, and TotalObject is the number of selected objects passed
                // in.
                RestoreDetails restoreDetail = new RestoreDetails() { ObjectType = m_SelectedProcess, TotalObject = Count, StartDate = date, EndDate = "", SessionId = System.Guid.NewGuid().ToString() };
                string folderPath = oLog.CreateRestoreDataFolder();
                // The info file is written only when a folder path came back, but the session
                // folder is still requested with that path.
                if (!String.IsNullOrEmpty(folderPath))
                {
                    oLog.WriteInfo(folderPath, restoreDetail);
                }
                string SessionPath = oLog.CreateSessionFolder(folderPath, restoreDetail.SessionId);
                sessionDetails.restoreDetail = restoreDetail;
                sessionDetails.SessionPath = SessionPath;
                sessionDetails.folderPath = folderPath;
            }
            catch (System.Exception ex)
            {
                string strExceptionMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strExceptionMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strExceptionMessage, ex.StackTrace, System.DateTime.Now));
            }
            // If an exception was logged, the returned object may have some or all of its
            // properties still null.
            return sessionDetails;
        }

        /// <summary>
        /// Shows the Next tooltip for the current step, and is paired with the MouseLeave handler
        /// that disposes it.
        /// </summary>
        private void m_btnNext_MouseHover(object sender, EventArgs e)
        {
            try
            {
                int nIndex = m_nPageIndex;

                // For Metadata on page 3, Next leads to authentication, so entry 4
                // ("Authentication") is shown instead of the restore mode entry.
                if (m_SelectedProcess == "Metadata" && nIndex == 3)/*For metadata restore there is no restore mode page, so skipping index*/
                    nIndex = nIndex + 1;
                // A new ToolTip is made on each hover and kept in the shared toolTip field so
                // MouseLeave can dispose it.
                toolTip = new ToolTip();
                toolTip.SetToolTip(this.m_btnNext, m_strNextButtonMessage[nIndex]);
            }
            catch (System.Exception ex)
            {
                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, System.DateTime.Now));
            }
        }

        private void m_btnNext_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                if (toolTip != null)
                    toolTip.Dispose();
            }
            catch (System.Exception ex)
            {
                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, System.DateTime.Now));
            }
        }

        private void m_btnCancel_MouseHover(object sender, EventArgs e)
        {
            //Show Tooltip only if finish
            try
            {
                // The cancel tooltip appears only while the button's text reads "Finish".
                if (m_btnCancel.Text == "Finish")
                {
                    toolTip = new ToolTip();
                    toolTip.SetToolTip(this.m_btnCancel, "End the process");
                }
            }
            catch (System.Exception ex)
            {
                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, System.DateTime.Now));
            }
        }

        private void m_btnCancel_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                // Disposes only in the "Finish" state, matching the hover handler that makes a
                // tooltip only then.
                if (m_btnCancel.Text == "Finish")
                {
                    if (toolTip != null)
                        toolTip.Dispose();
                }
            }
            catch (System.Exception ex)
            {
                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, System.DateTime.Now));
            }
        }
    }

    /// <summary>
    /// SessionDetails
    /// </summary>
    public class SessionDetails
    {
        /// <summary>
        /// The run's metadata record, which CreateSession also writes into the restore data folder.
        /// </summary>
        public RestoreDetails restoreDetail { get; set; }
        /// <summary>
        /// The per-session folder, named after the session id.
        /// </summary>
        public string SessionPath { get; set; }
        /// <summary>
        /// The restore data folder, which holds the session folders.
        /// </summary>
        public string folderPath { get; set; }
    }

}
