using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace CloudInterfaces
{
    // Interface for migration summary
    public interface IMigrationSummary
    {
        #region Common Methods

        // set the lable with Log Save
        void SetLabelLogSave(Label labelHead);

        // change the lable text
        void ChangeLogSaveText(string strText);

        // set the cancel button
        void SetCancelButton( Button btnCancel);

        // Set Total File Count
        void SetTotalFileCount(int nFileCount);

        // Update Processed File Count
        void UpdateProcessedFileCount(int nProcessedFileCount);

        // Add File to List View
        void AddFileToListView(string strSource, string strDestination, string strStatus, string strErrorDetails, int nId);

        void UpdateListViewItem(string strStatus, string strErrorDetails, int nId);
        void AddFolderToListView(string strSource, string strDestination, string strFileCount, int totalFileCount, string strErrorDetails, int nId);
        void UpdateFolderCountInListView(int totalFileCount, int processedFileCount, int nId);
        void UpdateStatusToListView(string strStatus, int nId);
        // Add File Name of file for which error occurred
        void AddErrorMessageForFile(string strSource, string strFileName, string strErrorDetails);

        // Set Process Complete Status
        void SetCompleteStatus();

        #endregion

        #region Token Methods
        // Set Cancellation Token
        void SetCancellationToken(CancellationToken token);

        // Get Cancellation Token
        CancellationToken GetCancellationToken();
        #endregion
        void SetDestinationPath(LinkLabel linkLabelDestinationPath);

        void SetNewDestinationPath(string strPath);
        void AddFilePath(string strPath);
    }
}
