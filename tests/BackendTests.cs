/*
 * Runs the scheduler's S3 backup end to end against a Moto S3 server and the local Azure server,
 * both shared across the class through fixtures. Each test fills a fresh bucket and writes a job
 * through CS3JobInfoWriter. It then either drives CStartBackup's private steps through reflection
 * (RunJob) or starts TrackerEXE.exe under Mono as a scheduled task does. Results are checked
 * through the output tree, job history, backup summary, session logs and JobStatus.xml. RunJob
 * writes the requested job state before the engine starts, which is how pause and stop reach it.
 */
using Amazon;
using Amazon.S3;
using Amazon.S3.Model;
using AzureBlobImplementation;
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
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    public class MotoServer : IDisposable
    {
        /// <summary>
        /// Kill is followed by WaitForExit so the process is gone before the fixture's disposal
        /// ends.
        /// </summary>
        readonly Process m_process = Services.StartMoto();
        public void Dispose() { m_process.Kill(); m_process.WaitForExit(); }
    }

    public class BackendTests : IClassFixture<MotoServer>, IClassFixture<AzureServerFixture>, IDisposable
    {
        readonly AzureServerFixture m_azure;
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own root folder and bucket;
        /// Dispose deletes the folder.
        /// </summary>
        readonly string m_strRoot = Path.Combine(Path.GetTempPath(), "backend-" + Guid.NewGuid().ToString("N"));
        readonly string m_strBucket = "src-" + Guid.NewGuid().ToString("N").Substring(0, 12);
        readonly AmazonS3Client m_s3 = new AmazonS3Client("key", "secret", RegionEndpoint.USEast1);

        public BackendTests(MotoServer server, AzureServerFixture azure)
        {
            m_azure = azure;
            Directory.CreateDirectory(m_strRoot);
            // Waits so the bucket exists before the test's Put calls.
            m_s3.PutBucketAsync(m_strBucket).Wait();
        }

        public void Dispose() { Directory.Delete(m_strRoot, true); }

        /// <summary>
        /// A null bucket falls back to the test's own bucket.
        /// </summary>
        void Put(string strKey, string strText, string strBucket = null)
        {
            m_s3.PutObjectAsync(new PutObjectRequest { BucketName = strBucket ?? m_strBucket, Key = strKey, ContentBody = strText }).Wait();
        }

        static CS3Credential Credential()
        {
            var cred = new CS3Credential();
            cred.SetAccessKey("key");
            cred.SetSecretKey("secret");
            // Matches the region of the test client m_s3.
            cred.SetRegionEndPoint("us-east-1");
            return cred;
        }

        CS3Object Bucket(DownloadType downloadType)
        {
            var bucket = new CS3Object();
            bucket.SetId(m_strBucket); bucket.SetName(m_strBucket); bucket.SetTypeString("Bucket");
            bucket.SetCheckState(downloadType);
            return bucket;
        }

        // A folder as the wizard's browse gives it (CS3ObjectEnumarator.GetSubFolderObjectList).
        CS3Object Folder(string strPath, DownloadType downloadType)
        {
            var folder = new CS3Object();
            folder.SetBucketName(m_strBucket); folder.SetTypeString("Folder"); folder.SetPath(strPath);
            // The last path segment: "docs/" gives "docs", "a/b/" gives "b".
            folder.SetName(strPath.TrimEnd('/').Split('/').Last());
            folder.SetCheckState(downloadType);
            return folder;
        }

        static CMigrationFilter Filter()
        {
            var filter = new CMigrationFilter();
            filter.SetTimeOut(1);
            // A window from a day before to a day after now, so objects put during the test pass
            // the date check; the "date" case moves the start an hour ahead to exclude them all.
            filter.SetStartDate(DateTime.Now.AddDays(-1));
            filter.SetEndDate(DateTime.Now.AddDays(1));
            return filter;
        }

        CCloudDestination LocalDestination()
        {
            var destination = new CCloudDestination();
            destination.SetDetinationType(EnumDestinationType.BackupToDisk);
            destination.SetDestinationPath(Path.Combine(m_strRoot, "out"));
            return destination;
        }

        // What the wizard's StartSchedule writes.
        static CProjectJobId WriteJob(CMigrationFilter filter, ICloudDestination destination, params CS3Object[] selected)
        {
            var ids = new CProjectJobId(Guid.NewGuid().ToString(), Guid.NewGuid().ToString(), "job");
            new CS3JobInfoWriter().WriteInXML(Credential(), selected.Select(s => (ICloudObject)s).ToList(), selected.Select(s => (ICloudObject)s).ToList(), filter, destination, ids,
                new CJobScheduleInfo { DeleteStatus = "", CreationDate = DateTime.Now.ToString(), JobSummary = "" });
            return ids;
        }

        static ModuleWiseLicenseDetails Licence(string strSize = "1 GB")
        {
            return new ModuleWiseLicenseDetails
            {
                m_strModuleName = "Amazon S3",
                m_iSoftwareVersion = (int)EnumSoftwareversionId.FullLicense,
                m_iLicenseStatus = (int)EnumLicenseStatus.NormalWorking,
                m_strLicenseID = Guid.NewGuid().ToString(),
                m_iNoOfUsersSitesTeamsGdUsers = 5,
                m_strSizeWithType = strSize
            };
        }

        /// <summary>
        /// Reaches CStartBackup's private instance methods; a renamed method makes GetMethod return
        /// null and the test fails here.
        /// </summary>
        static object Call(object target, string strMethod, params object[] args)
        {
            return typeof(CStartBackup).GetMethod(strMethod, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        // CStartBackup.StartBackup after its licence check: session "Running", StartBackupForAWS, session update.
        const string Stamp = "1-2-2026-3-4-5";
        static CBackupSession RunJob(CProjectJobId ids, ModuleWiseLicenseDetails details, EnumJobState requested = EnumJobState.Running)
        {
            var start = new CStartBackup();
            // Sets the private validator directly, so the licence check StartBackup would do is
            // skipped.
            typeof(CStartBackup).GetField("m_cLicenseValidator", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(start, new CLicenseValidator(details, ProjectAttributes.CProjectAttribute.GetObject().GetAwsModuleGuid()));
            // The next session id for the job, "1" for a fresh job.
            string strSession = new CReadWriteJobHistory().GetSessionId(ids.m_strProjectId, ids.m_strJobId);
            string strStart = DateTime.Now.ToString();
            Call(start, "AddSessionDetailInFile", ids.m_strProjectId, ids.m_strJobId, strSession, strStart);
            // Running is written first; the second write replaces it with the requested state, the
            // same when the default Running is asked for.
            new CReadWriteJobStatus().WriteOrUpdateJobStatus(EnumJobState.Running, ids.m_strProjectId, ids.m_strJobId);
            // What the job list writes while the job runs.
            new CReadWriteJobStatus().WriteOrUpdateJobStatus(requested, ids.m_strProjectId, ids.m_strJobId);
            var errField = typeof(CStartBackup).GetField("m_strErrorMsg", BindingFlags.NonPublic | BindingFlags.Instance);
            // Reflection copies the ref error argument back into args, so args[5] holds the
            // engine's error afterwards; copying it into the field lets the completion step record
            // it as the remark.
            object[] args = { ids.m_strProjectId, ids.m_strJobId, strSession, "1", Stamp, errField.GetValue(start), Path.GetTempPath() };
            Call(start, "StartBackupForAWS", args);
            errField.SetValue(start, args[5]);
            Call(start, "UpdateJobAndSessionStatusAfterCompletion", ids.m_strProjectId, ids.m_strJobId, strSession, strStart);
            var sessions = new List<CBackupSession>();
            new CReadWriteJobHistory().ReadJobHistory(sessions, ids.m_strProjectId, ids.m_strJobId);
            // Exactly one session with this id must exist.
            return sessions.Single(s => s.BackupSessionId == strSession);
        }

        string Tree(string strDir)
        {
            // Empty when the folder is missing; otherwise "path=content" pairs in ordinal order,
            // joined by spaces, with '/' separators and the bucket name shown as "B", e.g.
            // "B/top.txt=top".
            return !Directory.Exists(strDir) ? "" : string.Join(" ", Directory.GetFiles(strDir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => f.Substring(strDir.Length + 1).Replace(Path.DirectorySeparatorChar, '/').Replace(m_strBucket, "B") + "=" + File.ReadAllText(f)));
        }

        string Out() { return Path.Combine(m_strRoot, "out", "AWSBackup-" + Stamp); }

        static string SessionFile(CProjectJobId ids, string strSession, string strName)
        {
            // Session logs sit beside the job history file in SessionHistory/Session_<id>/.
            return Path.Combine(Path.GetDirectoryName(CPathHandle.GetJobHistoryPath(ids.m_strProjectId, ids.m_strJobId)), "SessionHistory", "Session_" + strSession, strName);
        }

        [Fact]
        public void WholeBucketIsBackedUpToALocalFolder()
        {
            Put("top.txt", "top");
            Put("a/one.txt", "one");
            Put("a/b/two.pdf", "two");
            Put("a/b/c/three.txt", "three");
            CProjectJobId ids = WriteJob(Filter(), LocalDestination(), Bucket(DownloadType.DownloadWithFullHierarchy));
            CBackupSession session = RunJob(ids, Licence());
            Assert.Equal("B/a/b/c/three.txt=three B/a/b/two.pdf=two B/a/one.txt=one B/top.txt=top", Tree(Out()));
            // Sizes 3+3+3+5 give the 14 bytes; the four folders are the bucket root, a, a/b and
            // a/b/c.
            Assert.Equal(new[] { "Completed", "", "4", "0", "4", "14" }, new[] { session.BackupStatus, session.Remark, session.TotalSuccessFileCount, session.TotalFailFileCount, session.TotalSuccessFolderCount, session.TotalBackupSize });
            List<CFolderDetail> folders = new CReadWriteBackupSummary().ReadBackupSummary(ids.m_strProjectId, ids.m_strJobId, session.BackupSessionId);
            Assert.Equal(new[] { "B Completed 1", "B/a/ Completed 1", "B/a/b/ Completed 1", "B/a/b/c/ Completed 1" }, folders.Select(f => f.SourcePath.Replace(m_strBucket, "B") + " " + f.Status + " " + f.SuccessFileCount));
            // Each of the four files adds one Success status to the log.
            Assert.Equal(4, XDocument.Load(SessionFile(ids, session.BackupSessionId, "BackupLog.xml")).Descendants("Status").Count(e => e.Value == "Success"));
            // After completion the job is back to Ready.
            Assert.Equal(EnumJobState.Ready, new CReadWriteJobStatus().ReadJobStatus(ids.m_strProjectId, ids.m_strJobId));
        }

        // One folder without its subfolders, three versions of a.txt and a key that starts with its name, with each filter.
        [Theory]
        [InlineData("all", "B/docs/a(Version 1.0).txt=v1 B/docs/a(Version 2.0).txt=v2 B/docs/a(Version 3.0).txt=v3 B/docs/a.txt(Version 1.0).old=old B/docs/b(Version 1.0).log=b")]
        [InlineData("recent", "B/docs/a(Version 2.0).txt=v2 B/docs/a(Version 3.0).txt=v3 B/docs/a.txt(Version 1.0).old=old B/docs/b(Version 1.0).log=b")]
        [InlineData("type", "B/docs/a.txt=v3")]
        [InlineData("date", "")]
        public void FolderWithVersionAndFilters(string strCase, string strTree)
        {
            // Versioning is on before the puts, so the three puts of docs/a.txt make three
            // versions.
            m_s3.PutBucketVersioningAsync(new PutBucketVersioningRequest { BucketName = m_strBucket, VersioningConfig = new S3BucketVersioningConfig { Status = VersionStatus.Enabled } }).Wait();
            Put("docs/a.txt", "v1");
            Put("docs/a.txt", "v2");
            Put("docs/a.txt", "v3");
            Put("docs/a.txt.old", "old");
            Put("docs/b.log", "b");
            // Under a subfolder, so the current-folder-only selection never copies it.
            Put("docs/sub/c.txt", "c");
            CMigrationFilter filter = Filter();
            // Expected trees: "all" keeps every version, named with "(Version n.0)" before the
            // last extension; "recent" with 2 keeps versions 2 and 3; "type" keeps only the
            // current a.txt, since a.txt.old ends in ".old"; "date" keeps nothing yet still
            // completes.
            filter.SetIncludeVersionCheck(strCase == "all" || strCase == "recent");
            filter.SetAllVersionsCheck(strCase == "all");
            filter.SetIncludeMostRecentVersionsCheck(strCase == "recent");
            filter.SetNumberOfRecentVersions(2);
            filter.SetFileTypeCheck(strCase == "type");
            filter.SetIncludeFileType(".txt");
            filter.SetDateModificationCheck(strCase == "date");
            if (strCase == "date")
                filter.SetStartDate(DateTime.Now.AddHours(1));
            CBackupSession session = RunJob(WriteJob(filter, LocalDestination(), Folder("docs/", DownloadType.DownloadCurrentFolderOnly)), Licence());
            Assert.Equal(strTree, Tree(Out()));
            Assert.Equal("Completed", session.BackupStatus);
        }

        // A backup that would pass the licence's storage limit stops there.
        [Fact]
        public void StorageLimitStopsTheBackup()
        {
            Put("a.txt", "small");
            // 2000 bytes passes the "1 KB" limit; S3 lists keys in order, so a.txt is copied
            // before b.txt stops the run.
            Put("b.txt", new string('x', 2000));
            CProjectJobId ids = WriteJob(Filter(), LocalDestination(), Bucket(DownloadType.DownloadWithFullHierarchy));
            CBackupSession session = RunJob(ids, Licence("1 KB"));
            Assert.Equal("B/a.txt=small", Tree(Out()));
            // The run ends "Completed with error" with the limit as its remark, and the single
            // summary folder takes that remark as its status.
            Assert.Equal(new[] { "Completed with error", "License Limit Exceeded" }, new[] { session.BackupStatus, session.Remark });
            Assert.Equal("License Limit Exceeded", new CReadWriteBackupSummary().ReadBackupSummary(ids.m_strProjectId, ids.m_strJobId, session.BackupSessionId).Single().Status);
        }

        // As the scheduled task runs it: mono TrackerEXE.exe "project,job,logflag,temp".
        static Process StartTracker(CProjectJobId ids)
        {
            string strExe = Path.Combine(Path.GetDirectoryName(typeof(CStartBackup).Assembly.Location), "TrackerEXE.exe");
            // One quoted argument: project, job, log flag 1 and the temp path, joined by commas.
            return Process.Start(new ProcessStartInfo("mono", "\"" + strExe + "\" \"" + ids.m_strProjectId + "," + ids.m_strJobId + ",1," + Path.GetTempPath() + "\"") { UseShellExecute = false });
        }

        static List<string> Sessions(CProjectJobId ids)
        {
            var sessions = new List<CBackupSession>();
            new CReadWriteJobHistory().ReadJobHistory(sessions, ids.m_strProjectId, ids.m_strJobId);
            // "id status remark", so an empty remark leaves a trailing space.
            return sessions.Select(s => s.BackupSessionId + " " + s.BackupStatus + " " + s.Remark).ToList();
        }

        // The next start marks the session a crash left "Running"; the worker then stops at the licence check (the stand-in refuses).
        [Fact]
        public void TrackerMarksTheInterruptedSessionAndTheWorkerRefusesWithoutLicence()
        {
            Put("a.txt", "a");
            CProjectJobId ids = WriteJob(Filter(), LocalDestination(), Bucket(DownloadType.DownloadWithFullHierarchy));
            var history = new CReadWriteJobHistory();
            // A session left "Running" with the next id before the tracker starts; the tracker
            // marks it, and the worker's own run becomes session 2.
            history.WriteJobHistory(new CBackupSession { BackupSessionId = history.GetSessionId(ids.m_strProjectId, ids.m_strJobId), BackupStatus = "Running" }, ids.m_strProjectId, ids.m_strJobId, 1);
            Process tracker = StartTracker(ids);
            tracker.WaitForExit();
            Assert.Equal(new[] { "1 Abnormally Terminated ", "2 Failed Failed" }, Sessions(ids));
            Assert.Contains("License Expired", File.ReadAllText(SessionFile(ids, "2", "ErrorLog.txt")));
            // No output folder means nothing was copied.
            Assert.False(Directory.Exists(Path.Combine(m_strRoot, "out")));
        }

        // The worker killed while it runs (exit 137 under Mono): TrackerEXE records the session "Abnormally Terminated".
        [Fact]
        public void TrackerMarksTheSessionWhenTheWorkerIsKilled()
        {
            CProjectJobId ids = WriteJob(Filter(), LocalDestination(), Bucket(DownloadType.DownloadWithFullHierarchy));
            Process tracker = StartTracker(ids);
            Process worker = null;
            while (worker == null && !tracker.HasExited)
            {
                // Scans Linux /proc command lines for the worker carrying this job's id; a process
                // may vanish mid-scan, hence the IOException catch.
                foreach (string strDir in Directory.GetDirectories("/proc").Where(d => char.IsDigit(Path.GetFileName(d)[0])))
                {
                    try
                    {
                        string strCmd = File.ReadAllText(Path.Combine(strDir, "cmdline"));
                        if (strCmd.Contains("CloudBackupScheduler.exe") && strCmd.Contains(ids.m_strJobId))
                            worker = Process.GetProcessById(int.Parse(Path.GetFileName(strDir)));
                    }
                    catch (IOException) { }
                }
            }
            // Once the worker has opened its session (before its licence check ends it).
            string strHistory = CPathHandle.GetJobHistoryPath(ids.m_strProjectId, ids.m_strJobId);
            // Busy-waits until the history shows a Running session or the worker exits on its own.
            while (!worker.HasExited && !(File.Exists(strHistory) && File.ReadAllText(strHistory).Contains("<BackupStatus>Running"))) { }
            worker.Kill();
            tracker.WaitForExit();
            Assert.Equal("1 Abnormally Terminated ", Sessions(ids).Single());
            // After the kill the job is back to Ready.
            Assert.Equal(EnumJobState.Ready, new CReadWriteJobStatus().ReadJobStatus(ids.m_strProjectId, ids.m_strJobId));
        }

        // Pause, resume and stop as the job list writes them to JobStatus.xml while the job runs.
        [Fact]
        public void PauseResumeAndStopReachTheRunningEngine()
        {
            Put("a.txt", "a");
            Put("b/c.txt", "c");
            CProjectJobId ids = WriteJob(Filter(), LocalDestination(), Bucket(DownloadType.DownloadWithFullHierarchy));
            CBackupSession session = null;
            // The run starts with Paused requested, so the engine holds before copying.
            var run = new Thread(() => session = RunJob(ids, Licence(), EnumJobState.Paused));
            run.Start();
            // Waits up to 300 × 100 ms = 30 s for session 1 to show Paused.
            for (int i = 0; i < 300 && !Sessions(ids).Contains("1 Paused "); i++) Thread.Sleep(100);
            // 2.5 s more with an empty tree shows the paused engine copies nothing.
            Thread.Sleep(2500);
            Assert.Equal("", Tree(Out()));
            // Resuming lets the held run finish; Join waits for its session.
            new CReadWriteJobStatus().WriteOrUpdateJobStatus(EnumJobState.Resuming, ids.m_strProjectId, ids.m_strJobId);
            run.Join();
            Assert.Equal(new[] { "Completed", "B/a.txt=a B/b/c.txt=c" }, new[] { session.BackupStatus, Tree(Out()) });

            Directory.Delete(Out(), true);
            // Same job again with Stoping requested: session 2 ends "Aborted By User" with nothing
            // copied.
            session = RunJob(ids, Licence(), EnumJobState.Stoping);
            Assert.Equal(new[] { "Aborted By User", "" }, new[] { session.BackupStatus, Tree(Out()) });
            Assert.Equal(EnumJobState.Ready, new CReadWriteJobStatus().ReadJobStatus(ids.m_strProjectId, ids.m_strJobId));
        }

        // Through the cloud engine: to S3 (one file above the 50 MB multipart size), to Azure (the stand-in server).
        [Theory]
        [InlineData(EnumDestinationType.BackupToAWSS3, 50 * 1024 * 1024 + 5)]
        [InlineData(EnumDestinationType.backupToAzureBlobStorage, 10)]
        public void BucketIsBackedUpToACloudDestination(EnumDestinationType type, int nSize)
        {
            // S3 gets 50 MB + 5 bytes, above the multipart size; Azure gets 10 bytes.
            byte[] big = new byte[nSize];
            new Random(2).NextBytes(big);
            m_s3.PutObjectAsync(new PutObjectRequest { BucketName = m_strBucket, Key = "docs/big.bin", InputStream = new MemoryStream(big) }).Wait();
            Put("top.txt", "top");
            var destination = new CCloudDestination();
            destination.SetDetinationType(type);
            Func<string, byte[]> read;
            if (type == EnumDestinationType.BackupToAWSS3)
            {
                string strTarget = "dst-" + m_strBucket;
                m_s3.PutBucketAsync(strTarget).Wait();
                var bucket = new CS3Object();
                bucket.SetName(strTarget); bucket.SetTypeString("Bucket");
                destination.SetCloudCredential(Credential()); destination.SetCloudObject(bucket); destination.SetDestinationPath(strTarget + ":/backups");
                // Reads a key under "backups/" in the target bucket, the folder the destination
                // path names.
                read = strKey => { var stream = new MemoryStream(); m_s3.GetObjectAsync(strTarget, "backups/" + strKey).Result.ResponseStream.CopyTo(stream); return stream.ToArray(); };
            }
            else
            {
                string strAccount = m_azure.NewAccount();
                var container = new CAzureBlobObject();
                container.SetStorageAccountName(strAccount); container.SetContainerName("backup"); container.SetName("backup"); container.SetPath(""); container.SetTypeString("Container");
                destination.SetCloudCredential(AzureServerFixture.Credential()); destination.SetCloudObject(container); destination.SetDestinationPath("backup:/backups");
                // Reads the blob from the local server's data folder under container backup.
                read = strKey => File.ReadAllBytes(Path.Combine(m_azure.DataFolder, "azure", "subscriptions", "sub1", strAccount, "backup", "backups", strKey));
            }
            CProjectJobId ids = WriteJob(Filter(), destination, Bucket(DownloadType.DownloadWithFullHierarchy));
            CBackupSession session = RunJob(ids, Licence());
            // Session "1" has two folders: the bucket root and docs.
            Assert.Equal(new[] { "Completed", "Completed" }, new CReadWriteBackupSummary().ReadBackupSummary(ids.m_strProjectId, ids.m_strJobId, "1").Select(f => f.Status));
            // The folder prefix differs by destination: "AWSBackup-" for S3, lower-case
            // "awsbackup-" for Azure, then the stamp and the source bucket.
            string strFolder = (type == EnumDestinationType.BackupToAWSS3 ? "AWSBackup-" : "awsbackup-") + Stamp + "/" + m_strBucket + "/";
            Assert.Equal(new[] { "Completed", "2" }, new[] { session.BackupStatus, session.TotalSuccessFileCount });
            Assert.Equal("top", System.Text.Encoding.UTF8.GetString(read(strFolder + "top.txt")));
            // Byte-for-byte comparison of the large object.
            Assert.True(big.SequenceEqual(read(strFolder + "docs/big.bin")));
        }
    }
}
