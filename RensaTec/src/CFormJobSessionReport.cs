/*
 * Shows a modal dialog listing the finished backup sessions of one job in one project, with one
 * grid row per session, a status icon and a built remark. From that list the user can open one
 * session's summary or export the list to a CSV file. Callers enter through ShowSessionDetails
 * with given ids, or through showSessionDetails with the recent project; both fill the project
 * combo, rely on the project selection to refill the job combo, load the grid, then show the
 * dialog. Each combo's Tag holds its detail list in the same order as its items, so SelectedIndex
 * leads back to the GUID behind a display name. LoadSessionDetails also fills one shared
 * CSessionInfoForReport, which the view and save buttons read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using CloudInterfaces;
using CsvHelper;
using ProjectAttributes;
using ReadWriteXml;

namespace RensaTec
{
    /// <summary>
    /// Every handler and helper catches its own exceptions and writes them to the error log, so a
    /// failure leaves the dialog in whatever state it had reached instead of propagating to the
    /// caller.
    /// </summary>
    public class CFormJobSessionReport : Form
    {
        private readonly CProjectAttribute m_projectAttribute;
        /// <summary>
        /// Maps project GUID to the exact text shown in comboBoxProject, so an id can be turned
        /// into the Text that selects it.
        /// </summary>
        private readonly Dictionary<string, string> m_DProject;
        /// <summary>
        /// Maps job GUID to its display text in comboBoxJob; it is rebuilt by ReloadJobs whenever
        /// the selected project changes.
        /// </summary>
        private readonly Dictionary<string, string> m_DJob;
        /// <summary>
        /// Set from the selected project whenever comboBoxProject's selection changes, and read
        /// later by the Get Details button.
        /// </summary>
        private string m_strProjectId;
        private string m_strJobId;
        /// <summary>
        /// One report object reused for the dialog's lifetime; LoadSessionDetails fills its project
        /// and job fields and the View Details button adds the session id.
        /// </summary>
        private readonly CSessionInfoForReport m_sessionInfoReport;
        /// <summary>
        /// Shared by both combos: a new tooltip is made on each hover and disposed on mouse leave.
        /// </summary>
        private ToolTip toolTipForCombobox;

        private IContainer components;
        private Label labelProjectName;
        private ComboBox comboBoxProject;
        private ComboBox comboBoxJob;
        private Label labelJob;
        private Panel panel1;
        private Panel panel2;
        private Panel panel4;
        private DataGridView dataGridViewJobHistory;
        private Panel panel3;
        private Button btnExit;
        private Button btnViewDetails;
        private Button btnSaveReport;
        private Button btnGetDetails;
        private ImageList imageListCompanyIcon;
        private ImageList imageListForSessionStatus;
        private DataGridViewImageColumn Column1;
        private DataGridViewTextBoxColumn SessionNumber;
        private DataGridViewTextBoxColumn StartedAt;
        private DataGridViewTextBoxColumn EndedAt;
        private DataGridViewTextBoxColumn Status;
        private DataGridViewTextBoxColumn Remark;

        public CFormJobSessionReport()
        {
            InitializeComponent();
            m_projectAttribute = CProjectAttribute.GetObject();
            Text = m_projectAttribute.GetProjectTitle() + " ( Session Details )";
            m_DProject = new Dictionary<string, string>();
            m_DJob = new Dictionary<string, string>();
            // The icon index from the project attributes picks the image, which is redrawn at
            // 48x48 before an icon handle is taken from it.
            Bitmap icon = new Bitmap(imageListCompanyIcon.Images[(int)m_projectAttribute.GetIconIndex()], new Size(48, 48));
            IntPtr intPtrIcon = icon.GetHicon();
            Icon = Icon.FromHandle(intPtrIcon);
            m_sessionInfoReport = new CSessionInfoForReport();
        }

        /// <summary>
        /// Opens the dialog preset to a known project and job; if either id is unknown, the lookup
        /// throws, the error is logged and the dialog is never shown.
        /// </summary>
        public void ShowSessionDetails(string strProjectId, string strJobId)
        {
            try
            {
                m_strProjectId = strProjectId;
                m_strJobId = strJobId;

                ReloadProjects();
                // Setting Text on a DropDownList combo selects the exactly matching item, which
                // raises SelectedValueChanged and runs ReloadJobs; that is what fills m_DJob
                // before the next line reads it.
                comboBoxProject.Text = m_DProject[m_strProjectId];
                comboBoxJob.Text = m_DJob[m_strJobId];
                LoadSessionDetails(m_strProjectId, m_strJobId);
                ShowDialog();
            }
            catch (Exception ex)
            {
                // Walks down to the innermost exception, adding messages along the way, and logs
                // them with that innermost exception's stack trace and the current time; the same
                // pattern ends every method here.
                string strErrorMessage = ex.Message;
                Exception baseException = ex;
                while (baseException.InnerException != null)
                {
                    strErrorMessage += baseException.Message;
                    baseException = baseException.InnerException;
                }

                CLogger.GetInstance().WriteErrorLog($@" {strErrorMessage} {baseException.StackTrace}  {DateTime.Now}");
            }
        }

        /// <summary>
        /// Opens the dialog on the most recently used project and its first job, or on empty lists
        /// when neither is available.
        /// </summary>
        public void showSessionDetails()
        {
            try
            {
                ReloadProjects();
                // A null recent id becomes "" so the lookup fails quietly and the combo text is
                // cleared; a found name selects the project and, through SelectedValueChanged,
                // sets m_strProjectId and reloads the jobs.
                comboBoxProject.Text = m_DProject.TryGetValue(new CReadWriteProjectInfo().GetRecentProject() ?? "", out string strRecentProject) ? strRecentProject : "";
                comboBoxJob.SelectedIndex = comboBoxJob.Items.Count > 0 ? 0 : -1;
                // With no projects or no jobs there is nothing to load, but the dialog still opens
                // with an empty grid.
                if (comboBoxProject.Items.Count == 0 || comboBoxJob.Items.Count == 0)
                {
                    ShowDialog();
                    return;
                }
                // Items and the Tag list share one order, so the selected index gives the job
                // GUID.
                m_strJobId = ((List<CJobDetail>)comboBoxJob.Tag)[comboBoxJob.SelectedIndex].JobGuid;
                if (m_strProjectId != null && m_strProjectId != "" && m_strJobId != null && m_strJobId != "")
                {
                    LoadSessionDetails(m_strProjectId, m_strJobId);
                }
                ShowDialog();
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                Exception baseException = ex;
                while (baseException.InnerException != null)
                {
                    strErrorMessage += baseException.Message;
                    baseException = baseException.InnerException;
                }

                CLogger.GetInstance().WriteErrorLog($@" {strErrorMessage} {baseException.StackTrace}  {DateTime.Now}");
            }
        }

        /// <summary>
        /// Keeps the job combo in step with the project combo by rebuilding it for the newly
        /// selected project.
        /// </summary>
        private void comboBoxProject_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                comboBoxJob.Items.Clear();
                // When nothing is selected the index is -1, the list indexer throws, the error is
                // logged and the job combo stays empty.
                m_strProjectId = ((List<CProjectDetail>)comboBoxProject.Tag)[comboBoxProject.SelectedIndex].ProjectGuid;
                ReloadJobs(m_strProjectId);
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                Exception baseException = ex;
                while (baseException.InnerException != null)
                {
                    strErrorMessage += baseException.Message;
                    baseException = baseException.InnerException;
                }

                CLogger.GetInstance().WriteErrorLog($@" {strErrorMessage} {baseException.StackTrace}  {DateTime.Now}");
            }
        }
        
        /// <summary>
        /// Rebuilds the project combo, the GUID-to-name map and the Tag list from stored project
        /// info.
        /// </summary>
        private void ReloadProjects()
        {
            try
            {
                // Counts deleted projects per lower-cased display name so that repeated deleted
                // names get distinct texts.
                Dictionary<string, int> dictionaryOfProjectCounter = new Dictionary<string, int>();
                comboBoxProject.Items.Clear();
                m_DProject.Clear();
                List<CProjectDetail> project = new CReadWriteProjectInfo().ReadProjectInfo();
                if (project != null)
                {
                    if (project.Count > 0)
                    {
                        foreach (CProjectDetail projectInfo in project)
                        {
                            string strProjecIdInfo = projectInfo.ProjectName;
                            // A non-empty DeleteStatus marks the project as deleted; only an empty
                            // string counts as active.
                            if (projectInfo.DeleteStatus != "")
                            {
                                strProjecIdInfo = strProjecIdInfo + " (Deleted)";
                                // Example: two deleted projects named "Alpha" give "Alpha
                                // (Deleted)" (counter 0), then "Alpha (Deleted) 1" (counter 1);
                                // the match ignores case, so a later "ALPHA" would become "ALPHA
                                // (Deleted) 2".
                                if (dictionaryOfProjectCounter.ContainsKey(strProjecIdInfo.ToLower()))
                                {
                                    dictionaryOfProjectCounter[strProjecIdInfo.ToLower()] = dictionaryOfProjectCounter[strProjecIdInfo.ToLower()] + 1;
                                    strProjecIdInfo = strProjecIdInfo + " " + dictionaryOfProjectCounter[strProjecIdInfo.ToLower()];
                                }
                                else
                                {
                                    dictionaryOfProjectCounter[strProjecIdInfo.ToLower()] = 0;
                                }
                            }
                            comboBoxProject.Items.Add(strProjecIdInfo);
                            // Dictionary.Add throws on a repeated GUID; the catch then logs it,
                            // the remaining projects are not added and Tag is not replaced.
                            m_DProject.Add(projectInfo.ProjectGuid, strProjecIdInfo);
                        }
                        // Tag is stored only after every item is added, keeping its index order
                        // equal to the combo's; with an empty list the previous Tag is left in
                        // place.
                        comboBoxProject.Tag = project;
                    }
                }
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                Exception baseException = ex;
                while (baseException.InnerException != null)
                {
                    strErrorMessage += baseException.Message;
                    baseException = baseException.InnerException;
                }

                CLogger.GetInstance().WriteErrorLog($@" {strErrorMessage} {baseException.StackTrace}  {DateTime.Now}");
            }
        }

        /// <summary>
        /// Rebuilds the job combo for one project in the same way ReloadProjects builds the project
        /// combo, with the same numbering of deleted duplicates.
        /// </summary>
        private void ReloadJobs(string strProjectId)
        {
            try
            {
                Dictionary<string, int> dictionaryOfJobCounter = new Dictionary<string, int>();
                comboBoxJob.Items.Clear();
                m_DJob.Clear();
                // Despite its name this holds the project's jobs; a null or empty result returns
                // with the combo cleared and the previous Tag kept.
                List<CJobDetail> project = new CReadWriteProjectJobs().ReadProjectJob(strProjectId);
                comboBoxJob.Items.Clear();
                if (project == null)
                {
                    return;
                }
                if (project.Count == 0)
                {
                    return;
                }

                foreach (CJobDetail job in project)
                {
                    string strJobNameInfo = job.JobName;
                    // Same marking and numbering as for projects: deleted jobs get " (Deleted)"
                    // and, from the second one with the same name, a running number.
                    if (job.DeleteStatus != "")
                    {
                        strJobNameInfo = strJobNameInfo + " (Deleted)";
                        if (dictionaryOfJobCounter.ContainsKey(strJobNameInfo.ToLower()))
                        {
                            dictionaryOfJobCounter[strJobNameInfo.ToLower()] = dictionaryOfJobCounter[strJobNameInfo.ToLower()] + 1;
                            strJobNameInfo = strJobNameInfo + " " + dictionaryOfJobCounter[strJobNameInfo.ToLower()];
                        }
                        else
                        {
                            dictionaryOfJobCounter[strJobNameInfo.ToLower()] = 0;
                        }
                    }
                    comboBoxJob.Items.Add(strJobNameInfo);
                    m_DJob.Add(job.JobGuid, strJobNameInfo);
                }
                comboBoxJob.Tag = project;
                // Selecting the first job lets callers and the Get Details button read a valid
                // SelectedIndex right away.
                if (comboBoxJob.Items.Count > 0)
                {
                    comboBoxJob.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                Exception baseException = ex;
                while (baseException.InnerException != null)
                {
                    strErrorMessage += baseException.Message;
                    baseException = baseException.InnerException;
                }

                CLogger.GetInstance().WriteErrorLog($@" {strErrorMessage} {baseException.StackTrace}  {DateTime.Now}");
            }
        }

        /// <summary>
        /// Fills the grid with the job's sessions and records the current project and job in the
        /// shared report object.
        /// </summary>
        private void LoadSessionDetails(string strProjectId, string strJobId)
        {
            try
            {
                // Clearing first means an early return or an exception part-way leaves no rows
                // from the previous job.
                dataGridViewJobHistory.Rows.Clear();
                if (strProjectId == null || strJobId == null || strProjectId == "" || strJobId == "")
                {
                    return;
                }
                List<CBackupSession> sessionList = new List<CBackupSession>();
                new CReadWriteJobHistory().ReadJobHistory(sessionList, strProjectId, strJobId);
                foreach (CBackupSession session in sessionList)
                {
                    // Sessions still running are left out of the grid.
                    if (session.BackupStatus != "Running")
                    {
                        string remark = GetRemark(session);
                        // Values follow the column order: image, session number, start, end,
                        // state, remark; the image cell starts as null and is set below.
                        string[] row = { null, session.BackupSessionId, session.StartDateTime, session.EndDateTime, session.BackupStatus, remark };
                        int index = dataGridViewJobHistory.Rows.Add(row);
                        // Rows are only ever appended and users cannot add rows, so the last row
                        // is the one just added; its Tag keeps the session id for View Details.
                        dataGridViewJobHistory.Rows[dataGridViewJobHistory.Rows.Count - 1].Tag = session.BackupSessionId;
                        // Each state picks an icon by its index in the status image list; "Failed"
                        // and any unlisted state share the same icon.
                        if (session.BackupStatus == "Completed")
                        {
                            ((DataGridViewImageCell)dataGridViewJobHistory.Rows[index].Cells[0]).Value = imageListForSessionStatus.Images[1];
                        }
                        else if (session.BackupStatus == "Completed with warning")
                        {
                            ((DataGridViewImageCell)dataGridViewJobHistory.Rows[index].Cells[0]).Value = imageListForSessionStatus.Images[5];
                        }
                        else if (session.BackupStatus == "Aborted By User")
                        {
                            ((DataGridViewImageCell)dataGridViewJobHistory.Rows[index].Cells[0]).Value = imageListForSessionStatus.Images[0];
                        }
                        else if (session.BackupStatus == "Completed with error")
                        {
                            ((DataGridViewImageCell)dataGridViewJobHistory.Rows[index].Cells[0]).Value = imageListForSessionStatus.Images[4];
                        }
                        else if (session.BackupStatus == "Failed")
                        {
                            ((DataGridViewImageCell)dataGridViewJobHistory.Rows[index].Cells[0]).Value = imageListForSessionStatus.Images[2];
                        }
                        else if (session.BackupStatus == "Abnormally Terminated")
                        {
                            ((DataGridViewImageCell)dataGridViewJobHistory.Rows[index].Cells[0]).Value = imageListForSessionStatus.Images[3];
                        }
                        else
                        {
                            // other states
                            ((DataGridViewImageCell)dataGridViewJobHistory.Rows[index].Cells[0]).Value = imageListForSessionStatus.Images[2];
                        }
                    }
                }
                // The report fields below take the names straight from the combo texts, so they
                // carry any " (Deleted)" suffix shown to the user.
                dataGridViewJobHistory.Tag = strJobId;
                m_sessionInfoReport.ProjectId = strProjectId;
                m_sessionInfoReport.ProjectName = comboBoxProject.Text;
                // Needs a selected job; an index of -1 throws and the report fields stay as they
                // were, while the rows added above remain.
                CJobDetail job = ((List<CJobDetail>)comboBoxJob.Tag)[comboBoxJob.SelectedIndex];
                m_sessionInfoReport.JobId = strJobId;
                m_sessionInfoReport.JobName = comboBoxJob.Text;
                m_sessionInfoReport.DeleteStatus = job.DeleteStatus;
                m_sessionInfoReport.CloudService = job.CloudService;
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                Exception baseException = ex;
                while (baseException.InnerException != null)
                {
                    strErrorMessage += baseException.Message;
                    baseException = baseException.InnerException;
                }

                CLogger.GetInstance().WriteErrorLog($@" {strErrorMessage} {baseException.StackTrace}  {DateTime.Now}");
            }
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Opens the summary of the selected session, passing the shared report object with the
        /// session id filled in.
        /// </summary>
        private void btnViewDetails_Click(object sender, EventArgs e)
        {
            try
            {
                if (dataGridViewJobHistory.RowCount == 0)
                {
                    return;
                }
                CFormBackupSummary formBackupSummary = new CFormBackupSummary();
                // The grid selects whole rows, so the first selected row's Tag is the session id
                // set in LoadSessionDetails; with no row selected the indexer throws and the error
                // is logged.
                m_sessionInfoReport.SessionId = dataGridViewJobHistory.SelectedRows[0].Tag.ToString();
                formBackupSummary.ShowBackupSummary(m_sessionInfoReport);
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                Exception baseException = ex;
                while (baseException.InnerException != null)
                {
                    strErrorMessage += baseException.Message;
                    baseException = baseException.InnerException;
                }

                CLogger.GetInstance().WriteErrorLog($@" {strErrorMessage} {baseException.StackTrace}  {DateTime.Now}");
            }
        }

        /// <summary>
        /// Reloads the grid for the job now chosen, using the project id recorded by the last
        /// project selection.
        /// </summary>
        private void btnGetDetails_Click(object sender, EventArgs e)
        {
            try
            {
                dataGridViewJobHistory.Rows.Clear();
                if (comboBoxJob.Items.Count == 0)
                {
                    return;
                }
                m_strJobId = ((List<CJobDetail>)comboBoxJob.Tag)[comboBoxJob.SelectedIndex].JobGuid;
                LoadSessionDetails(m_strProjectId, m_strJobId);
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                Exception baseException = ex;
                while (baseException.InnerException != null)
                {
                    strErrorMessage += baseException.Message;
                    baseException = baseException.InnerException;
                }

                CLogger.GetInstance().WriteErrorLog($@" {strErrorMessage} {baseException.StackTrace}  {DateTime.Now}");
            }
        }

        /// <summary>
        /// Exports what the grid shows, not the stored history, so only the loaded, non-running
        /// sessions are written.
        /// </summary>
        private void btnSaveReport_Click(object sender, EventArgs e)
        {
            try
            {
                if (dataGridViewJobHistory.Rows.Count <= 0)
                {
                    return;
                }
                string fileLocation = "";
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.DefaultExt = "csv";
                // The suggested name is a fixed prefix followed by the current day, month, year,
                // hour, minute and second, joined with underscores.
                saveFileDialog.FileName = "Session_Record_" + DateTime.Now.ToString("dd_MM_yyyy_HH_mm_ss");
                saveFileDialog.Filter = "csv File (*.csv)|*.csv";
                // Cancelling the file dialog returns without writing anything.
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    fileLocation = saveFileDialog.FileName;
                }
                else
                {
                    return;
                }
                // Create mode means an existing file loses its content, and the new report
                // replaces it.
                FileStream fileStream = new FileStream(fileLocation, FileMode.Create);
                StreamWriter streamWriter = new StreamWriter(fileStream, Encoding.UTF8);
                // ReSharper disable once SuggestVarOrType_SimpleTypes
                var csvWriter = new CsvWriter(streamWriter, CultureInfo.CurrentCulture);
                // Three one-field records name the project, job and cloud storage before the table
                // starts.
                csvWriter.WriteField("Project: " + m_sessionInfoReport.ProjectName);
                csvWriter.NextRecord();
                csvWriter.WriteField("Job: " + m_sessionInfoReport.JobName);
                csvWriter.NextRecord();
                csvWriter.WriteField("Cloud Storage: " + m_sessionInfoReport.CloudService);
                csvWriter.NextRecord();
                // Column 0 holds only the status icon, so both the header row and the data rows
                // start at column 1.
                csvWriter.WriteField(dataGridViewJobHistory.Columns[1].HeaderText);
                csvWriter.WriteField(dataGridViewJobHistory.Columns[2].HeaderText);
                csvWriter.WriteField(dataGridViewJobHistory.Columns[3].HeaderText);
                csvWriter.WriteField(dataGridViewJobHistory.Columns[4].HeaderText);
                csvWriter.WriteField(dataGridViewJobHistory.Columns[5].HeaderText);
                csvWriter.NextRecord();
                for (int i = 0; i < dataGridViewJobHistory.Rows.Count; i++)
                {
                    csvWriter.WriteField(dataGridViewJobHistory.Rows[i].Cells[1].Value);
                    csvWriter.WriteField(dataGridViewJobHistory.Rows[i].Cells[2].Value);
                    csvWriter.WriteField(dataGridViewJobHistory.Rows[i].Cells[3].Value);
                    csvWriter.WriteField(dataGridViewJobHistory.Rows[i].Cells[4].Value);
                    csvWriter.WriteField(dataGridViewJobHistory.Rows[i].Cells[5].Value);
                    csvWriter.NextRecord();
                }
                // The writer is disposed before its stream writer and file stream are closed, so
                // buffered CSV output reaches the file first.
                csvWriter.Dispose();
                streamWriter.Close();
                fileStream.Close();
                MessageBox.Show("CSV file saved successfully.", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                Exception baseException = ex;
                while (baseException.InnerException != null)
                {
                    strErrorMessage += baseException.Message;
                    baseException = baseException.InnerException;
                }

                CLogger.GetInstance().WriteErrorLog($@" {strErrorMessage} {baseException.StackTrace}  {DateTime.Now}");
            }
        }

        /// <summary>
        /// Shows the project combo's full text as a tooltip, since long names can be cut off in the
        /// 150-pixel-wide box.
        /// </summary>
        private void comboBoxProject_MouseHover(object sender, EventArgs e)
        {
            try
            {
                toolTipForCombobox = new ToolTip();
                toolTipForCombobox.SetToolTip(comboBoxProject, comboBoxProject.Text);
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                Exception baseException = ex;
                while (baseException.InnerException != null)
                {
                    strErrorMessage += baseException.Message;
                    baseException = baseException.InnerException;
                }

                CLogger.GetInstance().WriteErrorLog($@" {strErrorMessage} {baseException.StackTrace}  {DateTime.Now}");
            }
        }

        /// <summary>
        /// The null-conditional disposal covers a leave that comes before any hover has created a
        /// tooltip.
        /// </summary>
        private void comboBoxProject_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                toolTipForCombobox?.Dispose();
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                Exception baseException = ex;
                while (baseException.InnerException != null)
                {
                    strErrorMessage += baseException.Message;
                    baseException = baseException.InnerException;
                }

                CLogger.GetInstance().WriteErrorLog($@" {strErrorMessage} {baseException.StackTrace}  {DateTime.Now}");
            }
        }

        /// <summary>
        /// Same as the project tooltip, for the job combo; both share one field.
        /// </summary>
        private void comboBoxJob_MouseHover(object sender, EventArgs e)
        {
            try
            {
                toolTipForCombobox = new ToolTip();
                toolTipForCombobox.SetToolTip(comboBoxJob, comboBoxJob.Text);
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                Exception baseException = ex;
                while (baseException.InnerException != null)
                {
                    strErrorMessage += baseException.Message;
                    baseException = baseException.InnerException;
                }

                CLogger.GetInstance().WriteErrorLog($@" {strErrorMessage} {baseException.StackTrace}  {DateTime.Now}");
            }
        }

        private void comboBoxJob_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                toolTipForCombobox?.Dispose();
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                Exception baseException = ex;
                while (baseException.InnerException != null)
                {
                    strErrorMessage += baseException.Message;
                    baseException = baseException.InnerException;
                }

                CLogger.GetInstance().WriteErrorLog($@" {strErrorMessage} {baseException.StackTrace}  {DateTime.Now}");
            }
        }

        /// <summary>
        /// Builds the remark column text from the session's stored remark and counters; any
        /// exception is logged and the result is an empty string.
        /// </summary>
        private string GetRemark(CBackupSession backupSession)
        {
            try
            {
                // A non-empty stored remark is ended with ". " so the counter text can follow it.
                string remark = backupSession.Remark ?? "";
                if (remark.Length > 0)
                {
                    remark = remark + ". ";
                }
                // The branch depends on the job selected in the combo, not on a field of the
                // session itself.
                CJobDetail job = ((List<CJobDetail>)comboBoxJob.Tag)[comboBoxJob.SelectedIndex];
                // Salesforce sessions count objects rather than files and folders, so the folder
                // counters are reported as total and partial objects.
                if (job.CloudService == "Salesforce")
                {
                    // Counters are strings, so only the exact text "0" counts as zero; for
                    // example, an empty string would still add a failure sentence.
                    if (backupSession.TotalFailFileCount != "0")
                    {
                        remark = remark + "Failed " + backupSession.TotalFailFileCount + " Objects. ";
                    }
                    remark = remark + "Successfully backedup total objects: " + backupSession.TotalSuccessFolderCount 
                                    + ", Completely backuped objects: " + backupSession.TotalSuccessFileCount + ", partially backedup objects: "
                                    + backupSession.TotalFailFolderCount + ", backup size: " +
                                    CStorageConverter.GetStorageWithUnit(backupSession.TotalBackupSize);
                }
                else
                {
                    // Example: remark "Slow link", failed files "2", failed folders "0", renames
                    // "0", success "10" files and "3" folders gives "Slow link. Failed 2 files, 0
                    // folders. Successfully backedup 10 files, 3 folders, backup size: " followed
                    // by the converted size.
                    if (backupSession.TotalFailFileCount != "0" || backupSession.TotalFailFolderCount != "0")
                    {
                        remark = remark + "Failed " + backupSession.TotalFailFileCount + " files, " + backupSession.TotalFailFolderCount + " folders. ";
                    }
                    if (backupSession.TotalRenameCount != "0")
                    {
                        remark = remark + backupSession.TotalRenameCount + " file renamed. ";
                    }
                    remark = remark + "Successfully backedup " + backupSession.TotalSuccessFileCount + " files, "
                                    + backupSession.TotalSuccessFolderCount + " folders, backup size: " +
                                    CStorageConverter.GetStorageWithUnit(backupSession.TotalBackupSize);
                }

                // Running or paused sessions get no remark, whatever was built above.
                if (backupSession.BackupStatus == "Running" || backupSession.BackupStatus == "Paused")
                {
                    remark = "";
                }
                return remark;
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                Exception baseException = ex;
                while (baseException.InnerException != null)
                {
                    strErrorMessage += baseException.Message;
                    baseException = baseException.InnerException;
                }

                CLogger.GetInstance().WriteErrorLog($@" {strErrorMessage} {baseException.StackTrace}  {DateTime.Now}");
            }
            return "";
        }

        /// <summary>
        /// Releases the designer components container, which owns both image lists, then lets the
        /// base form dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a top panel with the two combos and Get Details, a filling grid and a
        /// bottom button bar; the status image list's order must match the indices used in
        /// LoadSessionDetails, and btnExit's Cancel dialog result, which also answers Escape, is
        /// what closes the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            DataGridViewCellStyle columnHeaderStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowStyle = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CFormJobSessionReport));
            labelProjectName = new Label();
            comboBoxProject = new ComboBox();
            comboBoxJob = new ComboBox();
            labelJob = new Label();
            panel1 = new Panel();
            btnGetDetails = new Button();
            panel2 = new Panel();
            panel4 = new Panel();
            dataGridViewJobHistory = new DataGridView();
            panel3 = new Panel();
            btnExit = new Button();
            btnViewDetails = new Button();
            btnSaveReport = new Button();
            imageListCompanyIcon = new ImageList(components);
            imageListForSessionStatus = new ImageList(components);
            Column1 = new DataGridViewImageColumn();
            SessionNumber = new DataGridViewTextBoxColumn();
            StartedAt = new DataGridViewTextBoxColumn();
            EndedAt = new DataGridViewTextBoxColumn();
            Status = new DataGridViewTextBoxColumn();
            Remark = new DataGridViewTextBoxColumn();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            panel4.SuspendLayout();
            ((ISupportInitialize)dataGridViewJobHistory).BeginInit();
            panel3.SuspendLayout();
            SuspendLayout();
            // 
            // labelProjectName
            // 
            labelProjectName.AutoSize = true;
            labelProjectName.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelProjectName.Location = new Point(13, 9);
            labelProjectName.Name = "labelProjectName";
            labelProjectName.Size = new Size(45, 15);
            labelProjectName.TabIndex = 1;
            labelProjectName.Text = "Project";
            // 
            // comboBoxProject
            // 
            comboBoxProject.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxProject.FormattingEnabled = true;
            comboBoxProject.Location = new Point(63, 6);
            comboBoxProject.Name = "comboBoxProject";
            comboBoxProject.Size = new Size(150, 21);
            comboBoxProject.TabIndex = 2;
            comboBoxProject.SelectedValueChanged += comboBoxProject_SelectedValueChanged;
            comboBoxProject.MouseLeave += comboBoxProject_MouseLeave;
            comboBoxProject.MouseHover += comboBoxProject_MouseHover;
            // 
            // comboBoxJob
            // 
            comboBoxJob.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxJob.FormattingEnabled = true;
            comboBoxJob.Location = new Point(245, 6);
            comboBoxJob.Name = "comboBoxJob";
            comboBoxJob.Size = new Size(150, 21);
            comboBoxJob.TabIndex = 4;
            comboBoxJob.MouseLeave += comboBoxJob_MouseLeave;
            comboBoxJob.MouseHover += comboBoxJob_MouseHover;
            // 
            // labelJob
            // 
            labelJob.AutoSize = true;
            labelJob.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelJob.Location = new Point(216, 9);
            labelJob.Name = "labelJob";
            labelJob.Size = new Size(27, 15);
            labelJob.TabIndex = 3;
            labelJob.Text = "Job";
            // 
            // panel1
            // 
            panel1.BackColor = Color.White;
            panel1.Controls.Add(btnGetDetails);
            panel1.Controls.Add(comboBoxJob);
            panel1.Controls.Add(labelProjectName);
            panel1.Controls.Add(labelJob);
            panel1.Controls.Add(comboBoxProject);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(800, 32);
            panel1.TabIndex = 5;
            // 
            // btnGetDetails
            // 
            btnGetDetails.FlatStyle = FlatStyle.Flat;
            btnGetDetails.Location = new Point(400, 5);
            btnGetDetails.Name = "btnGetDetails";
            btnGetDetails.Size = new Size(75, 23);
            btnGetDetails.TabIndex = 5;
            btnGetDetails.Text = "Get Details";
            btnGetDetails.UseVisualStyleBackColor = true;
            btnGetDetails.Click += btnGetDetails_Click;
            // 
            // panel2
            // 
            panel2.BackColor = Color.White;
            panel2.Controls.Add(panel4);
            panel2.Controls.Add(panel3);
            panel2.Dock = DockStyle.Fill;
            panel2.Location = new Point(0, 32);
            panel2.Name = "panel2";
            panel2.Padding = new Padding(5);
            panel2.Size = new Size(800, 418);
            panel2.TabIndex = 6;
            // 
            // panel4
            // 
            panel4.Controls.Add(dataGridViewJobHistory);
            panel4.Dock = DockStyle.Fill;
            panel4.Location = new Point(5, 5);
            panel4.Name = "panel4";
            panel4.Size = new Size(790, 374);
            panel4.TabIndex = 3;
            // 
            // dataGridViewJobHistory
            // 
            dataGridViewJobHistory.AllowUserToAddRows = false;
            dataGridViewJobHistory.AllowUserToDeleteRows = false;
            dataGridViewJobHistory.AllowUserToResizeRows = false;
            dataGridViewJobHistory.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewJobHistory.BackgroundColor = Color.White;
            columnHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            columnHeaderStyle.BackColor = SystemColors.Menu;
            columnHeaderStyle.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            columnHeaderStyle.ForeColor = SystemColors.WindowText;
            columnHeaderStyle.Padding = new Padding(0, 1, 0, 2);
            columnHeaderStyle.SelectionBackColor = SystemColors.Menu;
            columnHeaderStyle.SelectionForeColor = SystemColors.WindowText;
            columnHeaderStyle.WrapMode = DataGridViewTriState.False;
            dataGridViewJobHistory.ColumnHeadersDefaultCellStyle = columnHeaderStyle;
            dataGridViewJobHistory.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewJobHistory.Columns.AddRange(new DataGridViewColumn[] { Column1, SessionNumber, StartedAt, EndedAt, Status, Remark });
            dataGridViewJobHistory.Dock = DockStyle.Fill;
            dataGridViewJobHistory.EnableHeadersVisualStyles = false;
            dataGridViewJobHistory.Location = new Point(0, 0);
            dataGridViewJobHistory.Name = "dataGridViewJobHistory";
            dataGridViewJobHistory.ReadOnly = true;
            dataGridViewJobHistory.RowHeadersVisible = false;
            rowStyle.SelectionBackColor = Color.FromArgb(188, 220, 244);
            rowStyle.SelectionForeColor = Color.Black;
            dataGridViewJobHistory.RowsDefaultCellStyle = rowStyle;
            dataGridViewJobHistory.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridViewJobHistory.Size = new Size(790, 374);
            dataGridViewJobHistory.TabIndex = 1;
            // 
            // panel3
            // 
            panel3.BackColor = Color.White;
            panel3.Controls.Add(btnExit);
            panel3.Controls.Add(btnViewDetails);
            panel3.Controls.Add(btnSaveReport);
            panel3.Dock = DockStyle.Bottom;
            panel3.Location = new Point(5, 379);
            panel3.Name = "panel3";
            panel3.Size = new Size(790, 34);
            panel3.TabIndex = 2;
            // 
            // btnExit
            // 
            btnExit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnExit.DialogResult = DialogResult.Cancel;
            btnExit.FlatStyle = FlatStyle.Flat;
            btnExit.Location = new Point(715, 6);
            btnExit.Name = "btnExit";
            btnExit.Size = new Size(75, 23);
            btnExit.TabIndex = 2;
            btnExit.Text = "Close";
            btnExit.UseVisualStyleBackColor = true;
            // 
            // btnViewDetails
            // 
            btnViewDetails.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnViewDetails.FlatStyle = FlatStyle.Flat;
            btnViewDetails.Location = new Point(634, 6);
            btnViewDetails.Name = "btnViewDetails";
            btnViewDetails.Size = new Size(75, 23);
            btnViewDetails.TabIndex = 1;
            btnViewDetails.Text = "View Details";
            btnViewDetails.UseVisualStyleBackColor = true;
            btnViewDetails.Click += btnViewDetails_Click;
            // 
            // btnSaveReport
            // 
            btnSaveReport.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnSaveReport.FlatStyle = FlatStyle.Flat;
            btnSaveReport.Location = new Point(512, 6);
            btnSaveReport.Name = "btnSaveReport";
            btnSaveReport.Size = new Size(116, 23);
            btnSaveReport.TabIndex = 0;
            btnSaveReport.Text = "Save Report to CSV";
            btnSaveReport.UseVisualStyleBackColor = true;
            btnSaveReport.Click += btnSaveReport_Click;
            // 
            // imageListCompanyIcon
            // 
            imageListCompanyIcon.ImageStream = (ImageListStreamer)resources.GetObject("imageListCompanyIcon.ImageStream");
            imageListCompanyIcon.TransparentColor = Color.Transparent;
            imageListCompanyIcon.Images.SetKeyName(0, "Kernel-favicon.ico");
            imageListCompanyIcon.Images.SetKeyName(1, "obveza-favicon-48x48.ico");
            // 
            // imageListForSessionStatus
            // 
            imageListForSessionStatus.ImageStream = (ImageListStreamer)resources.GetObject("imageListForSessionStatus.ImageStream");
            imageListForSessionStatus.TransparentColor = Color.Transparent;
            imageListForSessionStatus.Images.SetKeyName(0, "abort.png");
            imageListForSessionStatus.Images.SetKeyName(1, "complete.png");
            imageListForSessionStatus.Images.SetKeyName(2, "failed.png");
            imageListForSessionStatus.Images.SetKeyName(3, "abnormal-terminate.png");
            imageListForSessionStatus.Images.SetKeyName(4, "complete-with-error.png");
            imageListForSessionStatus.Images.SetKeyName(5, "warning.png");
            // 
            // Column1
            // 
            Column1.FillWeight = 10F;
            Column1.HeaderText = "";
            Column1.Name = "Column1";
            Column1.ReadOnly = true;
            // 
            // SessionNumber
            // 
            SessionNumber.FillWeight = 30.42865F;
            SessionNumber.HeaderText = "Session Number";
            SessionNumber.Name = "SessionNumber";
            SessionNumber.ReadOnly = true;
            SessionNumber.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // StartedAt
            // 
            StartedAt.FillWeight = 60.8573F;
            StartedAt.HeaderText = "Started At";
            StartedAt.Name = "StartedAt";
            StartedAt.ReadOnly = true;
            StartedAt.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // EndedAt
            // 
            EndedAt.FillWeight = 60.8573F;
            EndedAt.HeaderText = "Ended At";
            EndedAt.Name = "EndedAt";
            EndedAt.ReadOnly = true;
            EndedAt.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Status
            // 
            Status.FillWeight = 48.68584F;
            Status.HeaderText = "State";
            Status.Name = "Status";
            Status.ReadOnly = true;
            Status.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Remark
            // 
            Remark.FillWeight = 50F;
            Remark.HeaderText = "Remark";
            Remark.Name = "Remark";
            Remark.ReadOnly = true;
            Remark.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // CFormJobSessionReport
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnExit;
            ClientSize = new Size(800, 450);
            Controls.Add(panel2);
            Controls.Add(panel1);
            Icon = (Icon)resources.GetObject("$this.Icon");
            MinimizeBox = false;
            Name = "CFormJobSessionReport";
            StartPosition = FormStartPosition.CenterParent;
            Text = "TalneVo";
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            panel2.ResumeLayout(false);
            panel4.ResumeLayout(false);
            ((ISupportInitialize)dataGridViewJobHistory).EndInit();
            panel3.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
