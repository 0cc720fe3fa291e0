/*
 * Drives the job list screen for one project. SetProjectId stores the project, then RefreshJobs
 * disables the job action buttons and SetValue rebuilds the upper grid from the project's job XML,
 * listing each undeleted job that has a matching Task Scheduler task under its GUID. A change of
 * row runs dataGridViewJobsList_CurrentCellChanged, which gets the job's state from GetJobStatus,
 * sets the buttons and fills the summary grid from the last or the running backup summary; for
 * active jobs it starts timers that keep re-reading the summary and the current-file progress.
 * Start and remove act on the scheduler task itself, while pause, resume and stop are written as
 * EnumJobState values through CReadWriteJobStatus. Toolbar buttons act on the selected row and
 * context-menu items on the row recorded by the last right-click, and a 20-second designer timer
 * repeats the refresh and reselects the last viewed job by its GUID.
 */
using CloudInterfaces;
using Microsoft.Win32.TaskScheduler;
using ProjectAttributes;
using ReadWriteXml;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RensaTec
{
    /// <summary>
    /// User control class for project job list
    /// </summary>
    public partial class CUserControlProjectJobList : UserControl
    {
        #region Member variables
        /// <summary>
        /// GUID of the project being shown. It is passed with each job GUID to the job status,
        /// backup summary and progress readers, and SetValue reads the job XML with it.
        /// </summary>
        private string m_strProjectGuid;
        private string m_strProjectName;
        /// <summary>
        /// GUID of the job in the current row, set by dataGridViewJobsList_CurrentCellChanged. The
        /// toolbar pause and stop handlers and both progress timers act on this id rather than
        /// reading the grid again, so it must be set before any of them can do useful work.
        /// </summary>
        private string m_strJobId;
        private Dictionary<string, string> m_dJobRunningStatus;// key = job id, value = Job Status
        /// <summary>
        /// Reads and writes the stored EnumJobState for each project and job. In this control a
        /// pause, resume or stop request is expressed only as a write through this object; no
        /// running process is contacted directly.
        /// </summary>
        private CReadWriteJobStatus m_readWriteJobStatus;
        /// <summary>
        /// The log setting and temp path are kept from SetProjectId so they can be passed to the
        /// cloud job GUI when a job is added.
        /// </summary>
        private CLogSetting m_logSetting;
        private string m_strTempPath;
        /// <summary>
        /// Row index of the last right-click on a job row, read by every context-menu handler. It
        /// starts at -1; indexing Rows[-1] throws, and the handler then only logs.
        /// </summary>
        private int nSelectedRow = -1;
        /// <summary>
        /// Side menu tree. Its second root node, Nodes[1], holds one child per live project, and
        /// ReloadProjectNode keeps those children in step with the project list.
        /// </summary>
        TreeView m_treeViewSideMenu = null;
        CProjectAttribute m_projectAttribute;
        /// <summary>
        /// GUID of the job last shown in detail. SetValue uses it to put the current cell back on
        /// that job after each refresh; an empty string means that no job is reselected.
        /// </summary>
        private string m_strLastJobId;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="treeView">Project node tree view</param>
        public CUserControlProjectJobList(TreeView treeView)
        {
            // InitializeComponent has to run first because the grids, timers, image lists and
            // buttons used by every other member are created there. It also enables the 20-second
            // refresh timer.
            InitializeComponent();
            m_projectAttribute = CProjectAttribute.GetObject();
            m_readWriteJobStatus = new CReadWriteJobStatus();
            m_treeViewSideMenu = treeView;
            // Empty, so the first refresh does not try to reselect any job.
            m_strLastJobId = "";
        }

        /// <summary>
        /// Set project id and load all jobs for that project
        /// </summary>
        /// <param name="strProjectGuid">project id</param>
        /// <param name="strProjectName">project name</param>
        /// <param name="logSetting">log setting details</param>
        /// <param name="strTempPath">Temp path</param>
        public void SetProjectId(string strProjectGuid, string strProjectName, CLogSetting logSetting, string strTempPath)
        {
            try
            {
                // The fields are set before the refresh because SetValue, GetJobStatus and the
                // summary readers all take the project GUID from m_strProjectGuid.
                m_strProjectGuid = strProjectGuid;
                m_strProjectName = strProjectName;
                this.labelProjectName.Text = "Project: " + m_strProjectName;
                m_logSetting = logSetting;
                m_strTempPath = strTempPath;
                m_dJobRunningStatus = new Dictionary<string, string>();
                // Both detail grids are emptied so that rows from the project shown before do not
                // stay visible while the new job list loads.
                dataGridViewBackupSummary.Rows.Clear();
                dataGridCurrentjobstatus.Rows.Clear();
                // RefreshJobs can put the current cell back on m_strLastJobId if that GUID is
                // among this project's jobs, and that would open its detail panes.
                RefreshJobs();
                // Clearing the cell raises CurrentCellChanged, which stops both progress timers
                // and returns because there is no current row.
                dataGridViewJobsList.CurrentCell = null;
                // Cleared after the refresh so that later timer refreshes also select nothing
                // until the user picks a row.
                m_strLastJobId = "";
            }
            catch (Exception ex)
            {
                // The loop walks down to the innermost exception, so the stack trace written to
                // the log is the innermost one's, followed by the current time. Every handler in
                // this class catches and logs this way, so no exception reaches the caller or the
                // UI thread.
                string strException = ex.Message;
                while (ex.InnerException != null)
                {
                    strException += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strException, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Fetch and set job list from xml
        /// </summary>
        private void SetValue()
        {
            try
            {
                // The job list is read from the project's XML again on every refresh, not cached
                // between calls.
                CReadWriteProjectJobs readWriteProjectJobs = new CReadWriteProjectJobs();

                List<CJobDetail> listProjectDetail = readWriteProjectJobs.ReadProjectJob(m_strProjectGuid);

                // With no jobs, the grid is emptied and the method returns without touching the
                // selection, the detail grids or the timers.
                if (listProjectDetail == null || listProjectDetail.Count == 0)
                {
                    dataGridViewJobsList.Rows.Clear();
                    return;
                }

                // nMigrationJobIndex counts the rows written so far. Existing rows are overwritten
                // in place and rows are appended only when missing. Example: 5 rows on screen and
                // 3 listed jobs overwrite rows 0 to 2, then the loop after the foreach removes
                // index 3 twice.
                int nMigrationJobIndex = 0;
                // Set when the job in m_strLastJobId is still listed; while it stays false, the
                // selection, the summary grid and both timers are cleared below.
                bool bPreviousJobIdFound = false;

                // Layout is suspended while rows change and resumed at the end of the try block.
                dataGridViewJobsList.SuspendLayout();

                foreach (CJobDetail jobDetail in listProjectDetail)
                {
                    // Jobs with any non-empty DeleteStatus get no row and do not advance the row
                    // index.
                    if (jobDetail.DeleteStatus != "")
                    {
                        continue;
                    }

                    // The cloud service text chooses the job factory that reads this job's
                    // schedule and filter settings. Each factory gets the project GUID, job GUID
                    // and job name, and the compared names must match the CloudService strings
                    // stored in the job XML.
                    IJobObjectFactory factoryObj = null;

                    if (jobDetail.CloudService == "AWS S3")
                    {
                        factoryObj = new S3Implementation.CS3JobObjectFactory(new CProjectJobId(m_strProjectGuid, jobDetail.JobGuid, jobDetail.JobName));
                    }
                    else if (jobDetail.CloudService == "Box")
                    {
                        factoryObj = new BoxImplementation.CBoxJobObjectFactory(new CProjectJobId(m_strProjectGuid, jobDetail.JobGuid, jobDetail.JobName));
                    }
                    else if (jobDetail.CloudService == "Dropbox")
                    {
                        factoryObj = new DropBoxImplementation.CDropBoxJobObjectFactory(new CProjectJobId(m_strProjectGuid, jobDetail.JobGuid, jobDetail.JobName));
                    }
                    else if (jobDetail.CloudService == "Azure Blob Storage")
                    {
                        factoryObj = new AzureBlobImplementation.CAzureBlobJobObjectFactory(new CProjectJobId(m_strProjectGuid, jobDetail.JobGuid, jobDetail.JobName));
                    }
                    else if (jobDetail.CloudService == "Salesforce")
                    {
                        factoryObj = new SalesForceImplementaion.CSalesForceJobFactory(new CProjectJobId(m_strProjectGuid, jobDetail.JobGuid, jobDetail.JobName));
                    }

                    // These defaults are replaced whenever the task is found, and a row is written
                    // only in that case, so the defaults never reach the grid.
                    DateTime nextruntime = DateTime.Now;
                    DateTime lastruntime = DateTime.Now;
                    string strStatus = "";
                    bool taskfound = false;
                    // The task is looked up by job GUID in the scheduler's root folder only (false
                    // means subfolders are not searched). A job whose task is missing gets no row
                    // even though it is still in the XML.
                    using (TaskService taskService = new TaskService())
                    {
                        using (Task task = taskService.FindTask(jobDetail.JobGuid, false))
                        {
                            if (task != null)
                            {
                                nextruntime = task.NextRunTime;
                                lastruntime = task.LastRunTime;
                                strStatus = task.State.ToString();
                                taskfound = true;
                            }
                        }
                    }

                    if (taskfound)
                    {
                        // GetJobStatus runs for each listed job, so its last-session check can
                        // fire during a refresh. The State column itself gets the scheduler's
                        // TaskState name from strStatus, and CurrentCellChanged replaces it with
                        // the stored state for the current row.
                        EnumJobState eJobState = GetJobStatus(m_strProjectGuid, jobDetail.JobGuid);
                        string strStatusTmp = eJobState.ToString();
                        string s = "";
                        // Values follow the job grid's column order: name, cloud service, creation
                        // date, state, schedule summary, next run, last run and filter details.
                        string[] arr = new string[8];
                        arr[0] = jobDetail.JobName;
                        arr[1] = jobDetail.CloudService;
                        // The creation date and the schedule summary both come from the factory's
                        // schedule info for this job.
                        arr[2]= factoryObj.GetJobScheduleInfo(ref s).CreationDate;
                        arr[3] = strStatus;
                        arr[4]= factoryObj.GetJobScheduleInfo(ref s).JobSummary;
                        // Both times are formatted as day, full month name, year and 12-hour time
                        // with the AM/PM designator, before the checks below can replace either
                        // one with Never.
                        string strNextRuntime = nextruntime.ToString("d, MMMM, yyyy hh:mm:ss tt");
                        string strLastRuntime = lastruntime.ToString("d, MMMM, yyyy hh:mm:ss tt");
                        string strFilterDetails = GetFilterDetails(factoryObj.GetMigrationFilter(ref s));
                        arr[7] = strFilterDetails;
                        // A next run time equal to DateTime.MinValue is displayed as Never.
                        if (nextruntime == new DateTime(1, 1, 1))
                        {
                            strNextRuntime = "Never";
                        }
                        // In the same way, the last run time is displayed as Never when it equals
                        // the fixed value compared here.
                        if (lastruntime == new DateTime(1999, 11, 30))
                        {
                            strLastRuntime = "Never";
                        }

                        arr[5] = strNextRuntime;
                        arr[6] = strLastRuntime;

                        // The row at this index is reused if it exists, otherwise one is appended,
                        // so rows stay in the order the XML lists the jobs.
                        if (nMigrationJobIndex < dataGridViewJobsList.Rows.Count)
                        {
                            dataGridViewJobsList.Rows[nMigrationJobIndex].SetValues(arr);
                        }
                        else
                        {
                            dataGridViewJobsList.Rows.Add(arr);
                        }

                        // The row Tag holds the job GUID. Every handler that acts on a row reads
                        // the job id from here, never from the visible name.
                        dataGridViewJobsList.Rows[nMigrationJobIndex].Tag = jobDetail.JobGuid;

                        if (jobDetail.JobGuid == m_strLastJobId)
                        {
                            // Reselecting the last viewed job keeps the detail panes on it across
                            // refreshes. CurrentCellChanged is also called directly, so the
                            // buttons that RefreshJobs disabled are enabled again and the summary
                            // is reloaded even when the assignment raises no event because the
                            // cell was already current.
                            dataGridViewJobsList.CurrentCell = dataGridViewJobsList.Rows[nMigrationJobIndex].Cells[0];
                            bPreviousJobIdFound = true;
                            dataGridViewJobsList_CurrentCellChanged(this, new EventArgs());
                        }

                        nMigrationJobIndex++;
                    }
                }

                // Rows left from a longer earlier list are removed. RemoveAt on the same index
                // repeats until the row count equals the number of rows written.
                while (nMigrationJobIndex < dataGridViewJobsList.Rows.Count)
                {
                    dataGridViewJobsList.Rows.RemoveAt(nMigrationJobIndex);
                }

                // When the last viewed job is gone, or none was set, no row stays current, the
                // summary grid is emptied and both progress timers stop. The action buttons then
                // stay disabled as RefreshJobs left them.
                if (!bPreviousJobIdFound)
                {
                    dataGridViewJobsList.CurrentCell = null;
                    dataGridViewBackupSummary.Rows.Clear();
                    timerForCurrentSummary.Stop();
                    timerForCurrentStatus.Stop();
                }

                dataGridViewJobsList.ResumeLayout();
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                while (ex.InnerException != null)
                {
                    strException += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strException, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Add job button clicked event
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void buttonAddJob_Click(object sender, EventArgs e)
        {
            try
            {
                // The license file path is passed to the cloud job GUI below.
                string strLicenseFilePath = CPathHandle.GetLicensePath();

                // One module name per supported cloud service is taken from the project
                // attributes, five in all, for the license XML.
                List<string> listModuleList = new List<string>();

                listModuleList.Add(m_projectAttribute.GetAwsModuleName());
                listModuleList.Add(m_projectAttribute.GetBoxModuleName());
                listModuleList.Add(m_projectAttribute.GetDropboxModuleName());
                listModuleList.Add(m_projectAttribute.GetAzureBlobModuleName());
                listModuleList.Add(m_projectAttribute.GetSalesforceModuleName());

                LicensingInterface.IObveZaLicensing obveZaLicensing = new LicensingInterface.CObveZaLicensing();

                // The license XML is written with all five module names before the job GUI opens
                // for this project, with EModules.AWS as its module argument.
                obveZaLicensing.WriteLicenseXML(listModuleList, m_projectAttribute.GetMessageTitle(), (int)(m_projectAttribute.GetIconIndex()));
                // The GUI gets the log flag, project GUID and temp path captured in SetProjectId.
                // Any job it creates shows up through the two reload calls that follow.
                CloudGUI.CCloudGUI cloudGUI = new CloudGUI.CCloudGUI(strLicenseFilePath, m_logSetting.IsLogSetting, EModules.AWS, m_strProjectGuid, m_strTempPath);
                cloudGUI.StartCloudGUI();

                // The side tree is synced from the project XML before the job list itself is
                // reloaded.
                ReloadProjectNode();

                RefreshJobs();
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                while (ex.InnerException != null)
                {
                    strException += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strException, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Refresh button clicked event
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                // This is the same path the 20-second timer takes: the action buttons are
                // disabled, then the list is rebuilt and the last viewed job is reselected.
                RefreshJobs();
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                while (ex.InnerException != null)
                {
                    strException += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strException, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Perform refreshing job
        /// </summary>
        private void RefreshJobs()
        {
            try
            {
                // All four job action buttons are turned off first, and only CurrentCellChanged
                // turns them on again, which SetValue triggers when it reselects the last viewed
                // job. Add Job, Refresh and Backup Report are not changed here.
                buttonRemoveJob.Enabled = false;
                btnPauseResume.Enabled = false;
                buttonStartJob.Enabled = false;
                btnStop.Enabled = false;
                SetValue();
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                while (ex.InnerException != null)
                {
                    strException += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strException, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Remove job button clicked
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void buttonRemoveJob_Click(object sender, EventArgs e)
        {
            try
            {
                // With MultiSelect off and full-row selection, SelectedRows holds at most one row.
                // Nothing happens when the grid is empty or no row is selected.
                if (dataGridViewJobsList.Rows.Count == 0 || dataGridViewJobsList.SelectedRows.Count == 0)
                {
                    return;
                }

                DataGridViewRow row = dataGridViewJobsList.SelectedRows[0];

                // RemoveJob asks for confirmation before it changes anything.
                RemoveJob(row);
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                while (ex.InnerException != null)
                {
                    strException += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strException, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Start job button clicked
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void buttonStartJob_Click(object sender, EventArgs e)
        {
            try
            {
                // The selected row is started through StartJob. The buttons are not changed here;
                // they next change on a row change or a refresh.
                if (dataGridViewJobsList.Rows.Count == 0 || dataGridViewJobsList.SelectedRows.Count == 0)
                {
                    return;
                }

                DataGridViewRow row = dataGridViewJobsList.SelectedRows[0];

                StartJob(row);
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                while (ex.InnerException != null)
                {
                    strException += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strException, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Backup report button clicked event
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void buttonBackupReport_Click(object sender, EventArgs e)
        {
            try
            {
                if(dataGridViewJobsList.SelectedRows.Count == 0 )
                {
                    return;
                }

                RensaTec.CFormJobSessionReport updateForm = new RensaTec.CFormJobSessionReport();
                // The report form gets the project GUID and the job GUID kept in the selected
                // row's Tag.
                updateForm.ShowSessionDetails(m_strProjectGuid, dataGridViewJobsList.SelectedRows[0].Tag.ToString());
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                while (ex.InnerException != null)
                {
                    strException += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strException, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Show backup summary
        /// </summary>
        /// <param name="listFolderDetails">List of folder details</param>
        private void ShowBackupSummary(List<CFolderDetail> listFolderDetails)
        {
            try
            {
                // This requires a current job row. With none the lookup throws and the
                // whole summary update is skipped by the catch.
                if (dataGridViewJobsList.CurrentRow.Cells[1].Value.ToString() == "Salesforce")
                {
                    // The count column's header depends on the cloud service text in column 1 of
                    // the current job row.
                    dataGridViewBackupSummary.Columns[4].HeaderText = "Total Record Count";
                }
                else
                {
                    dataGridViewBackupSummary.Columns[4].HeaderText = "Total File Count";
                }

                // A null or empty summary removes all rows, after the header has already been set.
                if (listFolderDetails == null || listFolderDetails.Count == 0)
                {
                    dataGridViewBackupSummary.Rows.Clear();
                    return;
                }

                // nTotalFolders is both the number of folders written so far and the row index, so
                // rows are reused in place across timer ticks as in the job list.
                int nTotalFolders = 0;
                foreach (CFolderDetail folderDetail in listFolderDetails)
                {
                    string strRemark = "";
                    // The count shown is successes plus failures, and the remark names both
                    // problems. Example: SuccessFileCount "10", FailFileCount "2" and one renamed
                    // file give 12 and the remark "2 file failed. 1 file renamed.". A count that
                    // is not a whole number makes Convert.ToInt32 throw, and the rows after it
                    // keep their old values.
                    int filesCount = Convert.ToInt32(folderDetail.SuccessFileCount);

                    // Any FailFileCount other than the exact text "0" is counted as failures.
                    if (folderDetail.FailFileCount != "0")
                    {
                        strRemark = folderDetail.FailFileCount + " file failed. ";
                        filesCount += Convert.ToInt32(folderDetail.FailFileCount);
                    }

                    if (folderDetail.RenameFiles != null && folderDetail.RenameFiles.Count > 0)
                    {
                        strRemark = strRemark + folderDetail.RenameFiles.Count.ToString() + " file renamed.";
                    }

                    // Values follow the summary grid's column order. Index 0 is the status icon
                    // column, which is set after the row is written, so it is left null here.
                    string[] arr = new string[8];
                    arr[0] = null;
                    arr[1] = folderDetail.SourcePath;
                    arr[2] = folderDetail.DestinationPath;
                    // CStorageConverter turns the stored size into a display string with a unit.
                    arr[3] = CStorageConverter.GetStorageWithUnit(folderDetail.TotalSizeBackup);
                    arr[4] = filesCount.ToString();
                    arr[5] = folderDetail.FolderProcessedEndTime;
                    arr[6] = folderDetail.Status;
                    arr[7] = strRemark;

                    if (nTotalFolders < dataGridViewBackupSummary.Rows.Count)
                    {
                        dataGridViewBackupSummary.Rows[nTotalFolders].SetValues(arr);

                        // The status text chooses the icon by index in imageListForBackupStatus,
                        // whose keys are 0 complete, 1 failed, 2 abort, 3 processing, 4 pause, 5
                        // license-limit-exceed and 6 abnormal-terminate. A status not matched
                        // below gets the abort icon. Only Processing rows are bold and blue, and
                        // the other branches set regular black again because a reused row may have
                        // been styled as Processing on an earlier tick.
                        if (folderDetail.Status == "Processing")
                        {
                            ((DataGridViewImageCell)(dataGridViewBackupSummary.Rows[nTotalFolders].Cells[0])).Value = imageListForBackupStatus.Images[3];
                            dataGridViewBackupSummary.Rows[nTotalFolders].DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
                            dataGridViewBackupSummary.Rows[nTotalFolders].DefaultCellStyle.ForeColor = System.Drawing.Color.FromArgb(65, 102, 245);
                            dataGridViewBackupSummary.Rows[nTotalFolders].DefaultCellStyle.SelectionForeColor = System.Drawing.Color.FromArgb(65, 102, 245);
                        }
                        else if (folderDetail.Status == "Aborted By User")
                        {
                            ((DataGridViewImageCell)(dataGridViewBackupSummary.Rows[nTotalFolders].Cells[0])).Value = imageListForBackupStatus.Images[2];
                            dataGridViewBackupSummary.Rows[nTotalFolders].DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
                            dataGridViewBackupSummary.Rows[nTotalFolders].DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
                            dataGridViewBackupSummary.Rows[nTotalFolders].DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
                        }
                        else if (folderDetail.Status == "Failed")
                        {
                            ((DataGridViewImageCell)(dataGridViewBackupSummary.Rows[nTotalFolders].Cells[0])).Value = imageListForBackupStatus.Images[1];
                            dataGridViewBackupSummary.Rows[nTotalFolders].DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
                            dataGridViewBackupSummary.Rows[nTotalFolders].DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
                            dataGridViewBackupSummary.Rows[nTotalFolders].DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
                        }
                        else if (folderDetail.Status == "Completed")
                        {
                            ((DataGridViewImageCell)(dataGridViewBackupSummary.Rows[nTotalFolders].Cells[0])).Value = imageListForBackupStatus.Images[0];
                            dataGridViewBackupSummary.Rows[nTotalFolders].DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
                            dataGridViewBackupSummary.Rows[nTotalFolders].DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
                            dataGridViewBackupSummary.Rows[nTotalFolders].DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
                        }
                        else if (folderDetail.Status == "Paused")
                        {
                            ((DataGridViewImageCell)(dataGridViewBackupSummary.Rows[nTotalFolders].Cells[0])).Value = imageListForBackupStatus.Images[4];
                            dataGridViewBackupSummary.Rows[nTotalFolders].DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
                            dataGridViewBackupSummary.Rows[nTotalFolders].DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
                            dataGridViewBackupSummary.Rows[nTotalFolders].DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
                        }
                        else if (folderDetail.Status == "License Limit Exceeded")
                        {
                            ((DataGridViewImageCell)(dataGridViewBackupSummary.Rows[nTotalFolders].Cells[0])).Value = imageListForBackupStatus.Images[5];
                            dataGridViewBackupSummary.Rows[nTotalFolders].DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
                            dataGridViewBackupSummary.Rows[nTotalFolders].DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
                            dataGridViewBackupSummary.Rows[nTotalFolders].DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
                        }
                        else if (folderDetail.Status == "Abnormally stop while  processing ")
                        {
                            ((DataGridViewImageCell)(dataGridViewBackupSummary.Rows[nTotalFolders].Cells[0])).Value = imageListForBackupStatus.Images[6];
                            dataGridViewBackupSummary.Rows[nTotalFolders].DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
                            dataGridViewBackupSummary.Rows[nTotalFolders].DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
                            dataGridViewBackupSummary.Rows[nTotalFolders].DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
                        }
                        else
                        {
                            ((DataGridViewImageCell)(dataGridViewBackupSummary.Rows[nTotalFolders].Cells[0])).Value = imageListForBackupStatus.Images[2];
                            dataGridViewBackupSummary.Rows[nTotalFolders].DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
                            dataGridViewBackupSummary.Rows[nTotalFolders].DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
                            dataGridViewBackupSummary.Rows[nTotalFolders].DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
                            
                        }
                    }
                    else
                    {
                        // A row is appended only when nTotalFolders has reached Rows.Count, so
                        // rowIndex equals nTotalFolders here, and the statements below that use
                        // either name change the same row.
                        int rowIndex = dataGridViewBackupSummary.Rows.Add(arr);

                        if (folderDetail.Status == "Processing")
                        {
                            ((DataGridViewImageCell)(dataGridViewBackupSummary.Rows[rowIndex].Cells[0])).Value = imageListForBackupStatus.Images[3];
                            dataGridViewBackupSummary.Rows[rowIndex].DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
                            dataGridViewBackupSummary.Rows[rowIndex].DefaultCellStyle.ForeColor = System.Drawing.Color.FromArgb(65, 102, 245);
                            dataGridViewBackupSummary.Rows[rowIndex].DefaultCellStyle.SelectionForeColor = System.Drawing.Color.FromArgb(65, 102, 245);
                        }
                        else if (folderDetail.Status == "Aborted By User")
                        {
                            ((DataGridViewImageCell)(dataGridViewBackupSummary.Rows[rowIndex].Cells[0])).Value = imageListForBackupStatus.Images[2];
                            dataGridViewBackupSummary.Rows[rowIndex].DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
                            dataGridViewBackupSummary.Rows[rowIndex].DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
                            dataGridViewBackupSummary.Rows[rowIndex].DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
                        }
                        else if (folderDetail.Status == "Failed")
                        {
                            ((DataGridViewImageCell)(dataGridViewBackupSummary.Rows[rowIndex].Cells[0])).Value = imageListForBackupStatus.Images[1];
                            dataGridViewBackupSummary.Rows[rowIndex].DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
                            dataGridViewBackupSummary.Rows[rowIndex].DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
                            dataGridViewBackupSummary.Rows[rowIndex].DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
                        }
                        else if (folderDetail.Status == "Completed")
                        {
                            ((DataGridViewImageCell)(dataGridViewBackupSummary.Rows[rowIndex].Cells[0])).Value = imageListForBackupStatus.Images[0];
                            dataGridViewBackupSummary.Rows[rowIndex].DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
                            dataGridViewBackupSummary.Rows[rowIndex].DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
                            dataGridViewBackupSummary.Rows[rowIndex].DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
                        }
                        else if (folderDetail.Status == "License Limit Exceeded")
                        {
                            ((DataGridViewImageCell)(dataGridViewBackupSummary.Rows[nTotalFolders].Cells[0])).Value = imageListForBackupStatus.Images[5];
                            dataGridViewBackupSummary.Rows[rowIndex].DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
                            dataGridViewBackupSummary.Rows[rowIndex].DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
                            dataGridViewBackupSummary.Rows[rowIndex].DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
                        }
                        else if (folderDetail.Status == "Abnormally stop while  processing ")
                        {
                            ((DataGridViewImageCell)(dataGridViewBackupSummary.Rows[nTotalFolders].Cells[0])).Value = imageListForBackupStatus.Images[6];
                            dataGridViewBackupSummary.Rows[rowIndex].DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
                            dataGridViewBackupSummary.Rows[rowIndex].DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
                            dataGridViewBackupSummary.Rows[rowIndex].DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
                        }
                        else
                        {
                            ((DataGridViewImageCell)(dataGridViewBackupSummary.Rows[nTotalFolders].Cells[0])).Value = imageListForBackupStatus.Images[2];
                            dataGridViewBackupSummary.Rows[rowIndex].DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
                            dataGridViewBackupSummary.Rows[rowIndex].DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
                            dataGridViewBackupSummary.Rows[rowIndex].DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
                        }
                    }

                    // The row Tag keeps the folder's error details with the row.
                    dataGridViewBackupSummary.Rows[nTotalFolders].Tag = folderDetail.ErrorDetails;

                    nTotalFolders++;
                }

                // Rows from a longer earlier summary are removed from the end.
                while (nTotalFolders < dataGridViewBackupSummary.Rows.Count)
                {
                    dataGridViewBackupSummary.Rows.RemoveAt(nTotalFolders);
                }
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                while (ex.InnerException != null)
                {
                    strException += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strException, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Timer ticks to update current summary of job
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void timerForCurrentSummary_Tick(object sender, EventArgs e)
        {
            try
            {
                CReadWriteBackupSummary readWriteBackupSummary = new CReadWriteBackupSummary();
                // The label text also works as a mode flag: CurrentCellChanged sets it to
                // "Progress Status:" only for jobs not in the Ready state, so ticks do nothing
                // while the last summary is shown. Otherwise the running summary of m_strJobId is
                // read every 5 seconds and merged into the grid.
                if (labelLastStatus.Text == "Progress Status:")
                {
                    List<CFolderDetail> listFolderDetails = readWriteBackupSummary.ReadRunningBackupSummary(m_strProjectGuid, m_strJobId);
                    ShowBackupSummary(listFolderDetails);
                }
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                while (ex.InnerException != null)
                {
                    strException += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strException, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Pause/resume button clicked event
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void btnPauseResume_Click(object sender, EventArgs e)
        {
            try
            {
                if (dataGridViewJobsList.Rows.Count == 0 || dataGridViewJobsList.SelectedRows.Count == 0)
                {
                    return;
                }

                // The state is read again when the button is clicked rather than taken from the
                // grid. It is read for m_strJobId, the current row's job, and shown in the
                // selected row's State column; with single full-row selection these are normally
                // the same row.
                EnumJobState eJobState = GetJobStatus(m_strProjectGuid, m_strJobId);

                string strStatus = eJobState.ToString();
                if (eJobState == EnumJobState.NoInternet)
                    strStatus = "There is no internet connection.";

                dataGridViewJobsList.SelectedRows[0].Cells[3].Value = strStatus;

                // A Ready job has nothing to pause or stop, so only Start is left enabled.
                if (eJobState == EnumJobState.Ready)
                {
                    btnPauseResume.Text = "Pause";
                    btnPauseResume.Image = imageList.Images[0];
                    btnPauseResume.Enabled = false;
                    btnStop.Enabled = false;
                    buttonStartJob.Enabled = true;
                }
                else if (eJobState == EnumJobState.NoInternet)
                {
                    // With no internet, Pause is disabled, but Stop stays enabled so the job can
                    // still be ended.
                    btnPauseResume.Text = "Pause"; 
                    btnPauseResume.Image = imageList.Images[0];
                    btnPauseResume.Enabled = false;
                    btnStop.Enabled = true;
                    buttonStartJob.Enabled = false;
                }
                else if (eJobState == EnumJobState.Running)
                {
                    // A running job is asked to pause by storing Paused. The button turns into
                    // Resume with imageList index 1 (resume-job.png), and the cell shows "Pause"
                    // at once, before the job reports any change.
                    btnPauseResume.Text = "Resume";
                    btnPauseResume.Image = imageList.Images[1];
                    m_readWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Paused, m_strProjectGuid, m_strJobId);
                    dataGridViewJobsList.SelectedRows[0].Cells[3].Value = "Pause";
                }
                else
                {
                    // Any other state, such as Paused, is handled as paused: Resuming is stored
                    // and the cell shows "Running" at once. The next GetJobStatus call for this
                    // row replaces that text with the stored state.
                    btnPauseResume.Text = "Pause";
                    btnPauseResume.Image = imageList.Images[0];
                    m_readWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Resuming, m_strProjectGuid, m_strJobId);
                    dataGridViewJobsList.SelectedRows[0].Cells[3].Value = "Running";
                }
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                while (ex.InnerException != null)
                {
                    strException += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strException, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Get job status
        /// </summary>
        /// <param name="strProjectId">Project id</param>
        /// <param name="strJobId">Job id</param>
        /// <returns>Job status</returns>
        private EnumJobState GetJobStatus(string strProjectId, string strJobId)
        {
            try
            {
                string strStatus = "";

                bool taskfound = false;
                // The task is looked up by job GUID in the root folder only. The stored status is
                // read with m_strProjectGuid, and every caller passes that same value as
                // strProjectId.
                using (TaskService taskService = new TaskService())
                {
                    using (Task task = taskService.FindTask(strJobId, false))
                    {
                        if (task != null)
                        {
                            TaskState state = task.State;
                            strStatus = state.ToString();
                            taskfound = true;
                        }
                    }
                }

                // The scheduler state and EnumJobState are compared by their ToString names, so
                // this branch depends on those names matching. When the scheduler reports Ready but
                // the stored status says otherwise, CLastExe is asked to check the last session
                // before Ready is returned.
                if (taskfound)
                {
                    if (strStatus == EnumJobState.Ready.ToString())
                    {
                        EnumJobState jobState = m_readWriteJobStatus.ReadJobStatus(m_strProjectGuid, strJobId);
                        if (jobState.ToString() != strStatus)
                        {
                            TrackUnExpectedCondition.CLastExe lastExe = new TrackUnExpectedCondition.CLastExe();
                            lastExe.CheckLastSessionStatus(m_strProjectGuid, strJobId);
                        }

                        return EnumJobState.Ready;
                    }
                    // For any scheduler state other than Ready, the stored status decides, so
                    // Paused, Stoping, NoInternet and the other states come from
                    // m_readWriteJobStatus, not from the task.
                    return m_readWriteJobStatus.ReadJobStatus(m_strProjectGuid, strJobId);
                }
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                while (ex.InnerException != null)
                {
                    strException += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strException, ex.StackTrace, System.DateTime.Now));
            }

            // This is reached when no scheduler task exists or any lookup throws, so callers treat
            // unknown and missing jobs as Ready.
            return EnumJobState.Ready;
        }

        /// <summary>
        /// Reload nodes under project node
        /// </summary>
        private void ReloadProjectNode()
        {
            try
            {
                // Projects are read again here. When the list is null or empty the tree is left as
                // it is.
                CReadWriteProjectInfo readWriteProjectInfo = new CReadWriteProjectInfo();
                List<CProjectDetail> listProjectDetails = readWriteProjectInfo.ReadProjectInfo();

                if (listProjectDetails != null && listProjectDetails.Count > 0)
                {
                    int nTotalProjects = 0;
                    foreach (CProjectDetail projectDetails in listProjectDetails)
                    {
                        // Deleted projects are skipped and do not take a node position.
                        if (projectDetails.DeleteStatus != "")
                        {
                            continue;
                        }
                        
                        // Child nodes of Nodes[1] are matched by position: the Nth live project
                        // updates the Nth node, and nodes are appended only past the end. Example:
                        // 4 nodes and 3 live projects update nodes 0 to 2, and the loop after the
                        // foreach removes node 3.
                        if (nTotalProjects >= m_treeViewSideMenu.Nodes[1].Nodes.Count)
                        {
                            // New nodes get ImageIndex 0 and SelectedImageIndex 5; nodes that are
                            // reused keep whatever image indexes they had.
                            TreeNode treenode = new TreeNode(projectDetails.ProjectName);
                            treenode.Tag = projectDetails.ProjectGuid;
                            treenode.ImageIndex = 0;
                            treenode.SelectedImageIndex = 5;
                            m_treeViewSideMenu.Nodes[1].Nodes.Add(treenode);
                        }
                        else
                        {
                            TreeNode treenode = m_treeViewSideMenu.Nodes[1].Nodes[nTotalProjects];
                            treenode.Name = projectDetails.ProjectName;
                            treenode.Text = projectDetails.ProjectName;
                            // The Tag carries the project GUID, as it does on new nodes.
                            treenode.Tag = projectDetails.ProjectGuid;
                        }
                        nTotalProjects++;
                    }

                    while (nTotalProjects < m_treeViewSideMenu.Nodes[1].Nodes.Count)
                    {
                        // Remove shifts the following nodes down, so the same index is removed
                        // until the count matches.
                        m_treeViewSideMenu.Nodes[1].Nodes[nTotalProjects].Remove();
                    }

                    // The projects node is expanded so the updated list is visible.
                    m_treeViewSideMenu.Nodes[1].Expand();

                }
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                while (ex.InnerException != null)
                {
                    strException += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strException, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Current cell changed event for jobs list
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void dataGridViewJobsList_CurrentCellChanged(object sender, EventArgs e)
        {
            try
            {
                // Both timers stop before anything else. Moving to another row or clearing the
                // selection therefore never leaves them polling the job shown before, and with no
                // row the method returns with them stopped.
                timerForCurrentSummary.Stop();
                timerForCurrentStatus.Stop();

                if (dataGridViewJobsList.CurrentRow == null)
                {
                    return;
                }

                // m_strJobId is the state that the toolbar pause and stop handlers and both tick
                // handlers read later.
                m_strJobId = dataGridViewJobsList.CurrentRow.Tag.ToString();

                CReadWriteBackupSummary readWriteBackupSummary = new CReadWriteBackupSummary();

                List<CFolderDetail> listFolderDetails;

                EnumJobState eJobState = GetJobStatus(m_strProjectGuid, m_strJobId);

                string strStatus = eJobState.ToString();
                if (eJobState == EnumJobState.NoInternet)
                    strStatus = "There is no internet connection.";

                // The State column gets the EnumJobState name, or a sentence for NoInternet, which
                // replaces the scheduler state that SetValue wrote.
                dataGridViewJobsList.CurrentRow.Cells[3].Value = strStatus;

                // Ready means the last finished summary is shown, the current-file pane is hidden,
                // and only Start and Remove are enabled among the four action buttons.
                if (eJobState == EnumJobState.Ready)
                {
                    labelLastStatus.Text = "Last Backup Status:";
                    splitContainer2.Panel2Collapsed = true;
                    listFolderDetails = readWriteBackupSummary.ReadLastBackupSummary(m_strProjectGuid, m_strJobId);
                    btnPauseResume.Text = "Pause";
                    btnPauseResume.Enabled = false;
                    btnPauseResume.Image = imageList.Images[0];
                    buttonRemoveJob.Enabled = true;
                    buttonStartJob.Enabled = true;
                    btnStop.Enabled = false;
                }
                else
                {
                    // For Salesforce jobs the current-file pane stays hidden and its 1-second
                    // timer is not started; jobs of any other service get both the pane and the
                    // timer.
                    if (dataGridViewJobsList.CurrentRow.Cells[1].Value.ToString() == "Salesforce")
                    {
                        splitContainer2.Panel2Collapsed = true;
                    }
                    else
                    {
                        timerForCurrentStatus.Start();
                        splitContainer2.Panel2Collapsed = false;
                    }

                    // The 5-second summary timer and the "Progress Status:" label are set for
                    // every state other than Ready, and both tick handlers check that label before
                    // doing any work.
                    timerForCurrentSummary.Start();
                    labelLastStatus.Text = "Progress Status:";
                    listFolderDetails = readWriteBackupSummary.ReadRunningBackupSummary(m_strProjectGuid, m_strJobId);
                    btnPauseResume.Enabled = true;
                    // Running shows Pause, NoInternet shows a disabled Pause, and any other active
                    // state, such as Paused, shows Resume with imageList index 1.
                    if (eJobState == EnumJobState.Running)
                    {
                        btnPauseResume.Text = "Pause";
                        btnPauseResume.Image = imageList.Images[0];
                    }
                    else if(eJobState == EnumJobState.NoInternet)
                    {
                        btnPauseResume.Text = "Pause";
                        btnPauseResume.Image = imageList.Images[0];
                        btnPauseResume.Enabled = false;
                    }
                    else
                    {
                        btnPauseResume.Text = "Resume";
                        btnPauseResume.Image = imageList.Images[1];
                    }
                    // While a job is active it can be neither started nor removed; Stop is
                    // enabled.
                    buttonRemoveJob.Enabled = false;
                    buttonStartJob.Enabled = false;
                    btnStop.Enabled = true;
                }

                // ShowBackupSummary reads the current row's cloud service to label the count
                // column, so it has to run while CurrentRow is set.
                ShowBackupSummary(listFolderDetails);

                // The current-file grid is filled once now, also for Ready jobs whose pane is
                // collapsed; after that, the 1-second timer keeps it updated for active jobs.
                ShowCurrentBackupStatus();
                // Recorded last, after every step above has succeeded, so a refresh reselects this
                // job. An exception above leaves the previous id in place.
                m_strLastJobId = m_strJobId;
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                while (ex.InnerException != null)
                {
                    strException += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strException, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Cell mouse click event for jobs list
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void dataGridViewJobsList_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                // Only right-clicks on data rows count; e.RowIndex is -1 on the column header. The
                // click does not move the current row, so nSelectedRow, not m_strJobId, names the
                // job the menu acts on.
                if (e.Button == MouseButtons.Right && e.RowIndex > -1)
                {
                    nSelectedRow = e.RowIndex;

                    string strJobId = dataGridViewJobsList.Rows[nSelectedRow].Tag.ToString();

                    EnumJobState eJobState = GetJobStatus(m_strProjectGuid, strJobId);

                    string strStatus = eJobState.ToString();
                    if (eJobState == EnumJobState.NoInternet)
                        strStatus = "There is no internet connection.";

                    // The right-clicked row's State column is updated from the fresh state before
                    // the menu opens.
                    dataGridViewJobsList.Rows[nSelectedRow].Cells[3].Value = strStatus;

                    // Menu items are enabled by the same rules as the toolbar in
                    // CurrentCellChanged: a Ready job offers Start and Remove, and an active job
                    // offers Pause or Resume and Stop.
                    if (eJobState == EnumJobState.Ready)
                    {
                        pauseToolStripMenuItem.Text = "Pause";
                        pauseToolStripMenuItem.Enabled = false;
                        pauseToolStripMenuItem.Image = imageList.Images[0];
                        removeJobToolStripMenuItem.Enabled = true;
                        startJobToolStripMenuItem.Enabled = true;
                        stopJobToolStripMenuItem.Enabled = false;
                    }
                    else
                    {
                        pauseToolStripMenuItem.Enabled = true;

                        // For active jobs, the Pause/Resume label follows the stored status read
                        // directly. Stored Running gives Pause; otherwise NoInternet from
                        // GetJobStatus disables the item, and any other state offers Resume.
                        EnumJobState eJob = m_readWriteJobStatus.ReadJobStatus(m_strProjectGuid, strJobId);

                        if (eJob == EnumJobState.Running)
                        {
                            pauseToolStripMenuItem.Text = "Pause";
                            pauseToolStripMenuItem.Image = imageList.Images[0];
                        }
                        else if (eJobState == EnumJobState.NoInternet)
                        {
                            pauseToolStripMenuItem.Text = "Pause";
                            pauseToolStripMenuItem.Image = imageList.Images[0];
                            pauseToolStripMenuItem.Enabled = false;
                        }
                        else
                        {
                            pauseToolStripMenuItem.Text = "Resume";
                            pauseToolStripMenuItem.Image = imageList.Images[1];
                        }
                        removeJobToolStripMenuItem.Enabled = false;
                        startJobToolStripMenuItem.Enabled = false;
                        stopJobToolStripMenuItem.Enabled = true;
                    }
                    // The menu opens at the mouse position; it is not attached to the grid.
                    contextMenuStripJobs.Show(System.Windows.Forms.Cursor.Position);
                }
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                while (ex.InnerException != null)
                {
                    strException += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strException, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Start job menu item clicked event
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void startJobToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The row comes from the last right-click, where the toolbar handler uses the
                // selected row instead. Both paths reach StartJob.
                DataGridViewRow row = dataGridViewJobsList.Rows[nSelectedRow];

                StartJob(row);
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                while (ex.InnerException != null)
                {
                    strException += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strException, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Pause job menu item clicked event
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void pauseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {

                // The state is read again when the item is clicked, not taken from what the menu
                // showed when it opened.
                string strJobId = dataGridViewJobsList.Rows[nSelectedRow].Tag.ToString();
                EnumJobState eJobState = GetJobStatus(m_strProjectGuid, strJobId);

                string strStatus = eJobState.ToString();
                if (eJobState == EnumJobState.NoInternet)
                    strStatus = "There is no internet connection.";

                dataGridViewJobsList.Rows[nSelectedRow].Cells[3].Value = strStatus;

                // Ready and NoInternet jobs are left alone. For any other state, Running is sent a
                // Pause request and everything else a Resume request.
                if (eJobState == EnumJobState.Ready || eJobState == EnumJobState.NoInternet)
                {
                    return;
                }

                if (eJobState == EnumJobState.Running)
                {
                    // These are the same writes as in btnPauseResume_Click, but for the
                    // right-clicked job, and the toolbar buttons are not touched.
                    m_readWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Paused, m_strProjectGuid, strJobId);
                    dataGridViewJobsList.Rows[nSelectedRow].Cells[3].Value = "Pause";
                }
                else
                {
                    m_readWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Resuming, m_strProjectGuid, strJobId);
                    dataGridViewJobsList.Rows[nSelectedRow].Cells[3].Value = "Running";
                }
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                while (ex.InnerException != null)
                {
                    strException += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strException, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Remove button menu item clicked event
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void removeJobToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The right-clicked row is passed on; RemoveJob asks for confirmation first.
                DataGridViewRow row = dataGridViewJobsList.Rows[nSelectedRow];

                RemoveJob(row);
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                while (ex.InnerException != null)
                {
                    strException += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strException, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Backup report menu item clicked event
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void backupReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                RensaTec.CFormJobSessionReport updateForm = new RensaTec.CFormJobSessionReport();
                // Opens the session report for the right-clicked job. nSelectedRow is set only by
                // a right-click on a row, so no selection check is made here.
                updateForm.ShowSessionDetails(m_strProjectGuid, dataGridViewJobsList.Rows[nSelectedRow].Tag.ToString());
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                while (ex.InnerException != null)
                {
                    strException += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strException, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Remove job from UI and xml
        /// </summary>
        /// <param name="row">Data grid view row</param>
        private void RemoveJob(DataGridViewRow row)
        {
            try
            {
                // Nothing changes unless the user answers Yes.
                if (MessageBox.Show("Do you want to remove job?", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }

                string strJob = row.Tag.ToString();

                // The scheduler task named by the job GUID is deleted from the root folder first.
                // With true as the second argument a missing task throws, so the job XML is then
                // left unchanged and the list is not refreshed.
                TaskService ts = new TaskService();

                TaskFolder taskFolder = ts.RootFolder;

                taskFolder.DeleteTask(strJob, true);

                CReadWriteProjectJobs readWriteProjectJobs = new CReadWriteProjectJobs();
                // Then the job is removed from the project's job XML and the list is rebuilt.
                // Because its task is gone, SetValue no longer gives the job a row, and the
                // trailing-row removal drops the extra row.
                readWriteProjectJobs.RemoveJob(m_strProjectGuid, strJob);

                RefreshJobs();
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                while (ex.InnerException != null)
                {
                    strException += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strException, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Start job
        /// </summary>
        /// <param name="row">Data grid view row</param>
        private void StartJob(DataGridViewRow row)
        {
            try
            {
                // The task is found by job GUID, this time searching all folders (true), and run
                // at once. If none is found, FindTask returns null, Run throws and the catch logs
                // it. Button states are left as they are until a row change or refresh shows the
                // new state.
                string strJob = row.Tag.ToString();

                TaskService ts = new TaskService();
                Task task = ts.FindTask(strJob, true);
                task.Run();
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                while (ex.InnerException != null)
                {
                    strException += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strException, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Stop button clicked event
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void btnStop_Click(object sender, EventArgs e)
        {
            try
            {
                // The job acted on is m_strJobId, the current row's job, while the State text goes
                // to the selected row.
                if (dataGridViewJobsList.Rows.Count == 0 || dataGridViewJobsList.SelectedRows.Count == 0)
                {
                    return;
                }

                // The state is read after the user confirms, so the decision uses the latest
                // value.
                if (MessageBox.Show("Do you want to stop?", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }

                EnumJobState eJobState = GetJobStatus(m_strProjectGuid, m_strJobId);

                string strStatus = eJobState.ToString();
                if (eJobState == EnumJobState.NoInternet)
                    strStatus = "There is no internet connection.";

                dataGridViewJobsList.SelectedRows[0].Cells[3].Value = strStatus;

                // A Ready job has nothing to stop, so no status is written; otherwise Stoping is
                // stored.
                if (eJobState != EnumJobState.Ready)
                {
                    m_readWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Stoping, m_strProjectGuid, m_strJobId);
                }
                // The toolbar is put back to the Ready layout at once, without waiting for the job
                // to stop. The next row change or refresh shows the state that was actually
                // stored.
                btnPauseResume.Text = "Pause";
                btnPauseResume.Image = imageList.Images[0];
                btnPauseResume.Enabled = false;
                btnStop.Enabled = false;
                buttonStartJob.Enabled = true;
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                while (ex.InnerException != null)
                {
                    strException += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strException, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Stop menu item clicked event
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void stopJobToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // This works like btnStop_Click but for the right-clicked job, and the toolbar
                // buttons are not reset.
                if (MessageBox.Show("Do you want to stop?", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }

                string strJobId = dataGridViewJobsList.Rows[nSelectedRow].Tag.ToString();
                EnumJobState eJobState = GetJobStatus(m_strProjectGuid, strJobId);
                string strStatus = eJobState.ToString();

                dataGridViewJobsList.Rows[nSelectedRow].Cells[3].Value = eJobState;

                if (eJobState != EnumJobState.Ready)
                {
                    m_readWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Stoping, m_strProjectGuid, strJobId);
                }
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                while (ex.InnerException != null)
                {
                    strException += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strException, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Load event for project job list
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void CUserControlProjectJobList_Load(object sender, EventArgs e)
        {
            try
            {
                // Clears the current cell the grid would otherwise take on first display, so no
                // job is selected and no detail pane or timer starts until the user picks a row.
                dataGridViewJobsList.CurrentCell = null;
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                while (ex.InnerException != null)
                {
                    strException += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strException, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Get filter details in string
        /// </summary>
        /// <param name="migrationFilter">Filter object</param>
        /// <returns>Filter details</returns>
        private string GetFilterDetails(IMigrationFilter migrationFilter)
        {
            try
            {
                // A job without a filter gets an empty Filter Details cell.
                if (migrationFilter == null)
                {
                    return "";
                }

                // Parts are appended in a fixed order: modification date, file type masks, then
                // versions, each joined to earlier text with ", ". Example: no date check, a file
                // type check with an empty exclude list and include "pdf", and a versions check
                // with 3 recent versions give "File Type Masks (Include File Type: pdf), Include
                // Versions (Include most recent version: 3)".
                string strFilter = "";
                if (migrationFilter.GetDateModificationCheck())
                {
                    strFilter = string.Format("File Modification Date (Start Date: {0}, End Date: {1}", migrationFilter.GetStartDate(), migrationFilter.GetEndDate());
                }

                if (migrationFilter.GetFileTypeCheck())
                {
                    if (strFilter != "")
                    {
                        strFilter += ", ";
                    }

                    strFilter += "File Type Masks ";
                    // A non-empty exclude list takes priority, and the include list is then not
                    // shown.
                    if (migrationFilter.GetExcludeFileType() != "")
                    {
                        strFilter += "(Exclude File Type: " + migrationFilter.GetExcludeFileType() + ")";
                    }
                    else
                    {
                        strFilter += "(Include File Type: " + migrationFilter.GetIncludeFileType() + ")";
                    }
                }

                if (migrationFilter.GetIncludeVersionCheck())
                {
                    if (strFilter != "")
                    {
                        strFilter += ", ";
                    }

                    // All versions takes priority over the number of recent versions.
                    if (migrationFilter.GetAllVersionsCheck())
                    {
                        strFilter += "Include Versions (Include All Versions)";
                    }
                    else
                    {
                        strFilter += $"Include Versions (Include most recent version: {migrationFilter.GetNumberOfRecentVersions()})";
                    }
                }

                return strFilter;
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                while (ex.InnerException != null)
                {
                    strException += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strException, ex.StackTrace, System.DateTime.Now));
            }

            // Reached only after an exception, so the cell then shows nothing.
            return "";
        }

        /// <summary>
        /// Timer tick event to refresh job list
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void timerRefreshJobList_Tick(object sender, EventArgs e)
        {
            try
            {
                // Every 20 seconds, the designer's interval, the whole list is rebuilt. That
                // briefly disables the action buttons and runs CurrentCellChanged again for the
                // last viewed job.
                RefreshJobs();
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                while (ex.InnerException != null)
                {
                    strException += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strException, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Timer event to update current backup progress
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void timerForCurrentStatus_Tick(object sender, EventArgs e)
        {
            try
            {
                // Ticks every second once CurrentCellChanged has started the timer for a
                // non-Salesforce job that is not Ready. The label check skips the work if the
                // label was switched back to the last summary.
                if (labelLastStatus.Text == "Progress Status:")
                {
                    ShowCurrentBackupStatus();
                }
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                while (ex.InnerException != null)
                {
                    strException += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strException, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Show current backup status in grid view
        /// </summary>
        private void ShowCurrentBackupStatus()
        {
            try
            {
                CReadWriteCurrentProcessingDetails readWriteCurrentProcessingDetails = new CReadWriteCurrentProcessingDetails();
                // Progress is read for m_strJobId. A null result means there is nothing to show,
                // so the grid is emptied.
                CCurrentProgressDetail progressDetail = readWriteCurrentProcessingDetails.ReadProgressStatus(m_strProjectGuid, m_strJobId);

                if (progressDetail == null)
                {
                    dataGridCurrentjobstatus.Rows.Clear();
                    return;
                }

                // One counter covers folder rows and then file rows, so folders come first and
                // rows are reused in place across the 1-second ticks.
                int nProgressDetailsCount = 0;

                foreach (CurrentProcessedFolderDetail currentProcessedFolderDetail in progressDetail.lCurrentProcessedFolderDetails)
                {
                    // The six values fill the icon, path, name, type, total and processed columns;
                    // the Remark column is not set here.
                    string[] arr = new string[6];
                    arr[0] = null;
                    arr[1] = currentProcessedFolderDetail.FolderPath;
                    arr[2] = currentProcessedFolderDetail.FolderName;
                    arr[3] = "Folder";
                    // Folder rows show counts as text. Example: TotalFileCount 40 and
                    // ProcessedFileCount 12 give "40 files" and "12 files".
                    arr[4] = currentProcessedFolderDetail.TotalFileCount + " files";
                    arr[5] = currentProcessedFolderDetail.ProcessedFileCount + " files";

                    if (nProgressDetailsCount < dataGridCurrentjobstatus.Rows.Count)
                    {
                        // index keeps the row number, because the post-increment inside the
                        // indexer below advances nProgressDetailsCount.
                        int index = nProgressDetailsCount;
                        dataGridCurrentjobstatus.Rows[nProgressDetailsCount++].SetValues(arr);
                        ((DataGridViewImageCell)(dataGridCurrentjobstatus.Rows[index].Cells[0])).Value = imageListForCurrentbackupStatus.Images[3];
                        // Every row gets the processing icon (index 3) and bold blue total and
                        // processed cells. The styles are set on the cells themselves, so a reused
                        // row keeps them.
                        dataGridCurrentjobstatus.Rows[index].Cells[5].Style.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
                        dataGridCurrentjobstatus.Rows[index].Cells[5].Style.ForeColor = System.Drawing.Color.FromArgb(65, 102, 245);
                        dataGridCurrentjobstatus.Rows[index].Cells[5].Style.SelectionForeColor = System.Drawing.Color.FromArgb(65, 102, 245);
                        dataGridCurrentjobstatus.Rows[index].Cells[4].Style.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
                        dataGridCurrentjobstatus.Rows[index].Cells[4].Style.ForeColor = System.Drawing.Color.FromArgb(65, 102, 245);
                        dataGridCurrentjobstatus.Rows[index].Cells[4].Style.SelectionForeColor = System.Drawing.Color.FromArgb(65, 102, 245);
                    }
                    else
                    {
                        int index = dataGridCurrentjobstatus.Rows.Add(arr);
                        ((DataGridViewImageCell)(dataGridCurrentjobstatus.Rows[index].Cells[0])).Value = imageListForCurrentbackupStatus.Images[3];
                        dataGridCurrentjobstatus.Rows[index].Cells[5].Style.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
                        dataGridCurrentjobstatus.Rows[index].Cells[5].Style.ForeColor = System.Drawing.Color.FromArgb(65, 102, 245);
                        dataGridCurrentjobstatus.Rows[index].Cells[5].Style.SelectionForeColor = System.Drawing.Color.FromArgb(65, 102, 245);
                        dataGridCurrentjobstatus.Rows[index].Cells[4].Style.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
                        dataGridCurrentjobstatus.Rows[index].Cells[4].Style.ForeColor = System.Drawing.Color.FromArgb(65, 102, 245);
                        dataGridCurrentjobstatus.Rows[index].Cells[4].Style.SelectionForeColor = System.Drawing.Color.FromArgb(65, 102, 245);
                        nProgressDetailsCount++;
                    }
                }

                foreach (CurrentProcessedFileDetail currentProcessedFileDetail in progressDetail.lCurrentProcessedFileDetails)
                {
                    // sSize shows how far the file has got: read but not written gives "[Read:
                    // size]", both non-zero gives read and write, and any other case, including
                    // read "0", leaves "0". Example: read "1024" and write "0" give "[Read: " plus
                    // the converted size plus "]".
                    string sSize = "0";
                    if (currentProcessedFileDetail.ProcessedSizeRead != "0" && currentProcessedFileDetail.ProcessedSizeWrite == "0")
                    {
                        sSize = "[Read: " + CStorageConverter.GetStorageWithUnit(currentProcessedFileDetail.ProcessedSizeRead) + "]";
                    }
                    else if (currentProcessedFileDetail.ProcessedSizeWrite != "0" && currentProcessedFileDetail.ProcessedSizeRead != "0")
                    {
                        sSize = "[Read: " + CStorageConverter.GetStorageWithUnit(currentProcessedFileDetail.ProcessedSizeRead) + "] [Write: " + CStorageConverter.GetStorageWithUnit(currentProcessedFileDetail.ProcessedSizeWrite) + "]";
                    }

                    string[] arr = new string[6];
                    arr[0] = null;
                    arr[1] = currentProcessedFileDetail.FilePath;
                    arr[2] = currentProcessedFileDetail.FileName;
                    arr[3] = "File";
                    // File rows show the file size in the total column, where folder rows show a
                    // file count.
                    arr[4] = CStorageConverter.GetStorageWithUnit(currentProcessedFileDetail.FileSize);
                    arr[5] = sSize;
                    if (nProgressDetailsCount < dataGridCurrentjobstatus.Rows.Count)
                    {
                        int index = nProgressDetailsCount;
                        dataGridCurrentjobstatus.Rows[nProgressDetailsCount++].SetValues(arr);
                        ((DataGridViewImageCell)(dataGridCurrentjobstatus.Rows[index].Cells[0])).Value = imageListForCurrentbackupStatus.Images[3];
                        dataGridCurrentjobstatus.Rows[index].Cells[5].Style.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
                        dataGridCurrentjobstatus.Rows[index].Cells[5].Style.ForeColor = System.Drawing.Color.FromArgb(65, 102, 245);
                        dataGridCurrentjobstatus.Rows[index].Cells[5].Style.SelectionForeColor = System.Drawing.Color.FromArgb(65, 102, 245);
                        dataGridCurrentjobstatus.Rows[index].Cells[4].Style.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
                        dataGridCurrentjobstatus.Rows[index].Cells[4].Style.ForeColor = System.Drawing.Color.FromArgb(65, 102, 245);
                        dataGridCurrentjobstatus.Rows[index].Cells[4].Style.SelectionForeColor = System.Drawing.Color.FromArgb(65, 102, 245);
                    }
                    else
                    {
                        int index = dataGridCurrentjobstatus.Rows.Add(arr);
                        ((DataGridViewImageCell)(dataGridCurrentjobstatus.Rows[index].Cells[0])).Value = imageListForCurrentbackupStatus.Images[3];
                        dataGridCurrentjobstatus.Rows[index].Cells[5].Style.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
                        dataGridCurrentjobstatus.Rows[index].Cells[5].Style.ForeColor = System.Drawing.Color.FromArgb(65, 102, 245);
                        dataGridCurrentjobstatus.Rows[index].Cells[5].Style.SelectionForeColor = System.Drawing.Color.FromArgb(65, 102, 245);
                        dataGridCurrentjobstatus.Rows[index].Cells[4].Style.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
                        dataGridCurrentjobstatus.Rows[index].Cells[4].Style.ForeColor = System.Drawing.Color.FromArgb(65, 102, 245);
                        dataGridCurrentjobstatus.Rows[index].Cells[4].Style.SelectionForeColor = System.Drawing.Color.FromArgb(65, 102, 245);
                        nProgressDetailsCount++;
                    }
                }

                // Rows beyond the current folders and files are removed from the end.
                while (nProgressDetailsCount < dataGridCurrentjobstatus.Rows.Count)
                {
                    dataGridCurrentjobstatus.Rows.RemoveAt(nProgressDetailsCount);
                }
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                while (ex.InnerException != null)
                {
                    strException += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strException, ex.StackTrace, System.DateTime.Now));
            }
        }
    }
}
