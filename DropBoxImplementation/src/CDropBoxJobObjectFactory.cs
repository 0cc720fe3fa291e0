/*
 * Reads one migration job's settings from its job-info XML file, found by project and job id, and
 * turns each section into an object for the cloud interfaces. Each public getter works on its own:
 * it resolves the path, checks that the file exists, loads the whole document and reads one fixed
 * child of the root. Only the stored id pair is shared, so the getters can be called in any order,
 * and each one reloads the file. On any exception a getter returns null and puts a message built
 * from the exception chain into its ref parameter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using CloudInterfaces;
using ReadWriteDestinationNode;
using ReadWriteXml;

namespace DropBoxImplementation
{
    public class CDropBoxJobObjectFactory : IJobObjectFactory
    {
        /// <summary>
        /// Set once in the constructor and read by every getter to locate the job-info file.
        /// </summary>
        private CProjectJobId m_cProjectJobId;

        public CDropBoxJobObjectFactory(CProjectJobId cProjectJobId)
        {
            m_cProjectJobId = cProjectJobId;
        }

        public ICloudCredential GetCloudCredential(ref string strErrMsg)
        {
            try
            {
                ReadWriteLicenseInfo cReadWriteLicenceInfo = new ReadWriteLicenseInfo();

                string strJobInfoPath;
                // If the file is missing, control falls through to return null and strErrMsg keeps
                // whatever the caller passed in.
                strJobInfoPath = ReadWriteXml.CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
                if (File.Exists(strJobInfoPath))
                {
                    CDropBoxCredential credentials = new CDropBoxCredential();
                    XDocument doc = XDocument.Load(strJobInfoPath);
                    // If SourceCredential or one of its children is absent, Element returns null
                    // and reading .Value throws a NullReferenceException. The catch below turns
                    // that into a null result plus a message.
                    XElement xmlSourceCredential = doc.Root.Element("SourceCredential");                    
                    credentials.SetClientId(xmlSourceCredential.Element("ClientId").Value);
                    // The client id is taken as plain text, but the stored secret goes through
                    // Decrypt before it is set.
                    credentials.SetClientSecret(cReadWriteLicenceInfo.Decrypt(xmlSourceCredential.Element("ClientSecret").Value,true));
                    return credentials;
                }
            }
            catch (Exception ex)
            {
                strErrMsg = WriteErrorLog(ex);
            }
            return null;
        }
        public CJobScheduleInfo GetJobScheduleInfo(ref string strErrMsg)
        {
            try
            {
                string strJobInfoPath;
                strJobInfoPath = ReadWriteXml.CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
                if (File.Exists(strJobInfoPath))
                {
                    XDocument doc = XDocument.Load(strJobInfoPath);
                    XElement recordScheduleInfo = doc.Root.Element("JobScheduleInfo");
                    // The three values are copied as raw strings with no parsing, so the format of
                    // CreationDate is not checked here.
                    CJobScheduleInfo scheduleInfo = new CJobScheduleInfo()
                    {
                        DeleteStatus = recordScheduleInfo.Element("DeleteStatus").Value,
                        CreationDate = recordScheduleInfo.Element("CreationDate").Value,
                        JobSummary = recordScheduleInfo.Element("JobSummary").Value
                    };
                    return scheduleInfo;
                }
            }
            catch (Exception ex)
            {
                strErrMsg = WriteErrorLog(ex);
            }
            return null;
        }

        public ICloudDestination GetCloudDestination(ref string strErrMsg)
        {
            try
            {
                string strJobInfoPath;
                strJobInfoPath = ReadWriteXml.CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
                if (File.Exists(strJobInfoPath))
                {
                    XDocument doc = XDocument.Load(strJobInfoPath);
                    XElement destinationNode = doc.Root.Element("Destination");                   
                    CReadDestinationNode cReadDestinationNode = new CReadDestinationNode();
                    // Parsing of the Destination element is left to CReadDestinationNode, and its
                    // result is returned unchanged.
                    return cReadDestinationNode.ReadDestinationNode(destinationNode);                    
                }
            }
            catch (Exception ex)
            {
                strErrMsg = WriteErrorLog(ex);
            }
            return null;
        }

        public IMigrationFilter GetMigrationFilter(ref string strErrMsg)
        {
            try
            {
                string strJobInfoPath;
                strJobInfoPath = ReadWriteXml.CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
                if (File.Exists(strJobInfoPath))
                {
                    IMigrationFilter filterInfo = new CMigrationFilter();
                    XDocument doc = XDocument.Load(strJobInfoPath);
                    XElement sourceFilterInfo = doc.Root.Element("FilterInfo");                    
                    // Each flag is true only when the text is exactly "true". String equality is
                    // ordinal and case-sensitive, so "True" or "1" gives false.
                    filterInfo.SetDateModificationCheck(sourceFilterInfo.Element("DateFilter").Value == "true");
                    // DateTime.Parse uses the current culture. Text that cannot be parsed throws a
                    // FormatException, and then the whole filter comes back as null.
                    filterInfo.SetStartDate(DateTime.Parse(sourceFilterInfo.Element("StartDate").Value));
                    filterInfo.SetEndDate(DateTime.Parse(sourceFilterInfo.Element("EndDate").Value));
                    filterInfo.SetFileTypeCheck(sourceFilterInfo.Element("FileTypeFilter").Value == "true");
                    filterInfo.SetIncludeFileType(sourceFilterInfo.Element("IncludeFileType").Value);
                    filterInfo.SetExcludeFileType(sourceFilterInfo.Element("ExcludeFileType").Value);
                    // Convert.ToInt32 throws on empty or non-numeric text, so a single bad number
                    // discards the entire filter, not just that setting.
                    filterInfo.SetTimeOut(Convert.ToInt32(sourceFilterInfo.Element("SetOpertionTimeOut").Value));
                    filterInfo.SetIncludeVersionCheck(sourceFilterInfo.Element("IncludeVersion").Value == "true");
                    filterInfo.SetAllVersionsCheck(sourceFilterInfo.Element("IncludeAllVersions").Value == "true");
                    filterInfo.SetIncludeMostRecentVersionsCheck(sourceFilterInfo.Element("IncludeMostRecentVersionCheck").Value == "true");
                    filterInfo.SetNumberOfRecentVersions(Convert.ToInt32(sourceFilterInfo.Element("NumberOfRecentVersionsCheck").Value));
                    return filterInfo;
                }
            }
            catch (Exception ex)
            {
                strErrMsg = WriteErrorLog(ex);
            }
            return null;
        }

        public List<ICloudObject> GetSourceObjects(ref string strErrMsg)
        {
            try
            {
                string strJobInfoPath;
                strJobInfoPath = ReadWriteXml.CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
                if (File.Exists(strJobInfoPath))
                {
                    List<ICloudObject> cloudObjectList = new List<ICloudObject>();
                    XDocument doc = XDocument.Load(strJobInfoPath);
                    XElement sourceSelectedObjects = doc.Root.Element("SourceSelectedObjects");
                    // Every child element becomes one CDropBoxObject, whatever the child's own
                    // element name is. An empty SourceSelectedObjects section gives an empty list,
                    // not null.
                    foreach (XElement e in sourceSelectedObjects.Elements().ToList())
                    {
                        CDropBoxObject dropBoxObject = new CDropBoxObject();
                        // If any child lacks one of these fields, the exception drops the whole
                        // list, so the caller gets null and never a partial list.
                        dropBoxObject.SetId(e.Element("ID").Value);
                        dropBoxObject.SetName(e.Element("Name").Value);
                        dropBoxObject.SetPath(e.Element("Path").Value);
                        dropBoxObject.SetTypeString(e.Element("Type").Value);
                        dropBoxObject.SetUserID(e.Element("UserId").Value);
                        dropBoxObject.SetLastModification(DateTime.Parse(e.Element("LastModificationDate").Value));
                        // Size is parsed as Int64, so values above Int32.MaxValue still load;
                        // non-numeric text throws.
                        dropBoxObject.SetSize(Convert.ToInt64(e.Element("Size").Value));
                        // Any DownloadType text other than "DownloadWithFullHierarchy", including
                        // an empty one, becomes DownloadType.DownloadCurrentFolderOnly.
                        dropBoxObject.SetCheckState(e.Element("DownloadType").Value == "DownloadWithFullHierarchy" ? DownloadType.DownloadWithFullHierarchy : DownloadType.DownloadCurrentFolderOnly); 
                        dropBoxObject.SetFolderType(e.Element("FolderType").Value);
                        dropBoxObject.SetWindowPath(e.Element("WindowPath").Value);
                        cloudObjectList.Add(dropBoxObject);
                    }
                    return cloudObjectList;
                }
            }
            catch (Exception ex)
            {
                strErrMsg = WriteErrorLog(ex);
            }
            return null;
        }

        public List<String> GetSourceRootFoldersIds(ref string strErrMsg)
        {
            try
            {
                string strJobInfoPath;
                strJobInfoPath = ReadWriteXml.CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
                if (File.Exists(strJobInfoPath))
                {
                    List<String> rootFolders = new List<string>();
                    XDocument doc = XDocument.Load(strJobInfoPath);
                    XElement recordRootFolders = doc.Root.Element("SourceRootFolderIds");
                    // Each child's text is added in document order, and duplicates are kept. A
                    // child with nested elements contributes its concatenated descendant text.
                    foreach (XElement element in recordRootFolders.Elements().ToList())
                    {
                        rootFolders.Add(element.Value);
                    }
                    return rootFolders;
                }
            }
            catch (Exception ex)
            {
                strErrMsg = WriteErrorLog(ex);
            }
            return null;
        }

        /// <summary>
        /// Builds the message and returns it; nothing is written anywhere here. The outer message
        /// comes first, then each inner exception's message is appended with no separator, then the
        /// literal "StackTrace" and the outermost stack trace. Example: outer "A" wrapping inner
        /// "B" gives "AB" followed by "StackTrace" and A's trace.
        /// </summary>
        private string WriteErrorLog(Exception exception)
        {
            String strErrMsg = exception.Message;
            try
            {
                // Saved because the loop below moves the exception variable down the chain, while
                // the stack trace must come from the outermost exception.
                Exception initialException = exception;
                while (exception.InnerException != null)
                {
                    strErrMsg += exception.InnerException.Message;
                    exception = exception.InnerException;
                }
                strErrMsg += "StackTrace" + initialException.StackTrace;
            }
            catch (Exception e)
            {
                // The recursive call's return value is discarded, so the method returns the
                // message as far as it was built before the failure.
                WriteErrorLog(e);
            }
            return strErrMsg;
        }
    }
}
