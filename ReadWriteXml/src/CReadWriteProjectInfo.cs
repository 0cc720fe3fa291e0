/*
 * Keeps a list of projects in one XML file and the most recently written project's ID in another,
 * both guarded by one machine-wide named mutex. Writing a project appends a Project entry and then
 * records it as recent. Removal only marks an entry as deleted, so reading returns every entry
 * ever written, deleted ones included. Each method acquires the mutex through CMutexWait.WaitOne,
 * touches files only when it owns it, releases it in finally, and logs errors instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using CloudInterfaces;
using System.Threading;

namespace ReadWriteXml
{
    public class CReadWriteProjectInfo
    {
        /// <summary>
        /// Created at construction under one fixed name, so every instance and process opens the
        /// same system mutex; it guards both the project list and the recent-project file, and no
        /// project GUID is part of the name.
        /// </summary>
        Mutex m_MutexForProjectInfo = new Mutex(false, "MutexForProjectInfo");

        /// <summary>
        /// Builds a Projects root holding this one entry on first write; otherwise it appends to
        /// the existing root without checking the GUID, so writing the same project twice yields
        /// two entries with that GUID.
        /// </summary>
        public void WriteProjectInfo(CProjectDetail cProjectDetail)
        {
            bool bIsMutexOwned = false;          
            try
            {
                bIsMutexOwned = CMutexWait.WaitOne(m_MutexForProjectInfo);
                if (bIsMutexOwned)
                {
                    string strProjectInfoPath = CPathHandle.GetProjectInfoPath();

                    if (!File.Exists(strProjectInfoPath))
                    {
                        XElement projectEle = new XElement("Project",
                                                               new XElement("Name", cProjectDetail.ProjectName),
                                                               new XElement("GUID", cProjectDetail.ProjectGuid),
                                                               new XElement("DeleteStatus", cProjectDetail.DeleteStatus));
                        XDocument xmlSessionDoc = new XDocument(new XElement("Projects", projectEle));
                        xmlSessionDoc.Save(strProjectInfoPath);
                    }
                    else
                    {
                        XDocument xmlSessionDoc = XDocument.Load(strProjectInfoPath);
                        XElement xmlRoot = xmlSessionDoc.Root;

                        XElement projectEle = new XElement("Project",
                                                               new XElement("Name", cProjectDetail.ProjectName),
                                                               new XElement("GUID", cProjectDetail.ProjectGuid),
                                                               new XElement("DeleteStatus", cProjectDetail.DeleteStatus));
                        xmlRoot.Add(projectEle);
                        xmlSessionDoc.Save(strProjectInfoPath);
                    }
                    // Called while this thread already owns the mutex. A Mutex can be acquired
                    // again by its owning thread, and each acquisition is paired with its own
                    // release, so the nested call's finally and this method's finally each release
                    // once.
                    UpdateRecentProject(cProjectDetail.ProjectGuid);
                }
                return;
            }
            catch (Exception ex)
            {
                // Inner messages are appended with no separator and the innermost stack trace is
                // logged; the method then returns without rethrowing.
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
                    m_MutexForProjectInfo.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Returns an empty list when the file is missing or the lock is not owned. Each child of
        /// the root must have Name, GUID and DeleteStatus elements; a missing one throws, and the
        /// catch path returns the entries collected before that point.
        /// </summary>
        public List<CProjectDetail> ReadProjectInfo()
        {
            bool bIsMutexOwned = false;
            List<CProjectDetail> lstProjectDetail = new List<CProjectDetail>();
            try
            {
                string strProjectInfoPath = CPathHandle.GetProjectInfoPath();

                bIsMutexOwned = CMutexWait.WaitOne(m_MutexForProjectInfo);
                if (bIsMutexOwned)
                {
                    if (File.Exists(strProjectInfoPath))
                    {
                        var projectListInfoRoot = XDocument.Load(strProjectInfoPath).Root;
                        List<XElement> lstOfProject = projectListInfoRoot.Elements().ToList();

                        foreach (XElement project in lstOfProject)
                        {
                            string Name = project.Element("Name").Value;
                            string GUID = project.Element("GUID").Value;
                            string DeleteStatus = project.Element("DeleteStatus").Value;

                            lstProjectDetail.Add(new CProjectDetail()
                            {
                                ProjectName = Name,
                                ProjectGuid = GUID,
                                DeleteStatus = DeleteStatus
                            });
                        }
                    }
                }
                return lstProjectDetail;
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
                    m_MutexForProjectInfo.ReleaseMutex();
                }
            }
            // Reached only after an exception, returning the possibly partial list.
            return lstProjectDetail;
        }

        /// <summary>
        /// Marks every entry whose GUID matches exactly as Deleted, so duplicate entries are all
        /// marked, and rewrites the file. Returns true in every case, including no match, a missing
        /// file or a logged error, so the result does not report whether anything changed.
        /// </summary>
        public bool RemoveProject(string projectGuid)
        {
            bool bIsMutexOwned = false;
            try
            {
                string strProjectInfoPath = CPathHandle.GetProjectInfoPath();
                bIsMutexOwned = CMutexWait.WaitOne(m_MutexForProjectInfo);
                if (bIsMutexOwned)
                {
                    if (File.Exists(strProjectInfoPath))
                    {
                        XDocument xDoc = XDocument.Load(strProjectInfoPath);
                        foreach(var ele in xDoc.Root.Elements())
                        {                         
                            // Every child of the root must carry a GUID element; otherwise Element
                            // returns null, this throws, and the file is not saved.
                            if (ele.Element("GUID").Value == projectGuid)
                            {
                                ele.Element("DeleteStatus").Value = "Deleted";
                            }
                        }
                        xDoc.Save(strProjectInfoPath);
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
                    m_MutexForProjectInfo.ReleaseMutex();
                }
            }
            return true;
        }

        /// <summary>
        /// Replaces the recent-project file with a root Project holding a single ID, so only the
        /// last ID written is kept. WriteProjectInfo calls this while it holds the same mutex.
        /// </summary>
        public void UpdateRecentProject(string stPprojectId)
        {
            bool bIsMutexOwned = false;
            try
            {
                string strRecentProjectInfoPath = CPathHandle.GetRecentProjectInfoPath();                
                bIsMutexOwned = CMutexWait.WaitOne(m_MutexForProjectInfo);
                if (bIsMutexOwned)
                {
                    if (File.Exists(strRecentProjectInfoPath))
                    {
                        File.Delete(strRecentProjectInfoPath);
                    }
                       
                    XElement recentProject = new XElement("Project", new XElement("ID", stPprojectId));
                    // XElement.Save writes this element as the document root, which is what
                    // GetRecentProject reads through Root.Element("ID").
                    recentProject.Save(strRecentProjectInfoPath);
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
                    m_MutexForProjectInfo.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Returns null when the file does not exist, the lock is not owned, or reading fails. File
        /// existence is checked before the mutex is taken, so the mutex is requested only when the
        /// file is present.
        /// </summary>
        public string GetRecentProject()
        {
            string strProjectId = null;
            bool bIsMutexOwned = false;
            try
            {
                string strRecentProjectInfoPath = CPathHandle.GetRecentProjectInfoPath();
                if (File.Exists(strRecentProjectInfoPath))
                {
                    bIsMutexOwned = CMutexWait.WaitOne(m_MutexForProjectInfo);
                    if (bIsMutexOwned)
                    {
                        var recentProject = XDocument.Load(strRecentProjectInfoPath);
                        strProjectId = recentProject.Root.Element("ID").Value;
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
                    m_MutexForProjectInfo.ReleaseMutex();
                }
            }
            return strProjectId;
        }
    }
}
