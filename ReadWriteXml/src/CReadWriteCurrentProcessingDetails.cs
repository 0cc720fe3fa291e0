/*
 * Keeps a per-job XML record of the files and folders in progress: byte counters for each file and
 * file counts for each folder. Callers can read the record, add entries, add to counters,
 * overwrite counters and remove entries. Every public method follows one pattern: get the named
 * mutex for the job, take it through CMutexWait.WaitOne, load the whole document, change it in
 * memory, save it back over the same path, and release the mutex in finally only if it was taken.
 * The document has a CurrentProgressDetail root with FolderDetails and FileDetails sections, and
 * only the two Add methods create the file. Failures inside each try block are logged and not
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace ReadWriteXml
{
    /// <summary>
    /// Holds no progress data itself; the state lives in the XML file whose path
    /// CPathHandle.GetCurrentProgreesDetailPath derives from the project and job GUIDs, and each
    /// call reloads it from disk.
    /// </summary>
    public class CReadWriteCurrentProcessingDetails
    {
        /// <summary>
        /// Reassigned at the start of every call to the mutex for that call's job, then released in
        /// the same call's finally when the wait succeeded.
        /// </summary>
        private Mutex m_MutexForCurrentProgressDetail;
        /// <summary>
        /// Builds a CCurrentProgressDetail by copying each child's text as strings, without parsing
        /// numbers. Returns null when the wait fails, when the file does not exist, or when any
        /// step throws, such as a missing FileDetails or FolderDetails section or an entry lacking
        /// an expected child. Returns an object with two empty lists when both sections exist but
        /// are empty.
        /// </summary>
        public CCurrentProgressDetail ReadProgressStatus(string strProjectGuid, string strJobGuid)
        {
            CCurrentProgressDetail progressDetail = null;
            // Starts false so the finally block skips ReleaseMutex when the wait never ran or did
            // not succeed; releasing a mutex the thread does not own throws.
            bool bMutexHandle = false;
            try
            {
                // The name carries only the job GUID, so calls for the same job share one lock
                // even with different project GUIDs. A named mutex is visible across processes,
                // which lets separate processes serialize their load-change-save cycles on the
                // same file.
                if (Mutex.TryOpenExisting("MutexForCurrentProgressDetail_" + strJobGuid, out m_MutexForCurrentProgressDetail))
                {
                    m_MutexForCurrentProgressDetail = Mutex.OpenExisting("MutexForCurrentProgressDetail_" + strJobGuid);
                }
                else
                {
                    // initiallyOwned is false, so creating the mutex here does not take it and the
                    // wait below is still required.
                    m_MutexForCurrentProgressDetail = new Mutex(false, "MutexForCurrentProgressDetail_" + strJobGuid);
                }
                string strCurrentProgressDetailPath = CPathHandle.GetCurrentProgreesDetailPath(strProjectGuid, strJobGuid);
                // This result decides both whether the file is touched and whether finally
                // releases the mutex.
                bMutexHandle = CMutexWait.WaitOne(m_MutexForCurrentProgressDetail);
                // A missing file is not treated as an error: nothing is logged and progressDetail
                // stays null.
                if (bMutexHandle && File.Exists(strCurrentProgressDetailPath))
                {
                    progressDetail = new CCurrentProgressDetail();
                    // The file is parsed while the mutex is held, so a writer using the same mutex
                    // cannot be midway through saving it during this read.
                    XElement sourceFileRoot = XDocument.Load(strCurrentProgressDetailPath).Root;

                    #region Reading the list of the files being uploaded.

                    // Each FileDetail child must hold Name, Size, ProcessedSizeRead,
                    // ProcessedSizeWrite and FilePath; a missing one makes Element return null and
                    // .Value throw, which ends the whole read with null rather than skipping that
                    // entry.
                    List<CurrentProcessedFileDetail> lCurrentProcessedFileDetails = new List<CurrentProcessedFileDetail>();
                    // When FileDetails is absent, Element returns null and this line throws into
                    // the catch; when it is empty, the list stays empty.
                    if (sourceFileRoot.Element("FileDetails").Elements().Count() != 0)
                    {
                        // Elements() yields every child whatever its name, so any element placed
                        // under FileDetails is read as a file entry.
                        foreach (XElement fileDetails in sourceFileRoot.Element("FileDetails").Elements())
                        {
                            CurrentProcessedFileDetail currentProcessedFileDetail = new CurrentProcessedFileDetail();
                            currentProcessedFileDetail.FileName = fileDetails.Element("Name").Value;
                            currentProcessedFileDetail.FileSize = fileDetails.Element("Size").Value;
                            currentProcessedFileDetail.ProcessedSizeRead = fileDetails.Element("ProcessedSizeRead").Value;
                            currentProcessedFileDetail.ProcessedSizeWrite = fileDetails.Element("ProcessedSizeWrite").Value;
                            currentProcessedFileDetail.FilePath = fileDetails.Element("FilePath").Value;
                            lCurrentProcessedFileDetails.Add(currentProcessedFileDetail);
                        }
                    }

                    #endregion Reading the list of the files being uploaded.

                    #region Reading the list of the folders being uploaded

                    // Folder entries are read the same way and need Name, TotalFileCount,
                    // ProcessedFileCount and FolderPath.
                    List<CurrentProcessedFolderDetail> lCurrentProcessedFolderDetails = new List<CurrentProcessedFolderDetail>();
                    if (sourceFileRoot.Element("FolderDetails").Elements().Count() != 0)
                    {
                        foreach (XElement sourceFolderDetails in sourceFileRoot.Element("FolderDetails").Elements())
                        {
                            CurrentProcessedFolderDetail currentProcessedFolderDetail = new CurrentProcessedFolderDetail();
                            currentProcessedFolderDetail.FolderName = sourceFolderDetails.Element("Name").Value;
                            currentProcessedFolderDetail.TotalFileCount = sourceFolderDetails.Element("TotalFileCount").Value;
                            currentProcessedFolderDetail.ProcessedFileCount = sourceFolderDetails.Element("ProcessedFileCount").Value;
                            currentProcessedFolderDetail.FolderPath = sourceFolderDetails.Element("FolderPath").Value;
                            lCurrentProcessedFolderDetails.Add(currentProcessedFolderDetail);
                        }
                    }

                    #endregion Reading the list of the folders being uploaded

                    // The lists are attached only after both sections are read; a failure partway
                    // returns null from the catch, so no half-filled object reaches the caller.
                    progressDetail.lCurrentProcessedFileDetails = lCurrentProcessedFileDetails;
                    progressDetail.lCurrentProcessedFolderDetails = lCurrentProcessedFolderDetails;
                }
            }
            catch (Exception exp)
            {
                // Walks down to the innermost exception; its stack trace is the one logged, while
                // the message text starts from the outermost exception.
                string message = exp.Message;
                while (exp.InnerException != null)
                {
                    message += exp.Message;
                    exp = exp.InnerException;
                }
                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", message, exp.StackTrace, DateTime.Now));
                // finally still runs after this return, so the mutex is released before the caller
                // receives null.
                return null;
            }
            finally
            {
                if (bMutexHandle)
                {
                    m_MutexForCurrentProgressDetail.ReleaseMutex();
                }
            }
            // Also null when the wait failed or the file was absent, because progressDetail is
            // only assigned inside the guarded block.
            return progressDetail;
        }

        /// <summary>
        /// Deletes every FileDetail whose FilePath text equals filePath under ordinal,
        /// case-sensitive string comparison, then rewrites the file. Does nothing when the file is
        /// absent. With no match, the document is still saved with the same content.
        /// </summary>
        public void RemoveFileDetail(string filePath, string strProjectGuid, string strJobGuid)
        {
            bool bMutexHandle = false;
            try
            {
                if (Mutex.TryOpenExisting("MutexForCurrentProgressDetail_" + strJobGuid, out m_MutexForCurrentProgressDetail))
                {
                    m_MutexForCurrentProgressDetail = Mutex.OpenExisting("MutexForCurrentProgressDetail_" + strJobGuid);
                }
                else
                {
                    m_MutexForCurrentProgressDetail = new Mutex(false, "MutexForCurrentProgressDetail_" + strJobGuid);
                }
                string strCurrentProgressDetailPath = CPathHandle.GetCurrentProgreesDetailPath(strProjectGuid, strJobGuid);
                bMutexHandle = CMutexWait.WaitOne(m_MutexForCurrentProgressDetail);
                if (bMutexHandle && File.Exists(strCurrentProgressDetailPath))
                {
                    XDocument document = XDocument.Load(strCurrentProgressDetailPath);
                    XElement sourceFileRoot = document.Root;

                    #region Reading the list of the files being uploaded.

                    // A missing FileDetails section makes this line throw, which is logged; an
                    // empty one skips straight to the save.
                    if (sourceFileRoot.Element("FileDetails").Elements().Count() != 0)
                    {
                        // ToList() snapshots the children first, because removing a node while
                        // walking the live Elements() sequence ends the walk at the removed node.
                        // For example, with entries A, B, A for path A, the snapshot lets both A
                        // entries be removed.
                        foreach (XElement sourceFileDetails in sourceFileRoot.Element("FileDetails").Elements().ToList())
                        {
                            if (sourceFileDetails.Element("FilePath").Value == filePath)
                            {
                                sourceFileDetails.Remove();
                            }
                        }
                    }

                    #endregion Reading the list of the files being uploaded.

                    // Save writes the entire document over the same path; any exception before
                    // this line leaves the file on disk as it was.
                    document.Save(strCurrentProgressDetailPath);
                }
            }
            catch (Exception exp)
            {
                string message = exp.Message;
                while (exp.InnerException != null)
                {
                    message += exp.Message;
                    exp = exp.InnerException;
                }
                // After logging, the method returns normally, so the caller gets the same outcome
                // for an error as for a path that matched nothing.
                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", message, exp.StackTrace, DateTime.Now));
            }
            finally
            {
                if (bMutexHandle)
                {
                    m_MutexForCurrentProgressDetail.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Adds the given byte counts to the stored counters of every FileDetail whose FilePath
        /// equals filePath; the string arguments are increments added to what is stored. When
        /// bIsDownloadCompleted is true, only ProcessedSizeWrite grows and ProcessedSizeRead keeps
        /// its stored value.
        /// </summary>
        public void UpdateFileDetail(string filePath, string totalProcessedSizeRead, string totalProcessedSizeWrite, string strProjectGuid, string strJobGuid, Boolean bIsDownloadCompleted)
        {
            bool bMutexHandle = false;
            try
            {
                if (Mutex.TryOpenExisting("MutexForCurrentProgressDetail_" + strJobGuid, out m_MutexForCurrentProgressDetail))
                {
                    m_MutexForCurrentProgressDetail = Mutex.OpenExisting("MutexForCurrentProgressDetail_" + strJobGuid);
                }
                else
                {
                    m_MutexForCurrentProgressDetail = new Mutex(false, "MutexForCurrentProgressDetail_" + strJobGuid);
                }
                string strCurrentProgressDetailPath = CPathHandle.GetCurrentProgreesDetailPath(strProjectGuid, strJobGuid);
                bMutexHandle = CMutexWait.WaitOne(m_MutexForCurrentProgressDetail);
                if (bMutexHandle && File.Exists(strCurrentProgressDetailPath))
                {
                    XDocument document = XDocument.Load(strCurrentProgressDetailPath);
                    XElement sourceFileRoot = document.Root;

                    #region Reading the list of the files being uploaded.

                    if (sourceFileRoot.Element("FileDetails").Elements().Count() != 0)
                    {
                        // Setting Value only changes text inside child elements and removes no
                        // entries, so walking the live sequence without a snapshot is enough here.
                        foreach (XElement sourceFileDetails in sourceFileRoot.Element("FileDetails").Elements())
                        {
                            // Several entries with the same path are each updated, since the loop
                            // continues past the first match.
                            if (sourceFileDetails.Element("FilePath").Value == filePath)
                            {
                                Int64 totalReadSize = 0;
                                if (!bIsDownloadCompleted)
                                {
                                    // Both stored and passed values go through Convert.ToInt64;
                                    // for example, a stored "1000" plus a passed "500" becomes
                                    // "1500". A null argument converts to 0, while an empty or
                                    // non-numeric string throws FormatException. Any throw skips
                                    // the Save below, so no partial change reaches the file.
                                    totalReadSize = Convert.ToInt64(sourceFileDetails.Element("ProcessedSizeRead").Value) + Convert.ToInt64(totalProcessedSizeRead);
                                    sourceFileDetails.Element("ProcessedSizeRead").Value = totalReadSize.ToString();
                                }

                                // Applied whether or not the download is complete; for example, a
                                // stored "200" with "300" passed becomes "500".
                                Int64 totalWriteSize = Convert.ToInt64(sourceFileDetails.Element("ProcessedSizeWrite").Value) + Convert.ToInt64(totalProcessedSizeWrite);
                                sourceFileDetails.Element("ProcessedSizeWrite").Value = totalWriteSize.ToString();
                            }
                        }
                    }

                    #endregion Reading the list of the files being uploaded.

                    // Saved even when no entry matched, which rewrites the file with the same
                    // content.
                    document.Save(strCurrentProgressDetailPath);
                }
            }
            catch (Exception exp)
            {
                string message = exp.Message;
                while (exp.InnerException != null)
                {
                    message += exp.Message;
                    exp = exp.InnerException;
                }
                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", message, exp.StackTrace, DateTime.Now));
            }
            finally
            {
                if (bMutexHandle)
                {
                    m_MutexForCurrentProgressDetail.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Same removal pattern as RemoveFileDetail, but it matches FolderPath within
        /// FolderDetails; every matching entry is removed and the file is then saved.
        /// </summary>
        public void RemoveFolderDetail(string folderPath, string strProjectGuid, string strJobGuid)
        {
            bool bMutexHandle = false;
            try
            {
                if (Mutex.TryOpenExisting("MutexForCurrentProgressDetail_" + strJobGuid, out m_MutexForCurrentProgressDetail))
                {
                    m_MutexForCurrentProgressDetail = Mutex.OpenExisting("MutexForCurrentProgressDetail_" + strJobGuid);
                }
                else
                {
                    m_MutexForCurrentProgressDetail = new Mutex(false, "MutexForCurrentProgressDetail_" + strJobGuid);
                }
                string strCurrentProgressDetailPath = CPathHandle.GetCurrentProgreesDetailPath(strProjectGuid, strJobGuid);
                bMutexHandle = CMutexWait.WaitOne(m_MutexForCurrentProgressDetail);
                if (bMutexHandle && File.Exists(strCurrentProgressDetailPath))
                {
                    XDocument document = XDocument.Load(strCurrentProgressDetailPath);
                    XElement sourceFileRoot = document.Root;

                    // A missing FolderDetails section throws here and is logged; nothing is saved.
                    if (sourceFileRoot.Element("FolderDetails").Elements().Count() != 0)
                    {
                        // Snapshot taken for the same reason as in the file removal loop: removing
                        // during a live walk would stop it at the first removed entry.
                        foreach (XElement sourceFolderDetail in sourceFileRoot.Element("FolderDetails").Elements().ToList())
                        {
                            if (sourceFolderDetail.Element("FolderPath").Value == folderPath)
                            {
                                sourceFolderDetail.Remove();
                            }
                        }
                    }

                    document.Save(strCurrentProgressDetailPath);
                }
            }
            catch (Exception exp)
            {
                string message = exp.Message;
                while (exp.InnerException != null)
                {
                    message += exp.Message;
                    exp = exp.InnerException;
                }
                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", message, exp.StackTrace, DateTime.Now));
            }
            finally
            {
                if (bMutexHandle)
                {
                    m_MutexForCurrentProgressDetail.ReleaseMutex();
                }
            }
        }
        /// <summary>
        /// Appends one FolderDetail. If the file does not exist yet, it is created with this entry
        /// and an empty FileDetails section, but only when the argument is not null; otherwise
        /// nothing is written. If the file exists, the entry is appended without checking for an
        /// existing entry with the same FolderPath, so repeated calls create duplicates that the
        /// update and remove methods then all match.
        /// </summary>
        public void AddFolderDetail(CurrentProcessedFolderDetail currentProcessedFolderDetail, string strProjectGuid, string strjobGuid)
        {
            bool bMutexHandle = false;
            try
            {
                if (Mutex.TryOpenExisting("MutexForCurrentProgressDetail_" + strjobGuid, out m_MutexForCurrentProgressDetail))
                {
                    m_MutexForCurrentProgressDetail = Mutex.OpenExisting("MutexForCurrentProgressDetail_" + strjobGuid);
                }
                else
                {
                    m_MutexForCurrentProgressDetail = new Mutex(false, "MutexForCurrentProgressDetail_" + strjobGuid);
                }
                string strCurrentProgressDetailPath = CPathHandle.GetCurrentProgreesDetailPath(strProjectGuid, strjobGuid);
                bMutexHandle = CMutexWait.WaitOne(m_MutexForCurrentProgressDetail);
                // The existence check sits inside this block rather than in the condition, because
                // a missing file is what this method creates.
                if (bMutexHandle)
                {
                    if (!File.Exists(strCurrentProgressDetailPath))
                    {
                        if (currentProcessedFolderDetail != null)
                        {
                            // A null property gives an empty element, and an empty count later
                            // makes Convert.ToInt32 throw in UpdateFolderDetail.
                            XElement FolderDetail = new XElement("FolderDetail",
                                                    new XElement("Name", currentProcessedFolderDetail.FolderName),
                                                    new XElement("TotalFileCount", currentProcessedFolderDetail.TotalFileCount),
                                                    new XElement("ProcessedFileCount", currentProcessedFolderDetail.ProcessedFileCount),
                                                    new XElement("FolderPath", currentProcessedFolderDetail.FolderPath)
                                                    );

                            XElement Foldersdetailsroot = new XElement("FolderDetails", FolderDetail);
                            XElement Filesdetailsroot = new XElement("FileDetails");
                            // Both sections are created even though only one holds an entry, so
                            // the other methods' Element lookups find a section instead of null.
                            XElement root = new XElement("CurrentProgressDetail", Foldersdetailsroot, Filesdetailsroot);
                            XDocument document = new XDocument(root);
                            document.Save(strCurrentProgressDetailPath);
                        }
                    }
                    else
                    {
                        // With an existing file, a null argument throws NullReferenceException
                        // when its first property is read; the catch logs it and nothing is saved.
                        XDocument xmlDocument = XDocument.Load(strCurrentProgressDetailPath);
                        XElement folderDetails = xmlDocument.Root.Element("FolderDetails");
                        // A file whose root lacks FolderDetails is left unchanged and not saved.
                        if (folderDetails != null)
                        {
                            folderDetails.Add(new XElement("FolderDetail", new XElement("Name", currentProcessedFolderDetail.FolderName),
                                              new XElement("TotalFileCount", currentProcessedFolderDetail.TotalFileCount),
                                              new XElement("ProcessedFileCount", currentProcessedFolderDetail.ProcessedFileCount),
                                              new XElement("FolderPath", currentProcessedFolderDetail.FolderPath)));
                            xmlDocument.Save(strCurrentProgressDetailPath);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                string message = exp.Message;
                while (exp.InnerException != null)
                {
                    message += exp.Message;
                    exp = exp.InnerException;
                }
                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", message, exp.StackTrace, DateTime.Now));
            }
            finally
            {
                if (bMutexHandle)
                {
                    m_MutexForCurrentProgressDetail.ReleaseMutex();
                }
            }
        }
        /// <summary>
        /// Mirrors AddFolderDetail for FileDetail entries. When the file is absent and the argument
        /// is not null, it creates the file with an empty FolderDetails section; otherwise it
        /// appends to FileDetails without a duplicate check. The ProcessedSizeRead and
        /// ProcessedSizeWrite written here are the starting values that UpdateFileDetail later adds
        /// to.
        /// </summary>
        public void AddFileDetail(CurrentProcessedFileDetail currentProcessedFileDetail, string strProjectGuid, string strjobGuid)
        {
            bool bMutexHandle = false;
            try
            {
                if (Mutex.TryOpenExisting("MutexForCurrentProgressDetail_" + strjobGuid, out m_MutexForCurrentProgressDetail))
                {
                    m_MutexForCurrentProgressDetail = Mutex.OpenExisting("MutexForCurrentProgressDetail_" + strjobGuid);
                }
                else
                {
                    m_MutexForCurrentProgressDetail = new Mutex(false, "MutexForCurrentProgressDetail_" + strjobGuid);
                }
                string strCurrentProgressDetailPath = CPathHandle.GetCurrentProgreesDetailPath(strProjectGuid, strjobGuid);
                bMutexHandle = CMutexWait.WaitOne(m_MutexForCurrentProgressDetail);
                if (bMutexHandle)
                {
                    if (!File.Exists(strCurrentProgressDetailPath))
                    {
                        if (currentProcessedFileDetail != null)
                        {
                            // A null property gives an empty element; an empty ProcessedSizeRead
                            // or ProcessedSizeWrite later makes Convert.ToInt64 throw in
                            // UpdateFileDetail.
                            XElement FileDetail = new XElement("FileDetail",
                                                    new XElement("Name", currentProcessedFileDetail.FileName),
                                                    new XElement("Size", currentProcessedFileDetail.FileSize),
                                                    new XElement("ProcessedSizeRead", currentProcessedFileDetail.ProcessedSizeRead),
                                                    new XElement("ProcessedSizeWrite", currentProcessedFileDetail.ProcessedSizeWrite),
                                                    new XElement("FilePath", currentProcessedFileDetail.FilePath)
                                                    );

                            XElement Foldersdetailsroot = new XElement("FolderDetails");
                            XElement Filesdetailsroot = new XElement("FileDetails", FileDetail);
                            XElement root = new XElement("CurrentProgressDetail", Foldersdetailsroot, Filesdetailsroot);
                            XDocument document = new XDocument(root);
                            document.Save(strCurrentProgressDetailPath);
                        }
                    }
                    else
                    {
                        // As in the folder case, a null argument with an existing file throws when
                        // its properties are read, and the catch logs it.
                        XDocument xmlDocument = XDocument.Load(strCurrentProgressDetailPath);
                        XElement fileDetails = xmlDocument.Root.Element("FileDetails");
                        // A missing FileDetails section means no change and no save.
                        if (fileDetails != null)
                        {
                            fileDetails.Add(new XElement("FileDetail", new XElement("Name", currentProcessedFileDetail.FileName),
                                                    new XElement("Size", currentProcessedFileDetail.FileSize),
                                                    new XElement("ProcessedSizeRead", currentProcessedFileDetail.ProcessedSizeRead),
                                                    new XElement("ProcessedSizeWrite", currentProcessedFileDetail.ProcessedSizeWrite),
                                                    new XElement("FilePath", currentProcessedFileDetail.FilePath)));
                            xmlDocument.Save(strCurrentProgressDetailPath);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                string message = exp.Message;
                while (exp.InnerException != null)
                {
                    message += exp.Message;
                    exp = exp.InnerException;
                }
                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", message, exp.StackTrace, DateTime.Now));
            }
            finally
            {
                if (bMutexHandle)
                {
                    m_MutexForCurrentProgressDetail.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Adds the passed TotalFileCount and ProcessedFileCount to those of every FolderDetail
        /// with the same FolderPath; for example, stored 10 and 4 with 2 and 1 passed become 12 and
        /// 5. The argument's FolderName is not used. Does nothing when the file is absent.
        /// </summary>
        public void UpdateFolderDetail(CurrentProcessedFolderDetail currentProcessedFolderDetail, string strProjectGuid, string strjobGuid)
        {
            bool bMutexHandle = false;

            try
            {
                if (Mutex.TryOpenExisting("MutexForCurrentProgressDetail_" + strjobGuid, out m_MutexForCurrentProgressDetail))
                {
                    m_MutexForCurrentProgressDetail = Mutex.OpenExisting("MutexForCurrentProgressDetail_" + strjobGuid);
                }
                else
                {
                    m_MutexForCurrentProgressDetail = new Mutex(false, "MutexForCurrentProgressDetail_" + strjobGuid);
                }
                string strCurrentProgressDetailPath = CPathHandle.GetCurrentProgreesDetailPath(strProjectGuid, strjobGuid);
                bMutexHandle = CMutexWait.WaitOne(m_MutexForCurrentProgressDetail);
                if (bMutexHandle && File.Exists(strCurrentProgressDetailPath))
                {
                    XDocument document = XDocument.Load(strCurrentProgressDetailPath);
                    XElement sourceFileRoot = document.Root;
                    // When the section is empty the loop is skipped, so the argument is never read
                    // and the file is saved unchanged.
                    if (sourceFileRoot.Element("FolderDetails").Elements().Count() != 0)
                    {
                        foreach (XElement sourceFolderDetail in sourceFileRoot.Element("FolderDetails").Elements())
                        {
                            if (sourceFolderDetail.Element("FolderPath").Value == currentProcessedFolderDetail.FolderPath)
                            {
                                // Counts are parsed as Int32, so an empty string, a non-numeric
                                // string or a value outside that range throws. In that case the
                                // Save below is skipped and the file keeps its previous counts.
                                int totalfilecount = Convert.ToInt32(sourceFolderDetail.Element("TotalFileCount").Value) + Convert.ToInt32(currentProcessedFolderDetail.TotalFileCount);
                                int processedfilecount = Convert.ToInt32(sourceFolderDetail.Element("ProcessedFileCount").Value) + Convert.ToInt32(currentProcessedFolderDetail.ProcessedFileCount);
                                sourceFolderDetail.Element("TotalFileCount").Value = totalfilecount.ToString();
                                sourceFolderDetail.Element("ProcessedFileCount").Value = processedfilecount.ToString();
                            }
                        }
                    }
                    // Saved even when nothing matched.
                    document.Save(strCurrentProgressDetailPath);
                }
            }
            catch (Exception exp)
            {
                string message = exp.Message;
                while (exp.InnerException != null)
                {
                    message += exp.Message;
                    exp = exp.InnerException;
                }
                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", message, exp.StackTrace, DateTime.Now));
            }
            finally
            {
                if (bMutexHandle)
                {
                    m_MutexForCurrentProgressDetail.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Overwrites, rather than adds to, the read and write counters of every FileDetail with a
        /// matching FilePath; for example, passing "0" and "0" sets both back to zero. Does nothing
        /// when the file is absent.
        /// </summary>
        public void ResetFileUploadDetailInCaseOfRetry(string filePath, string totalProcessedSizeRead, string totalProcessedSizeWrite, string strProjectGuid, string strJobGuid)
        {
            bool bMutexHandle = false;
            try
            {
                if (Mutex.TryOpenExisting("MutexForCurrentProgressDetail_" + strJobGuid, out m_MutexForCurrentProgressDetail))
                {
                    m_MutexForCurrentProgressDetail = Mutex.OpenExisting("MutexForCurrentProgressDetail_" + strJobGuid);
                }
                else
                {
                    m_MutexForCurrentProgressDetail = new Mutex(false, "MutexForCurrentProgressDetail_" + strJobGuid);
                }
                string strCurrentProgressDetailPath = CPathHandle.GetCurrentProgreesDetailPath(strProjectGuid, strJobGuid);
                bMutexHandle = CMutexWait.WaitOne(m_MutexForCurrentProgressDetail);
                if (bMutexHandle && File.Exists(strCurrentProgressDetailPath))
                {
                    XDocument document = XDocument.Load(strCurrentProgressDetailPath);
                    XElement sourceFileRoot = document.Root;

                    #region Reading the list of the files being uploaded.

                    // A missing FileDetails section throws here and is logged; an empty one leads
                    // straight to the save.
                    if (sourceFileRoot.Element("FileDetails").Elements().Count() != 0)
                    {
                        foreach (XElement sourceFileDetails in sourceFileRoot.Element("FileDetails").Elements())
                        {
                            if (sourceFileDetails.Element("FilePath").Value == filePath)
                            {
                                // The given strings are stored verbatim without parsing, so text
                                // that is not a number is only rejected when UpdateFileDetail
                                // later converts it.
                                sourceFileDetails.Element("ProcessedSizeRead").Value = totalProcessedSizeRead;
                                sourceFileDetails.Element("ProcessedSizeWrite").Value = totalProcessedSizeWrite;
                            }
                        }
                    }

                    #endregion Reading the list of the files being uploaded.

                    // The whole document is rewritten, including when no entry matched.
                    document.Save(strCurrentProgressDetailPath);
                }
            }
            catch (Exception exp)
            {
                string message = exp.Message;
                while (exp.InnerException != null)
                {
                    message += exp.Message;
                    exp = exp.InnerException;
                }
                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", message, exp.StackTrace, DateTime.Now));
            }
            finally
            {
                if (bMutexHandle)
                {
                    m_MutexForCurrentProgressDetail.ReleaseMutex();
                }
            }
        }
    }
}
