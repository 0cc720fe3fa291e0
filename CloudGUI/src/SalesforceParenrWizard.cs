/*
 * Runs a three-page dialog for a Salesforce backup job inside one panel, and the Next handler
 * drives the whole flow. Page 0 must pass SignIn, which checks the fields, test-connects and looks
 * up the Salesforce licence. Page 1 must have a destination path. On page 2, Finish writes the
 * credentials built by the last sign-in together with the destination and schedule. The schedule
 * page object outlives the dialog, so the caller reads it after an OK result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CloudGUI;
using CloudInterfaces;
using ProjectAttributes;
using SalesForceImplementaion;

namespace Kernel_Salesforce_GUI
{
    /// <summary>
    /// The Salesforce backup job pages: sign-in (client id, secret, domain URL) with the licence
    /// check, destination folder, schedule. Finish writes JobInfo.xml and closes with OK; the
    /// calling wizard then registers the task from GetSchedulePage().
    /// </summary>
    public partial class SalesforceParenrWizard : Form
    {
        CProjectJobId m_projectJobId;
        List<ModuleWiseLicenseDetails> m_moduleWiseLicenseDetails;
        CProjectAttribute m_projectAttribute;
        CSalesForceCredtionals m_salesForceCredtionals;
        /// <summary>
        /// Both pages are created once and reused, so what the user entered survives Back and Next.
        /// </summary>
        CBrowseDestination m_browseDestination = new CBrowseDestination();
        CFormSelectSchedule m_formSelectSchedule = new CFormSelectSchedule();
        /// <summary>
        /// Ranges from 0 to 2: sign-in, destination, schedule.
        /// </summary>
        int m_nPageIndex;

        public SalesforceParenrWizard(CProjectJobId projectJobId, List<ModuleWiseLicenseDetails> moduleWiseLicenseDetails)
        {
            InitializeComponent();
            m_projectJobId = projectJobId;
            m_moduleWiseLicenseDetails = moduleWiseLicenseDetails;
            m_projectAttribute = CProjectAttribute.GetObject();
            Text = m_projectAttribute.GetWizardTitle();
            ShowPage(0);
        }

        void ShowPage(int nPageIndex)
        {
            m_nPageIndex = nPageIndex;
            // Index 0 maps to the sign-in panel, 1 to the destination page, and any other value to
            // the schedule page.
            Control page = nPageIndex == 0 ? m_panelSignIn : nPageIndex == 1 ? (Control)m_browseDestination : m_formSelectSchedule;
            page.Dock = DockStyle.Fill;
            // The panel holds only the current page; the other pages stay alive in their fields.
            m_mainPanel.Controls.Clear();
            m_mainPanel.Controls.Add(page);
            // Back is hidden on page 0, so m_btnBack_Click never lowers the index below zero.
            m_btnBack.Visible = nPageIndex > 0;
            m_btnNext.Text = nPageIndex == 2 ? "Finish" : "Next >";
        }

        public CFormSelectSchedule GetSchedulePage()
        {
            return m_formSelectSchedule;
        }

        bool SignIn(ref string rstrErr)
        {
            // All three fields are required after trimming, so a value made only of spaces counts
            // as missing.
            if (m_textBoxClientId.Text.Trim() == "" || m_textBoxClientSecret.Text.Trim() == "" || m_textBoxDomainUrl.Text.Trim() == "")
            {
                rstrErr = "Please enter the Client ID, Client Secret and Domain URL.";
                return false;
            }
            m_salesForceCredtionals = new CSalesForceCredtionals();
            m_salesForceCredtionals.SetClientId(m_textBoxClientId.Text.Trim());
            m_salesForceCredtionals.SetClientSecret(m_textBoxClientSecret.Text.Trim());
            m_salesForceCredtionals.SetDomainUrl(m_textBoxDomainUrl.Text.Trim().TrimEnd('/'));
            // A throwaway connection only tests the credentials; its error text is passed through
            // in rstrErr.
            if (!new CSalesForceConnection().Connect(m_salesForceCredtionals, ref rstrErr))
                return false;
            // The first licence entry whose module name matches decides the result. If no entry
            // matches, the purchase message is returned.
            foreach (ModuleWiseLicenseDetails moduleWiseLicenseDetails in m_moduleWiseLicenseDetails)
                if (moduleWiseLicenseDetails.m_strModuleName == m_projectAttribute.GetSalesforceModuleName())
                    return new CLicenseValidator(moduleWiseLicenseDetails, m_projectAttribute.GetSalesforceModuleGuid()).CheckForFullValid(ref rstrErr);
            rstrErr = "Please purchase License to perform backup operation.";
            return false;
        }

        private void m_btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                string strErr = "";
                // Going Back to page 0 and then Next signs in again and replaces the stored
                // credentials.
                if (m_nPageIndex == 0 && !SignIn(ref strErr))
                {
                    MessageBox.Show(strErr, m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (m_nPageIndex == 1 && string.IsNullOrEmpty(m_browseDestination.GetDestinationPath()))
                {
                    MessageBox.Show("Please select a valid destination path.", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // Pages 0 and 1 only advance; only page 2 reaches the writing below.
                if (m_nPageIndex < 2)
                {
                    ShowPage(m_nPageIndex + 1);
                    return;
                }
                CSalesForceDestinationPath destinationPath = new CSalesForceDestinationPath();
                destinationPath.SetDestinationPath(m_browseDestination.GetDestinationPath());
                // CreationDate is the local time at Finish, and the summary comes from the
                // schedule page.
                CJobScheduleInfo jobScheduleInfo = new CJobScheduleInfo() { DeleteStatus = "", CreationDate = DateTime.Now.ToString("d, MMMM, yyyy hh:mm:ss tt"), JobSummary = m_formSelectSchedule.GetSummary() };
                new CSalesForceJobInfoWriter().WriteInXML(m_salesForceCredtionals, null, null, null, destinationPath, m_projectJobId, jobScheduleInfo);
                // Setting DialogResult to OK tells the caller the job was written and its schedule
                // can be registered.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // On any error the message is logged and shown, and the dialog stays open on the
                // same page.
                string strErrMsg = ex.Message; while (ex.InnerException != null) { ex = ex.InnerException; strErrMsg += ex.Message; } CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrMsg, ex.StackTrace, DateTime.Now));
                MessageBox.Show(strErrMsg, m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void m_btnBack_Click(object sender, EventArgs e)
        {
            ShowPage(m_nPageIndex - 1);
        }
    }
}
