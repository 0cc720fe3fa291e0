/*
 * Keeps a per-session XML summary of the folders a backup job has processed, in a
 * BackupSummary/FolderDetails document with one FolderDetail entry per folder. Every public method
 * opens or creates a named mutex built from the job guid, waits on it through CMutexWait, loads
 * the file into an XDocument, reads or edits it, saves it when it changed, and releases the mutex
 * in finally only if the wait succeeded. Writers add entries or change those whose FolderId
 * matches, and readers map entries back to CFolderDetail objects. The "last run" methods first
 * take the session id from the job history file's TotalBackup element under a second named mutex,
 * then work on that session's summary. No exception leaves a method: each one is logged through
 * CLogger, and readers return whatever list they had built by then.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using CloudInterfaces;

namespace ReadWriteXml
{
    /// <summary>
    /// Holds no data of its own apart from the two mutex fields, so one instance can serve any
    /// project, job and session passed in by the caller.
    /// </summary>
    public class CReadWriteBackupSummary
    {
        /// <summary>
        /// Reassigned at the start of each call that touches a summary file, so it refers to the
        /// mutex of the most recent job guid used on this instance. The name is job-scoped, not
        /// session-scoped, so all sessions of a job share one lock.
        /// </summary>
        Mutex m_MutexForBackupSummaryFile;
        /// <summary>
        /// Adds one FolderDetail entry for the given folder to the session's summary, creating the
        /// file with its BackupSummary and FolderDetails wrapper on the first call. Nothing checks
        /// for an existing entry with the same FolderId, so calling this twice for one folder
        /// leaves two entries, and the update methods then change both.
        /// </summary>
        public void WriteBackupSummary(CFolderDetail folderDetail,
                                       string strProjectGuid, string strJobGuid, string strSessionId)
        {
            // Starts false so that finally releases only a mutex this call actually holds. If the
            // open, create or wait throws, the flag is still false and nothing is released.
            bool isMutexAcquired = false;
            try
            {
                // A named mutex is visible to other processes on the machine, so every writer and
                // reader of this job's summary queues on the same lock. Whichever caller gets here
                // first creates it, unowned, and later callers open that same one.
                if (Mutex.TryOpenExisting("MutexForBackupSummaryFile_" + strJobGuid, out m_MutexForBackupSummaryFile))
                {
                    m_MutexForBackupSummaryFile = Mutex.OpenExisting("MutexForBackupSummaryFile_" + strJobGuid);
                }
                else
                {
                    // Passing false means creating the mutex does not lock it; ownership is only
                    // taken by the wait below.
                    m_MutexForBackupSummaryFile = new Mutex(false, "MutexForBackupSummaryFile_" + strJobGuid);
                }
                // The path is worked out before the wait but the file is only touched after the
                // lock is held, so its existence check and the load, edit and save happen as one
                // unit with respect to other callers.
                String strFilePath = CPathHandle.GetBackupSummaryPath(strProjectGuid, strJobGuid, strSessionId);
                // A false result skips all file work, and the method then returns silently without
                // logging anything.
                isMutexAcquired = CMutexWait.WaitOne(m_MutexForBackupSummaryFile);
                if (isMutexAcquired)
                {
                    // The first write for a session goes through this branch. When two callers
                    // race, the mutex makes sure only one of them sees the file missing.
                    if (!File.Exists(strFilePath))
                    {
                        // If CreateFolderDetailElement fails it returns null, and LINQ to XML
                        // ignores null content, so the file is still created but its FolderDetails
                        // element is empty.
                        XElement xEleFolderDetails = CreateFolderDetailElement(folderDetail);
                        XElement xEleRootBackupSummary = new XElement("BackupSummary", new XElement("FolderDetails", xEleFolderDetails));

                        //write the element to file
                        XDocument xDocRootBackupSummary = new XDocument(xEleRootBackupSummary);
                        // Save overwrites any file at the path. The directory must already exist,
                        // otherwise the exception is caught and logged below.
                        xDocRootBackupSummary.Save(strFilePath);
                    }
                    else
                    {
                        //File Exists
                        XDocument xDocBackupSummary = XDocument.Load(strFilePath);
                        // This relies on the root having a FolderDetails child, as files created
                        // above always do. A file without one throws NullReferenceException on the
                        // Add, which is logged, and the file is left unchanged.
                        XElement folderDetailRoot = xDocBackupSummary.Root.Element("FolderDetails");
                        XElement xEleFolderDetails = CreateFolderDetailElement(folderDetail);
                        // New entries are appended after the existing ones, so entries stay in the
                        // order they were written, and the readers return them in that order.
                        folderDetailRoot.Add((object)xEleFolderDetails);
                        xDocBackupSummary.Save(strFilePath);
                    }
                }
            }
            catch (Exception ex)
            {
                // The message is built from the outer exception and each inner one in turn. For an
                // outer "A" wrapping "B" the text is "AB", followed by "StackTrace" and the outer
                // exception's stack trace.
                string errorMsg = ex.Message;
                Exception iException = ex;
                while (ex.InnerException != null)
                {
                    errorMsg = errorMsg + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                errorMsg = errorMsg + "StackTrace" + iException.StackTrace;
                CLogger.GetInstance().WriteErrorLog(errorMsg, strProjectGuid, strJobGuid, strSessionId);
            }
            finally
            {
                // The flag check matters because ReleaseMutex throws when the calling thread does
                // not own the mutex.
                if(isMutexAcquired)
                {
                    m_MutexForBackupSummaryFile.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Builds one FolderDetail element whose children always come in the same fixed order, with
        /// ErrorDetails and RenameDetails always present even when there is nothing to list.
        /// UpdateFolderDetail and WriteRenameDetails append to those two children, and the readers
        /// look up every child by name.
        /// </summary>
        private XElement CreateFolderDetailElement(CFolderDetail folderDetail)
        {
            try
            {
                XElement xeleErrorDetails = null;
                XElement xeleRenameDetails = null;
                // A non-null but empty list gives an empty ErrorDetails element, the same as a
                // null list does.
                if (folderDetail.ErrorDetails != null)
                {
                    xeleErrorDetails = new XElement("ErrorDetails",
                                                   from erroDetail in folderDetail.ErrorDetails
                                                   select new XElement("ErrorDetail",
                                                                      new XElement("FileName", erroDetail.FileName),
                                                                      new XElement("ErrorInfo", erroDetail.ErrorInfo)
                                                                      )
                                                   );
                }
                else
                {
                    // The empty-string content gives an element with no children, so later calls
                    // can Add ErrorDetail children to it without first testing it for null.
                    xeleErrorDetails = new XElement("ErrorDetails", "");
                }
                if (folderDetail.RenameFiles != null)
                {
                    xeleRenameDetails = new XElement("RenameDetails",
                                                        from renameDetail in folderDetail.RenameFiles
                                                        select new XElement("RenameDetail",
                                                                            new XElement("OldFileName", renameDetail.OldFileName),
                                                                            new XElement("NewFileName", renameDetail.NewFileName)
                                                                            )
                                                        );
                }
                else
                {
                    xeleRenameDetails = new XElement("RenameDetails", "");
                }

                // Each value is stored as the text XElement makes from it. A null property gives
                // an empty element, and because the element still exists, the readers' .Value
                // lookups do not fail.
                XElement xEleFolderDetails = new XElement("FolderDetail",
                                                          new XElement("SourcePath", folderDetail.SourcePath),
                                                          new XElement("DestinationPath", folderDetail.DestinationPath),
                                                          new XElement("SuccessFileCount", folderDetail.SuccessFileCount),
                                                          new XElement("FailFileCount", folderDetail.FailFileCount),
                                                          new XElement("Status", folderDetail.Status),
                                                          xeleErrorDetails,
                                                          xeleRenameDetails,
                                                          new XElement("FolderId", folderDetail.FolderId),
                                                          new XElement("TotalSizeBackup", folderDetail.TotalSizeBackup),
                                                          new XElement("FolderProcessedEndTime", folderDetail.FolderProcessedEndTime)
                                                          );
                // The caller owns the returned element; it is not yet attached to any document.
                return xEleFolderDetails;
            }
            catch (Exception ex)
            {
                string errorMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    errorMsg = errorMsg + ex.Message;
                    ex = ex.InnerException;
                }

                // The log line ends with the current local time. This overload receives no
                // project, job or session ids.
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", errorMsg, ex.StackTrace, DateTime.Now));
            }
            // Only reached after an exception. Callers pass the null straight into XElement
            // construction or Add, which skip null content.
            return null;
        }

        /// <summary>
        /// Adds the given success and fail counts to those already stored for every entry with this
        /// folderId, replaces the stored TotalSizeBackup, and optionally appends one error. It does
        /// nothing if the summary file does not exist yet, so WriteBackupSummary must have been
        /// called for the session first.
        /// </summary>
        public void UpdateFolderDetail(string successFileCount, string failFileCount, CErrorDetail errorDetail,
                                       string folderId,
                                       string strProjectGuid, string strJobGuid, string strSessionId,string strTotalSizeBackup)
        {
            bool isMutexAcquired = false;
            try
            {
                if (Mutex.TryOpenExisting("MutexForBackupSummaryFile_" + strJobGuid, out m_MutexForBackupSummaryFile))
                {
                    m_MutexForBackupSummaryFile = Mutex.OpenExisting("MutexForBackupSummaryFile_" + strJobGuid);
                }
                else
                {
                    m_MutexForBackupSummaryFile = new Mutex(false, "MutexForBackupSummaryFile_" + strJobGuid);
                }
                String strFilePath = CPathHandle.GetBackupSummaryPath(strProjectGuid, strJobGuid, strSessionId);
                isMutexAcquired = CMutexWait.WaitOne(m_MutexForBackupSummaryFile);
                if (isMutexAcquired)
                {
                    //File Exists
                    if (File.Exists(strFilePath))
                    {
                        XDocument xDocBackupSummary = XDocument.Load(strFilePath);
                        var folderDetailsEle = xDocBackupSummary.Root.Element("FolderDetails");
                        // ToList takes a snapshot of the entries before the loop. Edits are made
                        // to child values, not to this list itself.
                        var folderDetails = folderDetailsEle.Elements().ToList();
                        foreach (var folderDetail in folderDetails)
                        {
                            // The comparison is an exact, case-sensitive string match. Every
                            // matching entry is updated and the loop does not stop at the first
                            // one. If nothing matches, the file is saved back with the same
                            // content.
                            if (folderDetail.Element("FolderId").Value == folderId)
                            {
                                // Counts are kept as decimal text and added numerically, so a
                                // stored "5" plus an incoming "3" is written back as "8". Text
                                // that is not a number, an empty string included, throws
                                // FormatException, and the whole update is then logged and
                                // discarded without saving.
                                Int32 Success_FileCount = Convert.ToInt32(folderDetail.Element("SuccessFileCount").Value) +
                                                          Convert.ToInt32(successFileCount);
                                Int32 Fail_FileCount = Convert.ToInt32(folderDetail.Element("FailFileCount").Value) +
                                                       Convert.ToInt32(failFileCount);
                                //update node values
                                folderDetail.Element("SuccessFileCount").Value = Success_FileCount.ToString();
                                // This value replaces the stored size rather than adding to it,
                                // unlike the two counts, so the caller must pass a running total.
                                folderDetail.Element("TotalSizeBackup").Value = strTotalSizeBackup;
                                folderDetail.Element("FailFileCount").Value = Fail_FileCount.ToString();
                                // A null errorDetail updates only the counts and the size.
                                // Otherwise one more ErrorDetail is added each call, even if the
                                // same file already has an entry.
                                if (errorDetail != null)
                                {
                                    //nodes are added irrespective of the count of errors for a file
                                    folderDetail.Element("ErrorDetails").Add(
                                        (new XElement("ErrorDetail", new XElement("FileName", errorDetail.FileName),
                                            new XElement("ErrorInfo", errorDetail.ErrorInfo))));
                                }
                            }

                        }
                        // The save happens while the mutex is still held, so no other caller can
                        // load the file in between and lose this change.
                        xDocBackupSummary.Save(strFilePath);

                    }
                }
            }
            catch (Exception ex)
            {
                string errorMsg = ex.Message;
                Exception iException = ex;
                while (ex.InnerException != null)
                {
                    errorMsg = errorMsg + ex.InnerException.Message;
                    ex = ex.InnerException;

                }
                errorMsg = errorMsg + "StackTrace" + iException.StackTrace;
                CLogger.GetInstance().WriteErrorLog(errorMsg, strProjectGuid, strJobGuid, strSessionId);
            }
            finally
            {
                if(isMutexAcquired)
                {
                    m_MutexForBackupSummaryFile.ReleaseMutex();
                }
            }
        }

        

        /// <summary>
        /// Loads every FolderDetail entry of one session's summary into CFolderDetail objects, in
        /// file order. The list is empty if the file is missing or the wait fails. If one entry
        /// lacks a required child, the exception is logged and only the entries read before it are
        /// returned.
        /// </summary>
        public List<CFolderDetail> ReadBackupSummary(String strProjectGuid, String strJobGuid, String strSessionId)
        {
            // Created before the try block so that the method always returns a list and never
            // null, even after an exception.
            List<CFolderDetail> bckupSumDetails = new List<CFolderDetail>();
            bool isMutexAcquired = false;
            try
            {
                if (Mutex.TryOpenExisting("MutexForBackupSummaryFile_" + strJobGuid, out m_MutexForBackupSummaryFile))
                {
                    m_MutexForBackupSummaryFile = Mutex.OpenExisting("MutexForBackupSummaryFile_" + strJobGuid);
                }
                else
                {
                    m_MutexForBackupSummaryFile = new Mutex(false, "MutexForBackupSummaryFile_" + strJobGuid);
                }
                String sessionFile = CPathHandle.GetBackupSummaryPath(strProjectGuid, strJobGuid, strSessionId);
                isMutexAcquired = CMutexWait.WaitOne(m_MutexForBackupSummaryFile);
                if (isMutexAcquired)
                {
                    // A missing file is a normal case here, not an error, and gives an empty list.
                    if (File.Exists(sessionFile))
                    {

                        XDocument xDocLastRunDetails = XDocument.Load(sessionFile);
                        var folderDetailsEle = xDocLastRunDetails.Root.Element("FolderDetails");
                        var folderDetails = folderDetailsEle.Elements().ToList();
                        // FolderId is not read back into the objects, although the writers store
                        // it.
                        foreach (var folderDetail in folderDetails)
                        {
                            CFolderDetail fd = new CFolderDetail();
                            fd.SourcePath = folderDetail.Element("SourcePath").Value;
                            fd.DestinationPath = folderDetail.Element("DestinationPath").Value;
                            fd.SuccessFileCount = folderDetail.Element("SuccessFileCount").Value;
                            fd.FailFileCount = folderDetail.Element("FailFileCount").Value;
                            fd.Status = folderDetail.Element("Status").Value;
                            fd.FolderProcessedEndTime = folderDetail.Element("FolderProcessedEndTime").Value;
                            fd.TotalSizeBackup = folderDetail.Element("TotalSizeBackup").Value;
                            
                            List<CErrorDetail> lstErrorData = new List<CErrorDetail>();
                            // The null check allows for an entry with no ErrorDetails child, which
                            // gives an empty list. Inside it, each ErrorDetail must still have
                            // FileName and ErrorInfo children, or .Value throws.
                            if (folderDetail.Element("ErrorDetails") != null)
                            {
                                var errorDetails = folderDetail.Element("ErrorDetails").Elements().ToList();
                                foreach (var errorDetail in errorDetails)
                                {
                                    CErrorDetail errorData = new CErrorDetail();
                                    errorData.FileName = errorDetail.Element("FileName").Value;
                                    errorData.ErrorInfo = errorDetail.Element("ErrorInfo").Value;
                                    lstErrorData.Add(errorData);
                                }
                            }

                            List<CRenameFileDetail> lstRenfileDetails = new List<CRenameFileDetail>();
                            if (folderDetail.Element("RenameDetails") != null)
                            {
                                var renameDetails = folderDetail.Element("RenameDetails").Elements().ToList();
                                foreach (var renameDetail in renameDetails)
                                {
                                    CRenameFileDetail renameFileDetail = new CRenameFileDetail();
                                    renameFileDetail.OldFileName = renameDetail.Element("OldFileName").Value;
                                    renameFileDetail.NewFileName = renameDetail.Element("NewFileName").Value;
                                    lstRenfileDetails.Add(renameFileDetail);
                                }
                            }
                            // Both lists are always assigned, possibly empty, so callers get
                            // non-null ErrorDetails and RenameFiles from this reader.
                            fd.ErrorDetails = lstErrorData;
                            fd.RenameFiles = lstRenfileDetails;

                            bckupSumDetails.Add(fd);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                string errorMsg = ex.Message;
                Exception iException = ex;
                while (ex.InnerException != null)
                {
                    errorMsg = errorMsg + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                errorMsg = errorMsg + "StackTrace" + iException.StackTrace;
                CLogger.GetInstance().WriteErrorLog(errorMsg,
                                                    strProjectGuid, strJobGuid,strSessionId);
            }
            finally
            {
                if (isMutexAcquired)
                {
                    m_MutexForBackupSummaryFile.ReleaseMutex();
                }
            }
            // Returned after finally has released the mutex, so the caller holds no lock on the
            // file.
            return bckupSumDetails;
        }

        /// <summary>
        /// Like the summary mutex field, this is reassigned on each call, and its name is scoped to
        /// the job guid.
        /// </summary>
        Mutex m_MutexForJobHistoryFile;
        /// <summary>
        /// Finds the job's most recent session from the job history file and returns that session's
        /// summary through ReadBackupSummary. The result is an empty list if the history file is
        /// missing or a wait fails.
        /// </summary>
        public List<CFolderDetail> ReadLastBackupSummary(String strProjectGuid, String strJobGuid)
        {
            // Stays empty if anything fails before the session id is read, so the error log then
            // carries an empty session id.
            String strSessionId = string.Empty;
            List<CFolderDetail> bckupSumDetails = new List<CFolderDetail>();
            bool isJobHistoryMutexAcquired = false;
            try
            {
                // The job history lock is taken first here. ReadBackupSummary then takes the
                // summary lock while this one is still held.
                if (Mutex.TryOpenExisting("MutexForJobHistoryFile_" + strJobGuid, out m_MutexForJobHistoryFile))
                {
                    m_MutexForJobHistoryFile = Mutex.OpenExisting("MutexForJobHistoryFile_" + strJobGuid);
                }
                else
                {
                    m_MutexForJobHistoryFile = new Mutex(false, "MutexForJobHistoryFile_" + strJobGuid);
                }
                // The job history mutex stays held for the whole nested read, so nothing else can
                // change the history file's session id while that session's summary is being read.
                isJobHistoryMutexAcquired = CMutexWait.WaitOne(m_MutexForJobHistoryFile);

                if (isJobHistoryMutexAcquired)
                {//lock jobHistory file
                    String jobHistoryFile = CPathHandle.GetJobHistoryPath(strProjectGuid, strJobGuid);
                    if (File.Exists(jobHistoryFile))
                    {
                        XDocument xDocRootLastRunInfo = XDocument.Load(jobHistoryFile);
                        //get the last run sessionid
                        strSessionId = xDocRootLastRunInfo.Root.Element("TotalBackup").Value;
                        // Errors inside ReadBackupSummary are logged there and not rethrown, so
                        // this catch only sees failures in opening, waiting or parsing the history
                        // file. ReadBackupSummary also reassigns the shared summary mutex field.
                        bckupSumDetails = ReadBackupSummary(strProjectGuid, strJobGuid, strSessionId);
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMsg = ex.Message;
                Exception iException = ex;
                while (ex.InnerException != null)
                {
                    errorMsg = errorMsg + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                errorMsg = errorMsg + "StackTrace" + iException.StackTrace;
                CLogger.GetInstance().WriteErrorLog(errorMsg, strProjectGuid, strJobGuid, strSessionId);
            }
            finally
            {
                if (isJobHistoryMutexAcquired)
                {
                    m_MutexForJobHistoryFile.ReleaseMutex();
                }
            }
            // Empty when the history file is missing, the session's summary is missing, or any
            // step fails.
            return bckupSumDetails;
        }
        /// <summary>
        /// Reads the same summary as ReadLastBackupSummary but parses it inline, and releases the
        /// job history mutex once the session id is known. That way it never holds both locks at
        /// the same time.
        /// </summary>
        public List<CFolderDetail> ReadRunningBackupSummary(String strProjectGuid, String strJobGuid)
        {
            String strSessionId = string.Empty;
            List<CFolderDetail> bckupSumDetails = new List<CFolderDetail>();
            bool isJobHistoryMutexAcquired = false,
                 isBackupSummaryMutexAcquired = false;
            try
            {
                if (Mutex.TryOpenExisting("MutexForJobHistoryFile_" + strJobGuid, out m_MutexForJobHistoryFile))
                {
                    m_MutexForJobHistoryFile = Mutex.OpenExisting("MutexForJobHistoryFile_" + strJobGuid);
                }
                else
                {
                    m_MutexForJobHistoryFile = new Mutex(false, "MutexForJobHistoryFile_" + strJobGuid);
                }
                if (Mutex.TryOpenExisting("MutexForBackupSummaryFile_" + strJobGuid, out m_MutexForBackupSummaryFile))
                {
                    m_MutexForBackupSummaryFile = Mutex.OpenExisting("MutexForBackupSummaryFile_" + strJobGuid);
                }
                else
                {
                    m_MutexForBackupSummaryFile = new Mutex(false, "MutexForBackupSummaryFile_" + strJobGuid);
                }
                string jobHistoryFile = CPathHandle.GetJobHistoryPath(strProjectGuid, strJobGuid);
                // Only the job history lock is waited on here. The summary lock is taken further
                // down, once this one has been released.
                isJobHistoryMutexAcquired = CMutexWait.WaitOne(m_MutexForJobHistoryFile);
                if (isJobHistoryMutexAcquired)
                {//lock jobHistory file
                    if (File.Exists(jobHistoryFile))
                    {
                        XDocument xDocRootLastRunInfo = XDocument.Load(jobHistoryFile);
                        //get the  last run sessionid, remove the lock from jobHistory file
                        strSessionId = xDocRootLastRunInfo.Root.Element("TotalBackup").Value;
                        //lock backup summary file
                        m_MutexForJobHistoryFile.ReleaseMutex();
                        // Cleared straight after the manual release so that finally does not
                        // release the job history mutex a second time, which would throw.
                        isJobHistoryMutexAcquired = false;
                        String strFilePath = CPathHandle.GetBackupSummaryPath(strProjectGuid, strJobGuid, strSessionId); 
                        // From here on only the summary lock is held. The history file can change
                        // meanwhile, but the session id has already been copied.
                        isBackupSummaryMutexAcquired = CMutexWait.WaitOne(m_MutexForBackupSummaryFile);
                        if (isBackupSummaryMutexAcquired)
                        {
                            if (File.Exists(strFilePath))
                            {
                                XDocument xDocLastRunDetails = XDocument.Load(strFilePath);
                                var folderDetailsEle = xDocLastRunDetails.Root.Element("FolderDetails");
                                var folderDetails = folderDetailsEle.Elements().ToList();
                                foreach (var folderDetail in folderDetails)
                                {
                                    CFolderDetail fd = new CFolderDetail();
                                    fd.SourcePath = folderDetail.Element("SourcePath").Value;
                                    fd.DestinationPath = folderDetail.Element("DestinationPath").Value;
                                    fd.SuccessFileCount = folderDetail.Element("SuccessFileCount").Value;
                                    fd.FailFileCount = folderDetail.Element("FailFileCount").Value;
                                    fd.Status = folderDetail.Element("Status").Value;
                                    fd.FolderProcessedEndTime = folderDetail.Element("FolderProcessedEndTime").Value;
                                    fd.TotalSizeBackup = folderDetail.Element("TotalSizeBackup").Value;
                                    List<CErrorDetail> lstErrorData = new List<CErrorDetail>();
                                    if (folderDetail.Element("ErrorDetails") != null)
                                    {
                                        var errorDetails = folderDetail.Element("ErrorDetails").Elements().ToList();
                                        foreach (var errorDetail in errorDetails)
                                        {
                                            CErrorDetail errorData = new CErrorDetail();
                                            errorData.FileName = errorDetail.Element("FileName").Value;
                                            errorData.ErrorInfo = errorDetail.Element("ErrorInfo").Value;
                                            lstErrorData.Add(errorData);
                                        }
                                    }

                                    // This lookup is kept only for the null test. The loop looks
                                    // up RenameDetails again by name.
                                    var renameFileDetails = folderDetail.Element("RenameDetails");
                                    List<CRenameFileDetail> lstRenfileDetails = new List<CRenameFileDetail>();
                                    if (renameFileDetails != null)
                                    {
                                        var renameDetails = folderDetail.Element("RenameDetails").Elements().ToList();
                                        foreach (var renameDetail in renameDetails)
                                        {
                                            CRenameFileDetail renameFileDetail = new CRenameFileDetail();
                                            renameFileDetail.OldFileName = renameDetail.Element("OldFileName").Value;
                                            renameFileDetail.NewFileName = renameDetail.Element("NewFileName").Value;
                                            lstRenfileDetails.Add(renameFileDetail);
                                        }
                                    }
                                    fd.ErrorDetails = lstErrorData;
                                    fd.RenameFiles = lstRenfileDetails;

                                    bckupSumDetails.Add(fd);
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMsg = ex.Message;
                Exception iException = ex;
                while (ex.InnerException != null)
                {
                    errorMsg = errorMsg + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                errorMsg = errorMsg + "StackTrace" + iException.StackTrace;
                CLogger.GetInstance().WriteErrorLog(errorMsg, strProjectGuid, strJobGuid, strSessionId);
            }
            finally
            {
                // The summary mutex is released first. The job history flag is only still true if
                // the code failed between taking that lock and the manual release.
                if (isBackupSummaryMutexAcquired)
                {
                    m_MutexForBackupSummaryFile.ReleaseMutex();
                }
                if (isJobHistoryMutexAcquired)
                {
                    m_MutexForJobHistoryFile.ReleaseMutex();
                }
            }
            return bckupSumDetails;
        }
        /// <summary>
        /// Sets Status and FolderProcessedEndTime on every entry with this folderId in the given
        /// session's summary, overwriting both values. Counts and the error and rename lists are
        /// left alone. A missing file or a failed wait leaves nothing changed and logs nothing.
        /// </summary>
        public void UpdateFolderStatus(String folderId,
                                        String strProjectGuid, String strJobGuid, String strSessionId, String strStatus, String strFolderProcessedEndTime)
        {
            bool isMutexAcquired = false;
            try
            {
                if (Mutex.TryOpenExisting("MutexForBackupSummaryFile_" + strJobGuid, out m_MutexForBackupSummaryFile))
                {
                    m_MutexForBackupSummaryFile = Mutex.OpenExisting("MutexForBackupSummaryFile_" + strJobGuid);
                }
                else
                {
                    m_MutexForBackupSummaryFile = new Mutex(false, "MutexForBackupSummaryFile_" + strJobGuid);
                }
                String strFilePath = CPathHandle.GetBackupSummaryPath(strProjectGuid, strJobGuid, strSessionId);
                isMutexAcquired = CMutexWait.WaitOne(m_MutexForBackupSummaryFile);
                if (isMutexAcquired)
                {
                    //File Exists
                    if (File.Exists(strFilePath))
                    {
                        XDocument xDocBackupSummary = XDocument.Load(strFilePath);
                        var folderDetailsEle = xDocBackupSummary.Root.Element("FolderDetails");
                        var folderDetails = folderDetailsEle.Elements().ToList();
                        foreach (var folderDetail in folderDetails)
                        {
                            // Same exact string match as UpdateFolderDetail. Duplicate entries for
                            // one folder all receive the new status.
                            if (folderDetail.Element("FolderId").Value == folderId)
                            {                                
                                folderDetail.Element("Status").Value = strStatus;
                                folderDetail.Element("FolderProcessedEndTime").Value = strFolderProcessedEndTime;
                            }

                        }
                        // The file is saved even when no entry matched.
                        xDocBackupSummary.Save(strFilePath);

                    }
                }
            }
            catch (Exception ex)
            {
                string errorMsg = ex.Message;
                Exception iException = ex;
                while (ex.InnerException != null)
                {
                    errorMsg = errorMsg + ex.InnerException.Message;
                    ex = ex.InnerException;

                }
                errorMsg = errorMsg + "StackTrace" + iException.StackTrace;
                CLogger.GetInstance().WriteErrorLog(errorMsg, strProjectGuid, strJobGuid,strSessionId);
            }
            finally
            {
                if (isMutexAcquired)
                {
                    m_MutexForBackupSummaryFile.ReleaseMutex();
                }
            }
        }
      
        /// <summary>
        /// Finds the last session through the job history file, then sets every entry whose Status
        /// is exactly "Processing" or "Paused" to strStatus in that session's summary. Entries with
        /// any other status, for example ones that have already finished, keep their value.
        /// </summary>
        public void UpdateFolderStatusOfLastRun(String strProjectGuid, String strJobGuid,String strStatus)
        {
            bool isBackupSumMutexAcquired = false,
                isJobHistoryMutexAcquired = false;
            try
            {
                if (Mutex.TryOpenExisting("MutexForJobHistoryFile_" + strJobGuid, out m_MutexForJobHistoryFile))
                {
                    m_MutexForJobHistoryFile = Mutex.OpenExisting("MutexForJobHistoryFile_" + strJobGuid);
                }
                else
                {
                    m_MutexForJobHistoryFile = new Mutex(false, "MutexForJobHistoryFile_" + strJobGuid);
                }
                if (Mutex.TryOpenExisting("MutexForBackupSummaryFile_" + strJobGuid, out m_MutexForBackupSummaryFile))
                {
                    m_MutexForBackupSummaryFile = Mutex.OpenExisting("MutexForBackupSummaryFile_" + strJobGuid);
                }
                else
                {
                    m_MutexForBackupSummaryFile = new Mutex(false, "MutexForBackupSummaryFile_" + strJobGuid);
                }
                String strJobHistoryPath = CPathHandle.GetJobHistoryPath(strProjectGuid, strJobGuid);
                
                // The history file's existence is checked here before its mutex is taken. The load
                // below happens under the lock.
                if (File.Exists(strJobHistoryPath))
                {
                    // The history lock is held only while the session id is read, then released
                    // before the summary lock is taken, as in ReadRunningBackupSummary.
                    isJobHistoryMutexAcquired = CMutexWait.WaitOne(m_MutexForJobHistoryFile);
                    if (isJobHistoryMutexAcquired)
                    {
                        XDocument xDocRootLastRunInfo = XDocument.Load(strJobHistoryPath);
                        string strSessionId = xDocRootLastRunInfo.Root.Element("TotalBackup").Value;
                        // Released manually and the flag cleared, so finally only handles the case
                        // where an exception hits before this point.
                        m_MutexForJobHistoryFile.ReleaseMutex();
                        isJobHistoryMutexAcquired = false;
                        String strBackupSummaryPath = CPathHandle.GetBackupSummaryPath(strProjectGuid, strJobGuid, strSessionId);
                        isBackupSumMutexAcquired = CMutexWait.WaitOne(m_MutexForBackupSummaryFile);
                        if (isBackupSumMutexAcquired)
                        {
                            if (File.Exists(strBackupSummaryPath))
                            {
                                XDocument xDocBckpSummary = XDocument.Load(strBackupSummaryPath);
                                var folderDetailsEle = xDocBckpSummary.Root.Element("FolderDetails");
                                var folderDetails = folderDetailsEle.Elements().ToList();
                                foreach (var folderDetail in folderDetails)
                                {
                                    // The match is case-sensitive and exact, so "processing" or a
                                    // value with surrounding spaces is not changed. Both branches
                                    // do the same assignment.
                                    if (folderDetail.Element("Status").Value == "Processing")
                                    {
                                        folderDetail.Element("Status").Value = strStatus;
                                    }
                                    else if (folderDetail.Element("Status").Value == "Paused")//case of Paused
                                    {
                                        folderDetail.Element("Status").Value = strStatus;
                                    }
                                }
                                // The document is saved even if no entry was in either status.
                                xDocBckpSummary.Save(strBackupSummaryPath);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMsg = ex.Message;
                Exception iException = ex;
                while (ex.InnerException != null)
                {
                    errorMsg = errorMsg + ex.InnerException.Message;
                    ex = ex.InnerException;

                }
                errorMsg = errorMsg + "StackTrace" + iException.StackTrace;
                // Unlike the other methods, this log call passes no project, job or session ids.
                // It adds the current time, and a stack trace from the innermost exception as well
                // as the outer one.
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", errorMsg, ex.StackTrace, DateTime.Now));
            }
            finally
            {
                if (isBackupSumMutexAcquired)
                {
                    m_MutexForBackupSummaryFile.ReleaseMutex();
                }
                if (isJobHistoryMutexAcquired)
                {
                    m_MutexForJobHistoryFile.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Appends one RenameDetail with the old and new file names to every entry with this
        /// folderId in the session's summary. A null renameFileDetail, a missing file or no
        /// matching entry leaves the content unchanged.
        /// </summary>
        public void WriteRenameDetails(CRenameFileDetail renameFileDetail, string folderId,
                                              String strProjectGuid, String strJobGuid,String strSessionId)
        {
            bool isMutexAcquired = false;
            try
            {
                if (Mutex.TryOpenExisting("MutexForBackupSummaryFile_" + strJobGuid, out m_MutexForBackupSummaryFile))
                {
                    m_MutexForBackupSummaryFile = Mutex.OpenExisting("MutexForBackupSummaryFile_" + strJobGuid);
                }
                else
                {
                    m_MutexForBackupSummaryFile = new Mutex(false, "MutexForBackupSummaryFile_" + strJobGuid);
                }
                String strFilePath = CPathHandle.GetBackupSummaryPath(strProjectGuid, strJobGuid, strSessionId);
                isMutexAcquired = CMutexWait.WaitOne(m_MutexForBackupSummaryFile);
                if (isMutexAcquired)
                {
                    //File Exists
                    if (File.Exists(strFilePath))
                    {
                        XDocument xDocBackupSummary = XDocument.Load(strFilePath);
                        var folderDetailsEle = xDocBackupSummary.Root.Element("FolderDetails");
                        var folderDetails = folderDetailsEle.Elements().ToList();
                        foreach (var folderDetail in folderDetails)
                        {
                            // Relies on each entry having a FolderId child. An entry without one
                            // throws, and the whole batch of edits is logged and not saved.
                            if (folderDetail.Element("FolderId").Value == folderId)
                            {
                                // Entries made by CreateFolderDetailElement always contain
                                // RenameDetails, so this Add has a parent to attach to. An entry
                                // without it throws NullReferenceException, which is logged.
                                if (renameFileDetail != null)
                                {                                    
                                    folderDetail.Element("RenameDetails").Add(
                                        (new XElement("RenameDetail", new XElement("OldFileName", renameFileDetail.OldFileName),
                                            new XElement("NewFileName", renameFileDetail.NewFileName))));
                                }
                            }

                        }
                        // The file is rewritten even when renameFileDetail is null and nothing was
                        // added, so a save happens on every call where the lock is taken and the
                        // file exists.
                        xDocBackupSummary.Save(strFilePath);

                    }
                }
            }
            catch (Exception ex)
            {
                string errorMsg = ex.Message;
                Exception iException = ex;
                while (ex.InnerException != null)
                {
                    errorMsg = errorMsg + ex.InnerException.Message;
                    ex = ex.InnerException;

                }
                errorMsg = errorMsg + "StackTrace" + iException.StackTrace;
                CLogger.GetInstance().WriteErrorLog(errorMsg, strProjectGuid, strJobGuid,strSessionId);
            }
            finally
            {
                if (isMutexAcquired)
                {
                    m_MutexForBackupSummaryFile.ReleaseMutex();
                }
            }

        }
    }
}
