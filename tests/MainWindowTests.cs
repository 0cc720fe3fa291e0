/*
 * Drives the main window through its private fields and handlers, found by reflection, and checks
 * what reaches the windows and the stores on disk. A handler that opens a modal window blocks the
 * test thread until that window closes. So each such click sits inside an Answer timer, whose
 * ticks run in the modal loop and act on the expected windows in order. Helpers write projects,
 * jobs, schedules and statuses through the application's own reader and writer classes, each under
 * fresh GUIDs, so every test builds its own data. Tests that start a job get a real process from
 * the task scheduler and kill it in finally.
 */
using CloudInterfaces;
using Microsoft.Win32.TaskScheduler;
using ReadWriteXml;
using RensaTec;
using S3Implementation;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    // The main window (015) driven through its own handlers under Xvfb; modal windows are answered by a timer.
    public class MainWindowTests
    {
        /// <summary>
        /// Only fields declared on the object's runtime type are found this way, since private
        /// fields of base classes are not returned. A wrong name gives a null FieldInfo, so the
        /// test fails with a null reference.
        /// </summary>
        static object Field(object o, string strName) => o.GetType().GetField(strName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        /// <summary>
        /// The arguments are passed to Invoke in the handler's parameter order; a wrong name fails
        /// the same way as in Field.
        /// </summary>
        static void Call(object o, string strName, params object[] args) => o.GetType().GetMethod(strName, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);
        /// <summary>
        /// The handler is called directly, not through the control, so it runs even when its button
        /// is disabled; the sender is always null.
        /// </summary>
        static void Click(object o, string strHandler) => Call(o, strHandler, null, EventArgs.Empty);
        static Action<Form> Press(string strButton) => f => ((Button)Field(f, strButton)).PerformClick();
        /// <summary>
        /// Setting DialogResult on a form shown modally hides it and makes ShowDialog return Yes.
        /// </summary>
        static readonly Action<Form> Yes = f => f.DialogResult = DialogResult.Yes;
        static Action<Form> SaveAs(string strPath) => f =>
        {
            List<Control> all = new List<Control>();
            // The loop re-reads all.Count, so controls added while it runs are visited too,
            // breadth first. For a form holding one panel with two buttons: at i = -1 the panel is
            // added (count 1), at i = 0 the two buttons (count 3), i = 1 and 2 add nothing, and
            // the loop stops at 3.
            for (int i = -1; i < all.Count; i++) all.AddRange((i < 0 ? f : all[i]).Controls.Cast<Control>());
            // The first combo box whose text contains "_Record_" is taken as the file-name field;
            // its text is replaced with the full target path.
            all.OfType<ComboBox>().First(c => c.Text.Contains("_Record_")).Text = strPath;
            all.OfType<Button>().First(b => b.Text == "Save").PerformClick();
        };

        // Each step waits until a window of its type is on top (and not the one the last step acted on), then acts on it.
        // A window left waiting 30 s is closed, so a test fails instead of hanging.
        static Timer Answer(params (string strForm, Action<Form> act)[] steps)
        {
            // n is the next step to run and nTicks counts ticks without progress. At 100 ms a
            // tick, 300 ticks is the 30 s limit.
            int n = 0, nTicks = 0;
            // After an action, its window can stay on top until it has closed. Comparing against
            // lastForm stops the next step, for example a second MessageBoxForm step, from acting
            // on that same window again.
            Form lastForm = null;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The last visible open form is treated as the one on top.
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                if (n < steps.Length && top != null && top != lastForm && top.GetType().Name == steps[n].strForm)
                {
                    lastForm = top;
                    nTicks = 0;
                    // n is advanced before the action is posted. An action that opens another
                    // modal window, such as a save dialog, then blocks with the step already
                    // counted.
                    top.BeginInvoke(steps[n++].act, top);
                }
                else if (top != null && ++nTicks > 300)
                    top.Close();
            };
            timer.Start();
            // The caller disposes the timer at the end of its using block, which stops it.
            return timer;
        }

        /// <summary>
        /// The second root node holds one child per live project, tagged with its GUID. Null means
        /// the node is gone, and two nodes with the same tag make SingleOrDefault throw.
        /// </summary>
        static TreeNode ProjectNode(CMainPage page, string strGuid) =>
            ((TreeView)Field(page, "treeViewSideMenu")).Nodes[1].Nodes.Cast<TreeNode>().SingleOrDefault(n => (string)n.Tag == strGuid);

        static string NewProject()
        {
            string strGuid = Guid.NewGuid().ToString();
            // An empty DeleteStatus is the live state; the removal test below expects "Deleted"
            // after a project is removed. The name is "P" and the GUID's first 8 characters.
            new CReadWriteProjectInfo().WriteProjectInfo(new CProjectDetail { ProjectName = "P" + strGuid.Substring(0, 8), ProjectGuid = strGuid, DeleteStatus = "" });
            return strGuid;
        }

        // What the wizard's last page leaves: JobInfo.xml, the scheduled task (a stand-in program) and the job in ProjectJob.xml.
        static CProjectJobId NewScheduledJob(string strProjectId = null)
        {
            // With no project id a new project is made. Passing an id puts a second job into the
            // same project.
            CProjectJobId ids = new CProjectJobId(strProjectId ?? NewProject(), Guid.NewGuid().ToString(), "Nightly");
            CS3Credential cred = new CS3Credential();
            cred.SetAccessKey("a"); cred.SetSecretKey("s"); cred.SetRegionEndPoint("us-east-1");
            CCloudDestination destination = new CCloudDestination();
            destination.SetDetinationType(EnumDestinationType.BackupToDisk);
            destination.SetDestinationPath(Path.GetTempPath());
            new CS3JobInfoWriter().WriteInXML(cred, new List<ICloudObject>(), new List<ICloudObject>(), new CMigrationFilter(), destination, ids,
                new CJobScheduleInfo { DeleteStatus = "", CreationDate = "18-12-2026", JobSummary = "Daily" });
            using (TaskService taskService = new TaskService())
            {
                TaskDefinition definition = taskService.NewTask();
                // The trigger fires tomorrow at 10:00; the job list test expects this as the row's
                // time in column 5.
                definition.Triggers.Add(new DailyTrigger { StartBoundary = DateTime.Today.AddDays(1).AddHours(10) });
                // The action sleeps for 30 s, so a started task leaves a process that a test can
                // find by the task's ProcessId and kill.
                definition.Actions.Add("/bin/sleep", "30");
                // The task is registered under the job GUID, which is what FindTask looks up
                // later.
                taskService.RootFolder.RegisterTaskDefinition(ids.m_strJobId, definition);
            }
            new CReadWriteProjectJobs().WriteProjectJob(ids.m_strProjectId, new CJobDetail { JobName = "Nightly", JobGuid = ids.m_strJobId, CloudService = "AWS S3", DeleteStatus = "" });
            return ids;
        }

        [Fact]
        public void WindowOpensOnTheHomePageAndTheTreeSwitchesPages()
        {
            using (CMainPage page = new CMainPage())
            {
                TreeView tree = (TreeView)Field(page, "treeViewSideMenu");
                Panel content = (Panel)Field(page, "m_panelMainContent");
                // The three roots come in this order, so index 1 is the project list used by
                // ProjectNode and index 2 is the restore page.
                Assert.Equal(new[] { "NodeHome", "NodeBackupProjects", "NodeRestore" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Name));
                Assert.IsType<CRUserControlHomePage>(content.Controls[0]);
                Call(page, "treeViewSideMenu_AfterSelect", tree, new TreeViewEventArgs(tree.Nodes[2]));
                Assert.IsType<CRUserControlRestorePage>(content.Controls[0]);
            }
        }

        [Theory]
        [InlineData("AwsBtn_Click", EModules.AWS)]
        [InlineData("DropboxBtn_Click", EModules.Dropbox)]
        [InlineData("BoxBtn_Click", EModules.Box)]
        [InlineData("AzureblobStorageBtn_Click", EModules.Azure)]
        [InlineData("SalesforceBtn_Click", EModules.Salesforce)]
        public void HomePageButtonOpensTheJobWizardOnItsService(string strHandler, EModules eModule)
        {
            object checkedModule = null;
            // The wizard's first page reports the service it was opened on and the wizard is
            // closed. Closing raises a message box, which is answered Yes.
            using (CMainPage page = new CMainPage())
            using (Answer(("CFormMainPage", f => { object jobPage = ((UserControl[])Field(f, "m_formPages"))[0]; checkedModule = jobPage.GetType().GetMethod("GetCheckModule").Invoke(jobPage, null); f.Close(); }),
                ("MessageBoxForm", Yes)))
                Click(Field(page, "m_RhomePage"), strHandler);
            // checkedModule is filled inside the timer's action and read only after the wizard has
            // closed.
            Assert.Equal(eModule, checkedModule);
        }

        [Fact]
        public void ProjectIsAddedAndRemovedOnlyOnceItsJobsAreGone()
        {
            string strName = "P" + Guid.NewGuid().ToString("N");
            using (CMainPage page = new CMainPage())
            {
                // The dialog is reused: a name typed and cancelled is gone when it opens again.
                string strShown = null;
                using (Answer(("CFormAddBackupProject", f => { f.Controls["textBoxProjectName"].Text = strName; Press("buttonCancel")(f); })))
                    Click(page, "addProjectToolStripMenuItem_Click");
                using (Answer(("CFormAddBackupProject", f => { strShown = f.Controls["textBoxProjectName"].Text; f.Controls["textBoxProjectName"].Text = strName; Press("buttonOK")(f); })))
                    Click(page, "addProjectToolStripMenuItem_Click");
                Assert.Equal("", strShown);
                // Only the live record with the typed name is expected, so a second live record
                // with the same name would fail Single.
                string strGuid = new CReadWriteProjectInfo().ReadProjectInfo().Single(p => p.ProjectName == strName && p.DeleteStatus == "").ProjectGuid;
                TreeNode node = ProjectNode(page, strGuid);
                ((TreeView)Field(page, "treeViewSideMenu")).SelectedNode = node;

                string strJob = Guid.NewGuid().ToString();
                new CReadWriteProjectJobs().WriteProjectJob(strGuid, new CJobDetail { JobName = "J", JobGuid = strJob, CloudService = "Box", DeleteStatus = "" });
                // While the project still has a live job, the confirmation is answered Yes and the
                // message box that follows is closed; the node must stay.
                using (Answer(("MessageBoxForm", Yes), ("MessageBoxForm", f => f.Close())))
                    Click(page, "RemoveProjectTool_Click");
                Assert.NotNull(ProjectNode(page, strGuid));

                new CReadWriteProjectJobs().RemoveJob(strGuid, strJob);
                using (Answer(("MessageBoxForm", Yes)))
                    Click(page, "RemoveProjectTool_Click");
                // Removal marks the record "Deleted" instead of dropping it, and the tree no
                // longer shows the project.
                Assert.Equal("Deleted", new CReadWriteProjectInfo().ReadProjectInfo().Single(p => p.ProjectGuid == strGuid).DeleteStatus);
                Assert.Null(ProjectNode(page, strGuid));
            }
        }

        [Fact]
        public void JobListShowsTheJobAndWritesPauseResumeStopForARunningJob()
        {
            // This project is made before the job's project so it sits above it in the tree; it is
            // removed from outside further down.
            string strEarlierProject = NewProject();
            CProjectJobId ids = NewScheduledJob();
            CReadWriteJobStatus jobStatus = new CReadWriteJobStatus();

            using (CMainPage page = new CMainPage())
            {
                Call(page, "treeViewSideMenu_AfterSelect", null, new TreeViewEventArgs(ProjectNode(page, ids.m_strProjectId)));
                object jobList = Field(page, "m_ProjectJobList");
                DataGridView grid = (DataGridView)Field(jobList, "dataGridViewJobsList");
                DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single();
                // Columns 0, 1, 3 and 6 hold the job name, the service, the status text and
                // "Never".
                Assert.Equal(new object[] { "Nightly", "AWS S3", "Ready", "Never" }, new[] { 0, 1, 3, 6 }.Select(i => row.Cells[i].Value));
                // Column 5 shows the trigger time from NewScheduledJob, formatted as "d, MMMM,
                // yyyy hh:mm:ss tt".
                Assert.Equal(DateTime.Today.AddDays(1).AddHours(10).ToString("d, MMMM, yyyy hh:mm:ss tt"), row.Cells[5].Value);
                row.Selected = true;
                // The row is both selected and made current before the buttons' handlers are
                // called.
                grid.CurrentCell = row.Cells[0];

                // The scheduler reports a job that is not running as Ready: no pause request, the job is marked Ready.
                Click(jobList, "btnPauseResume_Click");
                Assert.Equal(EnumJobState.Ready, jobStatus.ReadJobStatus(ids.m_strProjectId, ids.m_strJobId));

                Click(jobList, "buttonStartJob_Click");
                // Starting runs the scheduled task; its process id finds the sleeping process so
                // that finally can kill it.
                Process process = Process.GetProcessById(new TaskService().FindTask(ids.m_strJobId).ProcessId);
                jobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, ids.m_strProjectId, ids.m_strJobId);   // as CStartBackup does on starting
                try
                {
                    Click(jobList, "btnPauseResume_Click");
                    Assert.Equal(EnumJobState.Paused, jobStatus.ReadJobStatus(ids.m_strProjectId, ids.m_strJobId));
                    // The same button toggles: a paused job is set to Resuming.
                    Click(jobList, "btnPauseResume_Click");
                    Assert.Equal(EnumJobState.Resuming, jobStatus.ReadJobStatus(ids.m_strProjectId, ids.m_strJobId));
                    // Stop asks for confirmation and then writes Stoping.
                    using (Answer(("MessageBoxForm", Yes)))
                        Click(jobList, "btnStop_Click");
                    Assert.Equal(EnumJobState.Stoping, jobStatus.ReadJobStatus(ids.m_strProjectId, ids.m_strJobId));
                }
                finally
                {
                    // The process is killed even when an assert fails, so it does not outlive the
                    // test.
                    process.Kill();
                    process.WaitForExit();
                }

                using (Answer(("MessageBoxForm", Yes)))
                    Click(jobList, "buttonRemoveJob_Click");
                Assert.Null(new TaskService().FindTask(ids.m_strJobId));
                Assert.Equal("Deleted", new CReadWriteProjectJobs().ReadProjectJob(ids.m_strProjectId).Single().DeleteStatus);
                Assert.Equal(0, grid.Rows.Count);

                // Another window removes the project above; the tree reloaded on closing the wizard names each node by its project.
                new CReadWriteProjectInfo().RemoveProject(strEarlierProject);
                // Adding a job opens the wizard. Closing it raises a message box answered Yes, and
                // afterwards the tree is rebuilt from the stores.
                using (Answer(("CFormMainPage", f => f.Close()), ("MessageBoxForm", Yes)))
                    Click(jobList, "buttonAddJob_Click");
                Assert.Equal(new CReadWriteProjectInfo().ReadProjectInfo().Single(p => p.ProjectGuid == ids.m_strProjectId).ProjectName, ProjectNode(page, ids.m_strProjectId).Text);
            }
        }

        // A left click on a cell as Mono's DataGridView takes it from the window: the current cell moves before the selection.
        internal static void ClickCell(DataGridView grid, int nColumn, int nRow)
        {
            // The rectangle is empty for a grid that has not been laid out on screen, which is why
            // the test below shows the page first.
            System.Drawing.Rectangle cell = grid.GetCellDisplayRectangle(nColumn, nRow, false);
            MouseEventArgs args = new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
            // Each handler gets the same left click at the centre of the cell.
            Call(grid, "OnMouseDown", args);
            Call(grid, "OnClick", args);
            Call(grid, "OnMouseClick", args);
            Call(grid, "OnMouseUp", args);
        }

        [Fact]
        public void OneClickOnAJobRowShowsAndActsOnThatJob()
        {
            CProjectJobId running = NewScheduledJob(), ready = NewScheduledJob(running.m_strProjectId);
            CReadWriteJobStatus jobStatus = new CReadWriteJobStatus();
            using (CMainPage page = new CMainPage())
            {
                page.Show();
                Call(page, "treeViewSideMenu_AfterSelect", null, new TreeViewEventArgs(ProjectNode(page, running.m_strProjectId)));
                object jobList = Field(page, "m_ProjectJobList");
                DataGridView grid = (DataGridView)Field(jobList, "dataGridViewJobsList");
                // The project holds exactly two rows, at indices 0 and 1, so the other row is 1
                // minus the running one: running at 1 gives ready at 0.
                int nRunning = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Tag == running.m_strJobId).Index, nReady = 1 - nRunning;
                // The Func reads the three buttons' Enabled state again on every call.
                Func<IEnumerable<bool>> startPauseStop = () => new[] { "buttonStartJob", "btnPauseResume", "btnStop" }.Select(b => ((Button)Field(jobList, b)).Enabled);
                ClickCell(grid, 0, nRunning);
                Click(jobList, "buttonStartJob_Click");
                Process process = Process.GetProcessById(new TaskService().FindTask(running.m_strJobId).ProcessId);
                jobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, running.m_strProjectId, running.m_strJobId);   // as CStartBackup does on starting
                try
                {
                    ClickCell(grid, 0, nReady);
                    // For the ready row only Start is enabled, and its status cell still reads
                    // "Ready".
                    Assert.Equal(new[] { true, false, false }, startPauseStop());
                    Assert.Equal("Ready", grid.Rows[nReady].Cells[3].Value);
                    ClickCell(grid, 0, nRunning);
                    // Clicking back on the running row enables Pause and Stop and disables Start.
                    Assert.Equal(new[] { false, true, true }, startPauseStop());
                    Click(jobList, "btnPauseResume_Click");
                    Assert.Equal(EnumJobState.Paused, jobStatus.ReadJobStatus(running.m_strProjectId, running.m_strJobId));
                    // Pausing changes only the running row's status cell, to "Pause"; the other
                    // row keeps "Ready".
                    Assert.Equal(new object[] { "Pause", "Ready" }, new[] { nRunning, nReady }.Select(i => grid.Rows[i].Cells[3].Value));
                }
                finally
                {
                    process.Kill();
                    process.WaitForExit();
                }
            }
        }

        [Fact]
        public void ReportsSaveTheSessionsAndTheSummaryAsCsvAndListFileErrors()
        {
            string strProject = NewProject(), strJob = Guid.NewGuid().ToString();
            new CReadWriteProjectJobs().WriteProjectJob(strProject, new CJobDetail { JobName = "Nightly", JobGuid = strJob, CloudService = "AWS S3", DeleteStatus = "" });
            CReadWriteJobHistory history = new CReadWriteJobHistory();
            // GetSessionId returns the job's next session id as text; WriteJobHistory also takes
            // it as an int.
            string strSession = history.GetSessionId(strProject, strJob);
            // One failed file and three succeeded files give the "Failed 1 files, 0 folders."
            // remark checked below.
            history.WriteJobHistory(new CBackupSession { BackupSessionId = strSession, BackupStatus = "Completed with error", StartDateTime = "start", EndDateTime = "end", Remark = "",
                TotalFailFileCount = "1", TotalSuccessFileCount = "3", TotalFailFolderCount = "0", TotalSuccessFolderCount = "1", TotalBackupSize = "0", TotalRenameCount = "0" },
                strProject, strJob, int.Parse(strSession));
            new CReadWriteBackupSummary().WriteBackupSummary(new CFolderDetail { SourcePath = "bucket/docs", DestinationPath = "out/docs", SuccessFileCount = "3", FailFileCount = "1",
                ErrorDetails = new List<CErrorDetail> { new CErrorDetail { FileName = "a.txt", ErrorInfo = "Access denied" } }, Status = "Completed", FolderId = "1",
                TotalSizeBackup = "0", FolderProcessedEndTime = "end" }, strProject, strJob, strSession);
            string strSessionsCsv = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv"), strSummaryCsv = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            string strErrorList = null;
            // Both reports are saved over an existing file, which the save dialog asks to replace.
            File.WriteAllText(strSessionsCsv, "old report"); File.WriteAllText(strSummaryCsv, "old report");
            // The replace prompt's OK button is found among the form's direct child controls by
            // its text.
            Action<Form> replace = f => f.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();

            using (CMainPage page = new CMainPage())
            using (Answer(("CFormJobSessionReport", Press("btnSaveReport")), ("DialogForm", SaveAs(strSessionsCsv)), ("MessageBoxForm", replace), ("MessageBoxForm", f => f.Close()),
                ("CFormJobSessionReport", f => { ((DataGridView)Field(f, "dataGridViewJobHistory")).Rows[0].Selected = true; Press("btnViewDetails")(f); }),
                ("CFormBackupSummary", f => Call(f, "dataGridViewBackupSummary_CellContentClick", null, new DataGridViewCellEventArgs(7, 0))),
                ("CFormFileErrorList", f => { strErrorList = ((RichTextBox)Field(f, "m_richTextBoxErrorDetail")).Text; f.Close(); }),
                ("CFormBackupSummary", Press("btnSaveReport")), ("DialogForm", SaveAs(strSummaryCsv)), ("MessageBoxForm", replace), ("MessageBoxForm", f => f.Close()),
                ("CFormBackupSummary", f => f.Close()), ("CFormJobSessionReport", f => f.Close())))
                Click(page, "reportsToolStripMenuItem_Click");

            string[] sessions = File.ReadAllLines(strSessionsCsv), summary = File.ReadAllLines(strSummaryCsv);
            // The files are deleted before the asserts, so a failed assert leaves nothing behind.
            File.Delete(strSessionsCsv); File.Delete(strSummaryCsv);
            Assert.DoesNotContain("old report", string.Concat(sessions.Concat(summary)));
            Assert.Equal("Job: Nightly", sessions[1]);
            // The session line starts with the id, start, end and status, followed by the quoted
            // remark.
            Assert.StartsWith(strSession + ",start,end,Completed with error,\"Failed 1 files, 0 folders.", sessions[4]);
            Assert.Equal("Session Id: " + strSession, summary[3]);
            Assert.StartsWith("bucket/docs,out/docs,", summary[5]);
            Assert.Contains("1 file failed.", summary[5]);
            Assert.Contains("a.txt", strErrorList);
        }

        [Fact]
        public void ReportsOpenWithoutARecentProject()
        {
            // With the recent-project file removed, the reports window must still open.
            File.Delete(CPathHandle.GetRecentProjectInfoPath());
            bool bOpened = false;
            using (CMainPage page = new CMainPage())
            using (Answer(("CFormJobSessionReport", f => { bOpened = true; f.Close(); })))
                Click(page, "reportsToolStripMenuItem_Click");
            Assert.True(bOpened);
        }

        [Fact]
        public void JobListShowsARunningJobsProgressAndRefreshPicksUpItsChanges()
        {
            CProjectJobId ids = NewScheduledJob();
            using (CMainPage page = new CMainPage())
            {
                Call(page, "treeViewSideMenu_AfterSelect", null, new TreeViewEventArgs(ProjectNode(page, ids.m_strProjectId)));
                object jobList = Field(page, "m_ProjectJobList");
                // The job list holds three grids: the jobs, the folder summary of the session and
                // the current folder and file progress.
                DataGridView grid = (DataGridView)Field(jobList, "dataGridViewJobsList"), summary = (DataGridView)Field(jobList, "dataGridViewBackupSummary"),
                    progress = (DataGridView)Field(jobList, "dataGridCurrentjobstatus");
                grid.Rows[0].Selected = true;
                grid.CurrentCell = grid.Rows[0].Cells[0];
                Click(jobList, "buttonStartJob_Click");
                Process process = Process.GetProcessById(new TaskService().FindTask(ids.m_strJobId).ProcessId);
                try
                {
                    // What CStartBackup and the engine write for a running session.
                    new CReadWriteJobStatus().WriteOrUpdateJobStatus(EnumJobState.Running, ids.m_strProjectId, ids.m_strJobId);
                    CReadWriteJobHistory history = new CReadWriteJobHistory();
                    string strSession = history.GetSessionId(ids.m_strProjectId, ids.m_strJobId);
                    history.WriteJobHistory(new CBackupSession { BackupSessionId = strSession, BackupStatus = "Running", StartDateTime = "start", EndDateTime = "", Remark = "", TotalFailFileCount = "0",
                        TotalSuccessFileCount = "0", TotalFailFolderCount = "0", TotalSuccessFolderCount = "0", TotalBackupSize = "0", TotalRenameCount = "0" }, ids.m_strProjectId, ids.m_strJobId, int.Parse(strSession));
                    new CReadWriteBackupSummary().WriteBackupSummary(new CFolderDetail { SourcePath = "bucket/docs", DestinationPath = "out/docs", SuccessFileCount = "2", FailFileCount = "0",
                        ErrorDetails = new List<CErrorDetail>(), Status = "Processing", FolderId = "1", TotalSizeBackup = "0", FolderProcessedEndTime = "" }, ids.m_strProjectId, ids.m_strJobId, strSession);
                    CReadWriteCurrentProcessingDetails current = new CReadWriteCurrentProcessingDetails();
                    // The folder has 5 files, 2 of them processed; the file is 2048 bytes with
                    // nothing read or written yet.
                    current.AddFolderDetail(new CurrentProcessedFolderDetail { FolderPath = "out/docs", FolderName = "docs", TotalFileCount = "5", ProcessedFileCount = "2" }, ids.m_strProjectId, ids.m_strJobId);
                    current.AddFileDetail(new CurrentProcessedFileDetail { FilePath = "out/docs/a.bin", FileName = "a.bin", FileSize = "2048", ProcessedSizeRead = "0", ProcessedSizeWrite = "0" }, ids.m_strProjectId, ids.m_strJobId);

                    Click(jobList, "buttonRefresh_Click");
                    Assert.Equal("Progress Status:", ((Label)Field(jobList, "labelLastStatus")).Text);
                    Assert.Equal(new object[] { "bucket/docs", "out/docs", "2", "Processing" }, new[] { 1, 2, 4, 6 }.Select(i => summary.Rows[0].Cells[i].Value));
                    // Row 0 is the folder: "docs", "5 files", "2 files". Row 1 is the file: 2048 /
                    // 1024 = 2 KB, and its progress cell shows "0".
                    Assert.Equal(new object[] { "docs", "5 files", "2 files", "a.bin", "2 KB (2048 bytes)", "0" },
                        new[] { 2, 4, 5 }.Select(i => progress.Rows[0].Cells[i].Value).Concat(new[] { 2, 4, 5 }.Select(i => progress.Rows[1].Cells[i].Value)));

                    // With 1024 bytes read, the file's progress cell reads "[Read: 1 KB (1024
                    // bytes)]" after the next refresh.
                    current.UpdateFileDetail("out/docs/a.bin", "1024", "0", ids.m_strProjectId, ids.m_strJobId, false);
                    new CReadWriteBackupSummary().UpdateFolderStatus("1", ids.m_strProjectId, ids.m_strJobId, strSession, "Completed", "end");
                    // Refresh re-reads the stores; the folder status and the file progress both
                    // change without the list being reopened.
                    Click(jobList, "buttonRefresh_Click");
                    Assert.Equal("Completed", summary.Rows[0].Cells[6].Value);
                    Assert.Equal("[Read: 1 KB (1024 bytes)]", progress.Rows[1].Cells[5].Value);
                }
                finally
                {
                    process.Kill();
                    process.WaitForExit();
                }
            }
        }

        [Fact]
        public void LogSettingAndTempPathReachTheWizardAboutShowsTheVersionAndStatusBarToggles()
        {
            // A real folder is created and given to the temp-path dialog, and it is deleted after
            // the window has closed.
            string strTemp = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            object bLog = null, strWizardTemp = null, strVersion = null, strShownTemp = null;
            using (CMainPage page = new CMainPage())
            {
                // After this one click on log settings, the wizard opened below is expected to
                // receive false.
                Click(page, "logSettingsToolStripMenuItem_Click");
                // The dialog is reused: after a cancel it opens on the path in effect, the exe's folder.
                using (Answer(("CAddTempPath", f => { f.Controls["textBoxTempPath"].Text = strTemp; Press("buttonCancel")(f); })))
                    Click(page, "tempPathToolStripMenuItem_Click");
                using (Answer(("CAddTempPath", f => { strShownTemp = f.Controls["textBoxTempPath"].Text; f.Controls["textBoxTempPath"].Text = strTemp; Press("buttonOK")(f); })))
                    Click(page, "tempPathToolStripMenuItem_Click");
                // The wizard is opened with the log flag and the temp path now in effect. Both are
                // read from its private fields before it is closed, and a message box follows that
                // is answered Yes.
                using (Answer(("CFormMainPage", f => { bLog = Field(f, "m_bIsLogSetting"); strWizardTemp = Field(f, "m_strTempPath"); f.Close(); }), ("MessageBoxForm", Yes)))
                    Click(page, "addJobToolStripMenuItem_Click");
                using (Answer(("CFormAbout", f => { strVersion = f.Controls["labelVersion"].Text; f.Close(); })))
                    Click(page, "aboutToolStripMenuItem_Click");
                // The About window's version label must match the main window's licence status
                // label.
                Assert.Equal(((Label)Field(page, "labelLicenseStatus")).Text, strVersion);

                // A control of a window that has not been shown reports Visible as false, so the
                // page is shown before the status bar is toggled.
                page.Show();
                Panel panelTool = (Panel)Field(page, "panelTool");
                Click(page, "statusBarToolStripMenuItem_Click");
                // Each click flips the status bar panel: the first hides it, the second shows it
                // again.
                Assert.False(panelTool.Visible);
                Click(page, "statusBarToolStripMenuItem_Click");
                Assert.True(panelTool.Visible);
            }
            Directory.Delete(strTemp);
            Assert.Equal(false, bLog);
            Assert.Equal(strTemp, strWizardTemp);
            Assert.Equal(Path.GetDirectoryName(Application.ExecutablePath), strShownTemp);
        }

        // The licensing stand-in refuses: Generate gets "Failed", for which the code shows no error box; View shows nothing.
        // (Activate restarts the program whatever the result, so it is not driven here.)
        [Fact]
        public void LicenceMenuShowsNoErrorWhenTheLicensingLibraryRefuses()
        {
            string strShown = null;
            // Every message box shown while both licence items are clicked has its title captured;
            // none may appear.
            using (CMainPage page = new CMainPage())
            using (Answer(("MessageBoxForm", f => { strShown = f.Text; f.Close(); })))
            {
                Click(page, "generateLicenseCodeToolStripMenuItem_Click");
                Click(page, "viewLicenseToolStripMenuItem_Click");
                // The tool strip must still be enabled after both licence handlers have run.
                Assert.True(((ToolStrip)Field(page, "toolStrip")).Enabled);
            }
            Assert.Null(strShown);
        }
    }
}
