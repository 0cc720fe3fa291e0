/*
 * Shows a backup session's results as one grid row per processed folder, and can export them to
 * CSV. ShowBackupSummary reads the session's folder details, fills the grid, stores each folder's
 * error and rename lists as a tuple in the Status cell's Tag, and then opens the form modally.
 * Clicking a non-empty Remark link reads that tuple back and opens an error list dialog. Saving to
 * CSV writes session metadata, the grid rows and the same tuple contents. Each handler logs any
 * exception instead of rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CsvHelper;
using ProjectAttributes;
using ReadWriteXml;
using System.IO;
using System.Text;
using System.Globalization;
using CloudInterfaces;

namespace RensaTec
{
    public partial class CFormBackupSummary : Form
    {
        /// <summary>
        /// Singleton project settings; the constructor uses them for the title and icon, and the
        /// CSV export uses them for the message box title.
        /// </summary>
        CProjectAttribute m_projectAttribute;
        /// <summary>
        /// Set by ShowBackupSummary before the dialog opens; the CSV export reads the project, job,
        /// cloud service and session id from it, so the form must be shown through that method.
        /// </summary>
        CSessionInfoForReport m_sessionInfoForReport;

        /// <summary>
        /// Builds the controls first, because the icon step below indexes imageListCompanyIcon,
        /// which InitializeComponent creates.
        /// </summary>
        public CFormBackupSummary()
        {
            InitializeComponent();
            m_projectAttribute = CProjectAttribute.GetObject();
            this.Text =  m_projectAttribute.GetProjectTitle()  + " ( Summary Details )";
            // The project's icon index picks an image from the company icon list, which is scaled
            // to 48x48 and turned into a native icon handle for the window icon.
            Bitmap bitmap = new Bitmap(imageListCompanyIcon.Images[(int)m_projectAttribute.GetIconIndex()], new Size(48, 48));
            System.IntPtr Hicon = bitmap.GetHicon();
            this.Icon = Icon.FromHandle(Hicon);
        }

        //when a user is open a summary report, in summary form a row is to be added in the dataGridViewBackupSummary
        //for each folder processed
        //columns are folder icon , source path,destination path,backup size,file count,date,status,remark
        //each foder has its details, showing one folder in one row
        public void ShowBackupSummary(CSessionInfoForReport sessionInfoForReport)
        {
            try
            {
                // Column 4 holds the combined success and fail count; Salesforce sessions count
                // records rather than files, and the CSV export reuses this header text.
                if (sessionInfoForReport.CloudService == "Salesforce")
                {
                    dataGridViewBackupSummary.Columns[4].HeaderText = "Total Record Count";
                }
                else
                {
                    dataGridViewBackupSummary.Columns[4].HeaderText = "Total File Count";
                }
                m_sessionInfoForReport = sessionInfoForReport;
                // Clearing first keeps rows from an earlier call out of the grid.
                dataGridViewBackupSummary.Rows.Clear();
                //read all the folders processed in a backup session
                List<CFolderDetail> listBackupFolderDetailInSession = new CReadWriteBackupSummary().ReadBackupSummary(sessionInfoForReport.ProjectId,
                                                                            sessionInfoForReport.JobId,
                                                                            sessionInfoForReport.SessionId);
                // Builds one grid row per folder detail. An empty list still opens the dialog,
                // with no rows.
                foreach (CFolderDetail backupFolderDetailInSession in listBackupFolderDetailInSession)
                {
                    string summaryRemark = "";
                    // Counts are strings. For example, SuccessFileCount "10", FailFileCount "2"
                    // and one renamed file give a count of 12 and the remark "2 file failed. 1
                    // file renamed.". A non-numeric count throws, so the rest is skipped and the
                    // dialog never opens.
                    int fileCount = Convert.ToInt32(backupFolderDetailInSession.SuccessFileCount);
                    if (backupFolderDetailInSession.FailFileCount != "0")
                    {
                        summaryRemark = backupFolderDetailInSession.FailFileCount + " file failed. ";
                        fileCount += Convert.ToInt32(backupFolderDetailInSession.FailFileCount);
                    }
                    // A null rename list is treated as having no renames.
                    if (backupFolderDetailInSession.RenameFiles != null && backupFolderDetailInSession.RenameFiles.Count > 0)
                    {
                        summaryRemark += backupFolderDetailInSession.RenameFiles.Count.ToString() + " file renamed.";
                    }

                    // Values must follow the grid's column order; the null leaves the status icon
                    // column empty until the image is set below.
                    Object[] row = new object[] { null,
                                        backupFolderDetailInSession.SourcePath,
                                        backupFolderDetailInSession.DestinationPath,
                                        CStorageConverter.GetStorageWithUnit(backupFolderDetailInSession.TotalSizeBackup),
                                        fileCount.ToString(),
                                        backupFolderDetailInSession.FolderProcessedEndTime,
                                        backupFolderDetailInSession.Status,
                                        summaryRemark};
                    int index = dataGridViewBackupSummary.Rows.Add(row);
                    // A white selection back color keeps a selected row from being highlighted.
                    dataGridViewBackupSummary.Rows[index].DefaultCellStyle.SelectionBackColor = Color.White;
                    // Each status string must match exactly, including spacing, to get an icon.
                    // "Partially completed" shares the failed icon, and any status not listed
                    // keeps no image in column 0.
                    if (backupFolderDetailInSession.Status == "Processing")
                    {
                        ((DataGridViewImageCell)dataGridViewBackupSummary.Rows[index].Cells[0]).Value = imageListForBackupStatus.Images[3];
                    }
                    else if (backupFolderDetailInSession.Status == "Aborted By User")
                    {
                        ((DataGridViewImageCell)dataGridViewBackupSummary.Rows[index].Cells[0]).Value = imageListForBackupStatus.Images[2];
                    }
                    else if (backupFolderDetailInSession.Status == "Failed")
                    {
                        ((DataGridViewImageCell)dataGridViewBackupSummary.Rows[index].Cells[0]).Value = imageListForBackupStatus.Images[1];
                    }
                    else if (backupFolderDetailInSession.Status == "Completed")
                    {
                        ((DataGridViewImageCell)dataGridViewBackupSummary.Rows[index].Cells[0]).Value = imageListForBackupStatus.Images[0];
                    }
                    else if (backupFolderDetailInSession.Status == "Paused")
                    {
                        ((DataGridViewImageCell)dataGridViewBackupSummary.Rows[index].Cells[0]).Value = imageListForBackupStatus.Images[4];
                    }
                    else if (backupFolderDetailInSession.Status == "Abnormally stop while  processing " )
                    {
                        ((DataGridViewImageCell)dataGridViewBackupSummary.Rows[index].Cells[0]).Value = imageListForBackupStatus.Images[6];
                    }
                    else if (backupFolderDetailInSession.Status == "License Limit Exceeded")
                    {
                        ((DataGridViewImageCell)dataGridViewBackupSummary.Rows[index].Cells[0]).Value = imageListForBackupStatus.Images[5];
                    }
                    else if (backupFolderDetailInSession.Status == "Partially completed")
                    {
                        ((DataGridViewImageCell)dataGridViewBackupSummary.Rows[index].Cells[0]).Value = imageListForBackupStatus.Images[1];
                    }
                    // With AllowUserToAddRows off, the last row is the one just added. The tuple
                    // type stored here must match the casts in the click handler and the CSV
                    // export.
                    dataGridViewBackupSummary.Rows[dataGridViewBackupSummary.Rows.Count - 1].Cells[6].Tag = (backupFolderDetailInSession.ErrorDetails,
                                                                                                             backupFolderDetailInSession.RenameFiles);
                }
                // Modal call: this method returns only after the user closes the form, so rows
                // must be filled before it.
                ShowDialog();
            }
            catch (Exception ex)
            {
                // The loop walks to the innermost exception, so the logged stack trace is that of
                // the innermost exception.
                string errorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    errorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", errorMessage, ex.StackTrace, DateTime.Now));
            }
        }
      
        /// <summary>
        /// The designer also sets this button as the form's cancel button with a Cancel dialog
        /// result, so Escape ends the dialog the same way.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    errorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", errorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        private void dataGridViewBackupSummary_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // A row index of -1 means the header was clicked, and header cells carry no data
                // or Tag.
                if (e.RowIndex == -1)
                {
                    return;
                }
                // Only the Remark column (index 7) reacts. An empty remark means the folder had no
                // failures or renames, so there is nothing to show.
                if (e.ColumnIndex == 7 && dataGridViewBackupSummary[e.ColumnIndex, e.RowIndex].Value.ToString() != "")
                {
                    CFormFileErrorList formFileErrorList = new CFormFileErrorList();
                    // The Tag was stored on the Status cell (index 6), not on the clicked Remark
                    // cell. The list types in this cast must match the tuple stored when the rows
                    // were built.
                    var(errorDetailInOneFolder,renameFiles) = ((List<CErrorDetail>, List<CRenameFileDetail>))dataGridViewBackupSummary.Rows[e.RowIndex].Cells[6].Tag;
                    formFileErrorList.ShowError(errorDetailInOneFolder,renameFiles  );
                    formFileErrorList.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    errorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", errorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        private void btnSaveReport_Click(object sender, EventArgs e)
        {
            try
            {
                // The default name stamps the current time as day_month_year_hour_minute_second.
                // Cancelling the save dialog returns without creating a file.
                string pathCsvFile = "";
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.DefaultExt = "csv";
                saveFileDialog1.FileName = "Backup_Record_" + DateTime.Now.ToString("dd_MM_yyyy_HH_mm_ss");
                saveFileDialog1.Filter = "csv File (*.csv)|*.csv";
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    pathCsvFile = saveFileDialog1.FileName;
                }
                else
                {
                    return;
                }
                // Create mode replaces any content already in the chosen file with this report.
                FileStream stream1 = new FileStream(pathCsvFile, FileMode.Create);
                StreamWriter streamWriter = new StreamWriter(stream1, Encoding.UTF8);
                // Fields are formatted with the current culture. The writer is disposed before the
                // stream writer and stream below, so its buffered output is written before they
                // close.
                CsvWriter csvWriter = new CsvWriter(streamWriter, CultureInfo.CurrentCulture, false);
                csvWriter.WriteField("Project: " + m_sessionInfoForReport.ProjectName);
                csvWriter.NextRecord();
                csvWriter.WriteField("Job: " + m_sessionInfoForReport.JobName);
                csvWriter.NextRecord();
                csvWriter.WriteField("Cloud Storage: " + m_sessionInfoForReport.CloudService);
                csvWriter.NextRecord();
                csvWriter.WriteField("Session Id: " + m_sessionInfoForReport.SessionId);
                csvWriter.NextRecord();
                // Write headers
                csvWriter.WriteField(dataGridViewBackupSummary.Columns[1].HeaderText);
                csvWriter.WriteField(dataGridViewBackupSummary.Columns[2].HeaderText);
                csvWriter.WriteField(dataGridViewBackupSummary.Columns[3].HeaderText);
                csvWriter.WriteField(dataGridViewBackupSummary.Columns[4].HeaderText);
                csvWriter.WriteField(dataGridViewBackupSummary.Columns[5].HeaderText);
                csvWriter.WriteField(dataGridViewBackupSummary.Columns[6].HeaderText);
                csvWriter.WriteField(dataGridViewBackupSummary.Columns[7].HeaderText);
                csvWriter.NextRecord();
                // Write Recorder
                for (int r = 0; r < dataGridViewBackupSummary.Rows.Count; r++)
                {
                    // Column 0, the status icon, is left out of both the header line and the data
                    // lines, so each CSV line has seven fields.
                    csvWriter.WriteField(dataGridViewBackupSummary.Rows[r].Cells[1].Value);
                    csvWriter.WriteField(dataGridViewBackupSummary.Rows[r].Cells[2].Value);
                    csvWriter.WriteField(dataGridViewBackupSummary.Rows[r].Cells[3].Value);
                    csvWriter.WriteField(dataGridViewBackupSummary.Rows[r].Cells[4].Value);
                    csvWriter.WriteField(dataGridViewBackupSummary.Rows[r].Cells[5].Value);
                    csvWriter.WriteField(dataGridViewBackupSummary.Rows[r].Cells[6].Value);
                    csvWriter.WriteField(dataGridViewBackupSummary.Rows[r].Cells[7].Value);
                    csvWriter.NextRecord();
                    // Each folder row is followed by its error lines and then its rename lines.
                    // Each entry takes two lines: a numbered file name, then the error text or the
                    // new name.
                    if (dataGridViewBackupSummary.Rows[r].Cells[6].Tag != null)
                    {
                        // Numbering starts at 1 for the error list and starts again at 1 for the
                        // rename list.
                        int counter = 1;
                        var(errorCodeDetailInOneFolder,renameFilesInFolder) = ((List<CErrorDetail>, List<CRenameFileDetail>))dataGridViewBackupSummary.Rows[r].Cells[6].Tag;
                        if (errorCodeDetailInOneFolder!=null && errorCodeDetailInOneFolder.Count>0)
                        {
                            csvWriter.WriteField("Error file details:");
                            csvWriter.NextRecord();
                            foreach (CErrorDetail errorCodeDetail in errorCodeDetailInOneFolder)
                            {
                                csvWriter.WriteField(counter.ToString()+" File name: "+ Path.GetFileName(errorCodeDetail.FileName));
                                csvWriter.NextRecord();
                                csvWriter.WriteField("Error detail: "+ errorCodeDetail.ErrorInfo);
                                counter++;
                                csvWriter.NextRecord();
                            }
                        }
                        if (renameFilesInFolder != null && renameFilesInFolder.Count > 0)
                        {
                            counter = 1;
                            csvWriter.WriteField("Rename file details:");
                            csvWriter.NextRecord();
                            foreach (CRenameFileDetail renameFile in renameFilesInFolder)
                            {
                                csvWriter.WriteField(counter.ToString() + " Orignal name: " + Path.GetFileName(renameFile.OldFileName));
                                csvWriter.NextRecord();
                                csvWriter.WriteField("New file name: " + Path.GetFileName(renameFile.NewFileName));
                                counter++;
                                csvWriter.NextRecord();
                            }
                        }
                    }
                }
                // The success message appears only after every row has been written and the
                // writers closed; any exception before this is logged and no message is shown.
                csvWriter.Dispose();
                streamWriter.Close();
                stream1.Close();
                MessageBox.Show("CSV file saved successfully.", m_projectAttribute.GetMessageTitle(),
                             MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    errorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", errorMessage, ex.StackTrace, DateTime.Now));
            }
        }
    }
}
