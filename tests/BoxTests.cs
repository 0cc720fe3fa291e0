/*
 * These tests lay out a Box account on disk under a temporary folder and point the Box client at
 * it through the BOX_STANDIN_ROOT environment variable. They then check sign-in, listing, writing
 * and reading jobs, and backup runs. Most backup tests follow the same path. WriteJob stores the
 * credential, the selection, the filter and the destination through CBoxJobInfoWriter. RunJob
 * calls CStartBackup's private StartBackupForBox by reflection, with the test's licence validator
 * injected. Tree turns the output folder into one string to compare. Stop and pause are driven by
 * job status written before or during the run.
 */
using AzureBlobImplementation;
using BoxImplementation;
using CloudBackupScheduler;
using CloudInterfaces;
using ReadWriteXml;
using S3Implementation;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xunit;

namespace Tests
{
    // Box jobs against the Box.V2 stand-in (stubs/Box.V2) over a fresh account folder.
    public class BoxTests : IDisposable
    {
        /// <summary>
        /// Filled by RunJob from the engine's private error field, so a test can check why a run
        /// stopped after the call returns.
        /// </summary>
        string m_strEngineErr;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own root. The "N"
        /// format gives the GUID without dashes. Everything the test writes goes here, and Dispose
        /// deletes it recursively.
        /// </summary>
        readonly string m_strRoot = Path.Combine(Path.GetTempPath(), "box-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// A JWT app config with an EID placeholder that each test replaces. The client id, secret,
        /// public key id and private key here are the values JobWithJwtConfigIsWrittenAndReadBack
        /// expects to read back.
        /// </summary>
        const string JwtConfig = "{\"boxAppSettings\":{\"clientID\":\"cid\",\"clientSecret\":\"sec\",\"appAuth\":{\"publicKeyID\":\"pk1\",\"privateKey\":\"key\",\"passphrase\":\"pp\"}},\"enterpriseID\":\"EID\"}";

        public BoxTests()
        {
            // Set before any file is written, so every Box call in the test reads this account
            // tree.
            Environment.SetEnvironmentVariable("BOX_STANDIN_ROOT", Path.Combine(m_strRoot, "box"));
            // Sign-ins are checked against these values. CcgSignInShowsTheServiceAnswer shows that
            // a secret other than "sec" or an enterprise other than "77" is refused.
            Write("box/app.json", "{\"clientID\":\"cid\",\"clientSecret\":\"sec\",\"enterpriseID\":\"77\",\"publicKeyID\":\"pk1\"}");
            Write("box/users/101/name.txt", "Alice");
            Write("box/users/101/root/top.txt", "top");
            // The current content of a.txt ("a v3", 4 bytes, the size the listing test expects).
            // The two files under .versions/a.txt are its earlier versions, which come out as
            // Version 1.0 and 2.0 beside this one as Version 3.0.
            Write("box/users/101/root/Docs/a.txt", "a v3");
            Write("box/users/101/root/Docs/.versions/a.txt/1", "a v1");
            Write("box/users/101/root/Docs/.versions/a.txt/2", "a v2!");
            Write("box/users/101/root/Docs/Sub/b.pdf", "pdf");
            Write("box/users/102/name.txt", "Bob");
            // The second user's root is created directly because it holds no files, and Write only
            // creates folders that hold a file.
            Directory.CreateDirectory(Path.Combine(m_strRoot, "box/users/102/root"));
        }

        public void Dispose() { Directory.Delete(m_strRoot, true); }

        /// <summary>
        /// Creates any missing parent folders, then writes the text. Returns the full path so a
        /// caller can hand it on, for example as a config file path.
        /// </summary>
        string Write(string strRel, string strText)
        {
            string strPath = Path.Combine(m_strRoot, strRel);
            Directory.CreateDirectory(Path.GetDirectoryName(strPath));
            File.WriteAllText(strPath, strText);
            return strPath;
        }

        /// <summary>
        /// A one-unit timeout. Every other filter setting keeps its default, so tests switch on
        /// only what they need.
        /// </summary>
        static CMigrationFilter Filter()
        {
            var filter = new CMigrationFilter();
            filter.SetTimeOut(1);
            return filter;
        }

        /// <summary>
        /// Client-credentials sign-in with client id "cid". The enterprise defaults to "77", which
        /// matches app.json.
        /// </summary>
        static CBoxCredential Ccg(string strSecret, string strEnterprise = "77")
        {
            var cred = new CBoxCredential();
            cred.SetClientId("cid");
            cred.SetClientSecret(strSecret);
            cred.SetEnterpriseId(strEnterprise);
            return cred;
        }

        [Theory]
        [InlineData("sec", "77", "")]
        [InlineData("wrong", "77", "Error: Invalid Client ID or Client Secret. Please verify the credentials and try again.")]
        [InlineData("sec", "78", "Error: Invalid Enterprise ID")]
        public void CcgSignInShowsTheServiceAnswer(string strSecret, string strEnterprise, string strShown)
        {
            string strErr = "";
            // An empty expected message means Connect must return true. Any other message means it
            // must return false, and the error text must then match exactly.
            Assert.Equal(strShown == "", new CBoxConnection().Connect(Ccg(strSecret, strEnterprise), ref strErr));
            Assert.Equal(strShown, strErr);
        }

        [Theory]
        [InlineData("77", "")]
        [InlineData("78", "Error: Unauthorized app. Please verify the app is authorized by the enterprise admin and try again.")]
        [InlineData("{not json", "Error: Invalid configuration file")]
        public void JwtSignInReadsTheConfigFile(string strEnterprise, string strShown)
        {
            var cred = new CBoxCredential();
            // A value that starts with "{" is written as-is, giving an unreadable config.
            // Otherwise it replaces EID in the JWT config. The file name contains a space, so a
            // config path with a space is covered too.
            cred.SetConfigFilePath(Write("app config.json", strEnterprise.StartsWith("{") ? strEnterprise : JwtConfig.Replace("EID", strEnterprise)));
            string strErr = "";
            Assert.Equal(strShown == "", new CBoxConnection().Connect(cred, ref strErr));
            Assert.Equal(strShown, strErr);
        }

        [Fact]
        public void UsersThenFoldersThenFilesAreListed()
        {
            var conn = new CBoxConnection();
            var enumerator = new CBoxObjectEnumarator();
            string strErr = "";
            Assert.True(conn.Connect(Ccg("sec"), ref strErr));
            var users = new List<ICloudObject>();
            // The root list holds the users, with the user id as Id and the display name from
            // name.txt as path.
            Assert.True(enumerator.GetRootObjectList(conn, users, ref strErr));
            Assert.Equal(new[] { "101:Alice", "102:Bob" }, users.Select(u => u.GetId() + ":" + u.GetPath()));
            var folders = new List<ICloudObject>();
            Assert.True(enumerator.GetSubFolderObjectList(conn, users[0], folders, ref strErr));
            var subFolders = new List<ICloudObject>();
            // Single() requires the first user's root to have exactly one subfolder, Docs; top.txt
            // is a file and is not listed. The child's path builds on the parent's, giving
            // Alice/Docs/Sub.
            Assert.True(enumerator.GetSubFolderObjectList(conn, folders.Single(), subFolders, ref strErr));
            Assert.Equal(Path.Combine("Alice", "Docs", "Sub"), subFolders.Single().GetPath());
            var files = new List<ICloudObject>();
            // Only a.txt is returned for Docs: the .versions folder contents are not listed as
            // files.
            Assert.True(enumerator.GetFileObjectList(conn, folders[0], files, ref strErr));
            Assert.Equal("a.txt", files.Single().GetName());
            Assert.Equal(4, files.Single().GetSize());
            // Back to the users page: the users are listed again.
            var usersAgain = new List<ICloudObject>();
            // The same enumerator is used again: a second root listing still returns two users,
            // not four.
            Assert.True(enumerator.GetRootObjectList(conn, usersAgain, ref strErr));
            Assert.Equal(2, usersAgain.Count);
        }

        // The wizard's user root as selected: Id = user id, UserId = folder "0".
        static CBoxObject AliceRoot(DownloadType downloadType)
        {
            // The check state decides whether subfolders are backed up (DownloadWithFullHierarchy)
            // or only the folder's own files (DownloadCurrentFolderOnly).
            var alice = new CBoxObject();
            alice.SetId("101"); alice.SetUserId("0"); alice.SetName("Alice"); alice.SetPath("Alice"); alice.SetTypeString("folder");
            alice.SetCheckState(downloadType);
            return alice;
        }

        /// <summary>
        /// Backs up to a local folder under the test root. RunJob then expects the run's output
        /// under out/BoxBackup-1.
        /// </summary>
        CProjectJobId WriteJob(CBoxCredential cred, CMigrationFilter filter, params CBoxObject[] selected)
        {
            var destination = new CCloudDestination();
            destination.SetDetinationType(EnumDestinationType.BackupToDisk);
            destination.SetDestinationPath(Path.Combine(m_strRoot, "out"));
            return WriteJob(cred, filter, destination, selected);
        }

        CProjectJobId WriteJob(CBoxCredential cred, CMigrationFilter filter, ICloudDestination destination, params CBoxObject[] selected)
        {
            // New GUIDs for the project and the job keep each job's stored files apart from every
            // other test's.
            var ids = new CProjectJobId(Guid.NewGuid().ToString(), Guid.NewGuid().ToString(), "job");
            // The selected objects are passed as both object lists the writer takes.
            new CBoxJobInfoWriter().WriteInXML(cred, new List<ICloudObject>(selected), new List<ICloudObject>(selected), filter, destination, ids,
                new CJobScheduleInfo { DeleteStatus = "false", CreationDate = DateTime.Now.ToString(), JobSummary = "" });
            return ids;
        }

        [Fact]
        public void JobWithJwtConfigIsWrittenAndReadBack()
        {
            var cred = new CBoxCredential();
            cred.SetConfigFilePath(Write("config.json", JwtConfig.Replace("EID", "77")));
            CProjectJobId ids = WriteJob(cred, new CMigrationFilter(), AliceRoot(DownloadType.DownloadWithFullHierarchy));

            // crbox.dat sits beside the job info file. The public key id "pk1" must not appear in
            // it as plain text, yet it reads back as "pk1" below, so it is stored transformed.
            string strCrbox = Path.Combine(Path.GetDirectoryName(CPathHandle.GetJobInfoPath(ids.m_strProjectId, ids.m_strJobId)), "crbox.dat");
            Assert.DoesNotContain("pk1", File.ReadAllText(strCrbox));
            var factory = new CBoxJobObjectFactory(ids);
            string strErr = "";
            var read = (CBoxCredential)factory.GetCloudCredential(ref strErr);
            // The config file's fields come back one by one on the credential, with the enterprise
            // id taken from the file.
            Assert.Equal(new[] { "cid", "sec", "77", "pk1", "key" }, new[] { read.GetClientId(), read.GetClientSecret(), read.GetEnterpriseId(), read.GetPublicKey(), read.GetEncryptedPrivateKey() });
            var source = (CBoxObject)factory.GetSourceObjects(ref strErr).Single();
            // The source keeps the layout AliceRoot gave it: the user id in Id and "0" in UserId.
            Assert.Equal(new[] { "101", "0", "Alice" }, new[] { source.GetId(), source.GetUserId(), source.GetPath() });
            Assert.Equal(DownloadType.DownloadWithFullHierarchy, source.GetCheckState());
            Assert.Equal(EnumDestinationType.BackupToDisk, factory.GetCloudDestination(ref strErr).GetDestinationType());
            // The signed-in user client the engines use comes from the key material read back.
            read.SetUserId("101");
            // The error text is passed as the assertion message, so a failed sign-in shows the
            // reason.
            Assert.True(new CBoxConnection().Connect(read, ref strErr), strErr);
        }

        static CLicenseValidator Licence(EnumSoftwareversionId version, string strSize)
        {
            // A working Box licence for five users. The storage limit comes from strSize, for
            // example "1 GB" or "1 KB". The licence id and the braced GUID are new on each call.
            return new CLicenseValidator(new ModuleWiseLicenseDetails
            {
                m_strModuleName = "Box",
                m_iSoftwareVersion = (int)version,
                m_iLicenseStatus = (int)EnumLicenseStatus.NormalWorking,
                m_iNoOfUsersSitesTeamsGdUsers = 5,
                m_strLicenseID = Guid.NewGuid().ToString(),
                m_strSizeWithType = strSize
            }, "{" + Guid.NewGuid() + "}");
        }

        // CStartBackup.StartBackupForBox, behind the licence check: the validator that ValidateLicense builds is the test's.
        string RunJob(CProjectJobId ids, CLicenseValidator licence = null)
        {
            var start = new CStartBackup();
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            // Any licence passed in replaces the demo licence with 1 GB of storage.
            typeof(CStartBackup).GetField("m_cLicenseValidator", flags).SetValue(start, licence ?? Licence(EnumSoftwareversionId.DemoLicense, "1 GB"));
            // The call runs synchronously on the calling thread. An exception inside the engine
            // reaches the test wrapped in a TargetInvocationException.
            typeof(CStartBackup).GetMethod("StartBackupForBox", flags).Invoke(start, new object[] { ids.m_strProjectId, ids.m_strJobId, "1", "1", "1", "", Path.Combine(m_strRoot, "temp") });
            // Read after the run returns, so it holds the engine's last error message.
            m_strEngineErr = (string)typeof(CStartBackup).GetField("m_strErrorMsg", flags).GetValue(start);
            return Path.Combine(m_strRoot, "out", "BoxBackup-1");
        }

        static string Tree(string strDir)
        {
            // A missing folder gives "", so a run that copied nothing passes even if it never
            // created its folder. Otherwise the files are sorted ordinally, made relative with '/'
            // separators, and given as path=content separated by spaces. For example,
            // out/BoxBackup-1/Alice/top.txt holding "top" becomes "Alice/top.txt=top". The +1
            // skips the separator after strDir.
            return !Directory.Exists(strDir) ? "" : string.Join(" ", Directory.GetFiles(strDir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => f.Substring(strDir.Length + 1).Replace(Path.DirectorySeparatorChar, '/') + "=" + File.ReadAllText(f)));
        }

        [Fact]
        public void WholeTreeWithAllVersionsIsBackedUpToALocalFolder()
        {
            var filter = Filter();
            filter.SetIncludeVersionCheck(true);
            // With versions and all versions on, every file name gets "(Version n.0)" before its
            // extension, even for a file with one version. Ordinal order puts "Docs/Sub/…" before
            // "Docs/a(…" because 'S' sorts before 'a'.
            filter.SetAllVersionsCheck(true);
            string strDest = RunJob(WriteJob(Ccg("sec"), filter, AliceRoot(DownloadType.DownloadWithFullHierarchy)));
            Assert.Equal("Alice/Docs/Sub/b(Version 1.0).pdf=pdf Alice/Docs/a(Version 1.0).txt=a v1 Alice/Docs/a(Version 2.0).txt=a v2! Alice/Docs/a(Version 3.0).txt=a v3 Alice/top(Version 1.0).txt=top", Tree(strDest));
        }

        // A file beyond the licence's storage stops the backup.
        [Fact]
        public void StorageBeyondTheLicenceStopsTheBackup()
        {
            // 2000 bytes is more than the 1 KB licence allows. The small file is not copied
            // either: the expected tree is empty.
            Write("box/users/102/root/big.bin", new string('x', 2000));
            Write("box/users/102/root/small.txt", "s");
            var bob = AliceRoot(DownloadType.DownloadWithFullHierarchy);
            // The second user's root is built from AliceRoot with the id, name and path replaced.
            // UserId stays "0".
            bob.SetId("102"); bob.SetName("Bob"); bob.SetPath("Bob");
            string strDest = RunJob(WriteJob(Ccg("sec"), Filter(), bob), Licence(EnumSoftwareversionId.FullLicense, "1 KB"));
            Assert.Equal("License Limit Exceeded", m_strEngineErr);
            Assert.Equal("", Tree(strDest));
        }

        // The job list's Stop (Stoping) reaches the engine, which copies nothing and clears the request.
        [Fact]
        public void StopRequestAbortsTheBackup()
        {
            CProjectJobId ids = WriteJob(Ccg("sec"), Filter(), AliceRoot(DownloadType.DownloadWithFullHierarchy));
            var status = new CReadWriteJobStatus();
            // Written before the run, so the engine sees the stop before copying anything. It then
            // sets the status back to Ready.
            status.WriteOrUpdateJobStatus(EnumJobState.Stoping, ids.m_strProjectId, ids.m_strJobId);
            RunJob(ids);
            Assert.Equal("", Tree(Path.Combine(m_strRoot, "out")));
            Assert.Equal(EnumJobState.Ready, status.ReadJobStatus(ids.m_strProjectId, ids.m_strJobId));
        }

        // Paused holds the engine before any file; the job list's Resume (Resuming) lets it finish.
        [Fact]
        public void PauseHoldsTheBackupUntilResumed()
        {
            CProjectJobId ids = WriteJob(Ccg("sec"), Filter(), AliceRoot(DownloadType.DownloadWithFullHierarchy));
            var status = new CReadWriteJobStatus();
            // Paused is set before the thread starts. The three-second sleep gives the engine time
            // to reach its wait, and the empty output shows it copied nothing while paused.
            status.WriteOrUpdateJobStatus(EnumJobState.Paused, ids.m_strProjectId, ids.m_strJobId);
            string strDest = null;
            var engine = new Thread(() => strDest = RunJob(ids));
            engine.Start();
            Thread.Sleep(3000);
            Assert.Equal("", Tree(Path.Combine(m_strRoot, "out")));
            status.WriteOrUpdateJobStatus(EnumJobState.Resuming, ids.m_strProjectId, ids.m_strJobId);
            Assert.True(engine.Join(30000));
            // Without version options the files keep their plain names. strDest is set on the
            // engine thread and read only after Join has returned true.
            Assert.Equal("Alice/Docs/Sub/b.pdf=pdf Alice/Docs/a.txt=a v3 Alice/top.txt=top", Tree(strDest));
            // After a resume, the run leaves the status at Running.
            Assert.Equal(EnumJobState.Running, status.ReadJobStatus(ids.m_strProjectId, ids.m_strJobId));
        }

        [Fact]
        public void WholeTreeIsBackedUpToS3()
        {
            // The moto process is killed in finally even if an assertion fails.
            // AWS_ENDPOINT_URL_S3 is cleared afterwards so the setting does not reach other tests
            // in this process.
            using (Process moto = Services.StartMoto())
            {
                try
                {
                    var s3Cred = new CS3Credential();
                    s3Cred.SetAccessKey("testing"); s3Cred.SetSecretKey("testing"); s3Cred.SetRegionEndPoint("us-east-1");
                    var s3 = new CS3Connection();
                    string strErr = "";
                    s3.Connect(s3Cred, ref strErr);
                    // The bucket must exist before the job runs, because the engine writes into
                    // it.
                    s3.GetAWSConnection().PutBucket("boxbk");
                    var bucket = new CS3Object();
                    bucket.SetName("boxbk"); bucket.SetBucketName("boxbk"); bucket.SetTypeString("Bucket"); bucket.SetId("boxbk"); bucket.SetPath("boxbk");
                    var destination = new CCloudDestination();
                    destination.SetDetinationType(EnumDestinationType.BackupToAWSS3);
                    destination.SetCloudCredential(s3Cred);
                    destination.SetCloudObject(bucket);
                    destination.SetDestinationPath("boxbk");
                    var filter = Filter();
                    RunJob(WriteJob(Ccg("sec"), filter, destination, AliceRoot(DownloadType.DownloadWithFullHierarchy)));
                    // Keys ending in "/" are folder markers and are skipped. Each remaining
                    // object's body is read as text and paired with its key.
                    var keys = s3.GetAWSConnection().ListObjects("boxbk").S3Objects.Where(o => !o.Key.EndsWith("/"))
                        .Select(o => o.Key + "=" + new StreamReader(s3.GetAWSConnection().GetObject("boxbk", o.Key).ResponseStream).ReadToEnd());
                    // The run folder name BoxBackup-1 becomes the key prefix inside the bucket.
                    Assert.Equal("BoxBackup-1/Alice/Docs/Sub/b.pdf=pdf BoxBackup-1/Alice/Docs/a.txt=a v3 BoxBackup-1/Alice/top.txt=top", string.Join(" ", keys.OrderBy(k => k, StringComparer.Ordinal)));
                }
                finally { moto.Kill(); Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL_S3", null); }
            }
        }

        [Fact]
        public void WholeTreeIsBackedUpToAzure()
        {
            using (var azure = new AzureServerFixture())
            {
                // The account is created with a keep.txt blob in the target container. It lies
                // outside the run's folder, so Tree below does not see it.
                string strAccount = azure.NewAccount("target/keep.txt", "K");
                // Its own secret: the Azure destination keeps one token per credential for the process.
                File.WriteAllText(Path.Combine(azure.DataFolder, "azure", "credentials.json"), "[{\"tenantId\":\"tenant1\",\"clientId\":\"client1\",\"clientSecret\":\"boxsecret\",\"subscriptionId\":\"sub1\"}]");
                var container = new CAzureBlobObject();
                container.SetStorageAccountName(strAccount); container.SetContainerName("target"); container.SetName("target"); container.SetPath(""); container.SetTypeString("Container");
                var destination = new CCloudDestination();
                destination.SetDetinationType(EnumDestinationType.backupToAzureBlobStorage);
                destination.SetCloudCredential(AzureServerFixture.Credential("boxsecret"));
                destination.SetCloudObject(container);
                destination.SetDestinationPath("Azure:target");
                var filter = Filter();
                RunJob(WriteJob(Ccg("sec"), filter, destination, AliceRoot(DownloadType.DownloadWithFullHierarchy)));
                // The run folder appears in the container in lower case (boxbackup-1).
                string strRoot = Path.Combine(azure.DataFolder, "azure", "subscriptions", "sub1", strAccount, "target", "boxbackup-1");
                Assert.Equal("Alice/Docs/Sub/b.pdf=pdf Alice/Docs/a.txt=a v3 Alice/top.txt=top", Tree(strRoot));
            }
        }

        // Two folders, each its own files only, the subfolder first (its parent's path then exists already);
        // the type filter keeps .txt; the two most recent versions.
        [Fact]
        public void CurrentFoldersWithTypeAndRecentVersionFilters()
        {
            var filter = Filter();
            filter.SetFileTypeCheck(true);
            filter.SetIncludeFileType(".txt");
            filter.SetIncludeVersionCheck(true);
            filter.SetIncludeMostRecentVersionsCheck(true);
            filter.SetNumberOfRecentVersions(2);
            // The Sub folder is listed first, then Docs. Each is backed up for its own files only,
            // so top.txt at the user root is not part of the job.
            string strDest = RunJob(WriteJob(Ccg("sec"), filter, Folder("Docs", "Sub"), Folder("Docs")));
            // The .txt filter drops b.pdf, so Sub gives nothing. With two recent versions, a.txt
            // keeps Version 2.0 and 3.0 and drops Version 1.0.
            Assert.Equal("Alice/Docs/a(Version 2.0).txt=a v2! Alice/Docs/a(Version 3.0).txt=a v3", Tree(strDest));
        }

        // A folder of Alice's as the wizard's browse gives it, to be backed up without its subfolders.
        static CBoxObject Folder(params string[] names)
        {
            // Each call signs in on a new connection, so the helper can be used while a test
            // builds its job arguments.
            var conn = new CBoxConnection();
            string strErr = "";
            conn.Connect(Ccg("sec"), ref strErr);
            CBoxObject folder = AliceRoot(DownloadType.DownloadCurrentFolderOnly);
            // Walks down from the user root one name at a time. At each step it lists subfolders
            // and keeps the one with that name. Single() throws if the name is missing or appears
            // twice.
            foreach (string strName in names)
            {
                var folders = new List<ICloudObject>();
                new CBoxObjectEnumarator().GetSubFolderObjectList(conn, folder, folders, ref strErr);
                folder = (CBoxObject)folders.Single(f => f.GetName() == strName);
            }
            // The folder found last came from a listing, so the check state is set on it here.
            folder.SetCheckState(DownloadType.DownloadCurrentFolderOnly);
            return folder;
        }
    }
}
