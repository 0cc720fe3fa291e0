/*
 * Drives a WinForms backup progress screen from worker code: it keeps the grid, labels, links and
 * cancel button it is given and updates them through Control.Invoke, so calls can come from
 * background threads. Folder and file rows are added and later updated by row index, and per-file
 * failures collected by AddErrorMessageForFile are attached to a folder's row when its status is
 * set. SetCancelButton and SetDestinationPath must run before SetCompleteStatus, and
 * SetLabelLogSave before ChangeLogSaveText, because those fields start null. An exception in an
 * updating method is written to the error log through CLogger instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace CloudInterfaces
{
    public class CMigrationSummary : IMigrationSummary
    {
        private DataGridView m_dataGridView;
        /// <summary>
        /// Running total of processed files; UpdateProcessedFileCount adds to it and
        /// SetCompleteStatus shows it.
        /// </summary>
        private int m_nFileCount;
        private Label m_labelFileCount;
        private CancellationToken m_cancellationToken;
        private Label m_labelStaus;
        private Label m_labelDownloadFilePath;
        private Label m_labelLogSaveHead;
        private LinkLabel m_linkLabelMigrationLogs;
        private LinkLabel m_linkLabelSaveToCSV;
        private Button m_btnCancel;
        private LinkLabel m_linkLabelDestinationPath;

        /// <summary>
        /// Failed files per source folder path, each as (file name, error detail); locked on itself
        /// because worker threads add to it while the UI thread reads it.
        /// </summary>
        Dictionary<string, List<Tuple<string, string>>> m_errorListForFiles;

        public CMigrationSummary(DataGridView dataGridView, Label labelFileCount, Label labelStatus,
            LinkLabel linkLabelMigrationLogs, LinkLabel linkLabelSaveToCSV, Label labelDownloadFilePath)
        {
            m_dataGridView = dataGridView;
            m_labelFileCount = labelFileCount;
            m_labelStaus = labelStatus;
            m_linkLabelMigrationLogs = linkLabelMigrationLogs;
            m_linkLabelSaveToCSV = linkLabelSaveToCSV;
            m_errorListForFiles = new Dictionary<string, List<Tuple<string, string>>>();
            m_labelDownloadFilePath = labelDownloadFilePath;
            m_nFileCount = 0;
        }

        public void SetLabelLogSave(Label labelHead)
        {
            m_labelLogSaveHead = labelHead;
        }

        public void ChangeLogSaveText(string strText)
        {
            // Needs SetLabelLogSave first and is not marshalled, so it must run on the UI thread;
            // 'Backup stopped' becomes 'Backup stopped. Please save the report to CSV.'
            m_labelLogSaveHead.Text = strText + ". Please save the report to CSV.";
        }

        public void SetCancelButton(Button btnCancel)
        {
            m_btnCancel = btnCancel;
        }

        public void SetTotalFileCount(int nFileCount)
        {
        }

        /// <summary>
        /// Takes an increment, not a total: calls with 3 and then 2 show 5. The sum is taken on the
        /// calling thread, and only the label text is set through the status label's parent.
        /// </summary>
        public void UpdateProcessedFileCount(int nProcessedFileCount)
        {
            try
            {
                m_nFileCount += nProcessedFileCount;
                m_labelStaus.Parent.Invoke((MethodInvoker)(() =>
                {
                    m_labelFileCount.Text = string.Format("Total files completed: {0}", m_nFileCount);
                }));
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Adds a four-cell row of source, destination, status and error details, so in file rows
        /// column 2 is the status and column 3 the error.
        /// </summary>
        public void AddFileToListView(string strSource, string strDestination, string strStatus, string strErrorDetails, int nId)
        {
            try
            {
                string[] row = { strSource, strDestination, strStatus, strErrorDetails };
                m_dataGridView.Invoke((MethodInvoker)(() => m_dataGridView.Rows.Add(row)));
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// nId must be the row's index in the grid; this overwrites the status and error cells of a
        /// file row.
        /// </summary>
        public void UpdateListViewItem(string strStatus, string strErrorDetails, int nId)
        {
            try
            {
                m_dataGridView.Invoke((MethodInvoker)(() =>
                {
                    m_dataGridView.Rows[nId].Cells[2].Value = strStatus;
                    m_dataGridView.Rows[nId].Cells[3].Value = strErrorDetails;
                }));
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Folder rows use five cells: source, destination, processed count starting at '0', status
        /// starting at 'Processing...', and error details, so column 3 here is the status, shown in
        /// blue. nId must equal the index the new row receives, or the colour lands on another row.
        /// </summary>
        public void AddFolderToListView(string strSource, string strDestination, string strFileCount, int totalFileCount, string strErrorDetails, int nId)
        {
            try
            {
                string[] row = { strSource, strDestination, "0", "Processing...", strErrorDetails };
                m_dataGridView.Invoke((MethodInvoker)(() =>
                {
                    m_dataGridView.Rows.Add(row);
                    m_dataGridView.Rows[nId].Cells[3].Style.ForeColor = Color.FromArgb(0, 95, 185);
                }));
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        public void UpdateStatusToListView(string strStatus, int nId)
        {
            try
            {
                m_dataGridView.Invoke((MethodInvoker)(() =>
                {
                    // The folder's source path in column 0 is the key AddErrorMessageForFile must
                    // have used, character for character, for its failures to be found.
                    string sourceFolderPath = m_dataGridView[0, nId].Value.ToString();
                    lock (m_errorListForFiles)
                    {
                        if (m_errorListForFiles.ContainsKey(sourceFolderPath))
                        {
                            // For a folder with 3 failed files the last column reads 'Failed items
                            // (3)', and the row's Tag holds the same list object, so failures
                            // added later for that folder join it without refreshing this count.
                            m_dataGridView[4, nId].Value = "Failed items (" + m_errorListForFiles[sourceFolderPath].Count + ")";
                            m_dataGridView.Rows[nId].Tag = m_errorListForFiles[sourceFolderPath];
                        }
                    }
                }));

                // Compared in lower case, so 'Completed' and 'COMPLETED' both take the green
                // branch; any other status is shown in red.
                if (strStatus.ToLower() == "completed")
                {
                    m_dataGridView.Invoke((MethodInvoker)(() =>
                    {
                        m_dataGridView.Rows[nId].Cells[3].Value = strStatus;
                        m_dataGridView.Rows[nId].Cells[3].Style.ForeColor = Color.FromArgb(0, 0, 150, 0);
                    }));
                }
                else
                {
                    m_dataGridView.Invoke((MethodInvoker)(() =>
                    {
                        m_dataGridView.Rows[nId].Cells[3].Value = strStatus;
                        m_dataGridView.Rows[nId].Cells[3].Style.ForeColor = Color.FromArgb(200, 0, 0);
                    }));
                }
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Writes the processed count with a trailing space to column 2, sets the status back to
        /// 'Processing...' and clears the file name from the download label; the invoke goes
        /// through the grid's parent control.
        /// </summary>
        public void UpdateFolderCountInListView(int totalFileCount, int processedFileCount, int nId)
        {
            try
            {
                m_dataGridView.Parent.Invoke((MethodInvoker)(() =>
                {
                    m_dataGridView.Rows[nId].Cells[2].Value = string.Format("{0} ", processedFileCount);
                    m_dataGridView.Rows[nId].Cells[3].Value = "Processing...";
                    m_labelDownloadFilePath.Text = "Downloading File: ";
                }));
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Creates the list for a source on its first failure and appends after that; duplicate
        /// entries are kept.
        /// </summary>
        public void AddErrorMessageForFile(string strSource, string strFileName, string strErrorDetails)
        {
            try
            {
                Tuple<string, string> item = new Tuple<string, string>(strFileName, strErrorDetails);
                
                lock (m_errorListForFiles)
                {
                    if (m_errorListForFiles.ContainsKey(strSource))
                    {
                        m_errorListForFiles[strSource].Add(item);
                    }
                    else
                    {
                        List<Tuple<string, string>> list = new List<Tuple<string, string>>();
                        list.Add(item);
                        m_errorListForFiles[strSource] = list;
                    }
                }
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Switches the screen to its finished state: shows the CSV and log links, the destination
        /// path taken from the link label and the final file count, and renames the cancel button
        /// to Finish.
        /// </summary>
        public void SetCompleteStatus()
        {
            try
            {
                m_labelStaus.Parent.Invoke((MethodInvoker)(() =>
                {
                    m_labelStaus.Text = "Complete summary of the backup is as follows:";
                    m_linkLabelSaveToCSV.Show();
                    m_linkLabelMigrationLogs.Show();
                    m_labelDownloadFilePath.Text = "Destination path: " + m_linkLabelDestinationPath.Text;
                    m_labelFileCount.Text = string.Format("Total files downloaded: {0}", m_nFileCount);
                    m_btnCancel.Text = "Finish";
                }));
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Stored only for callers to read back; left unset it is the default token, which never
        /// signals cancellation.
        /// </summary>
        public void SetCancellationToken(CancellationToken token)
        {
            m_cancellationToken = token;
        }

        public CancellationToken GetCancellationToken()
        {
            return m_cancellationToken;
        }

        public void SetDestinationPath(LinkLabel linkLabelDestinationPath)
        {
            m_linkLabelDestinationPath = linkLabelDestinationPath;
        }

        /// <summary>
        /// Sets the link text directly without Invoke, so it must be called on the UI thread;
        /// SetCompleteStatus later copies this text into the download label.
        /// </summary>
        public void SetNewDestinationPath(string strPath)
        {
            m_linkLabelDestinationPath.Text = strPath;
        }

        /// <summary>
        /// Shows the file currently being downloaded; UpdateFolderCountInListView later resets the
        /// label to the bare prefix.
        /// </summary>
        public void AddFilePath(string strPath)
        {
            try
            {
                m_labelDownloadFilePath.Invoke((MethodInvoker)(() =>
                {
                    m_labelDownloadFilePath.Text = "Downloading File: " + strPath;
                }));
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }
    }
}
