/*
 * A shared fixture builds a Dropbox team tree under a temporary folder. It starts
 * CloudServer.Program on a free port and sends the Dropbox hosts Chilkat calls to it through
 * CHILKAT_HOST_MAP. CDropBoxConnection.Connect stops at the Chilkat unlock, so SignIn runs the
 * OAuth2 flow itself, and Connected sets the resulting token into a connection by reflection. The
 * tests list members and team folders. They write jobs with CDropBoxJobInfoWriter and read them
 * back through CDropBoxJobObjectFactory, run backups to local folders, S3 (moto) and Azure, and
 * check pause, resume and stop through the job status. They also check the backup summary.
 */
using Chilkat;
using CloudInterfaces;
using DropBoxImplementation;
using ReadWriteXml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xunit;

namespace Tests
{
    // The stand-in server with a Dropbox team: alice (Docs, two pages of entries, a revision), bob, team folder Sales.
    public class DropboxServer : IDisposable
    {
        /// <summary>
        /// One data folder per fixture instance. Every test in the "Dropbox" collection shares it,
        /// and Dispose deletes it.
        /// </summary>
        public readonly string m_strData = Path.Combine(Path.GetTempPath(), "dbx-" + Guid.NewGuid());

        public DropboxServer()
        {
            string strRoot = Path.Combine(m_strData, "dropbox");
            // page_size 2 makes listings come in pages of two entries. Docs has four visible
            // entries (a.txt, z.txt, Deep, More), so the listing tests need the enumerator to read
            // past the first page.
            Put(strRoot, "app.json", "{\"client_id\":\"cid\",\"client_secret\":\"sec\",\"admin\":\"alice@ex.com\",\"page_size\":2}");
            Put(strRoot, "members/alice@ex.com/Docs/a.txt", "hello alice");
            Put(strRoot, "members/alice@ex.com/Docs/.revisions/a.txt/0123456789ab", "old alice");
            // The revision gets an earlier write time than the current a.txt. In versioned backups
            // its content ("old alice") then comes out as Version 1.0 and the current file as
            // Version 2.0.
            File.SetLastWriteTimeUtc(Path.Combine(strRoot, "members/alice@ex.com/Docs/.revisions/a.txt/0123456789ab"), new DateTime(2020, 1, 1));
            Put(strRoot, "members/alice@ex.com/Docs/z.txt", "zed");
            Put(strRoot, "members/alice@ex.com/Docs/Deep/b.txt", "deep b");
            Put(strRoot, "members/alice@ex.com/Docs/Deep/c.log", "log");
            // Folders with no files are created directly, because Put only creates folders that
            // hold a file.
            Directory.CreateDirectory(Path.Combine(strRoot, "members/alice@ex.com/Docs/More"));
            Directory.CreateDirectory(Path.Combine(strRoot, "members/bob@ex.com"));
            Put(strRoot, "team_folders/Sales/q.txt", "quarter");
            Put(strRoot, "team_folders/Sales/Q1/r.log", "report");
            string strPort = Services.FreePort().ToString();
            // The server runs on a background thread so it does not keep the test process alive.
            new Thread(() => CloudServer.Program.Main(new[] { strPort, m_strData })) { IsBackground = true }.Start();
            string strBase = "http://127.0.0.1:" + strPort + "/dropbox";
            // Each of the four Dropbox hosts is mapped to the local server's /dropbox base URL,
            // and the pairs are joined with ';'.
            Environment.SetEnvironmentVariable("CHILKAT_HOST_MAP", string.Join(";", new[] { "api.dropboxapi.com", "content.dropboxapi.com", "api.dropbox.com", "www.dropbox.com" }.Select(h => h + "=" + strBase)));
            // Gives the server time to start listening before the first request.
            Thread.Sleep(500);
        }

        public void Dispose()
        {
            Directory.Delete(m_strData, true);
        }

        private static void Put(string strRoot, string strPath, string strText)
        {
            string strFile = Path.Combine(strRoot, strPath);
            Directory.CreateDirectory(Path.GetDirectoryName(strFile));
            File.WriteAllText(strFile, strText);
        }

        /// <summary>
        /// The default secret matches app.json. Other values let a test sign in with a wrong
        /// secret.
        /// </summary>
        public static CDropBoxCredential Credential(string strSecret = "sec")
        {
            CDropBoxCredential credential = new CDropBoxCredential();
            credential.SetClientId("cid");
            credential.SetClientSecret(strSecret);
            return credential;
        }

        // Sign-in as CDropBoxConnection does it behind its Chilkat unlock check (which the trial stand-in fails):
        // OAuth2 code flow in the sign-in window (CFormDropBoxBrowser on an STA thread), then the refresh-token grant.
        public static string SignIn(ref string rstrRefreshToken)
        {
            // The redirect listener runs on port 3017. "offline" token access asks for a refresh
            // token, which the second step uses.
            OAuth2 oauth2 = new OAuth2 { ListenPort = 3017, AuthorizationEndpoint = "https://www.dropbox.com/oauth2/authorize", TokenEndpoint = "https://api.dropboxapi.com/oauth2/token", ClientId = "cid", ClientSecret = "sec" };
            oauth2.AddAuthQueryParam("token_access_type", "offline");
            string strUrl = oauth2.StartAuth();
            // The sign-in window runs on its own STA thread, because WinForms dialogs need a
            // single-threaded apartment.
            Thread browser = new Thread(() => new DropBoxBrowser.CFormDropBoxBrowser(strUrl).ShowDialog());
            browser.SetApartmentState(ApartmentState.STA);
            browser.Start();
            // Polls every 100 ms, up to 50 times (about five seconds), until AuthFlowState reaches
            // 3, the state the test then requires.
            for (int nWait = 0; nWait < 50 && oauth2.AuthFlowState < 3; nWait++)
            {
                oauth2.SleepMs(100);
            }
            Assert.Equal(3, oauth2.AuthFlowState);
            Assert.True(browser.Join(10000), "the window closes itself on the allowed page");
            rstrRefreshToken = oauth2.RefreshToken;

            // The client id and secret go as the HTTP login for the refresh-token grant.
            Http http = new Http { Login = "cid", Password = "sec" };
            HttpRequest req = new HttpRequest();
            req.AddParam("grant_type", "refresh_token");
            req.AddParam("refresh_token", rstrRefreshToken);
            Chilkat.StringBuilder sb = new Chilkat.StringBuilder();
            // The refresh grant goes to api.dropbox.com, which the host map also sends to the
            // local server. The access token is taken from the JSON reply.
            http.PostUrlEncoded("https://api.dropbox.com/oauth2/token", req).GetBodySb(sb);
            JsonObject json = new JsonObject();
            json.LoadSb(sb);
            return json.StringOf("access_token");
        }

        public static CDropBoxConnection Connected()
        {
            string strRefresh = "";
            CDropBoxConnection connection = new CDropBoxConnection();
            // Each call runs a full sign-in. The token goes into the connection's private field,
            // skipping Connect and its unlock check.
            typeof(CDropBoxConnection).GetField("m_strAccessToken", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, SignIn(ref strRefresh));
            // The token time is stamped as now, together with the token.
            typeof(CDropBoxConnection).GetField("m_dtTokenTimer", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, DateTime.Now);
            return connection;
        }
    }

    /// <summary>
    /// xUnit creates one DropboxServer for every class marked [Collection("Dropbox")], and the
    /// tests in that collection do not run in parallel with each other.
    /// </summary>
    [CollectionDefinition("Dropbox")]
    public class DropboxCollection : ICollectionFixture<DropboxServer> { }

    [Collection("Dropbox")]
    public class DropboxTests
    {
        private readonly DropboxServer m_server;

        public DropboxTests(DropboxServer server)
        {
            m_server = server;
        }

        [Fact]
        public void ConnectStopsAtChilkatTrialUnlock()
        {
            string strErr = "";
            // A fresh connection goes through the Chilkat unlock, which fails and reports
            // "Unlocked in trial mode."
            Assert.False(new CDropBoxConnection().Connect(DropboxServer.Credential(), ref strErr));
            Assert.Equal("Unlocked in trial mode.", strErr);
        }

        [Fact]
        public void SignInGivesRefreshTokenAccessTokenAndAdmin()
        {
            string strRefresh = "", strErr = "", strAdmin = "";
            Assert.NotNull(DropboxServer.SignIn(ref strRefresh));
            Assert.NotEmpty(strRefresh);
            Assert.True(DropboxServer.Connected().GetAuthenticatedAdmin(ref strErr, ref strAdmin), strErr);
            // The team admin comes back as a member id beginning with "dbmid:".
            Assert.StartsWith("dbmid:", strAdmin);
            // A connection that was never given a token fails to find the admin.
            Assert.False(new CDropBoxConnection().GetAuthenticatedAdmin(ref strErr, ref strAdmin));
        }

        [Fact]
        public void MembersTeamFoldersAndTheirFoldersAndFilesAreListed()
        {
            CDropBoxConnection connection = DropboxServer.Connected();
            CDropBoxObjectEnumarator enumerator = new CDropBoxObjectEnumarator();
            string strErr = "";
            List<ICloudObject> roots = new List<ICloudObject>();
            Assert.True(enumerator.GetRootObjectList(connection, roots, ref strErr), strErr);
            // Members come first, by email, then team folders. Index 0 is the first member and
            // index 2 is the Sales team folder, and later tests rely on both.
            Assert.Equal(new[] { "alice@ex.com", "bob@ex.com", "Sales" }, roots.Select(o => ((CDropBoxObject)o).GetName()));

            List<ICloudObject> docs = Sub(enumerator, connection, roots[0], false);
            List<ICloudObject> deep = Sub(enumerator, connection, docs.Single(), false);
            // The .revisions folder is not listed among Docs' subfolders.
            Assert.Equal(new[] { "Deep", "More" }, deep.Select(o => ((CDropBoxObject)o).GetName()));
            // Sizes are the byte lengths of the contents: "hello alice" is 11 and "zed" is 3.
            Assert.Equal(new[] { "a.txt:11", "z.txt:3" }, Sub(enumerator, connection, docs.Single(), true).Select(o => ((CDropBoxObject)o).GetName() + ":" + ((CDropBoxObject)o).GetSize()));
            Assert.Equal(new[] { "Q1" }, Sub(enumerator, connection, roots[2], false).Select(o => ((CDropBoxObject)o).GetName()));
            Assert.Equal(new[] { "q.txt" }, Sub(enumerator, connection, roots[2], true).Select(o => ((CDropBoxObject)o).GetName()));
        }

        private static List<ICloudObject> Sub(CDropBoxObjectEnumarator enumerator, CDropBoxConnection connection, ICloudObject folder, bool bFiles)
        {
            string strErr = "";
            List<ICloudObject> list = new List<ICloudObject>();
            // bFiles picks the file listing or the subfolder listing. The error text is the
            // assertion message.
            Assert.True(bFiles ? enumerator.GetFileObjectList(connection, folder, list, ref strErr) : enumerator.GetSubFolderObjectList(connection, folder, list, ref strErr), strErr);
            return list;
        }

        private static List<ICloudObject> Roots(CDropBoxConnection connection)
        {
            string strErr = "";
            List<ICloudObject> roots = new List<ICloudObject>();
            // No assertion here: a failed listing just gives an empty or partial list.
            new CDropBoxObjectEnumarator().GetRootObjectList(connection, roots, ref strErr);
            return roots;
        }

        private static CMigrationFilter Filter(bool bVersions, string strInclude)
        {
            CMigrationFilter filter = new CMigrationFilter();
            // A window from ten years back to one year ahead, so the files just written fall
            // inside it.
            filter.SetStartDate(DateTime.Now.AddYears(-10));
            filter.SetEndDate(DateTime.Now.AddYears(1));
            filter.SetIncludeFileType(strInclude);
            filter.SetExcludeFileType("");
            // The file-type check is on only when an include pattern is given. An empty pattern
            // means no type filter.
            filter.SetFileTypeCheck(strInclude != "");
            filter.SetTimeOut(10);
            // Both version options are switched on or off together, so versioned runs back up all
            // versions.
            filter.SetIncludeVersionCheck(bVersions);
            filter.SetAllVersionsCheck(bVersions);
            return filter;
        }

        // The job the wizard writes for a selected folder, read back as CStartBackup reads it.
        private static CDropBoxJobObjectFactory WriteJob(CProjectJobId job, ICloudObject source, DownloadType downloadType, CMigrationFilter filter, string strDestination)
        {
            ((CDropBoxObject)source).SetCheckState(downloadType);
            // A local-folder destination. RunToLocalFolder later adds a time-stamped run folder
            // under this path.
            CCloudDestination destination = new CCloudDestination();
            destination.SetDetinationType(EnumDestinationType.BackupToDisk);
            destination.SetDestinationPath(strDestination);
            // Every root from a new connection is passed as the root list, while only the selected
            // folder goes in as the selection. That is why three root ids come back at the check
            // below.
            new CDropBoxJobInfoWriter().WriteInXML(DropboxServer.Credential(), Roots(DropboxServer.Connected()), new List<ICloudObject> { source }, filter, destination,
                job, new CJobScheduleInfo { DeleteStatus = "Created", CreationDate = DateTime.Now.ToString(), JobSummary = "" });
            return new CDropBoxJobObjectFactory(job);
        }

        private static CProjectJobId NewJob()
        {
            return new CProjectJobId(Guid.NewGuid().ToString(), Guid.NewGuid().ToString(), "Nightly");
        }

        private static ICloudObject Docs(CDropBoxConnection connection)
        {
            return Sub(new CDropBoxObjectEnumarator(), connection, Roots(connection)[0], false).Single();
        }

        private static CLicenseValidator DemoLicence()
        {
            // A demo licence with 1 GB of storage. The licence status and user count are left
            // unset.
            return new CLicenseValidator(new ModuleWiseLicenseDetails { m_strModuleName = "Dropbox", m_iSoftwareVersion = (int)EnumSoftwareversionId.DemoLicense, m_strLicenseID = Guid.NewGuid().ToString(), m_strSizeWithType = "1 GB" }, "{" + Guid.NewGuid() + "}");
        }

        // Runs the written job to its local folder as CStartBackup.StartBackupForDropBox does; returns the run's folder.
        private static string RunToLocalFolder(CProjectJobId job)
        {
            string strErr = "";
            bool bPaused = false;
            CDropBoxJobObjectFactory factory = new CDropBoxJobObjectFactory(job);
            // The run folder is named from the current time (day-month-year-hour-minute-second,
            // without zero padding) under the job's destination path.
            string strDestination = Path.Combine(factory.GetCloudDestination(ref strErr).GetDestinationPath(), "DropBoxBackup-" + DateTime.Now.ToString("d-M-yyyy-H-m-s"));
            // The job's source objects and filter are read back from the factory before the engine
            // starts. The pause flag starts false, the cancellation source is never cancelled, and
            // the run uses session "1". The call is synchronous.
            new CDropBoxBackupEngine().StartBackup(DropboxServer.Connected(), factory.GetSourceObjects(ref strErr), factory.GetMigrationFilter(ref strErr), strDestination, job.m_strProjectId, job.m_strJobId, 1,
                ref bPaused, "1", DemoLicence(), new CancellationTokenSource(), ref strErr, new CSessionInfo());
            return strDestination;
        }

        private static IEnumerable<string> Files(string strFolder)
        {
            // A missing folder gives an empty sequence, because a stopped or still-paused run may
            // never create its folder. Paths are relative, use '/' and are sorted ordinally.
            return Directory.Exists(strFolder) ? Directory.GetFiles(strFolder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => f.Substring(strFolder.Length + 1).Replace(Path.DirectorySeparatorChar, '/')) : Enumerable.Empty<string>();
        }

        [Fact]
        public void JobIsWrittenAndReadBack()
        {
            ICloudObject docs = Docs(DropboxServer.Connected());
            CDropBoxJobObjectFactory factory = WriteJob(NewJob(), docs, DownloadType.DownloadWithFullHierarchy, Filter(true, "*.txt"), "/tmp/out");
            string strErr = "";
            Assert.Equal("sec", ((CDropBoxCredential)factory.GetCloudCredential(ref strErr)).GetClientSecret());
            CDropBoxObject source = (CDropBoxObject)factory.GetSourceObjects(ref strErr).Single();
            // The stored source path is "/docs" in lower case. The folder type is MemberFolder and
            // the user id is the enumerated one.
            Assert.Equal(new object[] { "/docs", ((CDropBoxObject)docs).GetUserID(), DownloadType.DownloadWithFullHierarchy, "MemberFolder" },
                new object[] { source.GetPath(), source.GetUserID(), source.GetCheckState(), source.GetFolderType() });
            // The factory returns one id per root passed to the writer: two members and one team
            // folder.
            Assert.Equal(3, factory.GetSourceRootFoldersIds(ref strErr).Count);
            Assert.Equal("*.txt", factory.GetMigrationFilter(ref strErr).GetIncludeFileType());
            Assert.Equal("/tmp/out", factory.GetCloudDestination(ref strErr).GetDestinationPath());
        }

        // Dropbox -> local folder behind the licence check (a demo licence), as CStartBackup.StartBackupForDropBox runs it.
        [Theory]
        [InlineData(0, DownloadType.DownloadWithFullHierarchy, true, "", "alice@ex.com/Docs/Deep/b(Version 1.0).txt|alice@ex.com/Docs/Deep/c(Version 1.0).log|alice@ex.com/Docs/a(Version 1.0).txt=old alice|alice@ex.com/Docs/a(Version 2.0).txt=hello alice|alice@ex.com/Docs/z(Version 1.0).txt")]
        [InlineData(0, DownloadType.DownloadCurrentFolderOnly, false, "*.txt", "alice@ex.com/Docs/a.txt=hello alice|alice@ex.com/Docs/z.txt")]
        [InlineData(2, DownloadType.DownloadWithFullHierarchy, false, "*.txt", "Sales/q.txt=quarter")]
        public void BackupToLocalFolder(int nRoot, DownloadType downloadType, bool bVersions, string strInclude, string strExpected)
        {
            CDropBoxConnection connection = DropboxServer.Connected();
            CProjectJobId job = NewJob();
            // nRoot 0 selects the first member's Docs folder. Any other value selects that root
            // itself (2 is the Sales team folder).
            WriteJob(job, nRoot == 0 ? Docs(connection) : Roots(connection)[nRoot], downloadType, Filter(bVersions, strInclude), Path.Combine(Path.GetTempPath(), "dbx-out-" + Guid.NewGuid()));
            string strDestination = RunToLocalFolder(job);

            // Each expected entry is a path, optionally followed by "=content". The path lists
            // must match exactly and in order. With no type filter, .log files are backed up too.
            // With "*.txt", Deep/c.log and Q1/r.log are dropped.
            Assert.Equal(strExpected.Split('|').Select(e => e.Split('=')[0]), Files(strDestination));
            // Only entries with "=" have their file content checked.
            foreach (string strCheck in strExpected.Split('|').Where(e => e.Contains("=")))
            {
                Assert.Equal(strCheck.Split('=')[1], File.ReadAllText(Path.Combine(strDestination, strCheck.Split('=')[0])));
            }
            // The summary for run "1" must list at least one folder, and every listed folder must
            // be marked Completed.
            List<CFolderDetail> summary = new CReadWriteBackupSummary().ReadBackupSummary(job.m_strProjectId, job.m_strJobId, "1");
            Assert.NotEmpty(summary);
            Assert.All(summary, f => Assert.Equal("Completed", f.Status));
            // Deletes the per-test output root, which is the run folder's parent.
            Directory.Delete(Path.GetDirectoryName(strDestination), true);
        }

        // Pause and stop written to JobStatus.xml (as the job list writes them) reach the running engine; resume lets it go on.
        [Theory]
        [InlineData(EnumJobState.Resuming, "alice@ex.com/Docs/a.txt|alice@ex.com/Docs/z.txt", EnumJobState.Running)]
        [InlineData(EnumJobState.Stoping, "", EnumJobState.Ready)]
        public void PausedBackupWaitsForResumeOrStop(EnumJobState next, string strExpected, EnumJobState after)
        {
            CProjectJobId job = NewJob();
            string strOut = Path.Combine(Path.GetTempPath(), "dbx-out-" + Guid.NewGuid());
            WriteJob(job, Docs(DropboxServer.Connected()), DownloadType.DownloadCurrentFolderOnly, Filter(false, ""), strOut);
            CReadWriteJobStatus jobStatus = new CReadWriteJobStatus();
            // Paused is written before the engine starts. The four-second sleep and the empty
            // output show that it waits before copying any file.
            jobStatus.WriteOrUpdateJobStatus(EnumJobState.Paused, job.m_strProjectId, job.m_strJobId);
            System.Threading.Tasks.Task<string> run = System.Threading.Tasks.Task.Run(() => RunToLocalFolder(job));
            Thread.Sleep(4000);
            Assert.Empty(Files(strOut));

            // Resuming lets the run copy Docs' own two files and leave the status at Running.
            // Stoping makes it copy nothing and set the status back to Ready.
            jobStatus.WriteOrUpdateJobStatus(next, job.m_strProjectId, job.m_strJobId);
            Assert.True(run.Wait(60000));
            // RemoveEmptyEntries turns the empty expected string of the stop case into an empty
            // list.
            Assert.Equal(strExpected.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries), Files(run.Result));
            Assert.Equal(after, jobStatus.ReadJobStatus(job.m_strProjectId, job.m_strJobId));
        }

        // Dropbox -> S3 (moto) / Azure (stand-in server) through the cloud-destination engine, as CStartBackup runs it.
        [Theory]
        [InlineData(EnumDestinationType.BackupToAWSS3)]
        [InlineData(EnumDestinationType.backupToAzureBlobStorage)]
        public void BackupToCloud(EnumDestinationType destinationType)
        {
            CCloudDestination destination = new CCloudDestination();
            destination.SetDetinationType(destinationType);
            System.Diagnostics.Process moto = null;
            AzureServerFixture azure = null;
            Func<string, string> read;
            Func<IEnumerable<string>> list;
            // Each branch sets up its store and gives back two delegates. list returns the
            // backed-up keys, and read returns one key's content, so the assertions are the same
            // for both destinations.
            if (destinationType == EnumDestinationType.BackupToAWSS3)
            {
                moto = Services.StartMoto();
                S3Implementation.CS3Credential s3Credential = new S3Implementation.CS3Credential();
                s3Credential.SetAccessKey("testing");
                s3Credential.SetSecretKey("testing");
                s3Credential.SetRegionEndPoint("us-east-1");
                Amazon.S3.AmazonS3Client s3 = new Amazon.S3.AmazonS3Client("testing", "testing", Amazon.RegionEndpoint.USEast1);
                s3.PutBucket("backup");
                S3Implementation.CS3Object bucket = new S3Implementation.CS3Object();
                bucket.SetName("backup");
                bucket.SetTypeString("Bucket");
                destination.SetCloudCredential(s3Credential);
                destination.SetCloudObject(bucket);
                // The "AWSS3:" prefixed path names the bucket and a run folder, which becomes the
                // key prefix DropBoxBackup-1.
                destination.SetDestinationPath("AWSS3:backup/DropBoxBackup-1");
                // Keys ending in "/" are folder markers and are left out.
                list = () => s3.ListObjects("backup").S3Objects.Select(o => o.Key).Where(k => !k.EndsWith("/"));
                read = k => new StreamReader(s3.GetObject("backup", k).ResponseStream).ReadToEnd();
            }
            else
            {
                azure = new AzureServerFixture();
                // Own credentials: CAzureDestinationImplementation keeps one token per credential for the process.
                File.WriteAllText(Path.Combine(azure.DataFolder, "azure", "credentials.json"), "[{\"tenantId\":\"tenantD\",\"clientId\":\"clientD\",\"clientSecret\":\"secretD\",\"subscriptionId\":\"sub1\"}]");
                // The container starts with keep.txt, which list filters out so only backed-up
                // files are compared.
                string strAccount = azure.NewAccount("backup/keep.txt", "K");
                AzureBlobImplementation.CAzureBlobObject container = new AzureBlobImplementation.CAzureBlobObject();
                container.SetStorageAccountName(strAccount);
                container.SetContainerName("backup");
                container.SetName("backup");
                container.SetPath("");
                container.SetTypeString("Container");
                destination.SetCloudCredential(AzureServerFixture.Credential("secretD", "clientD", "tenantD"));
                destination.SetCloudObject(container);
                destination.SetDestinationPath("Azure:backup/DropBoxBackup-1");
                string strContainer = Path.Combine(azure.DataFolder, "azure", "subscriptions", "sub1", strAccount, "backup");
                list = () => Directory.GetFiles(strContainer, "*", SearchOption.AllDirectories).Select(f => f.Substring(strContainer.Length + 1).Replace(Path.DirectorySeparatorChar, '/')).Where(k => k != "keep.txt");
                read = k => File.ReadAllText(Path.Combine(strContainer, k));
            }
            try
            {
                CDropBoxConnection connection = DropboxServer.Connected();
                CDropBoxObject docs = (CDropBoxObject)Docs(connection);
                docs.SetCheckState(DownloadType.DownloadWithFullHierarchy);
                string strProject = Guid.NewGuid().ToString(), strJob = Guid.NewGuid().ToString(), strErr = "";
                // The cloud engine gets the connection and the source directly, with all versions
                // requested and no type filter. The call is synchronous.
                new CDropBoxBackupEngineForCloudDestination().StartBackup(connection, new List<ICloudObject> { docs }, Filter(true, ""), destination, strProject, strJob, 1, "1", DemoLicence(), ref strErr, new CSessionInfo(), Path.GetTempPath());

                // Every revision goes to the file's own key (the cloud engine names no versions), so the newest is kept.
                Assert.Equal(new[] { "Deep/b.txt", "Deep/c.log", "a.txt", "z.txt" }.Select(k => "DropBoxBackup-1/alice@ex.com/Docs/" + k), list().OrderBy(k => k, StringComparer.Ordinal));
                Assert.Equal("hello alice", read("DropBoxBackup-1/alice@ex.com/Docs/a.txt"));
                List<CFolderDetail> summary = new CReadWriteBackupSummary().ReadBackupSummary(strProject, strJob, "1");
                // The summary for run "1" must hold exactly three folders, all Completed.
                Assert.Equal(new[] { "Completed", "Completed", "Completed" }, summary.Select(f => f.Status));
            }
            finally
            {
                // Only one of the two was started, so both calls use ?. to skip the one that is
                // null.
                moto?.Kill();
                azure?.Dispose();
            }
        }
    }
}
