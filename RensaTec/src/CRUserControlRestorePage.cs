/*
 * Handles the restore page's Salesforce button: it builds a license XML naming one module, then
 * opens the Salesforce restore wizard with the license path. Errors from either step are caught
 * and logged, never rethrown, so a failure leaves the page open.
 */
using CloudInterfaces;
using LicensingInterface;
using ProjectAttributes;
using ReadWriteXml;
using SalesForceRestore;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RensaTec
{
    public partial class CRUserControlRestorePage : UserControl
    {
        /// <summary>
        /// Fetched once in the constructor, this supplies the module name, message title and icon
        /// index for the license file.
        /// </summary>
        private CProjectAttribute m_projectAttribute;
        public CRUserControlRestorePage()
        {
            InitializeComponent();
            m_projectAttribute = CProjectAttribute.GetObject();
        }

        private void SalesforceBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // AddJob logs its own errors, so this catch only sees failures outside that call.
                AddJob(EModules.Salesforce);
            }
            catch (Exception exc)
            {
                string strException = exc.Message;
                // Because exc is replaced on each pass, the stack trace written is the innermost
                // exception's.
                while (exc.InnerException != null)
                {
                    strException += exc.Message;
                    exc = exc.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strException, exc.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Writes a license XML that lists only the Salesforce module. Only Salesforce opens the
        /// wizard; any other value just writes the license.
        /// </summary>
        private void AddJob(EModules eModules)
        {
            try
            {
                string strPath = CPathHandle.GetLicensePath();
                List<string> lstModuleNames = new List<string>();
                lstModuleNames.Add(m_projectAttribute.GetSalesforceModuleName());
                IObveZaLicensing obveZaLicensing = new CObveZaLicensing();
                // The license is written before the wizard is created, so if this call throws, the
                // wizard never opens and the failure is only logged.
                obveZaLicensing.WriteLicenseXML(lstModuleNames, m_projectAttribute.GetMessageTitle(), (int)m_projectAttribute.GetIconIndex());

               if(eModules == EModules.Salesforce)
                {
                    SFParentWizard sfParentWizard = new SFParentWizard(strPath);
                    // The call is modal and blocks this page until the wizard closes.
                    sfParentWizard.ShowDialog();
                }
            }
            catch (Exception exc)
            {
                string strException = exc.Message;
                while (exc.InnerException != null)
                {
                    strException += exc.Message;
                    exc = exc.InnerException;
                }
                // Each entry ends with the local time of the failure.
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strException, exc.StackTrace, DateTime.Now));
            }
        }
    }
}
