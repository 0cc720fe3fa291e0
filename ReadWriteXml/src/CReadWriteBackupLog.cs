/*
 * Records per-file backup results in an XML log with a BackupLog root holding a FileDetails list
 * of FileDetail entries, at the path CPathHandle.GetBackupLogPath gives for a project, job and
 * session. Every method first opens or creates a named system mutex keyed by the job GUID and
 * waits on it through CMutexWait. It then loads, edits and saves the whole file while holding the
 * mutex, so threads or processes that use the same name take turns on the log. WriteBackupLog
 * appends one entry and WriteOrAppendBackupLog appends a batch, and both create the file when it
 * is absent. UpdateFileDetail later rewrites the status of whichever entry is last in the file.
 * Errors never reach the caller: each method writes them to the error log through CLogger and
 * returns normally.
 */
using CloudInterfaces;
using System;

using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using System.Threading;

namespace ReadWriteXml
{
    public class CReadWriteBackupLog
    {
        /// <summary>
        /// Handle to the job's named mutex. Every call reassigns it, and the finally block of that
        /// same call releases it, so it must not be reassigned between the wait and the release.
        /// </summary>
        private Mutex m_MutexForBackupLogFile;
        /// <summary>
        /// Appends one FileDetail entry built from fileDetail to the session's backup log. When the
        /// file does not exist yet, it is created with that entry as its first.
        /// </summary>
        public void WriteBackupLog(CFileDetail fileDetail, string strProjectGuid, string strJobGuid, string strSessionId)
        {

            bool mutexAquired = false; 
            try
            {
                // The mutex name depends only on the job, not on the session. All sessions of one
                // job therefore wait on the same lock, even though the log path also depends on
                // the project and the session.
                if (Mutex.TryOpenExisting("MutexForBackupLogFile_" + strJobGuid, out m_MutexForBackupLogFile))
                {
                    m_MutexForBackupLogFile = Mutex.OpenExisting("MutexForBackupLogFile_" + strJobGuid);
                }
                else
                {
                    // Because initiallyOwned is false, creating the mutex does not take it, and
                    // ownership comes only from the wait below. If another process creates the
                    // same name between the two calls, this constructor attaches to that existing
                    // mutex instead.
                    m_MutexForBackupLogFile = new Mutex(false, "MutexForBackupLogFile_" + strJobGuid);
                }
                
                string backupLogFilePath = CPathHandle.GetBackupLogPath(strProjectGuid, strJobGuid, strSessionId);
                // WaitOne with no timeout returns only true, or throws on an abandoned mutex, which
                // is then owned all the same; the flag keeps finally from releasing a mutex that
                // was never taken.
                mutexAquired = CMutexWait.WaitOne(m_MutexForBackupLogFile);
                if (mutexAquired == true)
                {
                    if (!File.Exists(backupLogFilePath))
                    {
                        // XElement drops null content, so a null ErrorDetail is saved as an empty
                        // ErrorDetail element that UpdateFileDetail can fill later. The
                        // SourceFilePath element carries the SourceFileName property.
                        XElement fileDetailsElement = new XElement("FileDetail",
                        new XElement("SourceFilePath", fileDetail.SourceFileName),
                        new XElement("DestinationFileName", fileDetail.DestinationFileName),
                        new XElement("Status", fileDetail.Status),
                        new XElement("ErrorDetail", fileDetail.ErrorDetail),
                        new XElement("FileId", fileDetail.FileId));

                        XDocument backupLogDoc = new XDocument(
                                    new XElement("BackupLog",
                                    new XElement("FileDetails", fileDetailsElement)));
                        backupLogDoc.Save(backupLogFilePath);
                    }
                    else
                    {
                        // The whole document is read and rewritten on every append, so the cost
                        // grows with the number of entries already logged.
                        XDocument backupLogDoc = XDocument.Load(backupLogFilePath);
                        // This assumes the root has a FileDetails child. Without one, Add below
                        // throws, the catch logs the error and nothing is saved.
                        XElement backupLogElt = backupLogDoc.Root.Element("FileDetails");
                        XElement fileDetailElement = new XElement("FileDetail",
                        new XElement("SourceFilePath", fileDetail.SourceFileName),
                        new XElement("DestinationFileName", fileDetail.DestinationFileName),
                        new XElement("Status", fileDetail.Status),
                        new XElement("ErrorDetail", fileDetail.ErrorDetail),
                        new XElement("FileId", fileDetail.FileId));

                        backupLogElt.Add(fileDetailElement);
                        backupLogDoc.Save(backupLogFilePath);
                    }
                }

                
            }
            catch (Exception ex)
            {
                // Messages are joined with no separator: an outer 'A' wrapping 'B' logs 'AB', then
                // the word StackTrace and the outer exception's trace. The exception is not
                // rethrown, so the caller cannot tell the write failed.
                string exceptionLog = ex.Message;
                Exception outerException = ex;
                while (ex.InnerException != null)
                {
                    exceptionLog = exceptionLog + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                exceptionLog = exceptionLog + "StackTrace" + outerException.StackTrace;
                CLogger cLogger1 = CLogger.GetInstance();
                cLogger1.WriteErrorLog(exceptionLog, strProjectGuid, strJobGuid, strSessionId);
            }
            finally
            {
                if (mutexAquired == true)
                {
                    // A Mutex belongs to the thread that acquired it, so the release has to run on
                    // the same thread that waited.
                    m_MutexForBackupLogFile.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Overwrites the Status of the last FileDetail in the log, and its ErrorDetail when
        /// fileDetail has one. The entry is chosen by position, not by FileId or path, so this must
        /// follow the write of the entry it is meant to update, with no other write to the same log
        /// in between.
        /// </summary>
        public void UpdateFileDetail(CFileDetail fileDetail, string strProjectGuid, string strJobGuid, string strSessionId)
        {
            bool mutexAquired = false;
            try
            {
                if (Mutex.TryOpenExisting("MutexForBackupLogFile_" + strJobGuid, out m_MutexForBackupLogFile))
                {
                    m_MutexForBackupLogFile = Mutex.OpenExisting("MutexForBackupLogFile_" + strJobGuid);
                }
                else
                {
                    m_MutexForBackupLogFile = new Mutex(false, "MutexForBackupLogFile_" + strJobGuid);
                }
                string backupLogFilePath = CPathHandle.GetBackupLogPath(strProjectGuid, strJobGuid, strSessionId);
                 mutexAquired = CMutexWait.WaitOne(m_MutexForBackupLogFile);
                if (mutexAquired == true)
                {
                    // A missing log file is not treated as an error; the method returns without
                    // writing.
                    if (File.Exists(backupLogFilePath))
                    {
                        XDocument backupLogDoc = XDocument.Load(backupLogFilePath);
                        List<XElement> fileDetailsElementsList = backupLogDoc.Root.Element("FileDetails").Elements().ToList();
                        // With three entries, Count - 1 is 2, so the third entry is changed. An
                        // empty FileDetails list gives index -1, which throws and is logged. The
                        // Value setter rejects null, so a null Status also ends in the catch
                        // without saving.
                        fileDetailsElementsList[fileDetailsElementsList.Count - 1].Element("Status").Value = fileDetail.Status;
                        // A null ErrorDetail leaves the error text the entry already holds.
                        if (fileDetail.ErrorDetail != null)
                        {
                            fileDetailsElementsList[fileDetailsElementsList.Count - 1].Element("ErrorDetail").Value = fileDetail.ErrorDetail;
                        }
                        backupLogDoc.Save(backupLogFilePath);
                    }
                }
                
            }
            catch (Exception ex)
            {
                string exceptionLog = ex.Message;
                Exception outerException = ex;
                while (ex.InnerException != null)
                {
                    exceptionLog = exceptionLog + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                exceptionLog = exceptionLog + "StackTrace" + outerException.StackTrace;
                CLogger cLogger1 = CLogger.GetInstance();
                cLogger1.WriteErrorLog(exceptionLog, strProjectGuid, strJobGuid, strSessionId);
            }
            finally
            {
                if (mutexAquired == true)
                {
                    m_MutexForBackupLogFile.ReleaseMutex();
                }
            }
        }


        /// <summary>
        /// Batch form of WriteBackupLog: it writes one FileDetail per dictionary value, in the
        /// dictionary's enumeration order, and writes none of the keys. The mutex is taken once and
        /// the file is saved once for the whole batch.
        /// </summary>
        public void WriteOrAppendBackupLog(Dictionary<string, CFileDetail> filesDetails, string strProjectGuid, string strJobGuid, string strSessionId)
        {
            bool mutexAquired = false;
            try
            {
                if (Mutex.TryOpenExisting("MutexForBackupLogFile_" + strJobGuid, out m_MutexForBackupLogFile))
                {
                    m_MutexForBackupLogFile = Mutex.OpenExisting("MutexForBackupLogFile_" + strJobGuid);
                }
                else
                {
                    m_MutexForBackupLogFile = new Mutex(false, "MutexForBackupLogFile_" + strJobGuid);
                }

                string backupLogFilePath = CPathHandle.GetBackupLogPath(strProjectGuid, strJobGuid, strSessionId);
                mutexAquired = CMutexWait.WaitOne(m_MutexForBackupLogFile);
                if (mutexAquired == true)
                {
                    if (!File.Exists(backupLogFilePath))
                    {
                        // The XElement constructor enumerates the query right away, so the entries
                        // exist before the document is built. An empty dictionary gives an empty
                        // FileDetails element.
                        XElement fileDetailsElement = new XElement("FileDetails", from fileDetail in filesDetails.Values select new XElement("FileDetail", new XElement("SourceFilePath", fileDetail.SourceFileName), new XElement("DestinationFileName", fileDetail.DestinationFileName), new XElement("Status", fileDetail.Status), new XElement("ErrorDetail", fileDetail.ErrorDetail), new XElement("FileId", fileDetail.FileId)));

                        XDocument backupLogDoc = new XDocument(
                                    new XElement("BackupLog", fileDetailsElement));
                        backupLogDoc.Save(backupLogFilePath);
                    }
                    else
                    {
                        // New entries follow the existing ones, so the last value enumerated
                        // becomes the entry that UpdateFileDetail would change next.
                        XDocument backupLogDoc = XDocument.Load(backupLogFilePath);
                        XElement backupLogElt = backupLogDoc.Root.Element("FileDetails");
                        foreach (CFileDetail fileDetail in filesDetails.Values)
                        {
                            XElement element = new XElement("FileDetail", new XElement("SourceFilePath", fileDetail.SourceFileName), new XElement("DestinationFileName", fileDetail.DestinationFileName), new XElement("Status", fileDetail.Status), new XElement("ErrorDetail", fileDetail.ErrorDetail), new XElement("FileId", fileDetail.FileId));
                            backupLogElt.Add(element);
                        }
                        // The file is saved even when the dictionary is empty, which rewrites it
                        // with unchanged content.
                        backupLogDoc.Save(backupLogFilePath);
                    }
                }

                
            }
            catch (Exception ex)
            {
                string exceptionLog = ex.Message;
                Exception outerException = ex;
                while (ex.InnerException != null)
                {
                    exceptionLog = exceptionLog + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                exceptionLog = exceptionLog + "StackTrace" + outerException.StackTrace;
                CLogger cLogger1 = CLogger.GetInstance();
                cLogger1.WriteErrorLog(exceptionLog, strProjectGuid, strJobGuid, strSessionId);
            }
            finally
            {
                if (mutexAquired == true)
                {
                    m_MutexForBackupLogFile.ReleaseMutex();
                }
            }
        }
    }
}
