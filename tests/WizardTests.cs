/*
 * Runs the backup wizard and its destination picker end to end against local servers: MotoFixture
 * seeds an S3 bucket, the Azure fixture and BoxStandIn create storage to list, and a CloudServer
 * process answers for Salesforce. Every test drives the forms on its own STA thread through RunUi.
 * There, a timer answers message boxes and hands other modal dialogs to the test's fill callback.
 * Private fields and controls are reached by name through Get. StartWizard fills the project,
 * sign-in and root pages; the tests then click through the rest. JobRegistered checks the stored
 * job, its scheduled task and its JobInfo.xml.
 */
using Amazon.S3;
using Amazon.S3.Model;
using CloudGUI;
using CloudInterfaces;
using Microsoft.Win32.TaskScheduler;
using ProjectAttributes;
using ReadWriteXml;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    /// <summary>A moto_server on a free port, with one bucket holding docs/a.txt; the AWS SDK is pointed at it.</summary>
    public class MotoFixture : IDisposable
    {
        /// <summary>
        /// Kept so Dispose can end the server once the class's tests are done.
        /// </summary>
        Process m_process;
        /// <summary>
        /// Eight lower-case hex characters from a new Guid, so each fixture gets its own bucket
        /// name.
        /// </summary>
        public string Bucket = "wizard-" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public MotoFixture()
        {
            // StartMoto sets AWS_ENDPOINT_URL_S3 and waits for the port, so this must run before
            // the client below reads that variable.
            m_process = Services.StartMoto();
            AmazonS3Client client = new AmazonS3Client("key", "secret", new AmazonS3Config { ServiceURL = Environment.GetEnvironmentVariable("AWS_ENDPOINT_URL_S3"), ForcePathStyle = true });
            client.PutBucket(Bucket);
            // The one object gives the bucket a "docs" folder, which the folder page and the
            // destination browse both expect to find.
            client.PutObject(new PutObjectRequest { BucketName = Bucket, Key = "docs/a.txt", ContentBody = "hello" });
        }

        public void Dispose()
        {
            m_process.Kill();
        }
    }

    /// <summary>
    /// xUnit builds each fixture once for all tests in this class and passes both to the
    /// constructor; the class itself is built anew for each test.
    /// </summary>
    public class WizardTests : IClassFixture<MotoFixture>, IClassFixture<AzureServerFixture>
    {
        MotoFixture m_moto;
        AzureServerFixture m_azure;
        /// <summary>
        /// Text of every message box RunUi answered during this test; used by assertions and by the
        /// hang report.
        /// </summary>
        List<string> m_messages = new List<string>();

        public WizardTests(MotoFixture moto, AzureServerFixture azure)
        {
            m_moto = moto;
            m_azure = azure;
        }

        /// <summary>
        /// Walks up the base types because GetField with NonPublic does not return private fields
        /// that a base class declares. A name found nowhere throws MissingFieldException.
        /// </summary>
        static T Get<T>(object o, string strName)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(strName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                    return (T)f.GetValue(o);
            }
            throw new MissingFieldException(strName);
        }

        /// <summary>Runs the body on its own UI thread; a timer there answers message boxes (Yes/OK, or No
        /// for "save credential") and hands other dialogs to fill.</summary>
        void RunUi(Action body, Action<Form> fillDialog = null)
        {
            // Captured on the UI thread and thrown again on the test thread, so a failed assertion
            // inside the body fails the test.
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                // A Windows Forms timer ticks through this thread's message loop. Its ticks still
                // arrive while the body is blocked in a modal dialog, because that dialog pumps
                // messages.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
                // A form's first visible tick only adds it to seen. The next tick adds it to
                // handled and acts on it. After that, handled.Add returns false, so each form is
                // acted on at most once.
                HashSet<Form> seen = new HashSet<Form>(), handled = new HashSet<Form>();
                timer.Tick += (s, e) =>
                {
                    // Copied with ToList because clicking a button can close a form and change
                    // OpenForms during the loop.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        // A dialog is answered on the tick after it first shows, once its modal loop runs.
                        if (!form.Visible || seen.Add(form) || !handled.Add(form))
                            continue;
                        // Matched by type name, as the message box form's type is not referenced
                        // here; its text is read from a private field.
                        if (form.GetType().Name == "MessageBoxForm")
                        {
                            string strText = Get<string>(form, "msgbox_text");
                            m_messages.Add(strText);
                            string strAnswer = strText.Contains("save credential") ? "No" : "Yes";
                            // Button text is compared with "&" mnemonic markers removed. When no
                            // button matches, as in an OK-only box, the first button is clicked.
                            Button button = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == strAnswer) ?? form.Controls.OfType<Button>().First();
                            button.PerformClick();
                        }
                        else if (fillDialog != null)
                            fillDialog(form);
                    }
                };
                // Started before the body, so dialogs the body opens are already watched. It is
                // disposed on this same thread afterwards.
                timer.Start();
                try { body(); }
                catch (Exception ex) { error = ex; }
                timer.Dispose();
            });
            // Windows Forms needs a single-threaded apartment for its dialogs, so the thread is
            // set to STA before it starts.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // A dialog left unanswered would block forever. The two-minute limit turns that into a
            // failure that lists the messages seen so far.
            Assert.True(thread.Join(TimeSpan.FromMinutes(2)), "UI thread hung; messages: " + string.Join(" | ", m_messages));
            if (error != null)
                throw error;
        }

        /// <summary>The test's own licence, written by WriteLicenseInfoInXMLFile and moved to a temp file the wizard
        /// reads and deletes. The writer leaves out the software version, which the reader takes from "SoftwareVersion".</summary>
        static string WriteLicence(string strModule, EnumSoftwareversionId version)
        {
            // A new Guid file name, so File.Move below never meets an existing file.
            string strError = "", strLicensePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            new ReadWriteLicenseInfo().WriteLicenseInfoInXMLFile(new List<ModuleWiseLicenseDetails> { new ModuleWiseLicenseDetails {
                m_strModuleName = strModule, m_iLicenseStatus = (int)EnumLicenseStatus.NormalWorking, m_strLicenseID = Guid.NewGuid().ToString(), m_strSizeWithType = "2 GB" } }, false, ref strError);
            // The writer saves to a fixed file under the common application data folder; moving it
            // leaves only the test's temp copy.
            File.Move(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "KMSLicense\\") + "KMSCloudLicense.xml", strLicensePath);
            XDocument licence = XDocument.Load(strLicensePath);
            // The version is stored as the enum's integer text, run through the same class's
            // Encrypt, under ModuleDetails.
            licence.Root.Element("ModuleDetails").Add(new XElement("SoftwareVersion", new ReadWriteLicenseInfo().Encrypt(((int)version).ToString(), true)));
            licence.Save(strLicensePath);
            return strLicensePath;
        }

        /// <summary>Opens the wizard for S3 (on moto) or Azure (on the stand-in server), names a new project and job,
        /// signs in, ticks the root (bucket or storage account) and returns it with the wizard.</summary>
        CFormMainPage StartWizard(EModules module, string strLicensePath, string strProject, out string strRoot, bool bCustomRegion = false)
        {
            bool bLog = true;
            // Shown without a modal loop, so the body keeps running and clicks the wizard's
            // buttons itself.
            CFormMainPage wizard = new CFormMainPage(strLicensePath, ref bLog, module, null, Path.GetTempPath());
            wizard.Show();
            // By how the tests index it: 0 is project and job, 1 is sign-in, 2 is the root list, 3
            // is folders, 5 is destination and 6 is schedule.
            UserControl[] pages = Get<UserControl[]>(wizard, "m_formPages");
            // The pages' text takes the wizard's colour: dark on their pale background under Mono too.
            Assert.True(Get<Label>(pages[0], "labelProjectName").ForeColor.GetBrightness() < 0.5f);
            Get<ComboBox>(pages[0], "comboBoxProjectName").Text = strProject;
            Get<TextBox>(pages[0], "textBoxJobName").Text = "Job1";
            // Moves from the project page to the sign-in page.
            Get<Button>(wizard, "m_btnNext").PerformClick();
            UserControl signIn = Get<UserControl>(pages[1], "m_form");
            // Alternating control name and value, read two at a time by the loop below; Box needs
            // only the config path that BoxStandIn returns.
            string[] strFields = module == EModules.AWS ? new[] { "m_textBoxAccessKey", "AKIDTEST", "m_textBoxSecretKey", "secret" }
                : module == EModules.Azure ? new[] { "m_textBoxTenantId", "tenant1", "m_textBoxClientId", "client1", "m_textBoxClientSecret", "secret1", "m_textBoxSubscriptionId", "sub1" }
                : new[] { "m_textBoxConfigFilePath", BoxStandIn() };
            // Box's fields sit one level deeper, in the nested JWT sign-in control.
            if (module == EModules.Box)
                signIn = Get<UserControl>(signIn, "m_formBoxJWT");
            for (int i = 0; i < strFields.Length; i += 2)
                Get<TextBox>(signIn, strFields[i]).Text = strFields[i + 1];
            // The name the root list must show: the fixture's bucket, a new storage account
            // holding cont/docs/a.txt, or the user name BoxStandIn writes to name.txt.
            strRoot = module == EModules.AWS ? m_moto.Bucket : module == EModules.Azure ? m_azure.NewAccount("cont/docs/a.txt", "hello") : "Alice";
            if (bCustomRegion)
            {
                ComboBox endPoint = Get<ComboBox>(signIn, "m_comboBoxEndPoint");
                endPoint.SelectedIndex = endPoint.Items.Count - 1;   // "Add new end point"
                // Picking the last item opens CFormNewEndPoint. The test's fill callback enters
                // the name and code, and the combo then shows them joined by " -> ".
                Assert.Equal("My region -> eu-west-3", endPoint.Text);
            }
            // Signs in and fills page 2 with the roots.
            Get<Button>(wizard, "m_btnNext").PerformClick();
            // Copied to a local because a lambda cannot use an out parameter.
            string strName = strRoot;
            // First throws if the root is missing from the list.
            Get<ListView>(pages[2], "m_listView").Items.Cast<ListViewItem>().First(i => i.Text == strName).Checked = true;
            return wizard;
        }

        /// <summary>The Box stand-in's folder with the app and user Alice holding docs/a.txt; returns the app's JWT config file.</summary>
        static string BoxStandIn()
        {
            // A new folder for each call, laid out as users/101 with the user's name and a root
            // holding docs/a.txt.
            string strRoot = Path.Combine(Path.GetTempPath(), "box-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(strRoot, "users", "101", "root", "docs"));
            File.WriteAllText(Path.Combine(strRoot, "app.json"), "{\"clientID\":\"cid\",\"clientSecret\":\"sec\",\"enterpriseID\":\"77\",\"publicKeyID\":\"pk1\"}");
            File.WriteAllText(Path.Combine(strRoot, "users", "101", "name.txt"), "Alice");
            File.WriteAllText(Path.Combine(strRoot, "users", "101", "root", "docs", "a.txt"), "hello");
            // Same client ID, secret, key ID and enterprise ID as app.json; this is the file the
            // sign-in page is given.
            File.WriteAllText(Path.Combine(strRoot, "config.json"), "{\"boxAppSettings\":{\"clientID\":\"cid\",\"clientSecret\":\"sec\",\"appAuth\":{\"publicKeyID\":\"pk1\",\"privateKey\":\"key\",\"passphrase\":\"pp\"}},\"enterpriseID\":\"77\"}");
            // Process-wide, and left set after the test.
            Environment.SetEnvironmentVariable("BOX_STANDIN_ROOT", strRoot);
            return Path.Combine(strRoot, "config.json");
        }

        // Through every page to Finish; the root's first subfolder is unticked, so the root is backed up without it.
        [Theory]
        [InlineData(EModules.AWS, "AWS S3", "AWSS3")]
        [InlineData(EModules.Azure, "Azure Blob Storage", "Azure Blob Storage")]
        [InlineData(EModules.Box, "Box", "Box")]
        public void WizardWritesJobAndRegistersTask(EModules module, string strService, string strServerName)
        {
            // A new project name each run, so the Single lookups in JobRegistered match only this
            // run's project.
            string strProject = "Wizard-" + Guid.NewGuid(), strRoot = null;
            // Created empty; the non-recursive Directory.Delete at the end succeeds only while the
            // folder is still empty.
            string strDestination = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            CProjectAttribute attribute = CProjectAttribute.GetObject();
            string strLicensePath = WriteLicence(module == EModules.AWS ? attribute.GetAwsModuleName() : module == EModules.Azure ? attribute.GetAzureBlobModuleName() : attribute.GetBoxModuleName(), EnumSoftwareversionId.DemoLicense);

            RunUi(() =>
            {
                CFormMainPage wizard = StartWizard(module, strLicensePath, strProject, out strRoot);
                UserControl[] pages = Get<UserControl[]>(wizard, "m_formPages");
                Button next = Get<Button>(wizard, "m_btnNext");
                next.PerformClick();   // licence, folders
                CFormFileAndFolderEnumeration folders = (CFormFileAndFolderEnumeration)pages[3];
                // The folder page starts with a single top node, the whole root ticked with its
                // full hierarchy.
                Assert.Equal(DownloadType.DownloadWithFullHierarchy, folders.GetAllNodesObjects().Single().GetCheckState());
                TreeNode root = Get<TreeView>(folders, "m_treeView").Nodes[0];
                root.Expand();
                // On Azure the storage account's first child is the container "cont"; on S3 and
                // Box it is the "docs" folder.
                Assert.Equal(module == EModules.Azure ? "cont" : "docs", root.Nodes[0].Text);
                // Unticking the only child is what makes the root come back as
                // DownloadCurrentFolderOnly in JobInfo.xml.
                root.Nodes[0].Checked = false;
                next.PerformClick();   // filters
                next.PerformClick();   // destination
                Get<TextBox>(Get<CBrowseDestination>(pages[5], "m_browseDestination"), "m_TestBoxDestinationPath").Text = strDestination;
                next.PerformClick();   // schedule
                // Choosing a schedule is what makes Finish register the scheduled task that
                // JobRegistered looks for.
                Get<RadioButton>(pages[6], "radioButtonSchedule").Checked = true;
                next.PerformClick();   // finish
            });

            // The wizard is expected to delete the licence file it was given.
            Assert.False(File.Exists(strLicensePath));
            XElement jobInfo = JobRegistered(strProject, strService);
            // The server name can differ from the service name, as in "AWSS3" for "AWS S3".
            Assert.Equal(strServerName, jobInfo.Element("SourceServerName").Value);
            XElement folder = jobInfo.Element("SourceSelectedObjects").Element("FolderDetail");
            Assert.Equal(strRoot, folder.Element("Name").Value);
            Assert.Equal("DownloadCurrentFolderOnly", folder.Element("DownloadType").Value);
            Assert.Equal("BackupToDisk", jobInfo.Element("Destination").Element("DestinationType").Value);
            Assert.Equal(strDestination, jobInfo.Element("Destination").Element("DestinationPath").Value);
            Directory.Delete(strDestination);
        }

        /// <summary>The project's one job, its scheduled task running TrackerEXE with "project,job,1,…"; returns its JobInfo.xml.</summary>
        static XElement JobRegistered(string strProject, string strService)
        {
            // Single throws unless exactly one project has this name and it has exactly one job.
            string strProjectId = new CReadWriteProjectInfo().ReadProjectInfo().Single(p => p.ProjectName == strProject).ProjectGuid;
            CJobDetail job = new CReadWriteProjectJobs().ReadProjectJob(strProjectId).Single();
            Assert.Equal(strService, job.CloudService);
            using (TaskService taskService = new TaskService())
            {
                // The task is named by the job's Guid.
                Microsoft.Win32.TaskScheduler.Task task = taskService.FindTask(job.JobGuid);
                Assert.Equal(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "TrackerEXE.exe"), task.Definition.Actions[0].Path);
                Assert.Contains(strProjectId + "," + job.JobGuid + ",1,", task.Definition.Actions[0].Arguments);
                // Removed once checked so tasks from test runs don't pile up; false asks for no
                // exception if it is already gone.
                taskService.RootFolder.DeleteTask(job.JobGuid, false);
            }
            return XDocument.Load(CPathHandle.GetJobInfoPath(strProjectId, job.JobGuid)).Root;
        }

        [Fact]
        public void WizardWithCustomRegionStopsAtLicencePageWithoutLicence()
        {
            RunUi(() =>
            {
                // The licence path names a file that was never written, so the wizard has no
                // licence.
                CFormMainPage wizard = StartWizard(EModules.AWS, Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml"), "Wizard-" + Guid.NewGuid(), out string strRoot, true);
                Get<Button>(wizard, "m_btnNext").PerformClick();
                // Index 2 means the wizard stayed on the root page after the licence message was
                // answered.
                Assert.Equal(2, Get<int>(wizard, "m_nPageIndex"));
            }, form =>
            {
                // Only the new end point dialog is filled; any other form is left alone.
                if (!(form is CFormNewEndPoint))
                    return;
                Get<TextBox>(form, "m_textBoxRegionName").Text = "My region";
                Get<TextBox>(form, "m_textBoxRegionCode").Text = "eu-west-3";
                Get<Button>(form, "btnAdd").PerformClick();
            });
            Assert.Contains("Please purchase License to perform backup operation.", m_messages);
        }

        // A saved destination is added through its sign-in dialog, browsed to a folder and removed.
        [Theory]
        [InlineData("S3", "radioButtonAWSS3", "m_awsS3SavedConnections", "ADDNewConnectionBtn")]
        [InlineData("Azure", "radioButtonAzure", "m_azureBlobSavedConnections", "button1")]
        public void SavedDestinationIsAddedBrowsedAndRemoved(string strService, string strRadio, string strPanel, string strAdd)
        {
            // Deleted first so the grid starts empty and the final check of the file reflects only
            // this test.
            string strFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Setting", strService, "DestCreden.xml");
            File.Delete(strFile);
            // The tree path to the folder: bucket/docs, or storage account/container/docs.
            string[] strNodes = strService == "S3" ? new[] { m_moto.Bucket, "docs" } : new[] { m_azure.NewAccount("cont/docs/a.txt", "hello"), "cont", "docs" };
            RunUi(() =>
            {
                CFormDestination destination = new CFormDestination();
                // A host form gives the user control a window, so it can show its sign-in and
                // browse dialogs.
                Form host = new Form();
                host.Controls.Add(destination);
                host.Show();
                Get<RadioButton>(destination, strRadio).Checked = true;
                UserControl saved = Get<UserControl>(destination, strPanel);
                DataGridView grid = Get<DataGridView>(saved, "dataGridSavedConnections");
                // Opens the sign-in dialog, which the fill callback completes, so one saved
                // connection appears.
                Get<Button>(saved, strAdd).PerformClick();
                Assert.Equal(1, grid.Rows.Count);
                // Calls the private handler for row 0, column 0, to choose the saved connection,
                // since a grid cell cannot be clicked with PerformClick.
                saved.GetType().GetMethod("dataGridSavedConnections_CellContentClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(saved, new object[] { grid, new DataGridViewCellEventArgs(0, 0) });
                Get<Button>(saved, "BrowseBtn").PerformClick();
                Assert.Equal(strService == "S3" ? EnumDestinationType.BackupToAWSS3 : EnumDestinationType.backupToAzureBlobStorage, destination.GetSelectedDestinationType());
                // The path is the node above docs, then ":/docs": bucket:/docs for S3, cont:/docs
                // for Azure.
                Assert.Equal(strNodes[strNodes.Length - 2] + ":/docs", destination.GetSelectedDestinationPath());
                Assert.Equal("docs", destination.GetSelectedObject().GetName());
                Get<Button>(saved, "btnRemoveConnection").PerformClick();
                Assert.Equal(0, grid.Rows.Count);
            }, form =>
            {
                if (form is CFormEnumrateDestination)
                {
                    TreeNodeCollection nodes = Get<TreeView>(form, "m_treeView").Nodes;
                    TreeNode node = null;
                    // Each name is matched by its text and then expanded, so the next level's
                    // nodes are loaded; Single throws on a missing or repeated name.
                    foreach (string strName in strNodes)
                    {
                        node = nodes.Cast<TreeNode>().Single(n => n.Text == strName);
                        node.Expand();
                        nodes = node.Nodes;
                    }
                    // The loop leaves node at the deepest name, "docs", which becomes the chosen
                    // destination.
                    node.TreeView.SelectedNode = node;
                    Get<Button>(form, "m_btnOk").PerformClick();
                }
                else if (form.GetType().Name == "CFormAWSS3DestinationAuthentication")
                {
                    Get<TextBox>(form, "m_textBoxAccessKey").Text = "AKIDTEST";
                    Get<TextBox>(form, "m_textBoxSecretKey").Text = "secret";
                    Get<Button>(form, "btnAdd").PerformClick();
                }
                else if (form.GetType().Name == "CFormAzureBlobDestinationAuthentication")
                {
                    Get<TextBox>(form, "m_textBoxTenantId").Text = "tenant1";
                    Get<TextBox>(form, "m_textBoxClientId").Text = "client1";
                    Get<TextBox>(form, "m_textBoxClientSecret").Text = "secret1";
                    Get<TextBox>(form, "m_textBoxSubscriptionId").Text = "sub1";
                    Get<Button>(form, "btnAdd").PerformClick();
                }
            });
            // The file remains after the removal, with its ConnectionDetails element left empty.
            Assert.Empty(XDocument.Load(strFile).Root.Element("ConnectionDetails").Elements());
        }

        [Fact]
        public void SalesforceWizardWritesJobAndRegistersTask()
        {
            // The data folder is both what the server serves and the backup destination typed
            // later.
            string strProject = "Wizard-" + Guid.NewGuid(), strData = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(strData, "salesforce"));
            // The client ID and secret the server serves; the sign-in dialog below types the same
            // values.
            File.WriteAllText(Path.Combine(strData, "salesforce", "credentials.json"), "{'client_id':'cid','client_secret':'right'}");
            // Returns once the server has printed its first output line.
            Process server = Services.StartCloudServer(strData, out string strUrl);
            string strLicensePath = WriteLicence(CProjectAttribute.GetObject().GetSalesforceModuleName(), EnumSoftwareversionId.FullLicense);
            // The finally block stops the server and deletes the data folder even when the UI part
            // fails.
            try
            {
                RunUi(() =>
                {
                    bool bLog = true;
                    CFormMainPage wizard = new CFormMainPage(strLicensePath, ref bLog, EModules.Salesforce, null, Path.GetTempPath());
                    wizard.Show();
                    UserControl[] pages = Get<UserControl[]>(wizard, "m_formPages");
                    Get<ComboBox>(pages[0], "comboBoxProjectName").Text = strProject;
                    Get<TextBox>(pages[0], "textBoxJobName").Text = "Job1";
                    // Opens the Salesforce wizard as a modal dialog, which the fill callback
                    // drives to the end.
                    Get<Button>(wizard, "m_btnNext").PerformClick();
                }, form =>
                {
                    if (!(form is Kernel_Salesforce_GUI.SalesforceParenrWizard))
                        return;
                    Get<TextBox>(form, "m_textBoxClientId").Text = "cid";
                    Get<TextBox>(form, "m_textBoxClientSecret").Text = "right";
                    // Points sign-in at the local server's base address.
                    Get<TextBox>(form, "m_textBoxDomainUrl").Text = strUrl;
                    Button next = Get<Button>(form, "m_btnNext");
                    // The three Next clicks go from sign-in to destination, then to schedule, then
                    // to finish.
                    next.PerformClick();
                    Get<TextBox>(Get<CBrowseDestination>(form, "m_browseDestination"), "m_TestBoxDestinationPath").Text = strData;
                    next.PerformClick();
                    Get<RadioButton>(Get<CFormSelectSchedule>(form, "m_formSelectSchedule"), "radioButtonSchedule").Checked = true;
                    next.PerformClick();
                });
            }
            finally
            {
                server.Kill();
                Directory.Delete(strData, true);
            }
            XElement jobInfo = JobRegistered(strProject, "Salesforce");
            Assert.Equal("Salesforce", jobInfo.Element("SourceServerName").Value);
            // Salesforce keeps its destination path directly under the job info root.
            Assert.Equal(strData, jobInfo.Element("DestinationPath").Value);
        }
    }
}
