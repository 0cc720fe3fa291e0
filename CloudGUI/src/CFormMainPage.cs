/*
 * Runs a step-by-step wizard that creates a cloud backup job. Seven user-control pages appear one
 * at a time in a panel, and the Next button checks the page being left before it moves on.
 * m_nPageIndex is the shared cursor: NextPage raises it first and lowers it again on any refusal,
 * so each branch names the page the user is moving to. The move to page 2 picks the connection,
 * enumerator, job writer and license validator for the selected service, and later steps read
 * those fields. Finishing writes the job through the writer, registers a scheduled task, records
 * the job and closes the form, while a Salesforce selection is handed to a separate wizard
 * instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32.TaskScheduler;
using ProjectAttributes;
using CloudInterfaces;
using ReadWriteXml;
using SchedulerGUI;
using Kernel_Salesforce_GUI;

namespace CloudGUI
{    
    /// <summary>
    /// One form holds one wizard run; Restart rebuilds every page and sets the cursor back to page
    /// 0.
    /// </summary>
    public class CFormMainPage : System.Windows.Forms.Form    
    {                
        /// <summary>        
        /// Required designer variable.        
        /// </summary>        
        private System.ComponentModel.IContainer components = null;               
        /// <summary>
        /// Seven pages, in this order: add job, authentication, root selection, file and folder
        /// tree, filters, destination and schedule. An entry's position is the value m_nPageIndex
        /// takes, and later code casts entries by fixed position, so reordering breaks those casts.
        /// ShowSalesforce can replace entry 6.
        /// </summary>
        private System.Windows.Forms.UserControl[] m_formPages;
        
        /// <summary>
        /// Holds exactly one page at a time; NewLoadForm clears it before adding the current page.
        /// </summary>
        private Panel m_mainPanel;       
        //stores current page number;        
        private int m_nPageIndex;
               
        private Button m_btnCancel;        
        private Button m_btnBack;        
        private Button m_btnNext;
        /// <summary>
        /// Column heading for the root list, set for each service at step 2.
        /// </summary>
        private string m_strHeading = "";
        /// <summary>
        /// Chosen at step 2 from the selected module and passed to the progress dialog and the
        /// folder tree page; it keeps the value from the last pass through step 2.
        /// </summary>
        private ICloudConnection cloudConnection;
        private ICloudObjectEnumarator cloudObjectEnumarator;
        /// <summary>
        /// Tooltip texts for Next; entry i+1 describes the step that follows page i.
        /// </summary>
        private string[] m_strNextButtonMessage = null;
        /// <summary>
        /// Parsed from the license XML in the constructor and searched by module name at step 2.
        /// </summary>
        private List<ModuleWiseLicenseDetails> m_moduleWiseLicenseDetails;
        /// <summary>
        /// Set to null on each move to page 2 and assigned only when a license entry matches the
        /// chosen service's module name; a null value blocks the move to page 3.
        /// </summary>
        private ILicenseValidator m_licenseValidator;
        /// <summary>
        /// Returned by page 0; its project id, job id and job name go into the task, the job record
        /// and the task's argument.
        /// </summary>
        private CProjectJobId m_projectJobId;
        private ImageList imageList1;
        /// <summary>
        /// Writes the job description at finish; its type follows the service chosen at step 2.
        /// </summary>
        private IJobInfoWriter m_jobInfoWriter;
        /// <summary>
        /// Display name of the chosen service; it picks the wording of the empty-selection message
        /// and is stored in the job record.
        /// </summary>
        private string m_strCloudService;
        /// <summary>
        /// Turned into "1" or "0" inside the scheduled task's argument.
        /// </summary>
        private bool m_bIsLogSetting;
        private string m_strProjectId;
        private ImageList imageListCompanyIcon;
        /// <summary>
        /// Placed last in the scheduled task's argument.
        /// </summary>
        private string m_strTempPath;
        private CProjectAttribute m_projectAttribute;
        /// <summary>
        /// Set before each Close started by the code, so FormClosing skips the confirmation prompt.
        /// </summary>
        private bool bisClosed = false;
        /// <summary>
        /// Shared by the hover handlers of both buttons; the leave handlers dispose the most recent
        /// one.
        /// </summary>
        private ToolTip toolTip;

        /// <summary>
        /// The license file is read and then deleted, so a fresh file must exist for each new form.
        /// The module passed in is ticked on the first page once Restart has built the pages.
        /// </summary>
        public CFormMainPage(string strLicenseFilePath,ref bool bIsLogSetting,EModules eModules,string strProjectId,string strTempPath)
        {
            InitializeComponent();
            m_strProjectId = strProjectId;
            m_projectAttribute = CProjectAttribute.GetObject();
            Text = m_projectAttribute.GetWizardTitle();

            // The icon index selects one image from the image list, which is scaled to 48 by 48
            // pixels and turned into the window icon.
            Bitmap bitmap = new Bitmap(imageListCompanyIcon.Images[(int)m_projectAttribute.GetIconIndex()],new Size(48,48));
            IntPtr intPtr = bitmap.GetHicon();
            Icon = System.Drawing.Icon.FromHandle(intPtr);

            // Eight messages for seven pages, because the tooltip reads the entry one past the
            // current page index.
            string[] strNextButtonMessages = { "Add Job", "Authentication", "Review the Backup component and Select Directories.", "Review the Directories and Select Folders.",
                "Review Folders Selections and Set Filters.", "Review Filters and Select Destination.", "Review Destination and select Schedule", "Finish"};
            ReadWriteLicenseInfo readWriteLicenseInfo = new ReadWriteLicenseInfo();
            string strErrorMessage = "";
            m_moduleWiseLicenseDetails = readWriteLicenseInfo.ReadLicenseInfoFromXMLFile(strLicenseFilePath, ref strErrorMessage);
            // The file is removed right after reading, whatever strErrorMessage reports.
            File.Delete(strLicenseFilePath);
            m_strNextButtonMessage = strNextButtonMessages;

            m_bIsLogSetting = bIsLogSetting;
            m_strTempPath = strTempPath;

            // Creates the page array and shows page 0; it must run before m_formPages is read on
            // the next line.
            Restart();
            (m_formPages[0] as CFormAddBackupJob).SetCheckModule(eModules);
        }

        /// <summary>        
        /// Restart the form. Initialize controls.        
        /// </summary>        
        private void Restart()
        {
            // Any exception is only logged, and m_formPages keeps whatever it held before.
            try
            {
                //hide the back button - shown again from the second page                    
                m_btnBack.Hide();
                m_btnNext.Show();

                //revert the cancel button to original from Finish                
                m_btnCancel.Text = "Cancel";                
                // The cursor is reset before NewLoadForm, which reads it to choose the page.
                m_nPageIndex = 0;

                // New page objects drop every earlier selection; only the add-job page receives
                // the project id.
                UserControl[] formPages = new UserControl[] { new CFormAddBackupJob(m_strProjectId), new CFormAuthentication(), new CFormRootEnumaration(), new CFormFileAndFolderEnumeration(), new CFormFilters(), new CFormDestination(), new CFormSelectSchedule() };
                this.m_formPages = formPages;
                NewLoadForm();
            }
            catch (Exception exception)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", exception.Message, exception.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Shows m_formPages[m_nPageIndex], so callers set the index first. Clearing the panel
        /// removes the old page without disposing it, so going back shows that page with its
        /// earlier input.
        /// </summary>
        private void NewLoadForm()
        { 
            try
            {
                m_formPages[m_nPageIndex].Dock = DockStyle.Fill;
                m_mainPanel.Controls.Clear();
                m_mainPanel.Controls.Add(m_formPages[m_nPageIndex]);
                m_formPages[m_nPageIndex].Show();
            }
            catch (Exception exception)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", exception.Message, exception.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Called from NextPage while m_nPageIndex is already 3. On an empty selection or a failed
        /// LoadNodes it steps back to 2, and NextPage's NewLoadForm then shows the root page again.
        /// Example: with AWS S3 and nothing ticked, the user sees "Please select at least one
        /// Bucket." and stays on page 2.
        /// </summary>
        private void LoadFileAndFolderEnumaration()
        {
            try
            {
                List<ICloudObject> cloudObjects = (m_formPages[2] as CFormRootEnumaration).GetSelectedObjects();
                if (cloudObjects.Count == 0)
                {
                    string strMessage = "Please select at least one ";
                    // Any service name other than the three listed, including "Azure Blob
                    // Storage", gets the storage account wording.
                    if (m_strCloudService == "AWS S3")
                        strMessage += "Bucket.";
                    else if (m_strCloudService == "Dropbox")
                        strMessage += "Member / Team Folder.";
                    else if (m_strCloudService == "Box")
                        strMessage += "Member.";
                    else
                        strMessage += "Storage Account.";
                    MessageBox.Show(strMessage, m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    m_nPageIndex--;
                    return;
                }

                CFormFileAndFolderEnumeration formFileAndFolderEnumeration = m_formPages[3] as CFormFileAndFolderEnumeration;
                string stErrorrMessage = "";
                // The connection and enumerator from step 2 must be set before LoadNodes so the
                // tree can enumerate under the selected roots.
                formFileAndFolderEnumeration.SetObjects(cloudConnection, cloudObjectEnumarator);
                // A false result sends the user back to the root page.
                if (!formFileAndFolderEnumeration.LoadNodes(cloudObjects, m_strCloudService, ref stErrorrMessage))
                    m_nPageIndex--;
            }
            catch (Exception exception)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", exception.Message, exception.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Returns the ids of the objects ticked on page 2 in list order, or null if reading them
        /// throws.
        /// </summary>
        private List<string> GetIdList()
        {
            try
            {
                CFormRootEnumaration cFormRootEnumaration = m_formPages[2] as CFormRootEnumaration;
                List<string> strObjectIdList = new List<string>();
                foreach (ICloudObject cloudObject in cFormRootEnumaration.GetSelectedObjects())
                    strObjectIdList.Add(cloudObject.GetId());
                return strObjectIdList;
            }
            catch (Exception exception)
            {
                string strMessage = exception.Message;
                // Joins the messages of the whole inner-exception chain into one string; the
                // logged stack trace belongs to the innermost exception, because the variable is
                // reassigned on each loop.
                while(exception.InnerException!=null)
                {
                    exception = exception.InnerException;
                    strMessage += exception.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMessage, exception.StackTrace, DateTime.Now));
            }
            return null;
        }

        /// <summary>
        /// Each branch checks the page being left before the page at the new index is shown; a
        /// refused step lowers the index again and either returns or lets NewLoadForm show the same
        /// page again.
        /// </summary>
        private void NextPage()
        {
            // Restored in the catch, so an exception at any step leaves the wizard on the page it
            // started from.
            int nPreviousPageIndex = m_nPageIndex;
            try
            {
                m_nPageIndex++;
                // Leaving page 0: the job id must be obtainable before authentication is offered.
                if (m_nPageIndex == 1)
                {
                    CFormAddBackupJob _cFormAddBackupJob = m_formPages[0] as CFormAddBackupJob;
                    string strErrorMessage = "";
                    m_projectJobId = _cFormAddBackupJob.GetProjectJobId(ref strErrorMessage);
                    if (m_projectJobId == null)
                    {
                        // The text "NULL" means page 0 has nothing to report, so no message box
                        // appears and the user stays on page 0.
                        if(strErrorMessage!="NULL")
                            MessageBox.Show(strErrorMessage, m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        m_nPageIndex--;
                        return;
                    }
                    // Salesforce leaves this page flow: ShowSalesforce runs its own wizard and
                    // closes this form on success, and otherwise page 0 stays.
                    if(_cFormAddBackupJob.GetCheckModule()==EModules.Salesforce)
                    {
                        ShowSalesforce();
                        m_nPageIndex--;
                        return;
                    }
                    (m_formPages[1] as CFormAuthentication).SetModule(_cFormAddBackupJob.GetCheckModule());
                    // Back appears from page 1 onward; BackPage hides it again on return to page
                    // 0.
                    m_btnBack.Show();
                }
                // Leaving page 1: the chosen service is connected, and its root objects must load
                // before page 2 shows.
                if (m_nPageIndex == 2)
                {
                    // Cleared so a validator from an earlier choice of service cannot carry over.
                    m_licenseValidator = null;
                    CFormAuthentication cFormAuthentication = m_formPages[1] as CFormAuthentication;
                    EModules _eModules = (m_formPages[0] as CFormAddBackupJob).GetCheckModule();
                    // AWS, Box and Dropbox are matched directly, and every other module falls to
                    // the Azure Blob branch.
                    if(_eModules==EModules.AWS)
                    {
                        cloudConnection = new S3Implementation.CS3Connection();
                        cloudObjectEnumarator = new S3Implementation.CS3ObjectEnumarator();
                        m_jobInfoWriter = new S3Implementation.CS3JobInfoWriter();
                        m_strHeading = "Buckets";
                        m_strCloudService = "AWS S3";
                        // Only the first entry whose module name matches is used; with no match
                        // the validator stays null.
                        foreach (ModuleWiseLicenseDetails moduleWiseLicenseDetails in m_moduleWiseLicenseDetails)
                        {
                            if (moduleWiseLicenseDetails.m_strModuleName == m_projectAttribute.GetAwsModuleName())
                            {
                                m_licenseValidator = new CLicenseValidator(moduleWiseLicenseDetails, m_projectAttribute.GetAwsModuleGuid());
                                break;
                            }
                        }
                    }
                    else if(_eModules==EModules.Box)
                    {
                        cloudConnection = new BoxImplementation.CBoxConnection();
                        cloudObjectEnumarator = new BoxImplementation.CBoxObjectEnumarator();
                        m_jobInfoWriter = new BoxImplementation.CBoxJobInfoWriter();
                        m_strHeading = "Member";
                        m_strCloudService = "Box";
                        foreach (ModuleWiseLicenseDetails moduleWiseLicenseDetails in m_moduleWiseLicenseDetails)
                        {
                            if (moduleWiseLicenseDetails.m_strModuleName == m_projectAttribute.GetBoxModuleName())
                            {
                                m_licenseValidator = new CLicenseValidator(moduleWiseLicenseDetails, m_projectAttribute.GetBoxModuleGuid());
                                break;
                            }
                        }
                    }
                    else if(_eModules==EModules.Dropbox)
                    {
                        cloudConnection = new DropBoxImplementation.CDropBoxConnection();
                        cloudObjectEnumarator = new DropBoxImplementation.CDropBoxObjectEnumarator();
                        m_jobInfoWriter = new DropBoxImplementation.CDropBoxJobInfoWriter();
                        m_strHeading = "Member / Team Folder";
                        m_strCloudService = "Dropbox";
                        foreach (ModuleWiseLicenseDetails moduleWiseLicenseDetails in m_moduleWiseLicenseDetails)
                        {
                            if (moduleWiseLicenseDetails.m_strModuleName == m_projectAttribute.GetDropboxModuleName())
                            {
                                m_licenseValidator = new CLicenseValidator(moduleWiseLicenseDetails,m_projectAttribute.GetDropboxModuleGuid());
                                break;
                            }
                        }
                    }
                    else
                    {
                        cloudConnection = new AzureBlobImplementation.CAzureBlobConnection();
                        cloudObjectEnumarator = new AzureBlobImplementation.CAzureBlobObjectEnumrator();
                        m_jobInfoWriter = new AzureBlobImplementation.CAzureBlobJobInfoWriter();
                        m_strHeading = "Storage Accounts";
                        m_strCloudService = "Azure Blob Storage";
                        foreach (ModuleWiseLicenseDetails moduleWiseLicenseDetails in m_moduleWiseLicenseDetails)
                        {
                            if (moduleWiseLicenseDetails.m_strModuleName == m_projectAttribute.GetAzureBlobModuleName())
                            {
                                m_licenseValidator = new CLicenseValidator(moduleWiseLicenseDetails, m_projectAttribute.GetAzureBlobModuleGuid());
                                break;
                            }
                        }
                    }
                    string strErrorMessage = "";
                    List<ICloudObject> cloudObjects = new List<ICloudObject>();
                    // The dialog authenticates and fills cloudObjects with the root objects;
                    // ShowDialog blocks until it closes.
                    CFormRootInProgress cFormRootInProgress = new CFormRootInProgress(cFormAuthentication, cloudConnection, cloudObjectEnumarator, cloudObjects);
                    cFormRootInProgress.ShowDialog();
                    if (!cFormRootInProgress.GetSuccessStatus(ref strErrorMessage))
                    {
                        // This exact status text, compared without regard to case, sends the user
                        // back with no message box; any other failure text is shown.
                        if(string.Compare(strErrorMessage,"Microsoft edge installed",StringComparison.OrdinalIgnoreCase)==0)
                        {
                            m_nPageIndex--;
                            return;
                        }
                        MessageBox.Show(strErrorMessage, m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);                       
                        m_nPageIndex--;
                        return;
                    }

                    // The root list gets its heading and objects, and the credential is saved only
                    // after the listing has succeeded.
                    CFormRootEnumaration cFormRootEnumaration = m_formPages[2] as CFormRootEnumaration;
                    cFormRootEnumaration.AddHeading(m_strHeading);                    
                    cFormRootEnumaration.AddItemInListView(cloudObjects);
                    cFormAuthentication.SaveCredential();
                }
                else if(m_nPageIndex==3)
                {
                    // Leaving page 2: a matching license that has not expired is needed before
                    // members are added and the tree is loaded.
                    if(m_licenseValidator==null)
                    {
                        MessageBox.Show("Please purchase License to perform backup operation.", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        m_nPageIndex--;
                        return;
                    }
                    string strCheckLicenseMessage = "";
                    if(!m_licenseValidator.CheckForExpiry(ref strCheckLicenseMessage))
                    {
                        MessageBox.Show(strCheckLicenseMessage, m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        m_nPageIndex--;
                        return;
                    }
                    string strErrorMessage = "";
                    // GetIdList supplies the ids of the ticked roots to the dialog together with
                    // the validator.
                    CFormAddMembersInProgress cFormAddMembersInProgress = new CFormAddMembersInProgress(m_licenseValidator, GetIdList());
                    cFormAddMembersInProgress.ShowDialog();
                    // A false result from GetError counts as failure: the message is shown and the
                    // user stays on page 2.
                    if (!cFormAddMembersInProgress.GetError(ref strErrorMessage))
                    {
                        MessageBox.Show(strErrorMessage, m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        m_nPageIndex--;
                        return;
                    }
                    // May itself step back to page 2 if the selection is empty or the tree cannot
                    // load.
                    LoadFileAndFolderEnumaration();
                }
                else if(m_nPageIndex==4)
                {
                    // Leaving page 3: at least one folder node must be selected.
                    if ((m_formPages[3] as CFormFileAndFolderEnumeration).GetAllNodesObjects().Count <= 0)
                    {
                        MessageBox.Show("Please select at least one folder.", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        m_nPageIndex--;
                        return;
                    }                    
                }
                else if(m_nPageIndex==5)
                {
                    string strErrorMsg = "";
                    // Leaving page 4: there is no return here, so NewLoadForm shows page 4 again
                    // after the message.
                    if (!(m_formPages[4] as CFormFilters).Isvalid(ref strErrorMsg))
                    {
                        MessageBox.Show(strErrorMsg, m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        m_nPageIndex--;
                    }
                }
                else if(m_nPageIndex==6)
                {
                    string strErrorMessage = "";
                    // Leaving page 5: the destination page must report a valid selection.
                    if(!(m_formPages[5] as CFormDestination).IsValid(ref strErrorMessage))
                    {
                        MessageBox.Show(strErrorMessage, m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        m_nPageIndex--;
                        return;
                    }
                }
                else if(m_nPageIndex==7)
                {
                    // Index 7 lies past the last page. StartSchedule rethrows on failure, so Close
                    // is skipped and the catch below sets the index back to 6.
                    StartSchedule();
                    bisClosed = true;                    
                    Close();
                    return;
                }
                NewLoadForm();
            }
            catch (Exception exception)
            {
                // Undoes the increment and any partial step, keeping the index on a page that
                // exists.
                m_nPageIndex = nPreviousPageIndex;
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", exception.Message, exception.StackTrace, DateTime.Now));
            }
        }
        /// <summary>        
        /// Load previous page from current page        
        /// </summary>        
        private void BackPage()
        {
            try
            {
                // There is no lower bound check; Back is hidden on page 0, so the button cannot
                // take the index below 0.
                m_nPageIndex--;
                if(m_nPageIndex==0)
                    m_btnBack.Hide();
                NewLoadForm();
            }
            catch (Exception exception)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", exception.Message, exception.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Next is also the form's AcceptButton, so pressing Enter runs the same step.
        /// </summary>
        private void m_btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                NextPage();
            }
            catch (Exception exception)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", exception.Message, exception.StackTrace, DateTime.Now));
            }
        }

        private void m_btnBack_Click(object sender, EventArgs e)
        {
            try
            {
                BackPage();
            }
            catch (Exception exception)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", exception.Message, exception.StackTrace, DateTime.Now));
            }
        }       

        /// <summary>
        /// Cancel is also the form's CancelButton, so Escape closes the form too; either way
        /// FormClosing asks for confirmation.
        /// </summary>
        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch(Exception exception)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", exception.Message, exception.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// When the text becomes "Finish", a minimized window is restored and brought to the front
        /// with focus.
        /// </summary>
        private void m_btnCancel_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_btnCancel.Text == "Finish")
                {
                    if (this.WindowState == System.Windows.Forms.FormWindowState.Minimized)
                    {
                        this.WindowState = System.Windows.Forms.FormWindowState.Normal;
                    }
                    this.BringToFront();
                    this.Focus();
                    this.Activate();
                }
            }
            catch (Exception exception)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", exception.Message, exception.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// A true bisClosed means the close was started by the code after finishing, so no prompt
        /// is shown.
        /// </summary>
        private void CFormMainPage_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (bisClosed)
                    return;
                if (MessageBox.Show("Do you want to close?", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    // Cancelling the event keeps the form open on its current page.
                    e.Cancel = true;
                    return;
                }
                // Set before the nested Close so that call returns at the first check instead of
                // prompting again.
                bisClosed = true;
                Close();
            }
            catch(Exception exception)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", exception.Message, exception.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Creates a new ToolTip on each hover; on page 2 it shows entry 3, "Review the Directories
        /// and Select Folders.", and on page 6 it shows "Finish".
        /// </summary>
        private void m_btnNext_MouseHover(object sender, EventArgs e)
        {
            try
            {
                toolTip = new ToolTip();
                toolTip.SetToolTip(m_btnNext, m_strNextButtonMessage[m_nPageIndex + 1]);
            }
            catch(Exception exception)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", exception.Message, exception.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Disposing removes the tooltip; the field keeps the disposed object until the next hover
        /// replaces it.
        /// </summary>
        private void m_btnNext_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                if (toolTip != null)
                    toolTip.Dispose();
            }
            catch(Exception exception)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", exception.Message, exception.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// The Cancel tooltip appears only while the button reads "Finish".
        /// </summary>
        private void m_btnCancel_MouseHover(object sender, EventArgs e)
        {
            try
            {
                if (m_btnCancel.Text == "Finish")
                {
                    toolTip = new ToolTip();
                    toolTip.SetToolTip(m_btnCancel, "End the process");
                }
            }
            catch(Exception exception)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", exception.Message, exception.StackTrace, DateTime.Now));
            }
        }

        private void m_btnCancel_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                if (m_btnCancel.Text == "Finish" && toolTip != null)
                    toolTip.Dispose();
            }
            catch(Exception exception)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", exception.Message, exception.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Reads the selections from pages 1 through 6, writes the job through the writer, creates
        /// the task and then records the job. Because of this order, a failure in CreateSchedule
        /// happens after WriteInXML has run and before the job record is written.
        /// </summary>
        private void StartSchedule()
        {
            try
            {
                ICloudCredential cloudCredential = (m_formPages[1] as CFormAuthentication).GetCloudCredential();
                List<ICloudObject> cloudObjects = (m_formPages[2] as CFormRootEnumaration).GetSelectedObjects();
                List<ICloudObject> cloudSubObjects = (m_formPages[3] as CFormFileAndFolderEnumeration).GetAllNodesObjects();
                IMigrationFilter migrationFilter = (m_formPages[4] as CFormFilters).GetFilters();

                CJobScheduleInfo jobScheduleInfo = new CJobScheduleInfo();
                jobScheduleInfo.DeleteStatus = "";
                // Day without a leading zero, full month name, four-digit year and 12-hour time
                // with an AM/PM designator.
                jobScheduleInfo.CreationDate = DateTime.Now.ToString("d, MMMM, yyyy hh:mm:ss tt");
                jobScheduleInfo.JobSummary = (m_formPages[6] as CFormSelectSchedule).GetSummary();

                // The destination is built from four separate selections on page 5.
                ICloudDestination cloudDestination = new CCloudDestination();
                cloudDestination.SetCloudCredential((m_formPages[5] as CFormDestination).GetSelectedCloudCredential());
                cloudDestination.SetCloudObject((m_formPages[5] as CFormDestination).GetSelectedObject());
                cloudDestination.SetDestinationPath((m_formPages[5] as CFormDestination).GetSelectedDestinationPath());
                cloudDestination.SetDetinationType((m_formPages[5] as CFormDestination).GetSelectedDestinationType());
                m_jobInfoWriter.WriteInXML(cloudCredential, cloudObjects, cloudSubObjects, migrationFilter, cloudDestination, m_projectJobId, jobScheduleInfo);                

                // Turns a false result into an exception, so the catch shows a message and the
                // rethrow reaches NextPage.
                if (!CreateSchedule())
                    throw new InvalidOperationException("The scheduled task could not be created.");

                CJobDetail jobDetail = new CJobDetail();
                jobDetail.JobName = m_projectJobId.m_strJobName;
                jobDetail.JobGuid = m_projectJobId.m_strJobId;
                jobDetail.CloudService = m_strCloudService;
                jobDetail.DeleteStatus = "";

                // The job is recorded under its project id, and the id is also stored in a static
                // field of CCloudGUI.
                CReadWriteProjectJobs readWriteProjectJobs = new CReadWriteProjectJobs();
                readWriteProjectJobs.WriteProjectJob(m_projectJobId.m_strProjectId, jobDetail);
                CCloudGUI.strProjectId = m_projectJobId.m_strProjectId;
            }
            catch (Exception exception)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", exception.Message, exception.StackTrace, DateTime.Now));
                MessageBox.Show(exception.Message, m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Rethrown so NextPage keeps the form open and puts the index back.
                throw;
            }
        }

        /// <summary>
        /// Reads the trigger from page 6, which for Salesforce is the page supplied by the nested
        /// wizard. The job id serves as both the task name and its description.
        /// </summary>
        private bool CreateSchedule()
        {
            try
            {
                Trigger trigger = (m_formPages[6] as CFormSelectSchedule).GetTrigger();

                using (TaskService taskService = new TaskService())
                {
                    TaskDefinition taskDefinition = taskService.NewTask();
                    taskDefinition.RegistrationInfo.Description = m_projectJobId.m_strJobId;
                    // A null trigger gives a task with no trigger, which is run once right after
                    // it is registered.
                    if (trigger != null)
                        taskDefinition.Triggers.Add(trigger);
                    // The task runs with the highest privileges.
                    taskDefinition.Principal.RunLevel = TaskRunLevel.Highest;
                    // In Task Scheduler a zero time span means no execution time limit.
                    taskDefinition.Settings.ExecutionTimeLimit = new TimeSpan(0);
                    // The action gets one argument in quotes: project id, job id, log
                    // flag and temp path, joined by commas. With logging on this gives
                    // "\"<project>,<job>,1,<temp>\"".
                    taskDefinition.Actions.Add(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "TrackerEXE.exe"),
                        "\"" + m_projectJobId.m_strProjectId + "," + m_projectJobId.m_strJobId + "," + (m_bIsLogSetting ? "1" : "0") + "," + m_strTempPath + "\"");
                    // Registered in the root folder under the job id, the same name that FindTask
                    // looks up.
                    taskService.RootFolder.RegisterTaskDefinition(m_projectJobId.m_strJobId, taskDefinition);
                    if (trigger == null)
                        taskService.FindTask(m_projectJobId.m_strJobId).Run();
                }
                // Any exception is logged and turned into false; both callers convert false into
                // an exception.
                return true;
            }
            catch (Exception exception)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", exception.Message, exception.StackTrace, DateTime.Now));
            }
            return false;
        }

        /// <summary>
        /// The nested wizard receives the job id and the license list. Any result other than OK
        /// leaves this form on page 0 with nothing scheduled.
        /// </summary>
        private void ShowSalesforce()
        {
            try
            {
                SalesforceParenrWizard salesforceParenrWizard = new SalesforceParenrWizard(m_projectJobId,m_moduleWiseLicenseDetails);
                if(salesforceParenrWizard.ShowDialog()==DialogResult.OK)
                {
                    // The nested wizard wrote the job; its schedule page gives the task's trigger.
                    m_formPages[6] = salesforceParenrWizard.GetSchedulePage();
                    // The schedule page was replaced just above, so CreateSchedule reads the
                    // nested wizard's trigger.
                    if (CreateSchedule())
                        new CReadWriteProjectJobs().WriteProjectJob(m_projectJobId.m_strProjectId, new CJobDetail() { JobName = m_projectJobId.m_strJobName, JobGuid = m_projectJobId.m_strJobId, CloudService = "Salesforce", DeleteStatus = "" });
                    else
                        throw new InvalidOperationException("The scheduled task could not be created.");
                    CCloudGUI.strProjectId = m_projectJobId.m_strProjectId;
                    // Set before Close so FormClosing does not ask for confirmation.
                    bisClosed = true;
                    Close();
                }
            }
            catch (Exception exception)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", exception.Message, exception.StackTrace, DateTime.Now));
                MessageBox.Show(exception.Message, m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
               
        /// <summary>        
        /// Clean up any resources being used.        
        /// </summary>        
        protected override void Dispose( bool disposing )        
        {            
            // components holds the two image lists created in InitializeComponent.
            if( disposing )            
            {                
                if(components != null)                
                {                    
                    components.Dispose();                
                }
            }            
            base.Dispose( disposing );        
        }

        #region Windows Form Designer generated code        
        /// <summary>        
        /// Required method for Designer support - do not modify        
        /// the contents of this method with the code editor.        
        /// </summary>        
        private void InitializeComponent()        
        {            
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CFormMainPage));
            this.m_mainPanel = new System.Windows.Forms.Panel();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnBack = new System.Windows.Forms.Button();
            this.m_btnNext = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.imageListCompanyIcon = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // m_mainPanel
            // 
            this.m_mainPanel.AutoScroll = true;
            this.m_mainPanel.BackColor = System.Drawing.Color.White;
            this.m_mainPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_mainPanel.Location = new System.Drawing.Point(0, 0);
            this.m_mainPanel.Name = "m_mainPanel";
            this.m_mainPanel.Size = new System.Drawing.Size(800, 465);
            this.m_mainPanel.TabIndex = 0;
            this.m_mainPanel.TabStop = true;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.BackColor = System.Drawing.Color.White;
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(95)))), ((int)(((byte)(185)))));
            this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_btnCancel.Location = new System.Drawing.Point(685, 470);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 3;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = false;
            this.m_btnCancel.TextChanged += new System.EventHandler(this.m_btnCancel_TextChanged);
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            this.m_btnCancel.MouseHover += new System.EventHandler(this.m_btnCancel_MouseHover);
            this.m_btnCancel.MouseLeave += new System.EventHandler(this.m_btnCancel_MouseLeave);
            // 
            // m_btnBack
            // 
            this.m_btnBack.BackColor = System.Drawing.Color.White;
            this.m_btnBack.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(95)))), ((int)(((byte)(185)))));
            this.m_btnBack.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_btnBack.Location = new System.Drawing.Point(523, 470);
            this.m_btnBack.Name = "m_btnBack";
            this.m_btnBack.Size = new System.Drawing.Size(75, 23);
            this.m_btnBack.TabIndex = 2;
            this.m_btnBack.Text = "< Back";
            this.m_btnBack.UseVisualStyleBackColor = false;
            this.m_btnBack.Click += new System.EventHandler(this.m_btnBack_Click);
            // 
            // m_btnNext
            // 
            this.m_btnNext.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(95)))), ((int)(((byte)(185)))));
            this.m_btnNext.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(95)))), ((int)(((byte)(185)))));
            this.m_btnNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_btnNext.ForeColor = System.Drawing.Color.White;
            this.m_btnNext.Location = new System.Drawing.Point(604, 470);
            this.m_btnNext.Name = "m_btnNext";
            this.m_btnNext.Size = new System.Drawing.Size(75, 23);
            this.m_btnNext.TabIndex = 1;
            this.m_btnNext.Text = "Next >";
            this.m_btnNext.UseVisualStyleBackColor = false;
            this.m_btnNext.Click += new System.EventHandler(this.m_btnNext_Click);
            this.m_btnNext.MouseHover += new System.EventHandler(this.m_btnNext_MouseHover);
            this.m_btnNext.MouseLeave += new System.EventHandler(this.m_btnNext_MouseLeave);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Kernel-favicon.ico");
            this.imageList1.Images.SetKeyName(1, "Cancel.ico");
            // 
            // imageListCompanyIcon
            // 
            this.imageListCompanyIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListCompanyIcon.ImageStream")));
            this.imageListCompanyIcon.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListCompanyIcon.Images.SetKeyName(0, "Kernel-favicon.ico");
            this.imageListCompanyIcon.Images.SetKeyName(1, "obveza-favicon-48x48.ico");
            // 
            // CFormMainPage
            // 
            this.AcceptButton = this.m_btnNext;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(250)))), ((int)(((byte)(254)))));
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(800, 500);
            this.Controls.Add(this.m_btnNext);
            this.Controls.Add(this.m_btnBack);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_mainPanel);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CFormMainPage";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Obveza Cloud Backup (AWS S3, Box, Dropbox)";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CFormMainPage_FormClosing);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
