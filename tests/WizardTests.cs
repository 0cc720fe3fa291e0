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
using System.Net.Sockets;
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
        Process m_process;
        public string Bucket = "wizard-" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public MotoFixture()
        {
            TcpListener listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int nPort = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            m_process = Process.Start(new ProcessStartInfo("moto_server", "-p " + nPort) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
            Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL_S3", "http://127.0.0.1:" + nPort);
            AmazonS3Client client = new AmazonS3Client("key", "secret", new AmazonS3Config { ServiceURL = "http://127.0.0.1:" + nPort, ForcePathStyle = true });
            for (int i = 0; ; i++)
            {
                try { client.PutBucket(Bucket); break; }
                catch (Exception) { if (i > 100) throw; Thread.Sleep(200); }
            }
            client.PutObject(new PutObjectRequest { BucketName = Bucket, Key = "docs/a.txt", ContentBody = "hello" });
        }

        public void Dispose()
        {
            m_process.Kill();
        }
    }

    public class WizardTests : IClassFixture<MotoFixture>
    {
        MotoFixture m_moto;
        List<string> m_messages = new List<string>();

        public WizardTests(MotoFixture moto)
        {
            m_moto = moto;
        }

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
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
                HashSet<Form> seen = new HashSet<Form>(), handled = new HashSet<Form>();
                timer.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        // A dialog is answered on the tick after it first shows, once its modal loop runs.
                        if (!form.Visible || seen.Add(form) || !handled.Add(form))
                            continue;
                        if (form.GetType().Name == "MessageBoxForm")
                        {
                            string strText = Get<string>(form, "msgbox_text");
                            m_messages.Add(strText);
                            string strAnswer = strText.Contains("save credential") ? "No" : "Yes";
                            Button button = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == strAnswer) ?? form.Controls.OfType<Button>().First();
                            button.PerformClick();
                        }
                        else if (fillDialog != null)
                            fillDialog(form);
                    }
                };
                timer.Start();
                try { body(); }
                catch (Exception ex) { error = ex; }
                timer.Dispose();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromMinutes(2)), "UI thread hung; messages: " + string.Join(" | ", m_messages));
            if (error != null)
                throw error;
        }

        /// <summary>Opens the wizard for S3, names a new project and job, signs in to moto, ticks the bucket.</summary>
        CFormMainPage StartS3Wizard(string strLicensePath, string strProject)
        {
            bool bLog = true;
            CFormMainPage wizard = new CFormMainPage(strLicensePath, ref bLog, EModules.AWS, null, Path.GetTempPath());
            wizard.Show();
            UserControl[] pages = Get<UserControl[]>(wizard, "m_formPages");
            Get<ComboBox>(pages[0], "comboBoxProjectName").Text = strProject;
            Get<TextBox>(pages[0], "textBoxJobName").Text = "Job1";
            Get<Button>(wizard, "m_btnNext").PerformClick();
            UserControl signIn = Get<UserControl>(pages[1], "m_form");
            Get<TextBox>(signIn, "m_textBoxAccessKey").Text = "AKIDTEST";
            Get<TextBox>(signIn, "m_textBoxSecretKey").Text = "secret";
            Get<Button>(wizard, "m_btnNext").PerformClick();
            ListView listView = Get<ListView>(pages[2], "m_listView");
            listView.Items.Cast<ListViewItem>().First(i => i.Text == m_moto.Bucket).Checked = true;
            return wizard;
        }

        [Fact]
        public void S3WizardWritesJobAndRegistersTask()
        {
            string strProject = "Wizard-" + Guid.NewGuid();
            string strDestination = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            // The test's own demo licence, where WriteLicenseInfoInXMLFile puts it; the wizard reads and deletes it.
            string strError = "";
            new ReadWriteLicenseInfo().WriteLicenseInfoInXMLFile(new List<ModuleWiseLicenseDetails> { new ModuleWiseLicenseDetails {
                m_strModuleName = CProjectAttribute.GetObject().GetAwsModuleName(), m_iSoftwareVersion = (int)EnumSoftwareversionId.DemoLicense,
                m_strLicenseID = Guid.NewGuid().ToString(), m_strSizeWithType = "2 GB" } }, false, ref strError);
            string strLicensePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            File.Move(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "KMSLicense\\") + "KMSCloudLicense.xml", strLicensePath);
            // The writer leaves out the software version, which the reader takes from "SoftwareVersion".
            XDocument licence = XDocument.Load(strLicensePath);
            licence.Root.Element("ModuleDetails").Add(new XElement("SoftwareVersion", new ReadWriteLicenseInfo().Encrypt("1", true)));
            licence.Save(strLicensePath);

            RunUi(() =>
            {
                CFormMainPage wizard = StartS3Wizard(strLicensePath, strProject);
                UserControl[] pages = Get<UserControl[]>(wizard, "m_formPages");
                Button next = Get<Button>(wizard, "m_btnNext");
                next.PerformClick();   // licence, folders
                next.PerformClick();   // filters
                next.PerformClick();   // destination
                Get<TextBox>(Get<CBrowseDestination>(pages[5], "m_browseDestination"), "m_TestBoxDestinationPath").Text = strDestination;
                next.PerformClick();   // schedule
                Get<RadioButton>(pages[6], "radioButtonSchedule").Checked = true;
                next.PerformClick();   // finish
            });

            Assert.False(File.Exists(strLicensePath));
            string strProjectId = new CReadWriteProjectInfo().ReadProjectInfo().Single(p => p.ProjectName == strProject).ProjectGuid;
            CJobDetail job = new CReadWriteProjectJobs().ReadProjectJob(strProjectId).Single();
            Assert.Equal("AWS S3", job.CloudService);
            XElement jobInfo = XDocument.Load(CPathHandle.GetJobInfoPath(strProjectId, job.JobGuid)).Root;
            Assert.Equal("AWSS3", jobInfo.Element("SourceServerName").Value);
            XElement folder = jobInfo.Element("SourceSelectedObjects").Element("FolderDetail");
            Assert.Equal(m_moto.Bucket, folder.Element("Name").Value);
            Assert.Equal("DownloadWithFullHierarchy", folder.Element("DownloadType").Value);
            Assert.Equal("BackupToDisk", jobInfo.Element("Destination").Element("DestinationType").Value);
            Assert.Equal(strDestination, jobInfo.Element("Destination").Element("DestinationPath").Value);
            using (TaskService taskService = new TaskService())
            {
                Microsoft.Win32.TaskScheduler.Task task = taskService.FindTask(job.JobGuid);
                Assert.Equal(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "TrackerEXE.exe"), task.Definition.Actions[0].Path);
                Assert.Contains(strProjectId + "," + job.JobGuid + ",1,", task.Definition.Actions[0].Arguments);
                taskService.RootFolder.DeleteTask(job.JobGuid, false);
            }
        }

        [Fact]
        public void WizardStopsAtLicencePageWithoutLicence()
        {
            RunUi(() =>
            {
                CFormMainPage wizard = StartS3Wizard(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml"), "Wizard-" + Guid.NewGuid());
                Get<Button>(wizard, "m_btnNext").PerformClick();
                Assert.Equal(2, Get<int>(wizard, "m_nPageIndex"));
            });
            Assert.Contains("Please purchase License to perform backup operation.", m_messages);
        }

        [Fact]
        public void SavedS3DestinationIsAddedBrowsedAndRemoved()
        {
            string strFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Setting", "S3", "DestCreden.xml");
            File.Delete(strFile);
            RunUi(() =>
            {
                CFormDestination destination = new CFormDestination();
                Form host = new Form();
                host.Controls.Add(destination);
                host.Show();
                Get<RadioButton>(destination, "radioButtonAWSS3").Checked = true;
                CAWSS3SavedConnections saved = Get<CAWSS3SavedConnections>(destination, "m_awsS3SavedConnections");
                DataGridView grid = Get<DataGridView>(saved, "dataGridSavedConnections");
                Get<Button>(saved, "ADDNewConnectionBtn").PerformClick();
                Assert.Equal(1, grid.Rows.Count);
                saved.GetType().GetMethod("dataGridSavedConnections_CellContentClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(saved, new object[] { grid, new DataGridViewCellEventArgs(0, 0) });
                Get<Button>(saved, "BrowseBtn").PerformClick();
                Assert.Equal(EnumDestinationType.BackupToAWSS3, destination.GetSelectedDestinationType());
                Assert.Equal(m_moto.Bucket + ":/docs", destination.GetSelectedDestinationPath());
                Assert.Equal("docs/", destination.GetSelectedObject().GetPath());
                Get<Button>(saved, "btnRemoveConnection").PerformClick();
                Assert.Equal(0, grid.Rows.Count);
            }, form =>
            {
                if (form is CFormEnumrateDestination)
                {
                    TreeView tree = Get<TreeView>(form, "m_treeView");
                    TreeNode bucket = tree.Nodes.Cast<TreeNode>().First(n => n.Text == m_moto.Bucket);
                    bucket.Expand();
                    tree.SelectedNode = bucket.Nodes.Cast<TreeNode>().Single(n => n.Text == "docs");
                    Get<Button>(form, "m_btnOk").PerformClick();
                }
                else if (form.GetType().Name == "CFormAWSS3DestinationAuthentication")
                {
                    Get<TextBox>(form, "m_textBoxAccessKey").Text = "AKIDTEST";
                    Get<TextBox>(form, "m_textBoxSecretKey").Text = "secret";
                    Get<Button>(form, "btnAdd").PerformClick();
                }
            });
            Assert.DoesNotContain("AWSConnection_1", File.ReadAllText(strFile));
        }
    }
}
