/*
 * Keeps one project's job list in an XML file: a Jobs root holding one Job element per job, each
 * with Name, GUID, CloudService and DeleteStatus. Every method opens or creates a system-wide
 * mutex named from the project guid, waits on it, does its load-modify-save or read inside that
 * lock, and releases it in finally only when the wait succeeded. Writes append and then refresh
 * the recent project through CReadWriteProjectInfo, reads return every entry, and removal only
 * sets DeleteStatus to Deleted. Failures are logged through CLogger rather than thrown, so callers
 * get a partial list or a plain true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Linq;
using CloudInterfaces;
using System.Threading;

namespace ReadWriteXml
{
    /// <summary>
    /// Keeps the job list of one project, locked by a mutex named per project guid so different
    /// projects never block each other.
    /// </summary>
    public class CReadWriteProjectJobs
    {
        /// <summary>
        /// Overwritten on each call with the mutex for that call's project.
        /// </summary>
        Mutex m_MutexForProjectJobs;

        /// <summary>
        /// Appends a Job entry without a duplicate check, then marks the project as most recent.
        /// </summary>
        public void WriteProjectJob(string strProjectGuid, CJobDetail cJobDetail)
        {
            // Starts false so the finally block releases only a mutex this call acquired; a throw
            // while opening or creating the mutex leaves it false.
            bool bIsMutexOwned = false;           
            try
            {
                // TryOpenExisting already fills the field when the named mutex exists;
                // OpenExisting then replaces it with another handle to the same system object.
                if (Mutex.TryOpenExisting("MutexForProjectJobs_" + strProjectGuid, out m_MutexForProjectJobs))
                {
                    m_MutexForProjectJobs = Mutex.OpenExisting("MutexForProjectJobs_" + strProjectGuid);
                }
                else
                {
                    // initiallyOwned false means creation does not take ownership, so the wait
                    // below still has to acquire the lock.
                    m_MutexForProjectJobs = new Mutex(false, "MutexForProjectJobs_" + strProjectGuid);
                }

                // All file work sits inside the following branch; when WaitOne returns false, the
                // method skips it and returns.
                bIsMutexOwned = CMutexWait.WaitOne(m_MutexForProjectJobs);
                if (bIsMutexOwned)
                {
                    string strProjectScheduler = CPathHandle.GetProjectJobPath(strProjectGuid);

                    // The first write creates the Jobs root with this job as its only child; later
                    // writes load the file and append.
                    if (!File.Exists(strProjectScheduler))
                    {
                        XElement jobEle = new XElement("Job",
                                                               new XElement("Name", cJobDetail.JobName),
                                                               new XElement("GUID", cJobDetail.JobGuid),
                                                               new XElement("CloudService",cJobDetail.CloudService),
                                                               new XElement("DeleteStatus", cJobDetail.DeleteStatus));
                        XDocument xmlSessionDoc = new XDocument(new XElement("Jobs", jobEle));
                        xmlSessionDoc.Save(strProjectScheduler);
                    }
                    else
                    {
                        XDocument xmlSessionDoc = XDocument.Load(strProjectScheduler);
                        XElement xmlRoot = xmlSessionDoc.Root;

                        XElement jobEle = new XElement("Job",
                                                               new XElement("Name", cJobDetail.JobName),
                                                               new XElement("GUID", cJobDetail.JobGuid),
                                                               new XElement("CloudService", cJobDetail.CloudService),
                                                               new XElement("DeleteStatus", cJobDetail.DeleteStatus));
                        // Add places the job as the last child, so file order is insertion order,
                        // which is the order ReadProjectJob returns.
                        xmlRoot.Add(jobEle);
                        // Save rewrites the whole file; doing load, add and save under the lock
                        // keeps two writers from dropping each other's entries.
                        xmlSessionDoc.Save(strProjectScheduler);
                    }
                    // Takes the project-info mutex while still holding this project's jobs mutex;
                    // lock order is always jobs then project info here, so code taking them the
                    // other way round could deadlock.
                    CReadWriteProjectInfo cReadWriteProjectInfo = new CReadWriteProjectInfo();
                    // UpdateRecentProject catches and logs its own errors, so a failure there
                    // never reaches this catch and the job entry stays saved.
                    cReadWriteProjectInfo.UpdateRecentProject(strProjectGuid);
                }
                // The return still runs the finally block, so the mutex is released on the success
                // path as well.
                return;
            }
            catch (Exception ex)
            {
                string strErrMsg = ex.Message;
                // Example: an outer message "A" wrapping an inner "B" logs "AB" together with the
                // inner exception's stack trace.
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrMsg += ex.Message;
                }
                // Logs the joined messages, the innermost stack trace and the current local time.
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}",
                   strErrMsg, ex.StackTrace, DateTime.Now));
            }
            finally
            {
                //release mutex
                if (bIsMutexOwned)
                {
                    // ReleaseMutex has to run on the thread that acquired the lock, which holds
                    // here because finally runs on the calling thread.
                    m_MutexForProjectJobs.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Returns every job, including those marked Deleted; on error returns the jobs read before
        /// the failure.
        /// </summary>
        public List<CJobDetail> ReadProjectJob(string strProjectGuid)
        {
            // Created before the try so the return after the catch still hands back whatever was
            // collected before a failure.
            List<CJobDetail> lstJobDetail = new List<CJobDetail>();
            bool bIsMutexOwned = false;            
            try
            {
               if (Mutex.TryOpenExisting("MutexForProjectJobs_" + strProjectGuid, out m_MutexForProjectJobs))
                {
                    m_MutexForProjectJobs = Mutex.OpenExisting("MutexForProjectJobs_" + strProjectGuid);
                }
                else
                {
                    m_MutexForProjectJobs = new Mutex(false, "MutexForProjectJobs_" + strProjectGuid);
                }

                bIsMutexOwned = CMutexWait.WaitOne(m_MutexForProjectJobs);
                if (bIsMutexOwned)
                {
                    string strProjectScheduler = CPathHandle.GetProjectJobPath(strProjectGuid);

                    if (File.Exists(strProjectScheduler))
                    {
                        // Root is the Jobs element; every child is read as a job, whatever its
                        // element name.
                        var jobListInfoRoot = XDocument.Load(strProjectScheduler).Root;
                        List<XElement> lstOfJobs = jobListInfoRoot.Elements().ToList();

                        foreach (XElement job in lstOfJobs)
                        {                            
                            // A missing Name, GUID or CloudService element throws and ends the
                            // loop; with three jobs where the second lacks CloudService, only the
                            // first is returned.
                            string name = job.Element("Name").Value;                            
                            string GUID = job.Element("GUID").Value;
                            string CloudService = job.Element("CloudService").Value;
                            // Value of an existing element is never null, so the null check below
                            // always keeps the read text; a missing DeleteStatus element throws
                            // here instead.
                            string DeleteStatus = job.Element("DeleteStatus").Value;
                            lstJobDetail.Add(new CJobDetail()
                            {
                                JobName = name,
                                JobGuid = GUID,
                                CloudService = CloudService,
                                DeleteStatus = DeleteStatus == null ? "" : DeleteStatus
                            });
                        }
                    }
                }
                // This return and the one after the catch hand back the same list object.
                return lstJobDetail;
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
                    m_MutexForProjectJobs.ReleaseMutex();
                }
            }
            return lstJobDetail;
        }

        /// <summary>
        /// Marks matching jobs Deleted and keeps them in the file; always returns true, whether or
        /// not a job matched or the save succeeded.
        /// </summary>
        public bool RemoveJob(string strProjectGuid, string strJobGuid)
        {
            bool bIsMutexOwned = false;           
            try
            {
                if (Mutex.TryOpenExisting("MutexForProjectJobs_" + strProjectGuid, out m_MutexForProjectJobs))
                {
                    m_MutexForProjectJobs = Mutex.OpenExisting("MutexForProjectJobs_" + strProjectGuid);
                }
                else
                {
                    m_MutexForProjectJobs = new Mutex(false, "MutexForProjectJobs_" + strProjectGuid);
                }

                bIsMutexOwned = CMutexWait.WaitOne(m_MutexForProjectJobs);
                if (bIsMutexOwned)
                {
                    // When the file does not exist, nothing is changed and the method still
                    // returns true.
                    string strProjectScheduler = CPathHandle.GetProjectJobPath(strProjectGuid);
                    if (File.Exists(strProjectScheduler))
                    {
                        XDocument xDoc = XDocument.Load(strProjectScheduler);
                        // The loop does not stop at the first match, so duplicate entries appended
                        // by WriteProjectJob for one job guid are all marked.
                        foreach (var ele in xDoc.Root.Elements())
                        {
                            // A Job element without GUID throws here, so no job in the file is
                            // marked and nothing is saved.
                            if (ele.Element("GUID").Value == strJobGuid)
                            {
                                // Marked entries stay in the file and come back from
                                // ReadProjectJob with DeleteStatus "Deleted", so callers must
                                // compare that text to skip them.
                                ele.Element("DeleteStatus").Value = "Deleted";
                            }
                        }
                        // The file is saved even when no job matched, rewriting the same entries.
                        xDoc.Save(strProjectScheduler);
                    }
                }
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
                    m_MutexForProjectJobs.ReleaseMutex();
                }
            }
           // Reached after the finally block whether or not the catch ran, so the result carries
           // no information about success.
           return true;
        }
    }
}
