/*
 * Keeps the license path, log flag, module, project id and temp path given at construction, then
 * opens the main form modally with them, logging any exception instead of letting it propagate.
 */
using CloudInterfaces;
using System;

namespace CloudGUI
{
    public class CCloudGUI
    {
        string m_strLicenseFilePath = "";
        bool m_bIsLogSetting;

        CloudInterfaces.EModules m_module;
        string m_strProjectId;
        string m_strTempPath;

        public static string strProjectId { get; set; }

        public CCloudGUI(string strLicenseFilePath, bool bIsLogSetting, CloudInterfaces.EModules module, string strProjectId, string strTempPath)
        {
            try
            {
                m_strLicenseFilePath = strLicenseFilePath;
                m_bIsLogSetting = bIsLogSetting;
                m_module = module;
                m_strProjectId = strProjectId;
                m_strTempPath = strTempPath;               
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
            m_module = module;
        }

        public void StartCloudGUI()
        {
            try
            {
                // The log flag is passed by ref, so any change the form makes to it stays in this
                // instance for later calls.
                CFormMainPage oFormMainPage = new CFormMainPage(m_strLicenseFilePath, ref m_bIsLogSetting, m_module, m_strProjectId, m_strTempPath);
                // Blocks until the user closes the dialog.
                oFormMainPage.ShowDialog();
            }
            catch (Exception ex)
            {
                var strErrorMsgs = ex.Message;
                // Appends every inner message with no separator; after the loop ex is the
                // innermost exception, so the logged stack trace is that one's.
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMsgs += ex.Message;
                }
                
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMsgs, ex.StackTrace, DateTime.Now));
            }

        }
    }
}
