/*
 * Tests the Azure Blob module end to end against a local cloud server process that
 * AzureServerFixture starts once for the test class. The server's data sits in a temporary folder,
 * and the Azure login, management and blob host URLs point at it through environment variables.
 * Each test makes its own storage account by writing blob files straight into that folder. It then
 * drives the real connection, enumerator, backup engines and destination classes, and checks the
 * results by reading files back from disk. Shared helpers build credentials, licence validators,
 * container objects and filters, so each test states only what differs.
 */
using AzureBlobImplementation;
using CloudInterfaces;
using DestinationImplementation;
using ProjectAttributes;
using ReadWriteXml;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace Tests
{
    // The local cloud stand-in server on a free port, its data in a temp folder, the Azure hosts pointed at it.
    public class AzureServerFixture : IDisposable
    {
        /// <summary>
        /// Public so tests can read what the server stores; blobs live at
        /// azure/subscriptions/sub1/&lt;account&gt;/&lt;container&gt;/&lt;blob path&gt;, the layout
        /// NewAccount writes and the assertions read back.
        /// </summary>
        public string DataFolder = Path.Combine(Path.GetTempPath(), "azure-" + Guid.NewGuid().ToString("N"));
        private Process m_server;

        public AzureServerFixture()
        {
            Directory.CreateDirectory(Path.Combine(DataFolder, "azure"));
            // The server's list of accepted logins; Credential()'s defaults match its single
            // entry, and the failing sign-in cases each change one of these three values.
            File.WriteAllText(Path.Combine(DataFolder, "azure", "credentials.json"), "[{\"tenantId\":\"tenant1\",\"clientId\":\"client1\",\"clientSecret\":\"secret1\",\"subscriptionId\":\"sub1\"}]");
            // Services.StartCloudServer hands back the process, kept so Dispose can kill it, and
            // the server's base URL through the out parameter.
            m_server = Services.StartCloudServer(DataFolder, out string strUrl);
            string strHost = strUrl + "/azure/";
            // Environment variables are process-wide, so they are set once in the fixture's
            // constructor, before any test of the class runs; the blob URL stays an unformatted
            // {0} template.
            Environment.SetEnvironmentVariable("AZURE_LOGIN_HOST_URL", strHost + "login/");
            Environment.SetEnvironmentVariable("AZURE_MANAGEMENT_HOST_URL", strHost + "management/");
            Environment.SetEnvironmentVariable("AZURE_BLOB_HOST_URL", strHost + "blob/{0}/");
        }

        // A new storage account holding the given blobs (name → content); returns its name.
        public string NewAccount(params string[] blobs)
        {
            // Twelve hex characters of a fresh GUID make a 16-character name unique to each call,
            // so tests sharing the server never see each other's blobs.
            string strAccount = "acct" + Guid.NewGuid().ToString("N").Substring(0, 12);
            // Arguments come in pairs: path at an even index, content at the next; an odd count
            // throws on blobs[i + 1] for the last path.
            for (int i = 0; i < blobs.Length; i += 2)
            {
                // A blob path's first segment becomes the container folder and the rest nested
                // folders, e.g. "photos/2024/trip/beach.jpg" gives container photos, folders 2024
                // and trip, file beach.jpg.
                string strFile = Path.Combine(DataFolder, "azure", "subscriptions", "sub1", strAccount, blobs[i]);
                Directory.CreateDirectory(Path.GetDirectoryName(strFile));
                File.WriteAllText(strFile, blobs[i + 1]);
            }
            // Made after the loop so an account with no blobs still exists, as in NewAccount()
            // with no arguments.
            Directory.CreateDirectory(Path.Combine(DataFolder, "azure", "subscriptions", "sub1", strAccount));
            return strAccount;
        }

        /// <summary>
        /// Defaults match the credentials file; the subscription is fixed to the sub1 folder the
        /// data layout uses.
        /// </summary>
        public static CAzureBlobCredential Credential(string strSecret = "secret1", string strClient = "client1", string strTenant = "tenant1")
        {
            CAzureBlobCredential credential = new CAzureBlobCredential();
            credential.SetTenantId(strTenant);
            credential.SetClientId(strClient);
            credential.SetClientSecret(strSecret);
            credential.SetSubScriptionid("sub1");
            return credential;
        }

        public void Dispose()
        {
            // The server is stopped first, then every account made by the class's tests is removed
            // with the data folder.
            m_server.Kill();
            Directory.Delete(DataFolder, true);
        }
    }

    /// <summary>
    /// IClassFixture gives all tests of the class one shared server, so account listings also hold
    /// other tests' accounts.
    /// </summary>
    public class AzureTests : IClassFixture<AzureServerFixture>
    {
        private readonly AzureServerFixture m_server;

        public AzureTests(AzureServerFixture server)
        {
            m_server = server;
        }

        /// <summary>
        /// Each wrong value gives its own message, trailing space included; the exact string is
        /// compared, and a correct sign-in leaves the error empty.
        /// </summary>
        [Theory]
        [InlineData("secret1", "client1", "tenant1", true, "")]
        [InlineData("wrong", "client1", "tenant1", false, "Error: Invalid Client Secret ")]
        [InlineData("secret1", "nobody", "tenant1", false, "Error: Invalid Client ID ")]
        [InlineData("secret1", "client1", "elsewhere", false, "Error: Invalid Tenant ID ")]
        public void SignInNeedsTheRightTenantClientAndSecret(string strSecret, string strClient, string strTenant, bool bConnected, string strMessage)
        {
            CAzureBlobCredential credential = AzureServerFixture.Credential(strSecret, strClient, strTenant);
            credential.SetIsForStorageAccount(true);
            string strErr = "";
            // Connect returns success as a bool and reports failure through the ref string.
            Assert.Equal(bConnected, new CAzureBlobConnection().Connect(credential, ref strErr, 10));
            Assert.Equal(strMessage, strErr);
        }

        [Fact]
        public void BrowseListsAccountContainerNestedFolderAndBlob()
        {
            // Two blobs in container photos: one three levels down, one directly in the container,
            // so each browse step has exactly one folder to follow.
            string strAccount = m_server.NewAccount("photos/2024/trip/beach.jpg", "sand", "photos/index.txt", "i");
            CAzureBlobCredential credential = AzureServerFixture.Credential();
            credential.SetIsForStorageAccount(true);
            CAzureBlobConnection connection = new CAzureBlobConnection();
            string strErr = "";
            Assert.True(connection.Connect(credential, ref strErr, 10));
            CAzureBlobObjectEnumrator enumerator = new CAzureBlobObjectEnumrator();
            List<ICloudObject> accounts = new List<ICloudObject>(), containers = new List<ICloudObject>(), folders = new List<ICloudObject>(), subFolders = new List<ICloudObject>(), files = new List<ICloudObject>();

            Assert.True(enumerator.GetRootObjectList(connection, accounts, ref strErr));
            // Found by name because the shared server also lists accounts made by other tests.
            ICloudObject account = accounts.Single(a => a.GetName() == strAccount);
            Assert.True(enumerator.GetSubFolderObjectList(connection, account, containers, ref strErr));
            Assert.Equal("photos", containers.Single().GetName());
            // index.txt is a file, not a folder, so the container yields only the folder 2024 and
            // Single holds.
            Assert.True(enumerator.GetSubFolderObjectList(connection, containers[0], folders, ref strErr));
            Assert.Equal("2024", folders.Single().GetName());
            Assert.True(enumerator.GetSubFolderObjectList(connection, folders[0], subFolders, ref strErr));
            Assert.True(enumerator.GetFileObjectList(connection, subFolders.Single(), files, ref strErr));
            // Passes only when the name is exactly "trip".
            Assert.Equal("trip/", subFolders[0].GetName() + "/");
            // The path is relative to the container: the container name is not part of it.
            Assert.Equal(new[] { "2024/trip/beach.jpg" }, files.Select(f => f.GetPath()));
            // Four is the byte length of the content "sand".
            Assert.Equal(4, files[0].GetSize());
        }

        // The job's credential as CAzureBlobJobObjectFactory reads it (not for storage accounts), connected as CStartBackup does.
        private static CAzureBlobConnection JobConnection()
        {
            CAzureBlobCredential credential = AzureServerFixture.Credential();
            // Credential() sets the subscription, so it is cleared again here; Connect's result is
            // ignored and a failed connection shows up later in the backup results.
            credential.SetSubScriptionid(null);
            CAzureBlobConnection connection = new CAzureBlobConnection();
            string strErr = "";
            connection.Connect(credential, ref strErr, 10);
            return connection;
        }

        private static CLicenseValidator Licence(EnumSoftwareversionId version, string strSize)
        {
            // The size string sets the storage limit the engine enforces: "1 GB" lets the tests
            // through, "1 KB" stops a 2048-byte blob.
            return new CLicenseValidator(new ModuleWiseLicenseDetails
            {
                m_strModuleName = CProjectAttribute.GetObject().GetAzureBlobModuleName(),
                m_iSoftwareVersion = (int)version,
                m_iLicenseStatus = (int)EnumLicenseStatus.NormalWorking,
                m_strLicenseID = Guid.NewGuid().ToString(),
                m_strSizeWithType = strSize
            }, "{" + Guid.NewGuid() + "}");
        }

        /// <summary>
        /// A container as a browse result: empty path, name and container name equal, and the check
        /// state decides whether subfolders are included.
        /// </summary>
        private static CAzureBlobObject Container(string strAccount, string strContainer, DownloadType downloadType)
        {
            CAzureBlobObject container = new CAzureBlobObject();
            container.SetStorageAccountName(strAccount);
            container.SetContainerName(strContainer);
            container.SetName(strContainer);
            container.SetPath("");
            container.SetTypeString("Container");
            container.SetCheckState(downloadType);
            return container;
        }

        private static CMigrationFilter Filter()
        {
            // A fresh filter each call, since tests change it before use.
            CMigrationFilter filter = new CMigrationFilter();
            filter.SetTimeOut(2);
            return filter;
        }

        // Demo licence; full hierarchy or this folder only; include ".txt".
        [Theory]
        [InlineData(DownloadType.DownloadWithFullHierarchy, new[] { "c/a.txt", "c/docs/x.txt", "c/docs/2024/y.txt" })]
        [InlineData(DownloadType.DownloadCurrentFolderOnly, new[] { "c/a.txt" })]
        public void BackupToLocalFolderKeepsFoldersAndFileTypeFilter(DownloadType downloadType, string[] expected)
        {
            // Three .txt blobs across three levels and two .jpg; with the .txt filter the full
            // hierarchy keeps three files and the current-folder case only c/a.txt.
            string strAccount = m_server.NewAccount("c/a.txt", "A", "c/b.jpg", "B", "c/docs/x.txt", "X", "c/docs/2024/y.txt", "Y", "c/docs/2024/z.jpg", "Z");
            string strDestination = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string strProject = Guid.NewGuid().ToString(), strJob = Guid.NewGuid().ToString(), strErr = "";
            CMigrationFilter filter = Filter();
            filter.SetFileTypeCheck(true);
            filter.SetIncludeFileType(".txt");
            filter.SetExcludeFileType("");
            CSessionInfo session = new CSessionInfo();
            bool bIsPaused = false;

            // The checks below read the output right away, so they rely on StartBackup returning
            // only after the copy ends.
            new CAzureBlobBackupEngine().StartBackup(JobConnection(), new List<ICloudObject> { Container(strAccount, "c", downloadType) }, filter, strDestination, strProject, strJob, 1, ref bIsPaused, "1",
                Licence(EnumSoftwareversionId.DemoLicense, "1 GB"), new CancellationTokenSource(), ref strErr, session);

            string strRoot = Path.Combine(strDestination, strAccount);
            // Files land under destination/account/container/...; relative paths are sorted and
            // use '/' so the comparison holds on any platform.
            Assert.Equal(expected.OrderBy(s => s), Directory.GetFiles(strRoot, "*", SearchOption.AllDirectories).Select(f => f.Substring(strRoot.Length + 1).Replace('\\', '/')).OrderBy(s => s));
            Assert.Equal("A", File.ReadAllText(Path.Combine(strRoot, "c", "a.txt")));
            // The success count equals the files copied: three or one.
            Assert.Equal(expected.Length, session.lTotalSuccessFileCount);
            // The summary is read with the same "1" passed to StartBackup.
            Assert.All(new CReadWriteBackupSummary().ReadBackupSummary(strProject, strJob, "1"), folder => Assert.Equal("Completed", folder.Status));
            Directory.Delete(strDestination, true);
        }

        [Fact]
        public void BackupStopsAtTheLicensedStorage()
        {
            // 2048 bytes against the "1 KB" licence below.
            string strAccount = m_server.NewAccount("c/big.txt", new string('b', 2048));
            string strDestination = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()), strErr = "";
            bool bIsPaused = false;
            new CAzureBlobBackupEngine().StartBackup(JobConnection(), new List<ICloudObject> { Container(strAccount, "c", DownloadType.DownloadWithFullHierarchy) }, Filter(), strDestination,
                Guid.NewGuid().ToString(), Guid.NewGuid().ToString(), 1, ref bIsPaused, "0", Licence(EnumSoftwareversionId.FullLicense, "1 KB"), new CancellationTokenSource(), ref strErr, new CSessionInfo());
            Assert.Equal("License Limit Exceeded", strErr);
            // The engine stops before writing the blob at all.
            Assert.False(File.Exists(Path.Combine(strDestination, strAccount, "c", "big.txt")));
        }

        // A small file goes up with Put Blob, one larger than a block in blocks; each is read back; the second upload keeps the first as a version.
        [Fact]
        public void UploadThroughTheDestinationAndBackUpTheMostRecentVersion()
        {
            string strAccount = m_server.NewAccount();
            CAzureBlobObject destination = Container(strAccount, "backup", DownloadType.DownloadWithFullHierarchy);
            string strFile = Path.GetTempFileName(), strErr = "", strPath = "Azure:backup/run";
            // Seeded Random(1), so the same bytes each run; the extra 7 bytes leave a partial last
            // block.
            byte[] large = new byte[9 * 1024 * 1024 + 7];
            new Random(1).NextBytes(large);
            bool bIsPaused = false;
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            // The path goes by ref and the call's result must be non-null for the upload folder to
            // count as made.
            Assert.NotNull(new CAzureDestinationImplementation(AzureServerFixture.Credential()).CreateDirectory(ref strPath, destination, null, Filter(), ref strErr, "p", "j", "1", cancellationTokenSource));
            foreach (byte[] content in new[] { Encoding.UTF8.GetBytes("small"), large })
            {
                File.WriteAllBytes(strFile, content);
                Assert.NotNull(new CAzureDestinationImplementation(AzureServerFixture.Credential()).CreateFile("Azure:backup/run/f.bin", destination, strFile, Filter(), ref strErr, "p", "j", "1", ref bIsPaused, cancellationTokenSource));
                // Read straight from the server's folder: the second upload must replace the
                // stored content with the large bytes.
                Assert.Equal(content, File.ReadAllBytes(Path.Combine(m_server.DataFolder, "azure", "subscriptions", "sub1", strAccount, "backup", "run", "f.bin")));
                Thread.Sleep(20);
            }

            CMigrationFilter filter = Filter();
            filter.SetIncludeVersionCheck(true);
            filter.SetAllVersionsCheck(false);
            // Only the newest version: of the two uploads that is the large one, saved as
            // "(Version 2.0)" before the extension, and no other file.
            filter.SetNumberOfRecentVersions(1);
            string strDestination = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            new CAzureBlobBackupEngine().StartBackup(JobConnection(), new List<ICloudObject> { destination }, filter, strDestination, Guid.NewGuid().ToString(), Guid.NewGuid().ToString(), 1, ref bIsPaused, "0",
                Licence(EnumSoftwareversionId.DemoLicense, "1 GB"), cancellationTokenSource, ref strErr, new CSessionInfo());
            Assert.Equal(new[] { "f(Version 2.0).bin" }, Directory.GetFiles(Path.Combine(strDestination, strAccount, "backup", "run")).Select(Path.GetFileName));
            Assert.Equal(large, File.ReadAllBytes(Path.Combine(strDestination, strAccount, "backup", "run", "f(Version 2.0).bin")));
            Directory.Delete(strDestination, true);
            File.Delete(strFile);
        }

        [Fact]
        public void BackupToAzureDestinationUploadsEveryBlob()
        {
            string strSource = m_server.NewAccount("c/a.txt", "A", "c/docs/x.txt", "X");
            // The target account already holds keep.txt, so the backup writes beside existing
            // blobs.
            string strTarget = m_server.NewAccount("target/keep.txt", "K");
            CCloudDestination destination = new CCloudDestination();
            destination.SetCloudCredential(AzureServerFixture.Credential());
            destination.SetCloudObject(Container(strTarget, "target", DownloadType.DownloadWithFullHierarchy));
            destination.SetDestinationPath("Azure:target/AzureBlobStorageBackup-1");
            destination.SetDetinationType(EnumDestinationType.backupToAzureBlobStorage);
            string strErr = "";
            CSessionInfo session = new CSessionInfo();

            new CAzureBlobBackupEngineForCloudDestination().StartBackup(JobConnection(), new List<ICloudObject> { Container(strSource, "c", DownloadType.DownloadWithFullHierarchy) }, Filter(), destination,
                Guid.NewGuid().ToString(), Guid.NewGuid().ToString(), 1, "0", Licence(EnumSoftwareversionId.DemoLicense, "1 GB"), ref strErr, session, Path.GetTempPath());

            // Output lands under the destination folder, then the source account, then its
            // container: target/AzureBlobStorageBackup-1/<source account>/c.
            string strRoot = Path.Combine(m_server.DataFolder, "azure", "subscriptions", "sub1", strTarget, "target", "AzureBlobStorageBackup-1", strSource, "c");
            Assert.Equal("A", File.ReadAllText(Path.Combine(strRoot, "a.txt")));
            Assert.Equal("X", File.ReadAllText(Path.Combine(strRoot, "docs", "x.txt")));
            // Two blobs in the source: a.txt and docs/x.txt.
            Assert.Equal(2, session.lTotalSuccessFileCount);
        }
    }
}
