/*
 * Shows the restore page's Salesforce image. Clicking it writes a license XML that names the
 * Salesforce module, then opens the Salesforce wizard modally with the license path. The project
 * attribute object is fetched once in the constructor and supplies the module name, message title
 * and icon index. Failures are logged rather than shown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CloudInterfaces;
using LicensingInterface;
using ProjectAttributes;
using ReadWriteXml;
using SalesForceRestore;


namespace RensaTec
{
    public partial class CUserControlRestorePage : UserControl
    {
        private CProjectAttribute m_projectAttribute = null;
        public CUserControlRestorePage()
        {
            InitializeComponent();
            m_projectAttribute = CProjectAttribute.GetObject();
        }

        /// <summary>
        /// The license XML is written for any module value, but the wizard opens only for
        /// Salesforce; other values return after the write.
        /// </summary>
        private void AddJob(EModules eModules)
        {
            try
            {
                string licensePath = CPathHandle.GetLicensePath();
                List<string> licenseInfo = new List<string>();
                
                licenseInfo.Add(m_projectAttribute.GetSalesforceModuleName());
               
                IObveZaLicensing licensing = new CObveZaLicensing();
                licensing.WriteLicenseXML(licenseInfo, m_projectAttribute.GetMessageTitle(), (int)m_projectAttribute.GetIconIndex());
                
                if (eModules == EModules.Salesforce)
                {
                    SFParentWizard psriTaskJob = new SFParentWizard(licensePath);
                    psriTaskJob.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                // Messages from the whole inner-exception chain are joined with no separator.
                // After the loop, ex is the innermost exception, so the logged stack trace is that
                // one's.
                string exceptions = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    exceptions += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", exceptions,
                    ex.StackTrace, DateTime.Now));
            }
        }

        private void pictureBoxSalesforce_Click(object sender, EventArgs e)
        {
            try
            {
                // AddJob catches its own exceptions, so this catch sees only what escapes AddJob's
                // handler.
                AddJob(EModules.Salesforce);
            }
            catch (Exception ex)
            {
                string exceptions = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    exceptions += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", exceptions,
                    ex.StackTrace, DateTime.Now));
            }
        }
    }
}
