/*
 * Runs a Salesforce backup against a local server whose org the constructor writes to disk: an
 * Account with an inline image and a linked file, the ContentVersion behind that file, a custom
 * field, an Apex class and a report in a folder. Backup repeats the backend's start sequence,
 * calling CSFStartBackup's non-public steps by reflection around
 * CSalesForceBackupEngine.StartBackup. The tests then read the files written, the status in
 * BackUpInfo.xml and the session in the job history. One test restores the result through the
 * wizard helpers of SalesforceRestoreTests into a second org; others cover sign-in, stopping while
 * paused, the backend executable and a failed sign-in.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using CloudInterfaces;
using ReadWriteXml;
using SalesForceImplementaion;
using SalesForceRestore;
using Xunit;

namespace Tests
{
    // Salesforce backup against the stand-in server, which the test starts from bin/ on a free port.
    public class SalesforceBackupTests : IDisposable
    {
        /// <summary>
        /// Record ids shared by the JSON the constructor writes and by the assertions: Version
        /// names the ContentVersion's content file, Document becomes the prefix of its backed-up
        /// file name, and Folder is both the report folder's Id and the report's OwnerId.
        /// </summary>
        const string Account = "001000000000001AAA", Version = "068000000000001AAA", Document = "069000000000001AAA", Folder = "00l000000000001AAA";
        /// <summary>
        /// Data root the server serves; StartServer adds salesforce/credentials.json to it.
        /// </summary>
        readonly string m_strData = Path.Combine(Path.GetTempPath(), "sfdata_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Backup destination that WriteJob puts into each job; only a backup creates it, which is
        /// why Dispose checks that it exists and the licence test expects it to be absent.
        /// </summary>
        readonly string m_strDest = Path.Combine(Path.GetTempPath(), "sfdest_" + Guid.NewGuid().ToString("N"));
        readonly Process m_server;
        readonly string m_strUrl;

        public SalesforceBackupTests()
        {
            string sf = Path.Combine(m_strData, "salesforce");
            // Listing ContentDocumentLink as a child relationship gives the backup file links to
            // collect for Account records, later found in Configuration/ContentDocumentlink.csv;
            // Active__c is a custom boolean that must come back in the restored record.
            Write(sf, "sobjects/Account/describe.json", "{'name':'Account','keyPrefix':'001','queryable':true,'createable':true,'updateable':true,'childRelationships':[{'childSObject':'ContentDocumentLink'}],'fields':["
                + "{'name':'Id','type':'id'},{'name':'Name','type':'string','createable':true,'updateable':true},{'name':'Description','type':'textarea','createable':true,'updateable':true},{'name':'Active__c','type':'boolean','custom':true,'createable':true,'updateable':true}]}");
            // In the C# literal each \\\" becomes \" in the text, so the attribute quotes stay
            // escaped inside the JSON string after Write swaps single quotes for double ones. The
            // img refid and alt name the saved image: refid 0EM000000000001 with alt logo.png
            // gives Images/0EM000000000001_logo.png.
            Write(sf, "sobjects/Account/records/" + Account + ".json", "{'Id':'" + Account + "','Name':'Acme','Description':'<p><img src=\\\"http://x/servlet/rtaImage?eid=1&amp;refid=0EM000000000001\\\" alt=\\\"logo.png\\\"></img></p>','Active__c':true}");
            Write(sf, "sobjects/Account/images/" + Account + "/Description/0EM000000000001", "PNGDATA");
            // Each name in the comma list becomes a createable string field, so Title gives
            // ,{'name':'Title','type':'string','createable':true}; VersionData is the base64 field
            // whose record value is a path to the content.
            Write(sf, "sobjects/ContentVersion/describe.json", "{'name':'ContentVersion','keyPrefix':'068','queryable':true,'createable':true,'updateable':true,'childRelationships':[],'fields':["
                + "{'name':'Id','type':'id'},{'name':'VersionData','type':'base64'}" + string.Concat("Title,PathOnClient,Description,OwnerId,ContentLocation,SharingPrivacy,SharingOption,ContentDocumentId".Split(',').Select(x => ",{'name':'" + x + "','type':'string','createable':true}")) + "]}");
            // The backup saves the content found at VersionData as ContentDocumentId plus _ plus
            // PathOnClient, which is the Document + "_notes.txt" file asserted later.
            Write(sf, "sobjects/ContentVersion/records/" + Version + ".json", "{'Id':'" + Version + "','Title':'notes','PathOnClient':'notes.txt','OwnerId':'005000000000001AAA','ContentLocation':'S','SharingPrivacy':'N','SharingOption':'A','ContentDocumentId':'" + Document + "','VersionData':'/services/data/v60.0/sobjects/ContentVersion/" + Version + "/VersionData'}");
            Write(sf, "sobjects/ContentVersion/files/" + Version, "file body");
            Write(sf, "tooling/CustomField/records/00N000000000001AAA.json", "{'Id':'00N000000000001AAA','DeveloperName':'Active','TableEnumOrId':'Account','FullName':'Account.Active__c','Metadata':{'type':'Checkbox','required':false}}");
            Write(sf, "sobjects/ContentDocumentLink/describe.json", "{'name':'ContentDocumentLink','queryable':true,'createable':true,'updateable':false,'childRelationships':[],'fields':["
                + "{'name':'Id','type':'id'},{'name':'LinkedEntityId','type':'reference'},{'name':'ContentDocumentId','type':'reference'},{'name':'IsDeleted','type':'boolean'},{'name':'SystemModstamp','type':'datetime'},{'name':'ShareType','type':'picklist'},{'name':'Visibility','type':'picklist'}]}");
            // Links the Account to the ContentVersion's document, so the backup lists the Account
            // id, and a restore must point the link at the Account's new id.
            Write(sf, "sobjects/ContentDocumentLink/records/06A000000000001AAA.json", "{'Id':'06A000000000001AAA','LinkedEntityId':'" + Account + "','ContentDocumentId':'" + Document + "','IsDeleted':false,'ShareType':'V','Visibility':'AllUsers'}");
            Write(sf, "metadata/ApexClass/Hello.xml", "<ApexClass xmlns=\"http://soap.sforce.com/2006/04/metadata\"><fullName>Hello</fullName><apiVersion>60.0</apiVersion><status>Active</status></ApexClass>");
            Write(sf, "sobjects/Folder/records/" + Folder + ".json", "{'Id':'" + Folder + "','Name':'Sales','DeveloperName':'Sales','AccessType':'Public','IsReadonly':false,'Type':'Report'}");
            Write(sf, "sobjects/Report/records/00O000000000001AAA.json", "{'Id':'00O000000000001AAA','OwnerId':'" + Folder + "','Name':'Pipeline','DeveloperName':'Pipeline','FolderName':'Sales','Format':'Tabular'}");
            Write(sf, "analytics/reports/00O000000000001AAA.json", "{'reportMetadata':{'id':'00O000000000001AAA','name':'Pipeline','developerName':'Pipeline','folderId':'" + Folder + "'}}");
            m_server = SalesforceRestoreTests.StartServer(m_strData, out m_strUrl);
        }

        public void Dispose()
        {
            // xUnit makes a new instance for each test and disposes of it afterwards, so each test
            // gets its own server, org folder and destination.
            m_server.Kill();
            Directory.Delete(m_strData, true);
            if (Directory.Exists(m_strDest))
                Directory.Delete(m_strDest, true);
        }

        static void Write(string strRoot, string strFile, string strText)
        {
            string strPath = Path.Combine(strRoot, strFile);
            Directory.CreateDirectory(Path.GetDirectoryName(strPath));
            // Only .json text has every single quote swapped for a double quote, which lets the
            // JSON above be written without escapes; JSON given here must therefore hold no
            // apostrophe in its values. Other files keep their text as given.
            File.WriteAllText(strPath, strFile.EndsWith(".json") ? strText.Replace('\'', '"') : strText);
        }

        /// <summary>
        /// The server's credentials.json accepts client id cid with the secret "secret", so only
        /// that secret signs in.
        /// </summary>
        CSalesForceCredtionals Credentials(string strSecret)
        {
            CSalesForceCredtionals cred = new CSalesForceCredtionals();
            cred.SetClientId("cid");
            cred.SetClientSecret(strSecret);
            cred.SetDomainUrl(m_strUrl);
            return cred;
        }

        /// <summary>
        /// Right secret: connected, no error. Wrong secret: the server's refusal text. A domain
        /// that answers with an HTML page: the JSON parser's message about the leading &lt;. Only a
        /// success leaves an access token.
        /// </summary>
        [Theory]
        [InlineData("secret", true, "", false)]
        [InlineData("wrong", false, "Error: Invalid Client Secret", false)]
        [InlineData("secret", false, "Unexpected character encountered while parsing value: <. Path '', line 0, position 0.", true)]
        public void SignInTakesOnlyTheRightSecret(string strSecret, bool bExpected, string strExpectedError, bool bWebPage)
        {
            CSalesForceConnection connection = new CSalesForceConnection();
            CSalesForceCredtionals credentials = Credentials(strSecret);
            if (bWebPage)
                credentials.SetDomainUrl(SalesforceRestoreTests.WebPage());
            string strError = "";
            Assert.Equal(bExpected, connection.Connect(credentials, ref strError, 10));
            Assert.Equal(strExpectedError, strError);
            Assert.Equal(bExpected, connection.GetAccessToken() != "");
        }

        // What CSFStartBackup.StartBackup does once ValidateLicense passes (its private steps by reflection),
        // behind a licence the test builds.
        string Backup(string strProject, string strJob, bool bPaused, int nStopAfter)
        {
            // A full, normally working licence for the Salesforce module; CheckForFullValid must
            // accept it before the backend steps run.
            ModuleWiseLicenseDetails licence = new ModuleWiseLicenseDetails { m_strModuleName = ProjectAttributes.CProjectAttribute.GetObject().GetSalesforceModuleName(), m_iSoftwareVersion = (int)EnumSoftwareversionId.FullLicense, m_iLicenseStatus = (int)EnumLicenseStatus.NormalWorking };
            string strError = "", strErrmessage = "";
            Assert.True(new CLicenseValidator(licence, ProjectAttributes.CProjectAttribute.GetObject().GetSalesforceModuleGuid()).CheckForFullValid(ref strError));
            // Type.GetType returns null when the assembly-qualified name does not resolve, and
            // CreateInstance then throws; true lets a non-public constructor be used.
            object start = Activator.CreateInstance(Type.GetType("SalesForceBAckendExe.CSFStartBackup, SalesForceBackendExe"), true);
            // Records session "1" as started; Session later expects it to be the only session in
            // the history.
            Invoke(start, "AddSessionDetailInFile", strProject, strJob, "1", DateTime.Now.ToString());
            // The JobInfo.xml path; the factory reads the sign-in details and the destination back
            // out of it.
            string strJobInfo = WriteJob(strProject, strJob);
            CSalesForceJobFactory factory = new CSalesForceJobFactory(null);
            CSalesForceConnection connection = new CSalesForceConnection();
            Assert.True(connection.Connect(factory.ReadCredtionals(strJobInfo), ref strError, 10));
            string strBackup = Path.Combine(((CSalesForceDestinationPath)factory.ReadDestination(strJobInfo)).m_DestinationPath, "Salesforce_Backup1_1_2025_1_1_1");
            CSessionInfo session = new CSessionInfo();
            // The delay is in milliseconds: -1 never cancels, while 200 cancels the run 200 ms
            // after this line.
            CancellationTokenSource cancel = new CancellationTokenSource(nStopAfter);
            // bPaused goes by ref, so the engine reads the caller's flag; its error text comes
            // back in strErrmessage, and session is handed on to the closing step.
            new CSalesForceBackupEngine().StartBackup(connection, new List<ICloudObject>(), null, strBackup, strProject, strJob, 1, ref bPaused, "1", null, cancel, ref strErrmessage, session);
            // The engine's error text goes into the instance's non-public StrErromessage field
            // before the closing steps, as the sign-in-failure test does with the connection
            // error.
            start.GetType().GetField("StrErromessage", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(start, strErrmessage);
            // Writes the backup's status into Configuration/BackUpInfo.xml: Completed after a full
            // run, Partially Completed after the paused run is stopped.
            Invoke(start, "CheckBaackUpDetails", cancel, strErrmessage, strProject, "1", strJob, strBackup, "1_1_2025_1_1_1");
            // Writes the session's end and status to the job history; false here, true in the
            // sign-in-failure test, whose session ends Failed.
            Invoke(start, "UpdateJobAndSessionStatusAfterCompletion", strProject, strJob, "1", DateTime.Now.ToString(), false, session);
            return strBackup;
        }

        [Fact]
        public void BackupBehindLicenceWritesDataFilesImagesLinksMetadataAndSession()
        {
            string strProject = Guid.NewGuid().ToString(), strJob = Guid.NewGuid().ToString();
            string strBackup = Backup(strProject, strJob, false, -1);
            string strData = Path.Combine(strBackup, "Data");
            Assert.Contains("Acme", File.ReadAllText(Path.Combine(strData, "Account", "Account.csv")));
            Assert.Contains("\"Active__c\"", File.ReadAllText(Path.Combine(strData, "Account", "Account_ObjectDescribe.json")));
            // Saved as refid_alt, taken from the img tag in Description.
            Assert.Equal("PNGDATA", File.ReadAllText(Path.Combine(strData, "Account", "Images", "0EM000000000001_logo.png")));
            // The content file is named by its ContentDocumentId and PathOnClient, not by the
            // version Id.
            Assert.Equal("file body", File.ReadAllText(Path.Combine(strData, "ContentVersion", Document + "_notes.txt")));
            Assert.True(File.Exists(Path.Combine(strData, "ContentDocumentLink", "ContentDocumentLink_ObjectDescribe.json")));
            Assert.Contains(Account, File.ReadAllText(Path.Combine(strBackup, "Configuration", "ContentDocumentlink.csv")));
            Assert.Equal("Completed", XDocument.Load(Path.Combine(strBackup, "Configuration", "BackUpInfo.xml")).Root.Element("BackUpDetails").Element("Status").Value);
            Assert.Contains("<fullName>Hello</fullName>", File.ReadAllText(Path.Combine(strBackup, "Metadata", "ApexClass", "Hello.xml")));
            Assert.Contains("\"Sales\"", File.ReadAllText(Path.Combine(strBackup, "Metadata", "reports", "Sales", "Sales_FolderDetails.json")));
            Assert.Contains("Pipeline", File.ReadAllText(Path.Combine(strBackup, "Metadata", "reports", "Sales", "Pipeline.json")));
            CBackupSession recorded = Session(strProject, strJob);
            Assert.Equal("Completed", recorded.BackupStatus);
            Assert.Equal("4", recorded.TotalSuccessFileCount);
            Assert.Equal("0", recorded.TotalFailFileCount);
        }

        [Fact]
        public void BackupRestoresThroughTheRestoreWizardIntoAnEmptyOrg()
        {
            Backup(Guid.NewGuid().ToString(), Guid.NewGuid().ToString(), false, -1);
            string strOrg = Path.Combine(Path.GetTempPath(), "sforg_" + Guid.NewGuid().ToString("N"));
            // Only the describes and the tooling records go into the second org, so it knows the
            // objects and the custom field but holds no records. The relative path drops the data
            // root and its separator.
            foreach (string strFile in Directory.GetFiles(m_strData, "*", SearchOption.AllDirectories).Where(x => x.EndsWith("describe.json") || x.Contains("tooling")))
                Write(strOrg, strFile.Substring(m_strData.Length + 1), File.ReadAllText(strFile));
            Process server = SalesforceRestoreTests.StartServer(strOrg, out string strUrl);
            try
            {
                // m_strDest now holds the backup and serves as the wizard's source folder; the
                // mode is skip existing.
                SFParentWizard wizard = SalesforceRestoreTests.WalkToSignIn(m_strDest, "Data", "m_rbSkipExisting");
                SalesforceRestoreTests.SignInAndRestore(wizard, strUrl, "secret");
                // Total 1, success 1, no update, skip or fail, status success and an empty error.
                Assert.Equal("1,1,0,0,0,success,", SalesforceRestoreTests.Summary(wizard)["Account"]);
                wizard.Dispose();
                Newtonsoft.Json.Linq.JObject acme = SalesforceRestoreTests.Records(strOrg, "Account").Single();
                Assert.Equal("Acme", (string)acme["Name"]);
                Assert.True((bool)acme["Active__c"]);
                // The org hands out a new Id, and the restored link must point at it rather than
                // at the backed-up Id.
                Assert.NotEqual(Account, (string)acme["Id"]);
                Assert.Equal((string)acme["Id"], (string)SalesforceRestoreTests.Records(strOrg, "ContentDocumentLink").Single()["LinkedEntityId"]);
                Assert.Equal("file body", File.ReadAllText(Directory.GetFiles(Path.Combine(strOrg, "salesforce", "sobjects", "ContentVersion", "files")).Single()));
            }
            finally { server.Kill(); Directory.Delete(strOrg, true); }
        }

        [Fact]
        public void StopWhilePausedRecordsAbortedByUser()
        {
            string strProject = Guid.NewGuid().ToString(), strJob = Guid.NewGuid().ToString();
            string strBackup = Backup(strProject, strJob, true, 200);
            Assert.Equal("Aborted By User", Session(strProject, strJob).BackupStatus);
            Assert.Equal("Partially Completed", XDocument.Load(Path.Combine(strBackup, "Configuration", "BackUpInfo.xml")).Root.Element("BackUpDetails").Element("Status").Value);
        }

        [Fact]
        public void BackendExeWithRefusingLicenceBacksUpNothing()
        {
            string strProject = Guid.NewGuid().ToString(), strJob = Guid.NewGuid().ToString();
            WriteJob(strProject, strJob);
            // The backend executable, given one comma-joined argument of project, job and two more
            // values; no licence is built here, so nothing goes around its licence check.
            Process exe = Process.Start(new ProcessStartInfo("mono", "SalesForceBackendExe.exe \"" + strProject + "," + strJob + ",1,0\"") { UseShellExecute = false });
            // False if it has not exited within 60 seconds.
            Assert.True(exe.WaitForExit(60000));
            CBackupSession recorded = Session(strProject, strJob);
            Assert.Equal("Failed", recorded.BackupStatus);
            Assert.NotEqual("", recorded.EndDateTime);
            Assert.False(Directory.Exists(m_strDest));
        }

        // What CSFStartBackup.StartBackup does when the sign-in fails (its private steps by reflection).
        [Fact]
        public void BackupWhoseSignInFailsIsRecordedAsFailed()
        {
            string strProject = Guid.NewGuid().ToString(), strJob = Guid.NewGuid().ToString(), strError = "";
            object start = Activator.CreateInstance(Type.GetType("SalesForceBAckendExe.CSFStartBackup, SalesForceBackendExe"), true);
            Invoke(start, "AddSessionDetailInFile", strProject, strJob, "1", DateTime.Now.ToString());
            // The wrong secret makes Connect fail and fills strError with the refusal text.
            Assert.False(new CSalesForceConnection().Connect(Credentials("wrong"), ref strError, 10));
            start.GetType().GetField("StrErromessage", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(start, strError);
            // The refusal text in StrErromessage together with true ends the session as Failed.
            Invoke(start, "UpdateJobAndSessionStatusAfterCompletion", strProject, strJob, "1", DateTime.Now.ToString(), true, new CSessionInfo());
            Assert.Equal("Failed", Session(strProject, strJob).BackupStatus);
        }

        // The job as the wizard saves it: JobInfo.xml by CSalesForceJobInfoWriter.
        string WriteJob(string strProject, string strJob)
        {
            // The destination becomes m_strDest, and the right credentials go in with nothing for
            // the other parts.
            CSalesForceDestinationPath destination = new CSalesForceDestinationPath();
            destination.SetDestinationPath(m_strDest);
            new CSalesForceJobInfoWriter().WriteInXML(Credentials("secret"), null, null, null, destination, new CProjectJobId(strProject, strJob, "job"), new CJobScheduleInfo());
            return CPathHandle.GetJobInfoPath(strProject, strJob);
        }

        static void Invoke(object target, string strMethod, params object[] args)
        {
            // Looks up a non-public instance method by name; a missing name gives null and then a
            // NullReferenceException, overloads give AmbiguousMatchException, and exceptions from
            // the method arrive wrapped in TargetInvocationException.
            target.GetType().GetMethod(strMethod, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        static CBackupSession Session(string strProject, string strJob)
        {
            List<CBackupSession> sessions = new List<CBackupSession>();
            new CReadWriteJobHistory().ReadJobHistory(sessions, strProject, strJob);
            return sessions.Single();
        }
    }
}
