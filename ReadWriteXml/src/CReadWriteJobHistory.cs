/*
 * Maintains a per-job XML history at the path CPathHandle.GetJobHistoryPath gives for a project
 * and job. Its JobHistory root holds a TotalBackup counter and a BackupSessions list of
 * BackupSession records. Every method opens or creates a named system mutex keyed by the job GUID,
 * waits on it, loads and reads or edits the whole file, and releases the mutex in finally, so
 * threads or processes using the same name take turns. GetSessionId is meant to run first for a
 * job: it creates the file with the counter and hands out the next session number. WriteJobHistory
 * appends a record whose BackupSessionId comes from the CBackupSession passed in, and the update
 * methods find records by that id or by status. Failures are logged through CLogger and swallowed,
 * so a caller may get a partly filled list, an unsaved change or an empty session id, but never an
 * exception.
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
    public class CReadWriteJobHistory
    {
        /// <summary>
        /// Handle to the job's named mutex. Every call reassigns it, and that call's finally block
        /// releases it.
        /// </summary>
        private Mutex m_MutexForJobHistoryFile;
        /// <summary>
        /// Appends one BackupSession record built from backupSession. The sessionId parameter is
        /// used only in error logging; the stored id comes from backupSession.BackupSessionId.
        /// </summary>
        public void WriteJobHistory(CBackupSession backupSession, string strProjectGuid, string strJobGuid, int sessionId)
        {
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
                // This waits directly with no timeout. If an earlier owner ended without
                // releasing, WaitOne throws AbandonedMutexException but this thread then owns the
                // mutex. The catch logs it, the write is skipped, and finally releases the mutex.
                m_MutexForJobHistoryFile.WaitOne();

                string historyFilePath = CPathHandle.GetJobHistoryPath(strProjectGuid, strJobGuid);
                // A file created here has BackupSessions but no TotalBackup element, so
                // GetSessionId would fail on it later. The expected order is for GetSessionId to
                // run first and create the file with the counter.
                if (!(File.Exists(historyFilePath)))
                {   
                    XElement backupSessionElement = new XElement("BackupSession",
                                        new XElement("StartDateTime", backupSession.StartDateTime),
                                        new XElement("EndDateTime", backupSession.EndDateTime),
                                        new XElement("BackupSessionId", backupSession.BackupSessionId),
                                        new XElement("Remark", backupSession.Remark),
                                        new XElement("TotalFailFileCount", backupSession.TotalFailFileCount),
                                        new XElement("TotalSuccessFileCount", backupSession.TotalSuccessFileCount),
                                        new XElement("TotalFailFolderCount", backupSession.TotalFailFolderCount),
                                        new XElement("TotalSuccessFolderCount", backupSession.TotalSuccessFolderCount),
                                        new XElement("TotalBackupSize", backupSession.TotalBackupSize),
                                        new XElement("TotalRenameCount", backupSession.TotalRenameCount),
                                        new XElement("BackupStatus", backupSession.BackupStatus));

                    XDocument jobHistoryDoc = new XDocument(
                        new XElement("JobHistory",
                        new XElement("BackupSessions", backupSessionElement)));
                    jobHistoryDoc.Save(historyFilePath);
                }
                else
                {
                    XDocument jobHistoryDoc = XDocument.Load(historyFilePath);
                    // The children here are in a different order from the new-file branch, with
                    // TotalRenameCount before TotalBackupSize. Every reader in this class looks
                    // elements up by name, so the order has no effect on them.
                    XElement backupSessionElement = new XElement("BackupSession",
                                        new XElement("StartDateTime", backupSession.StartDateTime),
                                        new XElement("EndDateTime", backupSession.EndDateTime),
                                        new XElement("BackupSessionId", backupSession.BackupSessionId),
                                        new XElement("Remark", backupSession.Remark),
                                        new XElement("TotalFailFileCount", backupSession.TotalFailFileCount),
                                        new XElement("TotalSuccessFileCount", backupSession.TotalSuccessFileCount),
                                        new XElement("TotalFailFolderCount", backupSession.TotalFailFolderCount),
                                        new XElement("TotalSuccessFolderCount", backupSession.TotalSuccessFolderCount),
                                        new XElement("TotalRenameCount", backupSession.TotalRenameCount),
                                        new XElement("TotalBackupSize", backupSession.TotalBackupSize),
                                        new XElement("BackupStatus", backupSession.BackupStatus));

                    // A file made by GetSessionId holds only TotalBackup, so the first session
                    // written to it creates the BackupSessions container here.
                    if (jobHistoryDoc.Root.Element("BackupSessions") == null)
                    {
                        XElement newElement = new XElement("BackupSessions");
                        jobHistoryDoc.Root.Add(newElement);
                    }
                    jobHistoryDoc.Root.Element("BackupSessions").Add(backupSessionElement);
                    jobHistoryDoc.Save(historyFilePath);
                    
                }
            }
            catch (Exception ex)
            {
                // Builds the text from the outer message followed by each inner message, then the
                // outer stack trace, and writes it to the error log.
                string exceptionLog = ex.Message;
                Exception outerException = ex;
                while (ex.InnerException != null)
                {
                    exceptionLog = exceptionLog + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                exceptionLog = exceptionLog + "StackTrace" + outerException.StackTrace;
                CLogger cLogger1 = CLogger.GetInstance();
                cLogger1.WriteErrorLog(exceptionLog, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            finally
            {
                // A Mutex belongs to the thread that acquired it, so this release has to run on
                // the thread that called WaitOne.
                m_MutexForJobHistoryFile.ReleaseMutex();
            }
        }


        /// <summary>
        /// Appends one CBackupSession to the caller's list for each child of BackupSessions; the
        /// list is not cleared first. Every field is copied as the element's text, with no parsing.
        /// </summary>
        public void  ReadJobHistory(List<CBackupSession> backupSessions, string strProjectGuid, string strJobGuid)
        {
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

                string historyFilePath = CPathHandle.GetJobHistoryPath(strProjectGuid, strJobGuid);
                
                m_MutexForJobHistoryFile.WaitOne();
                if (File.Exists(historyFilePath))
                {
                    XDocument historyDoc = XDocument.Load(historyFilePath);
                    // A file that holds only the TotalBackup counter has no BackupSessions
                    // element, so the loop below throws and the list stays as it was.
                    XElement backupSessionsElt = historyDoc.Root.Element("BackupSessions");
                    // Every child is treated as a session. A record missing any named element
                    // throws mid-loop: sessions read before it stay in the list, and later ones
                    // are skipped.
                    foreach (XElement backupSessionElt in backupSessionsElt.Elements().ToList())
                    {
                        CBackupSession backupSession = new CBackupSession();
                        backupSession.StartDateTime = backupSessionElt.Element("StartDateTime").Value;
                        backupSession.EndDateTime = backupSessionElt.Element("EndDateTime").Value;
                        backupSession.BackupSessionId = backupSessionElt.Element("BackupSessionId").Value;
                        backupSession.BackupStatus = backupSessionElt.Element("BackupStatus").Value;
                        backupSession.Remark = backupSessionElt.Element("Remark").Value;
                        backupSession.TotalFailFileCount = backupSessionElt.Element("TotalFailFileCount").Value;
                        backupSession.TotalSuccessFileCount = backupSessionElt.Element("TotalSuccessFileCount").Value;
                        backupSession.TotalFailFolderCount = backupSessionElt.Element("TotalFailFolderCount").Value;
                        backupSession.TotalSuccessFolderCount = backupSessionElt.Element("TotalSuccessFolderCount").Value;

                        backupSession.TotalRenameCount = backupSessionElt.Element("TotalRenameCount").Value;

                        backupSession.TotalBackupSize = backupSessionElt.Element("TotalBackupSize").Value;
                        backupSessions.Add(backupSession);
                    }

                }
               
            }
            catch (Exception ex)
            {
                // After the loop, ex is the innermost exception, so the logged stack trace is the
                // innermost one, followed by the local time. The single-argument WriteErrorLog
                // receives no project, job or session ids.
                string exceptionLog = ex.Message;
                while (ex.InnerException != null)
                {
                    exceptionLog = exceptionLog + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                CLogger cLogger1 = CLogger.GetInstance();
                cLogger1.WriteErrorLog($" {exceptionLog} {ex.StackTrace}  {DateTime.Now}");

            }
            finally
            {
                m_MutexForJobHistoryFile.ReleaseMutex();
            }
        }

        /// <summary>
        /// Finds the first record whose BackupSessionId text equals sessionId written in decimal,
        /// then overwrites its end time, status, remark, counters and size. StartDateTime and the
        /// id keep their written values.
        /// </summary>
        public void UpdateSessionDetail(CBackupSession cBackupSession, string strProjectGuid, string strJobGuid , Int32 sessionId)
        {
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

                string historyFilePath = CPathHandle.GetJobHistoryPath(strProjectGuid, strJobGuid);

                m_MutexForJobHistoryFile.WaitOne();
                if (File.Exists(historyFilePath))
                {
                    XDocument jobHistoryDoc = XDocument.Load(historyFilePath);
                    XElement backupSessionsElt = jobHistoryDoc.Root.Element("BackupSessions");
                    foreach (XElement backupSessionElt in backupSessionsElt.Elements().ToList())
                    {
                        // This is a text comparison: sessionId 7 matches '7' but not '07' or ' 7'.
                        if (backupSessionElt.Element("BackupSessionId").Value == sessionId.ToString())
                        {
                            // The Value setter rejects null, so a null field in cBackupSession
                            // throws. Because Save runs only after the loop, none of this record's
                            // changes are kept.
                            backupSessionElt.Element("EndDateTime").Value = cBackupSession.EndDateTime;
                            backupSessionElt.Element("BackupStatus").Value = cBackupSession.BackupStatus;
                            backupSessionElt.Element("Remark").Value = cBackupSession.Remark;
                            backupSessionElt.Element("TotalFailFileCount").Value = cBackupSession.TotalFailFileCount;
                            backupSessionElt.Element("TotalSuccessFileCount").Value = cBackupSession.TotalSuccessFileCount;
                            backupSessionElt.Element("TotalFailFolderCount").Value = cBackupSession.TotalFailFolderCount;
                            backupSessionElt.Element("TotalSuccessFolderCount").Value = cBackupSession.TotalSuccessFolderCount;
                            backupSessionElt.Element("TotalRenameCount").Value = cBackupSession.TotalRenameCount;
                            backupSessionElt.Element("TotalBackupSize").Value = cBackupSession.TotalBackupSize;
                            break;
                        }
                    }
                    // The file is saved even when no record matched, which rewrites it unchanged.
                    jobHistoryDoc.Save(historyFilePath);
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
                cLogger1.WriteErrorLog(exceptionLog,strProjectGuid,strJobGuid,sessionId.ToString());
                
            }
            finally
            {
                m_MutexForJobHistoryFile.ReleaseMutex();
            }
        }

       


        /// <summary>
        /// Sets strStatus on every record whose BackupStatus is exactly Running or Paused, not only
        /// on the last one. Other states and case variants such as running are left alone. For
        /// example, statuses Completed, Paused, Running become Completed, strStatus, strStatus.
        /// </summary>
        public void UpdateLastBackupSessionStatus(string strProjectGuid, string strJobGuid, string strStatus)
        {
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

                m_MutexForJobHistoryFile.WaitOne();
                string historyFilePath = CPathHandle.GetJobHistoryPath(strProjectGuid, strJobGuid);
                if (File.Exists(historyFilePath))
                {
                    XDocument jobHistoryDoc = XDocument.Load(historyFilePath);
                    XElement backupSessionsElt = jobHistoryDoc.Root.Element("BackupSessions");
                    foreach (XElement backupSessionElt in backupSessionsElt.Elements().ToList())
                    {
                        if (backupSessionElt.Element("BackupStatus").Value == "Running")
                        {
                            backupSessionElt.Element("BackupStatus").Value = strStatus;
                        }
                        else if (backupSessionElt.Element("BackupStatus").Value == "Paused")
                        {
                            backupSessionElt.Element("BackupStatus").Value = strStatus;
                        }
                    }
                    jobHistoryDoc.Save(historyFilePath);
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
                // exceptionLog already carries the outer stack trace; this also adds the innermost
                // exception's trace, since ex was moved by the loop, and then the local time.
                cLogger1.WriteErrorLog($" {exceptionLog} {ex.StackTrace}  {DateTime.Now}");
            }
            finally
            {
                m_MutexForJobHistoryFile.ReleaseMutex();
            }

        }
        /// <summary>
        /// Allocates the next session number for the job by reading and bumping the TotalBackup
        /// counter while holding the job mutex, so callers that share the mutex name update the
        /// counter one after another. The number is returned as a string.
        /// </summary>
        public string GetSessionId(string strProjectId, string strJobId)
        {
            string strSessionId = "";
            try
            {
                if (Mutex.TryOpenExisting("MutexForJobHistoryFile_" + strJobId, out m_MutexForJobHistoryFile))
                {
                    m_MutexForJobHistoryFile = Mutex.OpenExisting("MutexForJobHistoryFile_" + strJobId);
                }
                else
                {
                    m_MutexForJobHistoryFile = new Mutex(false, "MutexForJobHistoryFile_" + strJobId);
                }
                string historyFilePath = CPathHandle.GetJobHistoryPath(strProjectId, strJobId);
                m_MutexForJobHistoryFile.WaitOne();
                if (!(File.Exists(historyFilePath)))
                {
                    // On the first call for a job, the file is created with counter 1 and no
                    // BackupSessions, and "1" is returned. The return inside try still runs
                    // finally, so the mutex is released.
                    XElement totalBackupElement = new XElement("TotalBackup", "1");
                    XDocument jobHistoryDoc = new XDocument(
                        new XElement("JobHistory",
                        totalBackupElement));
                    jobHistoryDoc.Save(historyFilePath);
                    return "1";
                }
                else
                {
                    XDocument jobHistoryDoc = XDocument.Load(historyFilePath);
                    // Example: TotalBackup 4 becomes 5, which is both saved and returned. A
                    // non-numeric or empty counter, or a missing TotalBackup element as in a file
                    // first created by WriteJobHistory, throws, and the method returns the empty
                    // string it started with.
                    strSessionId = (Convert.ToInt32(jobHistoryDoc.Root.Element("TotalBackup").Value) + 1).ToString();
                    jobHistoryDoc.Root.Element("TotalBackup").Value = strSessionId;
                    jobHistoryDoc.Save(historyFilePath);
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
                cLogger1.WriteErrorLog($" {exceptionLog} {ex.StackTrace}  {DateTime.Now}");

            }
            finally
            {
                m_MutexForJobHistoryFile.ReleaseMutex();
            }
            // Reached after the else branch or after a caught failure. An empty string here means
            // no number was allocated.
            return strSessionId;
        }
        /// <summary>
        /// Sets BackupStatus on the first record whose BackupSessionId text equals strSessionId and
        /// leaves its other fields untouched. The ids are compared as strings, so the caller must
        /// pass the id exactly as stored.
        /// </summary>
        public void UpdateSessionStatus(string strProjectGuid, string strJobGuid, string strSessionId, string strSessionStatus)
        {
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


                string historyFilePath = CPathHandle.GetJobHistoryPath(strProjectGuid, strJobGuid);
                m_MutexForJobHistoryFile.WaitOne();
                if (File.Exists(historyFilePath))
                {
                    XDocument jobHistoryDoc = XDocument.Load(historyFilePath);
                    XElement backupSessionsElt = jobHistoryDoc.Root.Element("BackupSessions");
                    foreach (XElement backupSessionElt in backupSessionsElt.Elements().ToList())
                    {
                        if (backupSessionElt.Element("BackupSessionId").Value == strSessionId)
                        {
                            // A null strSessionStatus makes the Value setter throw, so the catch
                            // runs and the file is not saved.
                            backupSessionElt.Element("BackupStatus").Value = strSessionStatus;
                            break;
                        }
                    }
                    jobHistoryDoc.Save(historyFilePath);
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
                m_MutexForJobHistoryFile.ReleaseMutex();
            }
        }
    }
}
