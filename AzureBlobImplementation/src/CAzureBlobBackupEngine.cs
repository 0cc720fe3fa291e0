/*
 * Copies selected Azure Blob containers and folders to a local destination while a timer thread
 * steers the run through the job status file. Backup stores the session context in fields and
 * starts the polling timer. It then drives BackupFolder, which lists each level and passes blobs
 * on through BackupBlob, BackupFile, TransferFile and Download, with each remote call wrapped in
 * WithRetries. The timer thread sets the pause and cancel state that the worker thread reads in
 * CheckCancellationAndPauseStatus, and BackupFile sets the licence flag that ends all loops.
 * CreateFolder, GetFilePath and TransferFile are virtual so a subclass can send files to another
 * destination.
 */
using CloudInterfaces;
using ReadWriteXml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Threading;

namespace AzureBlobImplementation
{
    /// <summary>
    /// Azure Blob to a local folder. Each selected container or folder (a storage account stands
    /// for all its containers) is listed page by page and its blobs, or their versions, are
    /// downloaded in ranges into destination/account/container/folder; with full hierarchy its
    /// virtual subfolders follow. Progress, current file, summary, session counters and backup log
    /// are written as the S3 engine writes them, the licence storage is checked and added per file,
    /// and JobStatus.xml is polled every 2 seconds for pause, resume and stop.
    /// </summary>
    public class CAzureBlobBackupEngine : ICloudBackupEngine
    {
        /// <summary>
        /// Range size for each ranged GET: 52428800 = 50 × 1024 × 1024 bytes, so a 120,000,000-byte
        /// blob is fetched as 0–52428799, 52428800–104857599 and 104857600–119999999.
        /// </summary>
        protected const long m_lMaxByteRange = 52428800;
        /// <summary>
        /// Cancelled by TrackJobStatus when a stop is requested; the folder and version loops,
        /// WithRetries and the pause and network waits all read it, and once cancelled it stays
        /// cancelled.
        /// </summary>
        protected volatile CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Set and cleared on the timer thread in TrackJobStatus; volatile so the worker thread
        /// waiting in CheckCancellationAndPauseStatus sees the change.
        /// </summary>
        protected volatile bool m_bIsPaused;
        // A non-volatile copy of the pause flag, for passing by ref to a destination's CreateFile.
        protected bool m_bIsPausedNotVolatile;
        /// <summary>
        /// Set by BackupFile when CheckStorageLeft refuses a file; from then on the loops stop and
        /// BackupFolder returns false, so no further folders start.
        /// </summary>
        protected volatile bool m_bIsLicenseLimitExceeded;
        /// <summary>
        /// Handed back by StartBackup: "Aborted By User", "License Limit Exceeded" or the initial
        /// empty string.
        /// </summary>
        protected volatile string m_strErrMsg = "";
        protected CAzureBlobConnection m_cAzureBlobConnection;
        protected IMigrationFilter m_cFilterInfo;
        protected ILicenseValidator m_licenseValidator;
        protected CSessionInfo m_cSessionInfo;
        protected string m_strProjectGuid;
        protected string m_strJobGuid;
        protected string m_strSessionId;
        /// <summary>
        /// "1" turns on the per-file backup log held in m_FilesDetails.
        /// </summary>
        protected string m_strBackupLogWriteOrNot;
        /// <summary>
        /// Folder whose summary status is switched to Paused and back to Processing during a pause;
        /// updated as each folder starts.
        /// </summary>
        protected string m_strCurrentFolderPath = "";
        /// <summary>
        /// Request timeout in milliseconds, derived from the filter's minutes.
        /// </summary>
        protected int m_nTimeOut;
        /// <summary>
        /// Per-folder total bytes and file counts, reset each time BackupFolder starts a folder; a
        /// parent's status is decided before its subfolders start, so their reset does not change
        /// it.
        /// </summary>
        long lTotalBackpSize;
        long lSuccessFileCount;
        long lFailedFileCount;
        /// <summary>
        /// Pending backup-log entries keyed by destination path and written in batches by
        /// FlushBackupLog; a second file with the same path before a flush replaces the earlier
        /// entry.
        /// </summary>
        Dictionary<string, CFileDetail> m_FilesDetails = new Dictionary<string, CFileDetail>();
        /// <summary>
        /// Serializes error-log writes from the worker thread and the status timer thread.
        /// </summary>
        object lockErrorLogFile = new object();

        /// <summary>
        /// Runs the whole backup on the calling thread and returns only when it ends, then hands
        /// back the stop reason through strErrMsg.
        /// </summary>
        public void StartBackup(ICloudConnection cloudConnection, List<ICloudObject> sourceSelectedObjects, IMigrationFilter cFilterInfo, string destinationPath, string strProjectGuid, string strJobGuid, int sessionId, ref bool bIsPaused, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, CancellationTokenSource cancellationTokenSource, ref string strErrMsg, CSessionInfo cSessionInfo)
        {
            Backup(cloudConnection, sourceSelectedObjects, cFilterInfo, destinationPath, strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo);
            strErrMsg = m_strErrMsg;
        }

        protected void Backup(ICloudConnection cloudConnection, List<ICloudObject> sourceSelectedObjects, IMigrationFilter cFilterInfo, string destinationPath, string strProjectGuid, string strJobGuid, int sessionId, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, CSessionInfo cSessionInfo)
        {
            // Kept in fields because every status, summary and log writer below is keyed by
            // project, job and session.
            m_strProjectGuid = strProjectGuid;
            m_strJobGuid = strJobGuid;
            m_strSessionId = sessionId.ToString();
            try
            {
                m_cAzureBlobConnection = (CAzureBlobConnection)cloudConnection;
                m_cFilterInfo = cFilterInfo;
                m_licenseValidator = licenseValidator;
                m_cSessionInfo = cSessionInfo;
                m_strBackupLogWriteOrNot = strBackupLogWriteOrNot;
                // Minutes to milliseconds: a filter timeout of 5 gives 300000.
                m_nTimeOut = cFilterInfo.GetTimeOut() * 60 * 1000;
                // A progress file left from an earlier run is removed so the current-processing
                // view starts empty.
                string strCurrentProcessingFilePath = CPathHandle.GetCurrentProgreesDetailPath(strProjectGuid, strJobGuid);
                if (File.Exists(strCurrentProcessingFilePath))
                    File.Delete(strCurrentProcessingFilePath);
                // Polls the job status on a pool thread at once and then every 2000 ms; disposing
                // the timer when the using block ends stops the polling.
                using (new Timer((object obj) => TrackJobStatus(), null, 0, 2000))
                {
                    foreach (CAzureBlobObject folderObject in sourceSelectedObjects)
                    {
                        // Checked before each selected object so a stop or licence limit hit
                        // earlier skips the rest; the call also blocks here while paused.
                        if (m_bIsLicenseLimitExceeded || !CheckCancellationAndPauseStatus())
                            break;
                        // Containers and folders are backed up directly; only a storage account
                        // needs expanding.
                        if (folderObject.GetTypeString() != "StorageAccount")
                        {
                            BackupFolder(folderObject, destinationPath);
                            continue;
                        }
                        // Each container becomes an object with an empty path, so the whole
                        // container is listed, and with the account's check state, so a
                        // full-hierarchy selection carries down.
                        foreach (string strContainerName in CAzureBlobService.ListContainers(folderObject.GetStorageAccountName(), GetToken(), m_nTimeOut))
                        {
                            CAzureBlobObject container = new CAzureBlobObject();
                            container.SetStorageAccountName(folderObject.GetStorageAccountName());
                            container.SetContainerName(strContainerName);
                            container.SetName(strContainerName);
                            container.SetPath("");
                            container.SetTypeString("Container");
                            container.SetCheckState(folderObject.GetCheckState());
                            // False means stop or licence limit; the outer loop's check then ends
                            // the session as well.
                            if (!BackupFolder(container, destinationPath))
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error escaping the walk, such as a failed container listing or a failed
                // cast, is logged and ends the backup without being rethrown.
                WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Backs up one container or folder, then (full hierarchy) its subfolders. Returns false
        /// when the session must stop: licence limit or stop requested.
        /// </summary>
        private bool BackupFolder(CAzureBlobObject folderObject, string destinationRoot)
        {
            try
            {
                // Counters and pending log entries are per folder, so each folder's summary totals
                // start from zero.
                lTotalBackpSize = 0;
                lSuccessFileCount = 0;
                lFailedFileCount = 0;
                m_FilesDetails.Clear();
                // Source label account/container/path; for a container the path is empty, giving
                // "acct/data/", which is trimmed to "acct/data" before the local folder is made.
                string strSourcePath = folderObject.GetStorageAccountName() + "/" + folderObject.GetContainerName() + "/" + folderObject.GetPath();
                new CReadWriteProgressStatus().WriteOrUpdateJobStatus("Start Processing folder " + strSourcePath, m_strProjectGuid, m_strJobGuid);
                string destinationPath = CreateFolder(folderObject, destinationRoot, strSourcePath.TrimEnd('/'));
                CReadWriteBackupSummary objReadWriteBackupSummary = new CReadWriteBackupSummary();
                CFolderDetail objFolderDetail = new CFolderDetail();
                objFolderDetail.SourcePath = strSourcePath;
                // When the folder can't be created, a fallback path still identifies the summary
                // entry, which is written at once as Failed with an end time.
                objFolderDetail.DestinationPath = destinationPath ?? destinationRoot + "/" + strSourcePath;
                objFolderDetail.SuccessFileCount = "0";
                objFolderDetail.FailFileCount = "0";
                objFolderDetail.Status = destinationPath == null ? "Failed" : "Processing";
                objFolderDetail.ErrorDetails = null;
                objFolderDetail.FolderId = objFolderDetail.DestinationPath;
                objFolderDetail.FolderProcessedEndTime = destinationPath == null ? DateTime.Now.ToString() : "";
                objFolderDetail.TotalSizeBackup = "0";
                objReadWriteBackupSummary.WriteBackupSummary(objFolderDetail, m_strProjectGuid, m_strJobGuid, m_strSessionId);
                if (destinationPath == null)
                {
                    m_cSessionInfo.lTotalailFolderCount++;
                    // A folder that can't be created counts as failed but does not stop the
                    // session, so the caller goes on to the next folder.
                    return true;
                }
                // Lets pause handling mark this folder as Paused.
                m_strCurrentFolderPath = destinationPath;
                CReadWriteCurrentProcessingDetails objCurrentProcessing = new CReadWriteCurrentProcessingDetails();
                objCurrentProcessing.AddFolderDetail(new CurrentProcessedFolderDetail() { TotalFileCount = "0", ProcessedFileCount = "0", FolderPath = destinationPath, FolderName = Path.GetFileName(destinationPath.Replace('/', Path.DirectorySeparatorChar)) }, m_strProjectGuid, m_strJobGuid);

                // Subfolders are only collected during listing and are processed after this
                // folder's status is final.
                List<CAzureBlobObject> lstSubFolders = new List<CAzureBlobObject>();
                bool bListed = true;
                string strMarker = "";
                do
                {
                    // One page per call with the "/" delimiter, so only direct blobs and virtual
                    // folders come back; strMarker carries the continuation and is empty after the
                    // last page. After four failed tries the page is null and the folder ends as
                    // Failed.
                    List<CAzureBlobObject> lstPage = WithRetries(() => CAzureBlobService.ListBlobs(folderObject.GetStorageAccountName(), folderObject.GetContainerName(), folderObject.GetPath(), "/", false, ref strMarker, GetToken(), m_nTimeOut), "Error while Getting Files And Folders of Folder " + strSourcePath);
                    if (lstPage == null)
                    {
                        bListed = false;
                        break;
                    }
                    foreach (CAzureBlobObject item in lstPage)
                    {
                        // Ends only this page; the loop condition below then stops paging on a
                        // stop or licence limit.
                        if (m_bIsLicenseLimitExceeded || !CheckCancellationAndPauseStatus())
                            break;
                        if (item.GetTypeString() == "Folder")
                        {
                            // Inherits the parent's check state so the recursive call knows
                            // whether to go deeper.
                            item.SetCheckState(folderObject.GetCheckState());
                            lstSubFolders.Add(item);
                        }
                        else
                        {
                            BackupBlob(item, destinationPath);
                        }
                    }
                }
                while (strMarker != "" && !m_bIsLicenseLimitExceeded && !m_cancellationTokenSource.IsCancellationRequested);

                // Writes this folder's remaining log entries even when it stopped part-way.
                FlushBackupLog();
                objCurrentProcessing.RemoveFolderDetail(destinationPath, m_strProjectGuid, m_strJobGuid);
                // On a licence limit, BackupFile has already set this folder's status, so it is
                // left as is and the caller is told to stop.
                if (m_bIsLicenseLimitExceeded)
                    return false;
                // On a stop the folder is marked Aborted By User and counted in neither session
                // folder total.
                string strStatus = "Aborted By User";
                if (!m_cancellationTokenSource.IsCancellationRequested)
                {
                    // Completed needs every page listed and no failed file; a folder with 3
                    // successes and 1 failure is Failed.
                    strStatus = (lFailedFileCount == 0 && bListed) ? "Completed" : "Failed";
                    if (bListed && lFailedFileCount == 0)
                        m_cSessionInfo.lTotalSuccessFolderCount++;
                    else
                        m_cSessionInfo.lTotalailFolderCount++;
                }
                objReadWriteBackupSummary.UpdateFolderStatus(destinationPath, m_strProjectGuid, m_strJobGuid, m_strSessionId, strStatus, DateTime.Now.ToString());

                // Subfolders are backed up depth-first from destinationRoot, because each
                // subfolder's own path already holds the full container/folder prefix.
                if (folderObject.GetCheckState() == DownloadType.DownloadWithFullHierarchy)
                {
                    foreach (CAzureBlobObject subFolder in lstSubFolders)
                    {
                        // A false result from a subfolder stops its remaining siblings and is
                        // passed up, so every ancestor stops too.
                        if (!CheckCancellationAndPauseStatus() || !BackupFolder(subFolder, destinationRoot))
                            return false;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex);
            }
            // Also reached after an exception; true lets the caller continue unless a stop was
            // requested.
            return !m_cancellationTokenSource.IsCancellationRequested;
        }

        /// <summary>
        /// The blob itself, or with the version filter its versions (all, or the most recent N),
        /// named "name(Version k.0).ext" with k counted from the oldest; each checked against the
        /// date and file-type filter.
        /// </summary>
        private void BackupBlob(CAzureBlobObject blob, string destinationPath)
        {
            string fileName = blob.GetName();
            string strExtension = Path.GetExtension(fileName);
            // Without the version filter, the current blob is checked and saved once under its own
            // name.
            if (!m_cFilterInfo.GetIncludeVersionCheck())
            {
                if (CheckFilter(blob.GetLastModificatione(), strExtension))
                    BackupFile(blob, "", blob.GetSize(), fileName, destinationPath);
                return;
            }
            // Lists all versions of this one blob as a flat versioned listing under its path,
            // keeping only entries whose path matches exactly, so "a.txt" drops "a.txt.bak"; a
            // failed page restarts the whole listing on retry.
            List<CAzureBlobObject> lstVersions = WithRetries(() =>
            {
                List<CAzureBlobObject> lstAll = new List<CAzureBlobObject>();
                string strMarker = "";
                do
                {
                    lstAll.AddRange(CAzureBlobService.ListBlobs(blob.GetStorageAccountName(), blob.GetContainerName(), blob.GetPath(), null, true, ref strMarker, GetToken(), m_nTimeOut).FindAll(version => version.GetPath() == blob.GetPath()));
                }
                while (strMarker != "");
                return lstAll;
            }, "Error while getting Versions of File " + blob.GetId());
            if (lstVersions == null)
                return;
            // Versions are chosen by position in listed order: with 7 versions and 3 recent
            // requested, nFirst = 4, so indices 4 to 6 are saved as Version 5.0 to 7.0; asking for
            // more than exist starts at 0.
            int nFirst = m_cFilterInfo.GetAllVersionsCheck() ? 0 : Math.Max(0, lstVersions.Count - m_cFilterInfo.GetNumberOfRecentVersions());
            for (int i = nFirst; i < lstVersions.Count; i++)
            {
                if (m_bIsLicenseLimitExceeded || !CheckCancellationAndPauseStatus())
                    break;
                // Each version is filtered by its own modification date, but the extension comes
                // from the blob's name.
                if (CheckFilter(lstVersions[i].GetLastModificatione(), strExtension))
                    BackupFile(blob, lstVersions[i].GetId(), lstVersions[i].GetSize(), string.Format("{0}(Version {1}.0){2}", Path.GetFileNameWithoutExtension(fileName), i + 1, strExtension), destinationPath);
            }
        }

        /// <summary>
        /// The date range is inclusive at both ends. A non-empty include list wins over the exclude
        /// list; each entry's extension is taken with Path.GetExtension and compared
        /// case-insensitively, so ".PDF" matches "report.pdf".
        /// </summary>
        private bool CheckFilter(DateTime fileModificationDate, string fileExtension)
        {
            if (m_cFilterInfo.GetDateModificationCheck() && (fileModificationDate < m_cFilterInfo.GetStartDate() || fileModificationDate > m_cFilterInfo.GetEndDate()))
                return false;
            if (!m_cFilterInfo.GetFileTypeCheck())
                return true;
            if (m_cFilterInfo.GetIncludeFileType() != "")
                return Array.Exists(m_cFilterInfo.GetIncludeFileType().Split(','), fileType => Path.GetExtension(fileType).ToLower() == fileExtension.ToLower());
            return !Array.Exists(m_cFilterInfo.GetExcludeFileType().Split(','), fileType => Path.GetExtension(fileType).ToLower() == fileExtension.ToLower());
        }

        private void BackupFile(CAzureBlobObject blob, string strVersionId, long fileSize, string fileName, string destinationPath)
        {
            try
            {
                // Invalid characters are replaced before the path is built, so the progress, log
                // and summary entries all use the cleaned name.
                new Validator().ReplaceInvalidChar(ref fileName);
                string strFilePath = GetFilePath(destinationPath, fileName);
                string strSourcePath = blob.GetStorageAccountName() + "/" + blob.GetContainerName() + "/" + blob.GetPath();
                new CReadWriteProgressStatus().WriteOrUpdateJobStatus("Processing File from " + strSourcePath + " to " + strFilePath, m_strProjectGuid, m_strJobGuid);
                CReadWriteCurrentProcessingDetails objCurrentProcessing = new CReadWriteCurrentProcessingDetails();
                objCurrentProcessing.AddFileDetail(new CurrentProcessedFileDetail() { FileName = fileName, FilePath = strFilePath, FileSize = fileSize.ToString(), ProcessedSizeRead = "0", ProcessedSizeWrite = "0" }, m_strProjectGuid, m_strJobGuid);
                // The licence check comes before any download; on refusal the flag stops every
                // loop, and the file is neither counted nor logged.
                if (!m_licenseValidator.CheckStorageLeft(fileSize))
                {
                    m_strErrMsg = "License Limit Exceeded";
                    m_bIsLicenseLimitExceeded = true;
                    objCurrentProcessing.RemoveFileDetail(strFilePath, m_strProjectGuid, m_strJobGuid);
                    new CReadWriteBackupSummary().UpdateFolderStatus(destinationPath, m_strProjectGuid, m_strJobGuid, m_strSessionId, "License Limit Exceeded", DateTime.Now.ToString());
                    WriteErrorLog(new Exception("License Limit Exceeded"));
                    return;
                }
                string strErrMsg = "";
                string strStatus = "Failed";
                // Success adds the size to the folder, session and licence totals; a failure
                // caused by a stop is recorded as aborted rather than failed.
                if (TransferFile(blob, strVersionId, fileSize, strFilePath, ref strErrMsg))
                {
                    strStatus = "Success";
                    lTotalBackpSize += fileSize;
                    lSuccessFileCount++;
                    m_cSessionInfo.lTotalSuccessFileCount++;
                    m_cSessionInfo.lTotalBackupSize += fileSize;
                    m_licenseValidator.AddStorage(fileSize);
                }
                else if (m_cancellationTokenSource.IsCancellationRequested)
                {
                    strStatus = "Aborted by User";
                }
                else
                {
                    lFailedFileCount++;
                    m_cSessionInfo.lTotalFileCount++;
                }
                objCurrentProcessing.RemoveFileDetail(strFilePath, m_strProjectGuid, m_strJobGuid);
                // Passes 1 total and 1 processed to the folder's progress entry after each file,
                // whatever its outcome.
                objCurrentProcessing.UpdateFolderDetail(new CurrentProcessedFolderDetail() { FolderPath = destinationPath, TotalFileCount = "1", ProcessedFileCount = "1" }, m_strProjectGuid, m_strJobGuid);
                if (m_strBackupLogWriteOrNot == "1")
                {
                    m_FilesDetails[strFilePath] = new CFileDetail() { SourceFileName = strSourcePath, DestinationFileName = strFilePath, Status = strStatus, ErrorDetail = strStatus == "Failed" ? strErrMsg : null, FileId = strFilePath };
                    // Batches of 5000 entries limit the memory held between writes; the rest is
                    // flushed when the folder ends.
                    if (m_FilesDetails.Count == 5000)
                        FlushBackupLog();
                }
                CErrorDetail objErrorDetail = strStatus == "Failed" ? new CErrorDetail() { FileName = fileName, ErrorInfo = strErrMsg } : null;
                // Passes 1 or 0 for success and failure with the folder's running size; an aborted
                // file passes 0 for both.
                new CReadWriteBackupSummary().UpdateFolderDetail(strStatus == "Success" ? "1" : "0", strStatus == "Failed" ? "1" : "0", objErrorDetail, destinationPath, m_strProjectGuid, m_strJobGuid, m_strSessionId, lTotalBackpSize.ToString());
            }
            catch (Exception ex)
            {
                // An exception ends this file only; the caller goes on to the next blob.
                WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Writes all pending entries in one append and clears them; does nothing when logging is
        /// off or nothing is pending.
        /// </summary>
        private void FlushBackupLog()
        {
            if (m_strBackupLogWriteOrNot == "1" && m_FilesDetails.Count != 0)
            {
                new CReadWriteBackupLog().WriteOrAppendBackupLog(m_FilesDetails, m_strProjectGuid, m_strJobGuid, m_strSessionId);
                m_FilesDetails.Clear();
            }
        }

        /// <summary>
        /// The local folder for destination/relative path (each name cleaned), created; null when it
        /// can't be created.
        /// </summary>
        protected virtual string CreateFolder(CAzureBlobObject folderObject, string destinationRoot, string strRelativePath)
        {
            try
            {
                string destinationPath = destinationRoot;
                foreach (string strSegment in strRelativePath.Split('/'))
                {
                    string strFolderName = strSegment;
                    new Validator().ReplaceInvalidChar(ref strFolderName);
                    // A trailing dot is replaced, so "logs." becomes "logs_", because Windows
                    // trims trailing dots from folder names.
                    if (strFolderName.EndsWith("."))
                        strFolderName = strFolderName.Substring(0, strFolderName.Length - 1) + "_";
                    destinationPath = Path.Combine(destinationPath, strFolderName);
                }
                // Creates every missing level at once; a folder that already exists is not an
                // error.
                Directory.CreateDirectory(destinationPath);
                return destinationPath;
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex);
            }
            // Null tells BackupFolder to mark the folder Failed and move on.
            return null;
        }

        /// <summary>
        /// Joins with the local separator; the cloud subclass overrides this with "/".
        /// </summary>
        protected virtual string GetFilePath(string destinationPath, string fileName)
        {
            return Path.Combine(destinationPath, fileName);
        }

        /// <summary>
        /// Locally the download writes straight to the final path, which also serves as the
        /// progress key.
        /// </summary>
        protected virtual bool TransferFile(CAzureBlobObject blob, string strVersionId, long fileSize, string strFilePath, ref string rstrErrMsg)
        {
            return Download(blob, strVersionId, fileSize, strFilePath, strFilePath, ref rstrErrMsg);
        }

        /// <summary>
        /// Writes the blob (or version) to strFilePath in ranges of 50 MB, each tried up to four
        /// times; the file is deleted when it fails or the job stops part-way.
        /// </summary>
        protected bool Download(CAzureBlobObject blob, string strVersionId, long fileSize, string strFilePath, string strProgressPath, ref string rstrErrMsg)
        {
            bool bResult = true;
            // A version is addressed by an escaped versionid query; an empty id fetches the
            // current blob.
            string strUrl = CAzureBlobService.GetBlobUrl(blob.GetStorageAccountName(), blob.GetContainerName(), blob.GetPath(), strVersionId == "" ? null : "versionid=" + Uri.EscapeDataString(strVersionId));
            // FileMode.Create truncates any existing file. A zero-byte blob skips the loop and
            // leaves an empty file counted as success.
            using (FileStream fileStream = new FileStream(strFilePath, FileMode.Create))
            {
                for (long lStart = 0; bResult && lStart < fileSize; lStart += m_lMaxByteRange)
                {
                    long lEnd = Math.Min(lStart + m_lMaxByteRange, fileSize) - 1;
                    // A pause blocks here between ranges, and a stop ends the loop; the delegate
                    // returns "" only as a non-null marker, since WithRetries signals failure with
                    // null.
                    bResult = CheckCancellationAndPauseStatus() && WithRetries(() =>
                    {
                        // Rewinds to the range start on each try, so bytes left by a failed
                        // partial copy are overwritten.
                        fileStream.Position = lStart;
                        using (HttpWebResponse response = CAzureBlobService.Send("GET", strUrl, GetToken(), null, lStart, lEnd, false, m_nTimeOut))
                        {
                            response.GetResponseStream().CopyTo(fileStream);
                        }
                        // Reports the range length as both read and written progress for this
                        // file.
                        new CReadWriteCurrentProcessingDetails().UpdateFileDetail(strProgressPath, (lEnd - lStart + 1).ToString(), (lEnd - lStart + 1).ToString(), m_strProjectGuid, m_strJobGuid, false);
                        return "";
                    }, string.Format("Error While Getting Stream or Copying Stream to File {0} from {1} to {2}", strFilePath, lStart, lEnd)) != null;
                }
            }
            if (!bResult)
            {
                rstrErrMsg = "Error While Getting Stream or Copying Stream in All Retries And File " + strFilePath;
                // A partial file is not kept.
                File.Delete(strFilePath);
            }
            return bResult;
        }

        /// <summary>
        /// Runs a request up to four times (waiting out a lost network, 5 s more after each
        /// failure); null when every try failed or the job stopped.
        /// </summary>
        protected T WithRetries<T>(Func<T> request, string strErrorText) where T : class
        {
            // Up to four tries while not cancelled; a stop before the first try returns null
            // without calling the request.
            for (int nRetryCount = 1; nRetryCount <= 4 && !m_cancellationTokenSource.IsCancellationRequested; nRetryCount++)
            {
                try
                {
                    return request();
                }
                catch (Exception ex)
                {
                    // While the network is down, the job status shows NoInternet and the thread
                    // rechecks every second until the network returns or a stop arrives; that try
                    // still counts.
                    if (!NetworkInterface.GetIsNetworkAvailable())
                    {
                        WriteErrorLog(new Exception("No Internet"));
                        CReadWriteJobStatus objReadWriteJobStatus = new CReadWriteJobStatus();
                        objReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.NoInternet, m_strProjectGuid, m_strJobGuid);
                        while (!NetworkInterface.GetIsNetworkAvailable() && !m_cancellationTokenSource.IsCancellationRequested)
                            Thread.Sleep(1000);
                        objReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, m_strProjectGuid, m_strJobGuid);
                    }
                    WriteErrorLog(ex);
                    WriteErrorLog(new Exception(strErrorText + string.Format(" And Retry Count {0}", nRetryCount)));
                    // The wait grows 5, 10, 15 and 20 s, and the last wait also comes before null
                    // is returned.
                    Thread.Sleep(5000 * nRetryCount);
                }
            }
            WriteErrorLog(new Exception(strErrorText + " In All Retries"));
            return null;
        }

        /// <summary>
        /// Turns a missing token into an exception, so a call inside WithRetries treats it as a
        /// failed try.
        /// </summary>
        protected string GetToken()
        {
            string strErrMsg = "";
            string strToken = m_cAzureBlobConnection.GetTokenForBlob(ref strErrMsg);
            if (strToken == null)
                throw new Exception(strErrMsg);
            return strToken;
        }

        /// <summary>
        /// Blocks while paused; false once a stop is requested.
        /// </summary>
        protected bool CheckCancellationAndPauseStatus()
        {
            try
            {
                if (m_cancellationTokenSource.IsCancellationRequested)
                {
                    // Recorded so that StartBackup reports the stop.
                    m_strErrMsg = "Aborted By User";
                    return false;
                }
                if (m_bIsPaused)
                {
                    CReadWriteBackupSummary objReadWriteBackupSummary = new CReadWriteBackupSummary();
                    // While paused, the current folder and the session show Paused; on resume they
                    // are set back to Processing and Running.
                    objReadWriteBackupSummary.UpdateFolderStatus(m_strCurrentFolderPath, m_strProjectGuid, m_strJobGuid, m_strSessionId, "Paused", "");
                    CReadWriteJobHistory objJobHistory = new CReadWriteJobHistory();
                    objJobHistory.UpdateSessionStatus(m_strProjectGuid, m_strJobGuid, m_strSessionId, "Paused");
                    // Polls every 2 s, the same interval as the status timer.
                    while (m_bIsPaused && !m_cancellationTokenSource.IsCancellationRequested)
                        Thread.Sleep(2000);
                    if (m_cancellationTokenSource.IsCancellationRequested)
                        return CheckCancellationAndPauseStatus();
                    objJobHistory.UpdateSessionStatus(m_strProjectGuid, m_strJobGuid, m_strSessionId, "Running");
                    objReadWriteBackupSummary.UpdateFolderStatus(m_strCurrentFolderPath, m_strProjectGuid, m_strJobGuid, m_strSessionId, "Processing", "");
                }
            }
            catch (Exception ex)
            {
                // A failed status write is logged, and the run continues as not stopped.
                WriteErrorLog(ex);
            }
            return true;
        }

        /// <summary>
        /// Pause, resume and stop as the job list writes them to JobStatus.xml.
        /// </summary>
        private void TrackJobStatus()
        {
            try
            {
                CReadWriteJobStatus objJobStatus = new CReadWriteJobStatus();
                EnumJobState objJobState = objJobStatus.ReadJobStatus(m_strProjectGuid, m_strJobGuid);
                if (objJobState == EnumJobState.Paused)
                {
                    // Both pause flags follow the job status together.
                    m_bIsPaused = true;
                    m_bIsPausedNotVolatile = true;
                }
                else if (objJobState == EnumJobState.Resuming)
                {
                    m_bIsPaused = false;
                    m_bIsPausedNotVolatile = false;
                    // Writing Running consumes the Resuming request, so the next poll sees no
                    // change.
                    objJobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, m_strProjectGuid, m_strJobGuid);
                }
                else if (objJobState == EnumJobState.Stoping)
                {
                    // Cancelling ends every loop and wait, and the status file is set to Ready.
                    m_cancellationTokenSource.Cancel();
                    objJobStatus.WriteOrUpdateJobStatus(EnumJobState.Ready, m_strProjectGuid, m_strJobGuid);
                }
            }
            catch (Exception ex)
            {
                // Runs on the timer thread, so errors are logged instead of thrown.
                WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Joins the outer and all inner messages without a separator and adds the outer stack
        /// trace, plus the caller's file, member and line filled in by the Caller attributes; any
        /// failure in logging is swallowed.
        /// </summary>
        protected void WriteErrorLog(Exception exception, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            try
            {
                string strErrMessage = exception.Message;
                Exception originalException = exception;
                while (exception.InnerException != null)
                {
                    exception = exception.InnerException;
                    strErrMessage += exception.Message;
                }
                lock (lockErrorLogFile)
                {
                    CLogger.GetInstance().WriteErrorLog(strErrMessage + "StackTrace" + originalException.StackTrace, m_strProjectGuid, m_strJobGuid, m_strSessionId, file, member, line);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
