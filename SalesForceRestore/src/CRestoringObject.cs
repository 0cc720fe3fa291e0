/*
 * Runs a data or metadata restore and feeds progress into the grid through a CSfRestoreHelper. It
 * then marshals to the UI thread, copies the grid rows into results and moves the wizard to the
 * summary page. The cancellation source is static, so the Stop button and CheckCancellationToken
 * on any instance see the same running restore.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using CloudInterfaces;
using SalesforceHelper;
using SalesForceRestoreImplementation;

namespace SalesForceRestore
{
    /// <summary>
    /// Restoring page: runs the restore of the chosen objects and shows one row per object.
    /// </summary>
    public partial class CRestoringObject : UserControl
    {
        private SFParentWizard m_parentWizard;
        /// <summary>
        /// Static, because the wizard asks a new instance whether the restore may be left.
        /// </summary>
        private static CancellationTokenSource m_cancellationTokenSource;

        public CRestoringObject(SFParentWizard parentWizard)
        {
            InitializeComponent();
            m_parentWizard = parentWizard;
        }

        /// <summary>
        /// Runs on a worker thread; when the restore ends the wizard moves on to the summary.
        /// </summary>
        public void StartRestoring(string strSourcePath, string strSelectedBackUp, string strSelectedProcess, List<ObjectInfo> lstSelectedObjects, CSfConnection sfConnection, SessionDetails sessionDetails, SelectedMode selectedMode)
        {
            try
            {
                // Each run gets a fresh source, so a Stop click from an earlier run does not
                // cancel the new restore.
                m_cancellationTokenSource = new CancellationTokenSource();
                // The helper gets the grid and label so the restore classes can write rows and
                // status. ShowSummary later reads those rows back by column position.
                CSfRestoreHelper restoreHelper = new CSfRestoreHelper(m_dgRestoringObject, m_lblRestoringObject);
                // Any value other than exactly "Data" goes to the metadata restore, which takes no
                // SelectedMode.
                if (strSelectedProcess == "Data")
                {
                    new CRestoreDataObject().StartRestore(lstSelectedObjects, sfConnection, sessionDetails.SessionPath, selectedMode, strSourcePath, strSelectedBackUp, m_cancellationTokenSource.Token, restoreHelper);
                }
                else
                {
                    new CRestoreMetadataObject().StartRestore(lstSelectedObjects, sfConnection, sessionDetails.SessionPath, strSourcePath, strSelectedBackUp, m_cancellationTokenSource.Token, restoreHelper);
                }
                // This is reached only if StartRestore returns without throwing. After an
                // exception, the error is logged and the wizard stays on this page.
                new CLogs().UpdateInfo(sessionDetails.folderPath, sessionDetails.restoreDetail.SessionId);
                // Invoke blocks this worker until the summary is built on the UI thread, which
                // owns the grid.
                m_parentWizard.Invoke((MethodInvoker)(() => ShowSummary(sessionDetails.SessionPath)));
            }
            catch (Exception ex) { string strErrMsg = ex.Message; while (ex.InnerException != null) { ex = ex.InnerException; strErrMsg += ex.Message; } CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrMsg, ex.StackTrace, DateTime.Now)); }
        }

        /// <summary>
        /// True when no restore is running or its stop was asked for.
        /// </summary>
        public bool CheckCancellationToken()
        {
            // Null means StartRestore has not run yet in this process.
            return m_cancellationTokenSource == null || m_cancellationTokenSource.IsCancellationRequested;
        }

        private void ShowSummary(string strSessionPath)
        {
            List<RestoringResult> lstResults = new List<RestoringResult>();
            foreach (DataGridViewRow row in m_dgRestoringObject.Rows)
            {
                // Cells are read by index 0 to 8, which matches the designer's column order.
                // Reordering the columns would shift every field.
                lstResults.Add(new RestoringResult() { ObjectName = Convert.ToString(row.Cells[0].Value), ObjectType = Convert.ToString(row.Cells[1].Value), TotalCount = GetCount(row.Cells[2].Value), SucessCount = GetCount(row.Cells[3].Value), UpdateCount = GetCount(row.Cells[4].Value), SkipCount = GetCount(row.Cells[5].Value), FailCount = GetCount(row.Cells[6].Value), Status = Convert.ToString(row.Cells[7].Value), Error = Convert.ToString(row.Cells[8].Value) });
            }
            // The index is advanced before the cast, so the next page must be a CRestoringSummary
            // or the cast throws.
            m_parentWizard.m_nPageIndex = m_parentWizard.m_nPageIndex + 1;
            ((CRestoringSummary)m_parentWizard.m_formPages[m_parentWizard.m_nPageIndex]).ShowSummary(lstResults, strSessionPath);
            m_parentWizard.LoadNewPage();
            m_parentWizard.m_btnCancel.Text = "Finish";
            m_parentWizard.m_btnCancel.Visible = true;
        }

        /// <summary>
        /// Blank or non-numeric cells give 0 because a failed TryParse sets lCount to 0. For
        /// example, a null cell becomes "" and yields 0.
        /// </summary>
        private long GetCount(object oValue)
        {
            long lCount = 0;
            long.TryParse(Convert.ToString(oValue), out lCount);
            return lCount;
        }

        /// <summary>
        /// This only signals the token passed to StartRestore, and the running restore decides when
        /// it actually stops. Disabling the button stops a second click from repeating this.
        /// </summary>
        private void m_btnStop_Click(object sender, EventArgs e)
        {
            if (m_cancellationTokenSource != null)
            {
                m_cancellationTokenSource.Cancel();
                m_btnStop.Enabled = false;
                m_lblRestoringObject.Text = "Stopping...";
            }
        }
    }
}
