/*
 * Plain records for per-object counts, record errors, object metadata, run details and mode flags,
 * plus a helper that writes progress to a grid and a label. The helper sends every UI write
 * through Invoke, so worker threads can call it. AddValue returns a row index that later
 * UpdateValue calls must pass back to reach the same row. Grid columns are fixed by position:
 * object name, process, total, success, update, skip, fail, status, error. Any exception during
 * these writes is caught and dropped.
 */
namespace SalesforceHelper
{
    using System;
    using System.Windows.Forms;

    public class CRecordError
    {
        public string errorCode { get; set; }

        public string message { get; set; }
    }

    public class CRestoringProcess
    {
        public string status { get; set; }

        public string Error { get; set; }

        public bool bCancel { get; set; }

        public long TotalCount { get; set; }

        public long SucessCount { get; set; }

        public long FailCount { get; set; }

        public int SkipCount { get; set; }

        public int UpdateCount { get; set; }

        public string ObjectName { get; set; }
        public string ObjectType { get; set; }
        
    }

    public class CSfRestoreHelper
    {
        /// <summary>
        /// Rows are addressed by the index AddValue returns, and the columns must match the nine
        /// positions written below.
        /// </summary>
        private DataGridView m_DRestoringObject;
        private Label m_RestoringObjLabel;
        public CSfRestoreHelper(DataGridView dRestoringObject, Label RestoringObjLabel)
        {
            m_DRestoringObject = dRestoringObject;
            m_RestoringObjLabel = RestoringObjLabel;

        }

        /// <summary>
        /// Invoke runs synchronously on the grid's thread, so RowIndex is set before the return.
        /// The status cell gets "Processing" and the error cell gets null, whatever the Status and
        /// Error arguments hold. If Invoke throws, the result stays 0, the same as the first row's
        /// index.
        /// </summary>
        public int AddValue(string ObjectName, string SelectedProcess, string TotalRecord, string SucessCount, string UpdateCount, string SkipCount, string FailCount, string Status, string Error)
        {
            int RowIndex = 0;
            try
            {
                m_DRestoringObject.Invoke((MethodInvoker)(() =>
                {
                    RowIndex = m_DRestoringObject.Rows.Add(ObjectName, SelectedProcess, TotalRecord, SucessCount, UpdateCount, SkipCount, FailCount, "Processing", null);
                }));
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
            }

            return RowIndex;
        }
        /// <summary>
        /// Only cells 2 through 8 are rewritten, so the name and process cells keep what AddValue
        /// put there and ObjectName and SelectedProcess go unused. An out-of-range RowIndex throws
        /// inside the delegate, and Invoke passes that exception back to this catch.
        /// </summary>
        public void UpdateValue(string ObjectName, string SelectedProcess, string TotalRecord, string SucessCount, string UpdateCount, string SkipCount, string FailCount, string Status, string Error, int RowIndex )
        {
            try
            {
                m_DRestoringObject.Invoke((MethodInvoker)(() =>
                {
                    m_DRestoringObject.Rows[RowIndex].Cells[2].Value = TotalRecord;
                    m_DRestoringObject.Rows[RowIndex].Cells[3].Value = SucessCount;
                    m_DRestoringObject.Rows[RowIndex].Cells[4].Value = UpdateCount;
                    m_DRestoringObject.Rows[RowIndex].Cells[5].Value = SkipCount;
                    m_DRestoringObject.Rows[RowIndex].Cells[6].Value = FailCount;
                    m_DRestoringObject.Rows[RowIndex].Cells[7].Value = Status;
                    m_DRestoringObject.Rows[RowIndex].Cells[8].Value = Error;
                }));
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
            }
        }

        public void UpdateRestoringObjectlabel(string ObjectName)
        {
            try
            {

                // The text becomes "Restoring: " followed by the name, e.g. "Restoring: Contact".
                m_RestoringObjLabel.Invoke((MethodInvoker)(() => { m_RestoringObjLabel.Text = "Restoring: " + ObjectName; }));
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
            }
        }
    }

    public class ObjectInfo
    {
        public string ObjectName { get; set; }
        public bool Createable { get; set; }
        public bool Selected { get; set; }
        public bool Updateable { get; set; }

        public string ObjectType { get; set; }
    }

    public class RestoreDetails
    {
        public string ObjectType { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public int TotalObject { get; set; }
        public string SessionId { get; set; }
    }

    public class RestoringResult
    {
        public string ObjectName { get; set; }
        public string ObjectType { get; set; }
        public long TotalCount { get; set; }
        public long SucessCount { get; set; }
        public long UpdateCount { get; set; }
        public long SkipCount { get; set; }
        public long FailCount { get; set; }
        public string Status { get; set; }
        public string Error { get; set; }

    }

    /// <summary>
    /// Nothing here keeps the three flags mutually exclusive, so each can be set on its own.
    /// </summary>
    public class SelectedMode
    {
        public bool UpdateExisting { get; set; }
        public bool SkipExisting { get; set; }
        public bool CreateDuplicate { get; set; }
    }

}
