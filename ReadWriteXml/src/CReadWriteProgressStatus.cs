/*
 * Stores a job's free-form progress text in a per-job XML file whose root holds a Status element.
 * Reader and writer take a named mutex keyed by the job GUID, separate from the job-state mutex,
 * so progress and state files lock independently. File work happens only when CMutexWait.WaitOne
 * reports ownership, the lock is released in finally, and exceptions are logged rather than
 * thrown.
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
    public class CReadWriteProgressStatus
    {
        /// <summary>
        /// Mutex from the latest call, kept so finally releases the object that was waited on.
        /// </summary>
        Mutex m_MutexForReadProgressStatus;

        /// <summary>
        /// Fills status from the first child of the file's root. When the file is missing, the lock
        /// is not owned, or an error occurs, status keeps whatever the caller passed in, so the
        /// caller's initial value acts as the default.
        /// </summary>
        public void ReadProgressStatus(ref string status, string strProjectGuid, string strJobGuid)
        {
            bool bIsMutexOwned = false;

            try
            {
                if (Mutex.TryOpenExisting("MutexForProgressStatus_" + strJobGuid, out m_MutexForReadProgressStatus))
                {
                    m_MutexForReadProgressStatus = Mutex.OpenExisting("MutexForProgressStatus_" + strJobGuid);
                }
                else
                {
                    m_MutexForReadProgressStatus = new Mutex(false, "MutexForProgressStatus_" + strJobGuid);
                }
                string strProgressStatusPath = CPathHandle.GetProgressStatusPath(strProjectGuid, strJobGuid);
                bIsMutexOwned = CMutexWait.WaitOne(m_MutexForReadProgressStatus);
                if (bIsMutexOwned)
                {
                    if (File.Exists(strProgressStatusPath))
                    {

                        var jobProgressStatusRoot = XDocument.Load(strProgressStatusPath).Root;
                        List<XElement> progressStatusElement = jobProgressStatusRoot.Elements().ToList();

                        // Takes the first child regardless of its name, while the writer updates
                        // the element named Status; the two agree because the writer creates
                        // Status as the only child.
                        status = progressStatusElement[0].Value;

                    }
                }
                return;
            }
            catch (Exception ex)
            {
                string strErrMsg = ex.Message;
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
                    m_MutexForReadProgressStatus.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Writes the given text verbatim. On the first call it creates root ProgressStatus with
        /// one Status child; afterward it loads the file and overwrites the Status text, leaving
        /// any other content as it was.
        /// </summary>
        public void WriteOrUpdateJobStatus(string status, string strProjectGuid, string strJobGuid)
        {
            bool bIsMutexOwned = false;
            try
            {
                if (Mutex.TryOpenExisting("MutexForProgressStatus_" + strJobGuid, out m_MutexForReadProgressStatus))
                {
                    m_MutexForReadProgressStatus = Mutex.OpenExisting("MutexForProgressStatus_" + strJobGuid);
                }
                else
                {
                    m_MutexForReadProgressStatus = new Mutex(false, "MutexForProgressStatus_" + strJobGuid);
                }

                bIsMutexOwned = CMutexWait.WaitOne(m_MutexForReadProgressStatus);
                if (bIsMutexOwned)
                {
                    string strJobStatusPath = CPathHandle.GetProgressStatusPath(strProjectGuid, strJobGuid);

                    if (!File.Exists(strJobStatusPath))
                    {
                        XElement jobStatusEle = new XElement("ProgressStatus",
                                                               new XElement("Status", status));
                        XDocument xmlSessionDoc = new XDocument(jobStatusEle);
                        xmlSessionDoc.Save(strJobStatusPath);
                    }
                    else
                    {
                        XDocument xmlSessionDoc = XDocument.Load(strJobStatusPath);
                        XElement xmlRoot = xmlSessionDoc.Root;
                        // Throws if the existing file lacks a Status element; the catch logs it
                        // and nothing is saved.
                        xmlRoot.Element("Status").Value = status;
                        xmlSessionDoc.Save(strJobStatusPath);
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                // Messages of the whole exception chain are joined without separators, and the
                // innermost stack trace is logged.
                string strErrMsg = ex.Message;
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
                    m_MutexForReadProgressStatus.ReleaseMutex();
                }
            }
        }
    }
}
