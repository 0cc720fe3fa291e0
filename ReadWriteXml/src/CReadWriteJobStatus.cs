/*
 * Reads and writes a job's state as a small XML file, one per project and job, whose root holds a
 * Status element naming an EnumJobState value. Both methods open or create a named mutex keyed by
 * the job GUID, take it through CMutexWait.WaitOne, and release it in finally. They touch the file
 * only when WaitOne reports ownership. Because the mutex is named, separate processes working on
 * the same job take turns on it, while different jobs use different mutexes. Errors are logged,
 * not thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using CloudInterfaces;
using System.Threading;

namespace ReadWriteXml
{
    public class CReadWriteJobStatus
    {
        /// <summary>
        /// Handle from the most recent call, kept in a field so the finally block releases the same
        /// object that was waited on.
        /// </summary>
        Mutex m_MutexForReadJobRunningStatus;

        /// <summary>
        /// Returns Running when the file is missing, the lock is not owned, the text matches no
        /// listed state, or any exception occurs; otherwise it returns the parsed state. Example: a
        /// first child holding Paused yields EnumJobState.Paused.
        /// </summary>
        public EnumJobState ReadJobStatus(string strProjectGuid, string strJobGuid)
        {
            bool bIsMutexOwned = false;
            EnumJobState status = EnumJobState.Running;

            try
            {
                // The name joins a fixed prefix with the job GUID; WriteOrUpdateJobStatus builds
                // exactly the same name, which is what makes readers and writers of one job
                // exclude each other.
                if (Mutex.TryOpenExisting("MutexForJobRunningStatus_" + strJobGuid, out m_MutexForReadJobRunningStatus))
                {
                    m_MutexForReadJobRunningStatus = Mutex.OpenExisting("MutexForJobRunningStatus_" + strJobGuid);
                }
                else
                {
                    m_MutexForReadJobRunningStatus = new Mutex(false, "MutexForJobRunningStatus_" + strJobGuid);
                }

                // Blocks with no timeout; if another process dies holding the lock, WaitOne throws
                // AbandonedMutexException, but this thread then owns the lock and goes on to read.
                bIsMutexOwned = CMutexWait.WaitOne(m_MutexForReadJobRunningStatus);
                if (bIsMutexOwned)
                {
                    string strJobStatusPath = CPathHandle.GetJobStatusPath(strProjectGuid, strJobGuid);

                    if (File.Exists(strJobStatusPath))
                    {
                        var jobStatusRoot = XDocument.Load(strJobStatusPath).Root;
                        List<XElement> mulSchedulerSubTag = jobStatusRoot.Elements().ToList();

                        // The first child of the root is read whatever its name; an empty root
                        // makes this index throw, which the catch logs, leaving the Running
                        // default.
                        string strStatus = mulSchedulerSubTag[0].Value;

                        // Exact, case-sensitive comparison with enum names; a value such as a
                        // lowercase name falls through every branch and keeps Running.
                        if (strStatus == EnumJobState.Ready.ToString())
                            status = EnumJobState.Ready;

                        else if (strStatus == EnumJobState.Paused.ToString())
                            status = EnumJobState.Paused;

                        else if (strStatus == EnumJobState.Running.ToString())
                            status = EnumJobState.Running;

                        else if (strStatus == EnumJobState.Resuming.ToString())
                            status = EnumJobState.Resuming;

                        else if (strStatus == EnumJobState.Stoping.ToString())
                            status = EnumJobState.Stoping;

                        else if (strStatus == EnumJobState.NoInternet.ToString())
                            status = EnumJobState.NoInternet;
                    }
                }
            }
            catch (Exception ex)
            {
                string strErrMsg = ex.Message;
                // Appends each inner exception's message to the outer one with no separator and
                // leaves ex on the innermost, so the logged stack trace is the innermost one.
                // Example: outer message A wrapping B logs AB.
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}",
                   strErrMsg, ex.StackTrace, DateTime.Now));
            }
            finally
            {
                //release mutex
                if (bIsMutexOwned)
                {
                    m_MutexForReadJobRunningStatus.ReleaseMutex();
                }
            }

            return status;
        }

        /// <summary>
        /// Creates the file with root JobStatus and one Status child on first write, or replaces
        /// the Status text in place afterward; in both branches the stored text is the enum name,
        /// the same text ReadJobStatus compares against.
        /// </summary>
        public void WriteOrUpdateJobStatus(EnumJobState enumJobState, string strProjectGuid, string strJobGuid)
        {
            bool bIsMutexOwned = false;
            try
            {
                if (Mutex.TryOpenExisting("MutexForJobRunningStatus_" + strJobGuid, out m_MutexForReadJobRunningStatus))
                {
                    m_MutexForReadJobRunningStatus = Mutex.OpenExisting("MutexForJobRunningStatus_" + strJobGuid);
                }
                else
                {
                    m_MutexForReadJobRunningStatus = new Mutex(false, "MutexForJobRunningStatus_" + strJobGuid);
                }

                string strJobStatusPath = CPathHandle.GetJobStatusPath(strProjectGuid, strJobGuid);
                bIsMutexOwned = CMutexWait.WaitOne(m_MutexForReadJobRunningStatus);
                if (bIsMutexOwned)
                {
                    if (!File.Exists(strJobStatusPath))
                    {
                        XElement jobStatusEle = new XElement("JobStatus",
                                                               new XElement("Status", enumJobState));
                        XDocument xmlSessionDoc = new XDocument(jobStatusEle);
                        xmlSessionDoc.Save(strJobStatusPath);
                    }
                    else
                    {
                        XDocument xmlSessionDoc = XDocument.Load(strJobStatusPath);
                        XElement xmlRoot = xmlSessionDoc.Root;
                        // Needs an existing Status element under the root; if it is absent,
                        // Element returns null and this assignment throws, which is caught and
                        // logged without saving.
                        xmlRoot.Element("Status").Value = enumJobState.ToString();
                        xmlSessionDoc.Save(strJobStatusPath);
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                var strErrMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}",
                   strErrMsg, ex.StackTrace, DateTime.Now));
            }
            finally
            {
                //release mutex
                if (bIsMutexOwned)
                {
                    m_MutexForReadJobRunningStatus.ReleaseMutex();
                }
            }
        }
    }
}
