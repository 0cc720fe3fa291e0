/*
 * Fills the summary grid from the result list and writes each result to the session logs as one
 * grid row and one CRestoringProcess record. CRestoreLogs then writes the whole list once more. An
 * exception is logged and stops the remaining rows and writes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CloudInterfaces;
using SalesforceHelper;
using SalesForceRestoreImplementation;

namespace SalesForceRestore
{
    /// <summary>
    /// Last page: the result per object, also written to the session's summary files.
    /// </summary>
    public partial class CRestoringSummary : UserControl
    {
        public CRestoringSummary()
        {
            InitializeComponent();
        }

        public void ShowSummary(List<RestoringResult> lstResults, string strSessionPath)
        {
            try
            {
                CLogs oLogs = new CLogs();
                // Clearing first means a repeated call shows only the latest results instead of
                // appending to them.
                m_dgSummary.Rows.Clear();
                foreach (RestoringResult result in lstResults)
                {
                    m_dgSummary.Rows.Add(result.ObjectName, result.ObjectType, result.TotalCount, result.SucessCount, result.UpdateCount, result.SkipCount, result.FailCount, result.Status, result.Error);
                    // UpdateCount and SkipCount are cast to int for the log record, so they keep
                    // their value only within int's range.
                    oLogs.WriteRestoreSummary(strSessionPath, new CRestoringProcess() { ObjectName = result.ObjectName, ObjectType = result.ObjectType, TotalCount = result.TotalCount, SucessCount = result.SucessCount, UpdateCount = (int)result.UpdateCount, SkipCount = (int)result.SkipCount, FailCount = result.FailCount, status = result.Status, Error = result.Error });
                }
                CRestoreLogs.GetObj().WriteSummary(lstResults, strSessionPath);
                // The label shows the session path given, which is where the summary files above
                // are written.
                m_lblLogPath.Text = "Restore logs: " + strSessionPath;
            }
            catch (Exception ex) { string strErrMsg = ex.Message; while (ex.InnerException != null) { ex = ex.InnerException; strErrMsg += ex.Message; } CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrMsg, ex.StackTrace, DateTime.Now)); }
        }
    }
}
