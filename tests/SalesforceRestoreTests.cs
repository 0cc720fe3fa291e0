using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CloudInterfaces;
using ProjectAttributes;
using ReadWriteXml;
using SalesForceRestore;
using Xunit;

namespace Tests
{
    public class SalesforceRestoreTests
    {
        /// <summary>Runs the action while a timer answers every message box (Yes/OK) and collects its text.</summary>
        static List<string> Answering(Action action)
        {
            List<string> lstTexts = new List<string>();
            DateTime dtEnd = DateTime.Now.AddSeconds(60);
            Timer timer = new Timer() { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        lstTexts.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form));
                        form.DialogResult = DialogResult.Yes;
                    }
                    else if (DateTime.Now > dtEnd && form.Modal)
                    {
                        form.Close();
                    }
                }
            };
            timer.Start();
            try { action(); } finally { timer.Stop(); timer.Dispose(); }
            return lstTexts;
        }

        /// <summary>A licence the test builds (full, working): the wizard is driven from behind its check.</summary>
        static SFParentWizard OpenLicensedWizard()
        {
            SFParentWizard wizard = new SFParentWizard(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml"));
            ModuleWiseLicenseDetails details = new ModuleWiseLicenseDetails() { m_strModuleName = CProjectAttribute.GetObject().GetSalesforceModuleName(), m_iSoftwareVersion = (int)EnumSoftwareversionId.FullLicense, m_iLicenseStatus = (int)EnumLicenseStatus.NormalWorking };
            typeof(SFParentWizard).GetField("m_licenseValidator", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(wizard, new CLicenseValidator(details, CProjectAttribute.GetObject().GetSalesforceModuleGuid()));
            wizard.Show();
            return wizard;
        }

        static T Find<T>(Control parent, string strName) where T : Control
        {
            return (T)parent.Controls.Find(strName, true)[0];
        }

        static List<string> Next(SFParentWizard wizard)
        {
            return Answering(() => Find<Button>(wizard, "m_btnNext").PerformClick());
        }

        /// <summary>A backup folder in the layout SalesForceBackendExe writes; returns its name.</summary>
        static string MakeBackup(string strRoot, string strStatus, string strError, bool bMetadata)
        {
            string strName = "Salesforce_Backup" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string strBackup = Path.Combine(strRoot, strName);
            Directory.CreateDirectory(Path.Combine(strBackup, "Configuration"));
            File.WriteAllText(Path.Combine(strBackup, "Configuration", "BackUpInfo.xml"), "<BackUpInfo><BackUpDetails><Status>" + strStatus + "</Status><Error>" + strError + "</Error></BackUpDetails></BackUpInfo>");
            File.WriteAllText(Path.Combine(strBackup, "Configuration", "ObjectInfo.json"), "[{\"ObjectName\":\"Account\",\"Createable\":true,\"Updateable\":true},{\"ObjectName\":\"Contact\",\"Createable\":true,\"Updateable\":true}]");
            Directory.CreateDirectory(Path.Combine(strBackup, "Data", "Account"));
            File.WriteAllText(Path.Combine(strBackup, "Data", "Account", "Account_ObjectDescribe.json"), "{\"name\":\"Account\",\"fields\":[{\"name\":\"Id\",\"type\":\"id\"},{\"name\":\"Name\",\"type\":\"string\",\"createable\":true,\"updateable\":true},{\"name\":\"IsActive__c\",\"type\":\"boolean\",\"createable\":true,\"updateable\":true}],\"childRelationships\":[]}");
            File.WriteAllText(Path.Combine(strBackup, "Data", "Account", "Account.csv"), "Id,Name,IsActive__c\r\n001A0000000001,Acme,True\r\n001A0000000002,Globex,False\r\n");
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

        [Theory]
        [InlineData("none", "Please select the backup location.")]
        [InlineData("missing", "does not exist")]
        [InlineData("empty", "No Salesforce backup found")]
        public void SourcePageHoldsUntilTheFolderHasBackups(string strCase, string strMessage)
        {
            string strRoot = NewTempDir();
            Directory.CreateDirectory(Path.Combine(strRoot, "Other"));
            SFParentWizard wizard = OpenLicensedWizard();
            Find<TextBox>(wizard.m_formPages[0], "m_txtSourcePath").Text = strCase == "none" ? "" : strCase == "missing" ? Path.Combine(strRoot, "missing") : strRoot;
            Assert.Contains(Next(wizard), x => x.Contains(strMessage));
            Assert.Equal(0, wizard.m_nPageIndex);
            wizard.Dispose();
        }

        [Theory]
        [InlineData("Data", 4, "Account")]
        [InlineData("Metadata", 5, "ApexClass")]
        public void WizardWalksABackupToTheSignInPage(string strProcess, int nPageAfterObjects, string strObject)
        {
            string strRoot = NewTempDir();
            Directory.CreateDirectory(Path.Combine(strRoot, "Other"));
            string strBackup = MakeBackup(strRoot, "Completed", "", true);
            SFParentWizard wizard = OpenLicensedWizard();
            Find<TextBox>(wizard.m_formPages[0], "m_txtSourcePath").Text = strRoot;
            Next(wizard);
            ListBox lstBackUp = Find<ListBox>(wizard.m_formPages[1], "m_lstBackUp");
            Assert.Equal(new[] { strBackup }, lstBackUp.Items.Cast<string>());
            Assert.Contains(Next(wizard), x => x.Contains("Please select a backup"));
            Assert.Equal(1, wizard.m_nPageIndex);
            lstBackUp.SelectedIndex = 0;
            Next(wizard);
            Find<RadioButton>(wizard.m_formPages[2], "m_rb" + strProcess).Checked = true;
            Next(wizard);
            Assert.Equal(3, wizard.m_nPageIndex);
            DataGridView dgObjects = Find<DataGridView>(wizard.m_formPages[3], "dgSelectObject");
            Assert.Equal(new[] { strObject }, dgObjects.Rows.Cast<DataGridViewRow>().Select(x => (string)x.Cells[1].Value));
            Assert.Contains(Next(wizard), x => x.Contains("Please select at least one object"));
            Find<CheckBox>(wizard.m_formPages[3], "CbSelectAll").Checked = true;
            Next(wizard);
            Assert.Equal(nPageAfterObjects, wizard.m_nPageIndex);
            wizard.Dispose();
        }

        [Theory]
        [InlineData("Completed", "", "Data", 2, "does not have related data")]
        [InlineData("Partially Completed", "Request Limit Exceeded", "Data", 3, "partially Completed")]
        [InlineData("Partially Completed", "", "Metadata", 2, "does not contain Metadata")]
        public void ProcessPageChecksTheBackupHoldsIt(string strStatus, string strError, string strProcess, int nPage, string strMessage)
        {
            string strRoot = NewTempDir();
            MakeBackup(strRoot, strStatus, strError, false);
            SFParentWizard wizard = OpenLicensedWizard();
            Find<TextBox>(wizard.m_formPages[0], "m_txtSourcePath").Text = strRoot;
            Next(wizard);
            Find<ListBox>(wizard.m_formPages[1], "m_lstBackUp").SelectedIndex = 0;
            Next(wizard);
            Find<RadioButton>(wizard.m_formPages[2], "m_rb" + strProcess).Checked = true;
            Assert.Contains(Next(wizard), x => x.Contains(strMessage));
            Assert.Equal(nPage, wizard.m_nPageIndex);
            wizard.Dispose();
        }

        [Fact]
        public void WizardWithoutLicenceStopsAtItsLicenceCheck()
        {
            SFParentWizard wizard = new SFParentWizard(CPathHandle.GetLicensePath());
            List<string> lstTexts = Answering(() => wizard.ShowDialog());
            Assert.Contains(lstTexts, x => x.Contains("Please purchase License"));
            Assert.Empty(wizard.Controls.Find("MainPanel", false)[0].Controls);
        }
    }
}
