/*
 * Drives the restore wizard SFParentWizard with simulated clicks, while a timer answers each
 * message box and keeps its text for the asserts. Helpers build backup folders in the backend's
 * layout, start the local server on a data folder, walk the wizard to the objects or sign-in page
 * and read back the summary grid, the log path and the records the server stored; several are
 * internal for SalesforceBackupTests. Page indexes: 0 source, 1 backup list, 2 process, 3 objects,
 * 4 data mode, 5 sign-in, 6 while the restore runs, 7 summary. Other tests call the restore
 * classes directly, or open the wizard without a licence.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using CloudInterfaces;
using ProjectAttributes;
using Newtonsoft.Json.Linq;
using ReadWriteXml;
using SalesForceRestore;
using SalesForceRestoreImplementation;
using SalesforceHelper;
using Xunit;

namespace Tests
{
    public class SalesforceRestoreTests
    {
        /// <summary>Runs the action while a timer answers every message box (Yes/OK) and collects its text.</summary>
        static List<string> Answering(Action action)
        {
            List<string> lstTexts = new List<string>();
            // After 60 seconds any modal form other than a message box is closed, so a dialog that
            // nobody answers cannot hold the action forever.
            DateTime dtEnd = DateTime.Now.AddSeconds(60);
            // A WinForms timer ticks on the UI thread through the message loop, so it fires while
            // the action's modal message boxes pump messages.
            Timer timer = new Timer() { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // ToList copies the open forms first, because answering or closing one changes
                // Application.OpenForms during the loop.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Message boxes are recognised by the name of the form type that shows them
                    // and read through its non-public msgbox_text field, so this depends on the
                    // WinForms implementation in use.
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        lstTexts.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form));
                        // Setting DialogResult on a modal form closes it with that result, which
                        // also ends boxes that offer only OK.
                        form.DialogResult = DialogResult.Yes;
                    }
                    else if (DateTime.Now > dtEnd && form.Modal)
                    {
                        form.Close();
                    }
                }
            };
            timer.Start();
            // Stopped in finally, so a failing action leaves no timer answering later dialogs.
            try { action(); } finally { timer.Stop(); timer.Dispose(); }
            return lstTexts;
        }

        /// <summary>A licence the test builds (full, working): the wizard is driven from behind its check.</summary>
        static SFParentWizard OpenLicensedWizard(string strSourcePath)
        {
            // The file name is new under temp, so it names nothing that exists; the wizard's
            // validator is then replaced by one built from the licence below.
            SFParentWizard wizard = new SFParentWizard(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml"));
            ModuleWiseLicenseDetails details = new ModuleWiseLicenseDetails() { m_strModuleName = CProjectAttribute.GetObject().GetSalesforceModuleName(), m_iSoftwareVersion = (int)EnumSoftwareversionId.FullLicense, m_iLicenseStatus = (int)EnumLicenseStatus.NormalWorking };
            typeof(SFParentWizard).GetField("m_licenseValidator", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(wizard, new CLicenseValidator(details, CProjectAttribute.GetObject().GetSalesforceModuleGuid()));
            // Show, not ShowDialog, returns at once, so the test can click through the pages
            // itself.
            wizard.Show();
            // Page 0 takes the backup root folder.
            Find<TextBox>(wizard.m_formPages[0], "m_txtSourcePath").Text = strSourcePath;
            return wizard;
        }

        static T Find<T>(Control parent, string strName) where T : Control
        {
            // Searches all nested controls; [0] throws when the name is absent, and with several
            // matches the first one is taken.
            return (T)parent.Controls.Find(strName, true)[0];
        }

        static List<string> Next(SFParentWizard wizard)
        {
            // PerformClick runs the Next handler at once; the texts of any message boxes it raised
            // come back.
            return Answering(() => Find<Button>(wizard, "m_btnNext").PerformClick());
        }

        /// <summary>A backup folder in the layout SalesForceBackendExe writes; returns its name.</summary>
        static string MakeBackup(string strRoot, string strStatus, string strError, bool bMetadata)
        {
            // Salesforce_Backup plus eight hex characters, for example Salesforce_Backup3f2a9c01;
            // page 1 lists this name.
            string strName = "Salesforce_Backup" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string strBackup = Path.Combine(strRoot, strName);
            Directory.CreateDirectory(Path.Combine(strBackup, "Configuration"));
            // Status and Error are what the process page checks, as the
            // ProcessPageChecksTheBackupHoldsIt cases show.
            File.WriteAllText(Path.Combine(strBackup, "Configuration", "BackUpInfo.xml"), "<BackUpInfo><BackUpDetails><Status>" + strStatus + "</Status><Error>" + strError + "</Error></BackUpDetails></BackUpInfo>");
            File.WriteAllText(Path.Combine(strBackup, "Configuration", "ObjectInfo.json"), "[{\"ObjectName\":\"Account\",\"Createable\":true,\"Updateable\":true},{\"ObjectName\":\"ContentVersion\",\"Createable\":true,\"Updateable\":true}]");
            Directory.CreateDirectory(Path.Combine(strBackup, "Data", "Account"));
            File.WriteAllText(Path.Combine(strBackup, "Data", "Account", "Account_ObjectDescribe.json"), "{\"name\":\"Account\",\"fields\":[{\"name\":\"Id\",\"type\":\"id\"},{\"name\":\"Name\",\"type\":\"string\",\"createable\":true,\"updateable\":true},{\"name\":\"IsActive__c\",\"type\":\"boolean\",\"createable\":true,\"updateable\":true}],\"childRelationships\":[]}");
            // Two Account rows with CRLF line ends, ids ending 0001 and 0002.
            File.WriteAllText(Path.Combine(strBackup, "Data", "Account", "Account.csv"), "Id,Name,IsActive__c\r\n001A0000000001,Acme,True\r\n001A0000000002,Globex,False\r\n");
            // Without a Metadata folder the process page refuses the Metadata process.
            if (bMetadata)
            {
                Directory.CreateDirectory(Path.Combine(strBackup, "Metadata", "ApexClass"));
                File.WriteAllText(Path.Combine(strBackup, "Metadata", "ApexClass", "Hello.xml"), "<records><fullName>Hello</fullName><apiVersion>60.0</apiVersion><content>cHVibGljIGNsYXNzIEhlbGxve30=</content><status>Active</status></records>");
            }
            return strName;
        }

        static string NewTempDir()
        {
            string strPath = Path.Combine(Path.GetTempPath(), "sfrestore" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strPath);
            return strPath;
        }

        /// <summary>
        /// none leaves the path empty, missing names a folder that does not exist, and empty is a
        /// root whose only subfolder is no backup; each case keeps the wizard on page 0 with the
        /// message given.
        /// </summary>
        [Theory]
        [InlineData("none", "Please select the backup location.")]
        [InlineData("missing", "does not exist")]
        [InlineData("empty", "No Salesforce backup found")]
        public void SourcePageHoldsUntilTheFolderHasBackups(string strCase, string strMessage)
        {
            string strRoot = NewTempDir();
            Directory.CreateDirectory(Path.Combine(strRoot, "Other"));
            SFParentWizard wizard = OpenLicensedWizard(strCase == "none" ? "" : strCase == "missing" ? Path.Combine(strRoot, "missing") : strRoot);
            Assert.Contains(Next(wizard), x => x.Contains(strMessage));
            Assert.Equal(0, wizard.m_nPageIndex);
            wizard.Dispose();
        }

        /// <summary>
        /// Data goes from the objects page to the mode page 4, Metadata straight to sign-in on page
        /// 5; the objects offered are those of the process chosen.
        /// </summary>
        [Theory]
        [InlineData("Data", 4, "Account")]
        [InlineData("Metadata", 5, "ApexClass")]
        public void WizardWalksABackupToTheSignInPage(string strProcess, int nPageAfterObjects, string strObject)
        {
            string strRoot = NewTempDir();
            // A subfolder that is not a backup, which must not show in the list.
            Directory.CreateDirectory(Path.Combine(strRoot, "Other"));
            string strBackup = MakeBackup(strRoot, "Completed", "", true);
            SFParentWizard wizard = OpenLicensedWizard(strRoot);
            Next(wizard);
            ListBox lstBackUp = Find<ListBox>(wizard.m_formPages[1], "m_lstBackUp");
            Assert.Equal(new[] { strBackup }, lstBackUp.Items.Cast<string>());
            // Next with no backup selected stays on page 1.
            Assert.Contains(Next(wizard), x => x.Contains("Please select a backup"));
            Assert.Equal(1, wizard.m_nPageIndex);
            lstBackUp.SelectedIndex = 0;
            Next(wizard);
            Find<RadioButton>(wizard.m_formPages[2], "m_rb" + strProcess).Checked = true;
            Next(wizard);
            Assert.Equal(3, wizard.m_nPageIndex);
            // GetBrightness is the HSL lightness from 0 to 1, so a value below 0.5 is a dark
            // colour.
            Assert.True(Find<Label>(wizard.m_formPages[3], "label1").ForeColor.GetBrightness() < 0.5f);   // its heading is dark on the pale page
            DataGridView dgObjects = Find<DataGridView>(wizard.m_formPages[3], "dgSelectObject");
            // Column 1 holds the object name; column 0 is the tick box clicked below.
            Assert.Equal(new[] { strObject }, dgObjects.Rows.Cast<DataGridViewRow>().Select(x => (string)x.Cells[1].Value));
            // Nothing is ticked yet, so Next refuses.
            Assert.Contains(Next(wizard), x => x.Contains("Please select at least one object"));
            // A tick given alone, by a click on its box, is what is handed on to the restore.
            MainWindowTests.ClickCell(dgObjects, 0, 0);
            Assert.Equal(new[] { strObject }, ((CSelectRestoreObject)wizard.m_formPages[3]).GetSelectedObjectList().Select(x => x.ObjectName));
            Next(wizard);
            Assert.Equal(nPageAfterObjects, wizard.m_nPageIndex);
            wizard.Dispose();
        }

        /// <summary>
        /// A backup that fails the check keeps the wizard on page 2; a partially completed backup
        /// with an error only warns and moves on to page 3. MakeBackup writes no Metadata folder
        /// here.
        /// </summary>
        [Theory]
        [InlineData("Completed", "", "Data", 2, "does not have related data")]
        [InlineData("Partially Completed", "Request Limit Exceeded", "Data", 3, "partially Completed")]
        [InlineData("Partially Completed", "", "Metadata", 2, "does not contain Metadata")]
        public void ProcessPageChecksTheBackupHoldsIt(string strStatus, string strError, string strProcess, int nPage, string strMessage)
        {
            string strRoot = NewTempDir();
            MakeBackup(strRoot, strStatus, strError, false);
            SFParentWizard wizard = WalkToObjects(strRoot, strProcess, out List<string> lstTexts);
            Assert.Contains(lstTexts, x => x.Contains(strMessage));
            Assert.Equal(nPage, wizard.m_nPageIndex);
            wizard.Dispose();
        }

        /// <summary>The local Salesforce stand-in on a free port; its org holds the connected app "cid"/"secret".</summary>
        internal static Process StartServer(string strData, out string strUrl)
        {
            Directory.CreateDirectory(Path.Combine(strData, "salesforce"));
            File.WriteAllText(Path.Combine(strData, "salesforce", "credentials.json"), "{\"client_id\":\"cid\",\"client_secret\":\"secret\"}");
            // The process and its address come from the shared test services.
            return Services.StartCloudServer(strData, out strUrl);
        }

        /// <summary>A web server that is no Salesforce org: it answers one request with a page. Returns its address.</summary>
        internal static string WebPage()
        {
            HttpListener listener = new HttpListener();
            // A free port from the test services, serving plain HTTP on the loopback address.
            string strUrl = "http://127.0.0.1:" + Services.FreePort();
            listener.Prefixes.Add(strUrl + "/");
            listener.Start();
            // BeginGetContext is called once, so only the first request is answered; each sign-in
            // against such a page needs a fresh WebPage.
            listener.BeginGetContext(ar => CloudServer.Program.Reply(listener.EndGetContext(ar), 200, "text/html", "<html><body>Welcome</body></html>"), null);
            return strUrl;
        }

        static void WriteJson(string strFile, string strJson)
        {
            // Creates the parent folders first, so a file can go anywhere under a fresh root.
            Directory.CreateDirectory(Path.GetDirectoryName(strFile));
            File.WriteAllText(strFile, strJson);
        }

        /// <summary>Walks the wizard from the source page past the process page (the first backup, the process given).</summary>
        static SFParentWizard WalkToObjects(string strRoot, string strProcess, out List<string> lstTexts)
        {
            SFParentWizard wizard = OpenLicensedWizard(strRoot);
            Next(wizard);
            // The first backup in the list is taken.
            Find<ListBox>(wizard.m_formPages[1], "m_lstBackUp").SelectedIndex = 0;
            Next(wizard);
            Find<RadioButton>(wizard.m_formPages[2], "m_rb" + strProcess).Checked = true;
            // The messages from the process page are the ones the process checks are asserted on.
            lstTexts = Next(wizard);
            return wizard;
        }

        /// <summary>Walks the wizard on to sign-in, all objects of the process chosen.</summary>
        internal static SFParentWizard WalkToSignIn(string strRoot, string strProcess, string strMode = null)
        {
            SFParentWizard wizard = WalkToObjects(strRoot, strProcess, out List<string> lstTexts);
            // Select all ticks every object the page offers.
            Find<CheckBox>(wizard.m_formPages[3], "CbSelectAll").Checked = true;
            Next(wizard);
            // Only Data has the mode page, so Data callers pass the name of its radio button;
            // Metadata goes on without one.
            if (strProcess == "Data")
            {
                Find<RadioButton>(wizard.m_formPages[4], strMode).Checked = true;
                Next(wizard);
            }
            return wizard;
        }

        /// <summary>Signs in; on success waits for the restore to reach the summary. Returns the messages shown.</summary>
        internal static List<string> SignInAndRestore(SFParentWizard wizard, string strUrl, string strSecret)
        {
            // Page 5 holds the sign-in fields; the client id is always cid, matching the server's
            // credentials.
            Find<TextBox>(wizard.m_formPages[5], "m_txtDomainUrl").Text = strUrl;
            Find<TextBox>(wizard.m_formPages[5], "m_txtClientId").Text = "cid";
            Find<TextBox>(wizard.m_formPages[5], "m_txtClientSecret").Text = strSecret;
            List<string> lstTexts = Next(wizard);
            DateTime dtEnd = DateTime.Now.AddSeconds(120);
            // Page 6 is shown while the restore runs: the loop pumps messages for up to 120 s
            // until the index changes. A refused sign-in leaves the wizard on page 5, so the loop
            // ends at once.
            while (wizard.m_nPageIndex == 6 && DateTime.Now < dtEnd)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return lstTexts;
        }

        /// <summary>Summary rows by object name: total, success, update, skip, fail, status, error.</summary>
        internal static Dictionary<string, string> Summary(SFParentWizard wizard)
        {
            Assert.Equal(7, wizard.m_nPageIndex);
            // Cells 2 to 8 (Range(2, 7)) are joined with commas and a null cell joins as empty, so
            // a row with counts 1,1,0,0,0, status success and no error reads 1,1,0,0,0,success,
            // with a trailing comma. Two rows with the same trimmed name would make ToDictionary
            // throw.
            return Find<DataGridView>(wizard.m_formPages[7], "m_dgSummary").Rows.Cast<DataGridViewRow>().ToDictionary(x => x.Cells[0].Value.ToString().Trim(), x => string.Join(",", Enumerable.Range(2, 7).Select(i => x.Cells[i].Value)));
        }

        static string SessionPath(SFParentWizard wizard)
        {
            // The label reads Restore logs: followed by the folder; the prefix is cut off.
            return Find<Label>(wizard.m_formPages[7], "m_lblLogPath").Text.Substring("Restore logs: ".Length);
        }

        internal static List<JObject> Records(string strData, string strObject)
        {
            string strFolder = Path.Combine(strData, "salesforce", "sobjects", strObject, "records");
            // Each file under records is one record as the server stored it; a missing folder
            // means no records.
            return Directory.Exists(strFolder) ? Directory.EnumerateFiles(strFolder).Select(x => JObject.Parse(File.ReadAllText(x))).ToList() : new List<JObject>();
        }

        /// <summary>
        /// Skip: two rows, one created and the one already on the server skipped. Update: that row
        /// is updated instead.
        /// </summary>
        [Theory]
        [InlineData("m_rbSkipExisting", "2,1,0,1,0,success,")]
        [InlineData("m_rbUpdateExisting", "2,1,1,0,0,success,")]
        public void DataRestoreCreatesRecordsMeetsExistingOnesAndRelinksFiles(string strMode, string strAccountSummary)
        {
            string strRoot = NewTempDir(), strData = NewTempDir();
            string strBackup = Path.Combine(strRoot, MakeBackup(strRoot, "Completed", "", true));
            // Adds ContentDocumentLink as a child of Account, so the restore has file links to
            // re-create for it.
            string strDescribe = File.ReadAllText(Path.Combine(strBackup, "Data", "Account", "Account_ObjectDescribe.json")).Replace("\"childRelationships\":[]", "\"childRelationships\":[{\"childSObject\":\"ContentDocumentLink\"}]");
            File.WriteAllText(Path.Combine(strBackup, "Data", "Account", "Account_ObjectDescribe.json"), strDescribe);
            // One link from document 069A0000000001 to the first Account row.
            File.WriteAllText(Path.Combine(strBackup, "Configuration", "ContentDocumentlink.csv"), "ContentDocumentId,Id,SystemModstamp,LinkedEntityId,Visibility,ShareType,IsDeleted\r\n069A0000000001,06AA0000000001,2024-01-01T00:00:00.000+0000,001A0000000001,AllUsers,V,False\r\n");
            // The server's describe is the backup's plus keyPrefix and the createable, queryable
            // and updateable flags.
            WriteJson(Path.Combine(strData, "salesforce", "sobjects", "Account", "describe.json"), strDescribe.Replace("{\"name\":\"Account\",", "{\"name\":\"Account\",\"keyPrefix\":\"001\",\"createable\":true,\"queryable\":true,\"updateable\":true,"));
            // The second backup row already exists on the server under the same Id.
            WriteJson(Path.Combine(strData, "salesforce", "sobjects", "Account", "records", "001A0000000002.json"), "{\"Id\":\"001A0000000002\",\"Name\":\"Globex\"}");
            // IsActive__c is required on the server; the restore must still create the first row
            // with it set to true.
            WriteJson(Path.Combine(strData, "salesforce", "tooling", "CustomField", "records", "00NA0000000001.json"), "{\"Id\":\"00NA0000000001\",\"DeveloperName\":\"IsActive\",\"TableEnumOrId\":\"Account\",\"FullName\":\"Account.IsActive__c\",\"Metadata\":{\"type\":\"Checkbox\",\"required\":true}}");
            WriteJson(Path.Combine(strData, "salesforce", "sobjects", "ContentDocumentLink", "describe.json"), "{\"name\":\"ContentDocumentLink\",\"keyPrefix\":\"06A\",\"createable\":true,\"queryable\":true,\"fields\":[{\"name\":\"Id\"},{\"name\":\"ContentDocumentId\"},{\"name\":\"LinkedEntityId\"},{\"name\":\"Visibility\"},{\"name\":\"ShareType\"}],\"childRelationships\":[]}");
            string strVersionDescribe = "{\"name\":\"ContentVersion\",\"fields\":[{\"name\":\"Id\"}" + string.Concat("Title,PathOnClient,Description,OwnerId,ContentLocation,SharingPrivacy,SharingOption,ContentDocumentId".Split(',').Select(x => ",{\"name\":\"" + x + "\",\"createable\":true}")) + "],\"childRelationships\":[]}";
            WriteJson(Path.Combine(strBackup, "Data", "ContentVersion", "ContentVersion_ObjectDescribe.json"), strVersionDescribe);
            // One version whose document is 069A0000000001, with its content file below named
            // <ContentDocumentId>_<PathOnClient>.
            File.WriteAllText(Path.Combine(strBackup, "Data", "ContentVersion", "ContentVersion.csv"), "Id,Title,PathOnClient,Description,OwnerId,ContentLocation,SharingPrivacy,SharingOption,ContentDocumentId\r\n068A0000000001,readme,readme.txt,,005A0000000001,S,N,A,069A0000000001\r\n");
            File.WriteAllText(Path.Combine(strBackup, "Data", "ContentVersion", "069A0000000001_readme.txt"), "hello file");
            WriteJson(Path.Combine(strData, "salesforce", "sobjects", "ContentVersion", "describe.json"), strVersionDescribe.Replace("{\"name\":\"ContentVersion\",", "{\"name\":\"ContentVersion\",\"keyPrefix\":\"068\",\"createable\":true,\"queryable\":true,"));
            Process server = StartServer(strData, out string strUrl);
            try
            {
                SFParentWizard wizard = WalkToSignIn(strRoot, "Data", strMode);
                // A wrong secret shows the refusal and keeps the wizard on sign-in.
                Assert.Contains(SignInAndRestore(wizard, strUrl, "wrong"), x => x.Contains("Invalid Client Secret"));
                Assert.Equal(5, wizard.m_nPageIndex);
                // A domain answering with HTML shows some message and also stays on page 5;
                // WebPage is called anew because it answers only once.
                Assert.NotEmpty(SignInAndRestore(wizard, WebPage(), "secret"));
                Assert.Equal(5, wizard.m_nPageIndex);
                // The right secret starts the restore, which SignInAndRestore waits out until the
                // summary.
                SignInAndRestore(wizard, strUrl, "secret");
                Dictionary<string, string> summary = Summary(wizard);
                Assert.Equal(strAccountSummary, summary["Account"]);
                Assert.Equal("1,1,0,0,0,success,", summary["ContentVersion"]);
                Assert.Equal("hello file", File.ReadAllText(Directory.EnumerateFiles(Path.Combine(strData, "salesforce", "sobjects", "ContentVersion", "files")).Single()));
                JObject acme = Records(strData, "Account").Single(x => (string)x["Name"] == "Acme");
                Assert.True((bool)acme["IsActive__c"]);
                // The link now points at the Id the server gave the created row.
                Assert.Equal((string)acme["Id"], (string)Records(strData, "ContentDocumentLink").Single()["LinkedEntityId"]);
                string strSession = SessionPath(wizard);
                // The first nine characters are the five counts, for example 2,1,0,1,0 in skip
                // mode.
                Assert.Contains("Account,Data," + strAccountSummary.Substring(0, 9), File.ReadAllText(Path.Combine(strSession, "RestoreSummary.csv")));
                Assert.True(File.Exists(Path.Combine(strSession, "RestoreSummary.xml")));
                // RestoreInfo.xml sits in the folder above the session folder, with one element
                // per session keyed by the session folder's name.
                XElement info = XDocument.Load(Path.Combine(Path.GetDirectoryName(strSession), "RestoreInfo.xml")).Root.Elements().Single(x => (string)x.Element("SessionId") == Path.GetFileName(strSession));
                Assert.Equal(strSession, (string)info.Element("SessionPath"));
                Assert.NotEqual("", (string)info.Element("EndTime"));
                wizard.Dispose();
            }
            finally { server.Kill(); }
        }

        [Fact]
        public void MetadataRestoreUpsertsComponentsAndReportsIntoNewFolder()
        {
            string strRoot = NewTempDir(), strData = NewTempDir();
            string strBackup = Path.Combine(strRoot, MakeBackup(strRoot, "Completed", "", true));
            // The folder carries its backed-up Id and the report's folderId points at it; the
            // restore must swap in the Id of the folder it creates.
            WriteJson(Path.Combine(strBackup, "Metadata", "reports", "MyFolder", "MyFolder_FolderDetails.json"), "{\"Id\":\"00lA0000000001\",\"Name\":\"My Folder\",\"DeveloperName\":\"MyFolder\",\"AccessType\":\"Public\",\"Type\":\"Report\"}");
            WriteJson(Path.Combine(strBackup, "Metadata", "reports", "MyFolder", "Pipeline.json"), "{\"reportMetadata\":{\"name\":\"Pipeline\",\"developerName\":\"Pipeline\",\"folderId\":\"00lA0000000001\"}}");
            WriteJson(Path.Combine(strBackup, "Metadata", "Profile", "Admin.xml"), "<records><fullName>Admin</fullName><custom>false</custom></records>");
            // As unfinished XML it must fail on its own, with "Error No: 1" in the summary.
            WriteJson(Path.Combine(strBackup, "Metadata", "ApexPage", "Home.xml"), "<records><fullName>Home</fullName><apiVersion>60.0</apiVersion>");   // cut off
            Process server = StartServer(strData, out string strUrl);
            try
            {
                SFParentWizard wizard = WalkToSignIn(strRoot, "Metadata");
                SignInAndRestore(wizard, strUrl, "secret");
                Dictionary<string, string> summary = Summary(wizard);
                Assert.Equal("1,1,0,0,0,success,", summary["ApexClass"]);
                Assert.Equal("1,1,0,0,0,success,", summary["reports"]);
                Assert.Equal("1,1,0,0,0,success,", summary["Profile"]);
                Assert.StartsWith("1,0,0,0,1,fail,Error No: 1", summary["ApexPage"]);
                Assert.Contains("<status>Active</status>", File.ReadAllText(Path.Combine(strData, "salesforce", "metadata", "ApexClass", "Hello.xml")));
                // The folder the restore created, found by DeveloperName.
                string strFolderId = (string)Records(strData, "Folder").Single(x => (string)x["DeveloperName"] == "MyFolder")["Id"];
                JObject report = JObject.Parse(File.ReadAllText(Directory.EnumerateFiles(Path.Combine(strData, "salesforce", "analytics", "reports")).Single()));
                Assert.Equal(strFolderId, (string)report["reportMetadata"]["folderId"]);
                wizard.Dispose();

                // An org that refuses the folder (its Folder has no AccessType): the folder's reports fail with it.
                WriteJson(Path.Combine(strData, "salesforce", "sobjects", "Folder", "describe.json"), "{\"name\":\"Folder\",\"fields\":[{\"name\":\"Name\"},{\"name\":\"DeveloperName\"},{\"name\":\"Type\"}]}");
                wizard = WalkToSignIn(strRoot, "Metadata");
                SignInAndRestore(wizard, strUrl, "secret");
                // The report fails along with its folder, with no error text in the row.
                Assert.Equal("1,0,0,0,1,fail,", Summary(wizard)["reports"]);
                wizard.Dispose();
            }
            finally { server.Kill(); }
        }

        [Fact]
        public void CancelledOrRefusedRestoreMakesFieldsRequiredAgainAndCountsRefusedRecords()
        {
            string strRoot = NewTempDir(), strData = NewTempDir(), strSession = NewTempDir();
            // MakeBackup writes no Metadata folder here; the report folders are added below.
            string strBackup = Path.Combine(strRoot, MakeBackup(strRoot, "Completed", "", false));
            // Account can own file links (composite path), Contact cannot (collections path); each has a required custom field.
            foreach (string strObject in new[] { "Account", "Contact" })
            {
                string strDescribe = "{\"name\":\"" + strObject + "\",\"fields\":[{\"name\":\"Id\",\"type\":\"id\"},{\"name\":\"Name\",\"type\":\"string\",\"createable\":true,\"updateable\":true},{\"name\":\"IsActive__c\",\"type\":\"boolean\",\"createable\":true,\"updateable\":true}],\"childRelationships\":[" + (strObject == "Account" ? "{\"childSObject\":\"ContentDocumentLink\"}" : "") + "]}";
                WriteJson(Path.Combine(strBackup, "Data", strObject, strObject + "_ObjectDescribe.json"), strDescribe);
                File.WriteAllText(Path.Combine(strBackup, "Data", strObject, strObject + ".csv"), "Id,Name,IsActive__c\r\n001A0000000001,Acme,True\r\n001A0000000002,Globex,False\r\n");
                // Both server describes get the same keyPrefix and the createable and queryable
                // flags, inserted before fields.
                WriteJson(Path.Combine(strData, "salesforce", "sobjects", strObject, "describe.json"), strDescribe.Replace("\"fields\"", "\"keyPrefix\":\"001\",\"createable\":true,\"queryable\":true,\"fields\""));
                // Each object's IsActive__c is required on the server; the asserts below check
                // that it is required again after a cancelled restore.
                WriteJson(Path.Combine(strData, "salesforce", "tooling", "CustomField", "records", "00N" + strObject + ".json"), "{\"Id\":\"00N" + strObject + "\",\"DeveloperName\":\"IsActive\",\"TableEnumOrId\":\"" + strObject + "\",\"FullName\":\"" + strObject + ".IsActive__c\",\"Metadata\":{\"type\":\"Checkbox\",\"required\":true}}");
            }
            foreach (string strFolder in new[] { "First", "Second" })
            {
                // Two folders with no Id, and reports with no folderId.
                WriteJson(Path.Combine(strBackup, "Metadata", "reports", strFolder, strFolder + "_FolderDetails.json"), "{\"Name\":\"" + strFolder + "\",\"DeveloperName\":\"" + strFolder + "\",\"AccessType\":\"Public\",\"Type\":\"Report\"}");
                WriteJson(Path.Combine(strBackup, "Metadata", "reports", strFolder, "Pipeline.json"), "{\"reportMetadata\":{\"name\":\"Pipeline\",\"developerName\":\"Pipeline" + strFolder + "\"}}");
            }
            Process server = StartServer(strData, out string strUrl);
            try
            {
                // The restore classes are called here without the wizard, on a connection that
                // signs in directly.
                CSfConnection connection = new CSfConnection { DomainUrl = strUrl, ClientId = "cid", ClientSecret = "secret" };
                string strError = "";
                // Connect takes the connection to sign in as an argument; here it is the
                // connection itself.
                Assert.True(connection.Connect(connection, ref strError));
                // The helper gets a grid and a label of its own, shown on no form.
                CSfRestoreHelper helper = new CSfRestoreHelper(new DataGridView(), new Label());
                // The user cancels while the first group or folder is sent.
                System.Threading.CancellationToken cancelled = new System.Threading.CancellationToken(true);
                foreach (string strObject in new[] { "Account", "Contact" })
                {
                    // Both objects, with and without file links, stop with status Cancel by user.
                    Assert.Equal("Cancel by user", new CRestoreDataObject().ReadObjectDescribe(strBackup, "Data", connection, strObject, cancelled, strSession, new SelectedMode { CreateDuplicate = true }, helper, 0).status);
                    Assert.True((bool)JObject.Parse(File.ReadAllText(Path.Combine(strData, "salesforce", "tooling", "CustomField", "records", "00N" + strObject + ".json")))["Metadata"]["required"]);
                }
                // The reports restore with the same token creates no folder on the server.
                new CRestoreMetadataObject().RestoreObject(strBackup, "Metadata", connection, "reports", cancelled, strSession, helper, 0);
                Assert.Empty(Records(strData, "Folder"));

                // A session that has run out: the server refuses each group whole, and its records count as failed.
                connection.m_AccessToken = "expired";
                foreach (string strObject in new[] { "Account", "Contact" })
                {
                    CRestoringProcess process = new CRestoreDataObject().ReadObjectDescribe(strBackup, "Data", connection, strObject, System.Threading.CancellationToken.None, strSession, new SelectedMode { CreateDuplicate = true }, helper, 0);
                    // Both backup rows of each object fail: status fail and FailCount 2.
                    Assert.Equal("fail,2", process.status + "," + process.FailCount);
                }
            }
            finally { server.Kill(); }
        }

        [Fact]
        public void WizardWithoutLicenceStopsAtItsLicenceCheck()
        {
            // Built with the real licence path and no validator replaced, so the wizard runs its
            // own check.
            SFParentWizard wizard = new SFParentWizard(CPathHandle.GetLicensePath());
            // ShowDialog returns once the wizard closes, at the latest when Answering closes modal
            // forms after 60 s.
            List<string> lstTexts = Answering(() => wizard.ShowDialog());
            Assert.Contains(lstTexts, x => x.Contains("Please purchase License"));
            // MainPanel holds no page, so none was loaded after the refusal.
            Assert.Empty(wizard.Controls.Find("MainPanel", false)[0].Controls);
        }
    }
}
