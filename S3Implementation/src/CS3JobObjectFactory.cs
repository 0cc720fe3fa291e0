/*
 * Rebuilds the parts of a saved S3 migration job (credential, schedule, destination, filter,
 * selected objects and root folder ids) from the job XML file that CS3JobInfoWriter produces. The
 * project and job id given to the constructor pick the file through CPathHandle.GetJobInfoPath.
 * Every getter follows the same pattern: check that the file exists, load it, read one named child
 * of the root and build the object. Each getter returns null when the file is absent. On any
 * exception it also returns null and puts a combined message and stack trace into strErrMsg
 * through WriteErrorLog. Getters can be called in any order, since none depends on another.
 */
using CloudInterfaces;
using ReadWriteDestinationNode;
using ReadWriteXml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace S3Implementation
{
    /// <summary>
    /// Each getter reloads and parses the job file on its own; none of them cache anything.
    /// </summary>
    public class CS3JobObjectFactory : IJobObjectFactory
    {
        private CProjectJobId m_cProjectJobId;
        /// <summary>
        /// Only stores the id. Each getter computes the file path from it at call time, so every
        /// call reads the file as it is at that moment.
        /// </summary>
        public CS3JobObjectFactory(CProjectJobId cProjectJobId)
        {
            m_cProjectJobId = cProjectJobId;
        }
        /// <summary>
        /// Returns null both when the file is missing and when reading fails; only the failure case
        /// sets strErrMsg.
        /// </summary>
        public ICloudCredential GetCloudCredential(ref string strErrMsg)
        {
            try
            {
                ReadWriteLicenseInfo objReadWriteLicenseInfo = new ReadWriteLicenseInfo();
                string strJobInfoPath = CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);

                // The file can still vanish between this check and Load. Load then throws and the
                // method takes the error path with strErrMsg set.
                if (File.Exists(strJobInfoPath))
                {
                    CS3Credential cloudCredentials = new CS3Credential();
                    XDocument doc = XDocument.Load(strJobInfoPath);
                    // A missing element gives a NullReferenceException, which is caught, logged
                    // and returned as null.
                    XElement sourceCredentialNode = doc.Root.Element("SourceCredential");
                    cloudCredentials.SetAccessKey(sourceCredentialNode.Element("AccessKey").Value);
                    // Decrypt must take the same flag, true, that Encrypt used in the writer.
                    cloudCredentials.SetSecretKey(objReadWriteLicenseInfo.Decrypt(sourceCredentialNode.Element("SecretKey").Value, true));
                    cloudCredentials.SetRegionEndPoint(sourceCredentialNode.Element("EndPointRegion").Value);
                    return cloudCredentials;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                strErrMsg = WriteErrorLog(ex);
            }
            // Reached only after the catch, since both branches of the try return.
            return null;
        }

        /// <summary>
        /// Uses the same check-and-load pattern as the credential getter. The three schedule values
        /// stay strings, so CreationDate comes back as whatever text was written, with no date
        /// parsing.
        /// </summary>
        public CJobScheduleInfo GetJobScheduleInfo(ref string strErrMsg)
        {
            try
            {
                string strJobInfoPath = CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
                if (File.Exists(strJobInfoPath))
                {
                    XDocument doc = XDocument.Load(strJobInfoPath);
                    XElement jobScheduleInfoNode = doc.Root.Element("JobScheduleInfo");
                    CJobScheduleInfo cJobScheduleInfo = new CJobScheduleInfo()
                    {
                        DeleteStatus = jobScheduleInfoNode.Element("DeleteStatus").Value,
                        CreationDate = jobScheduleInfoNode.Element("CreationDate").Value,
                        JobSummary = jobScheduleInfoNode.Element("JobSummary").Value
                    };
                    return cJobScheduleInfo;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                strErrMsg = WriteErrorLog(ex);
            }
            return null;
        }

        /// <summary>
        /// Turning the element into an ICloudDestination is left entirely to CReadDestinationNode;
        /// this method only finds the Destination child of the root by name.
        /// </summary>
        public ICloudDestination GetCloudDestination(ref string strErrMsg)
        {
            try
            {
                string strJobInfoPath = CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
                if (File.Exists(strJobInfoPath))
                {
                    XDocument doc = XDocument.Load(strJobInfoPath);
                    XElement destinationNode = doc.Root.Element("Destination");
                    CReadDestinationNode objReadDestinationNode = new CReadDestinationNode();
                    return objReadDestinationNode.ReadDestinationNode(destinationNode);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                strErrMsg = WriteErrorLog(ex);
            }
            return null;
        }
        /// <summary>
        /// Reads the eleven FilterInfo values in the order the writer wrote them, though each is
        /// looked up by name. If any one is missing or fails to convert, no partial filter is
        /// returned, only null.
        /// </summary>
        public IMigrationFilter GetMigrationFilter(ref string strErrMsg)
        {
            try
            {
                string strJobInfoPath = CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
                if (File.Exists(strJobInfoPath))
                {
                    CMigrationFilter cMigrationFilter = new CMigrationFilter();
                    XDocument doc = XDocument.Load(strJobInfoPath);
                    XElement filterNode = doc.Root.Element("FilterInfo");
                    // Any value other than exactly "true", such as "True", reads as false.
                    cMigrationFilter.SetDateModificationCheck(filterNode.Element("DateFilter").Value == "true" ? true : false);
                    // Parsed with the current culture; a file written under a different culture
                    // may fail to parse, and the whole filter then comes back as null.
                    cMigrationFilter.SetStartDate(DateTime.Parse(filterNode.Element("StartDate").Value));
                    cMigrationFilter.SetEndDate(DateTime.Parse(filterNode.Element("EndDate").Value));
                    cMigrationFilter.SetFileTypeCheck(filterNode.Element("FileTypeFilter").Value == "true" ? true : false);
                    // The include and exclude type lists are kept as the raw text written, with no
                    // splitting here.
                    cMigrationFilter.SetIncludeFileType(filterNode.Element("IncludeFileType").Value);
                    cMigrationFilter.SetExcludeFileType(filterNode.Element("ExcludeFileType").Value);
                    // SetOpertionTimeOut keeps that exact spelling, which must match the writer's
                    // element name.
                    cMigrationFilter.SetTimeOut(Convert.ToInt32(filterNode.Element("SetOpertionTimeOut").Value));
                    cMigrationFilter.SetIncludeVersionCheck(filterNode.Element("IncludeVersion").Value == "true" ? true : false);
                    cMigrationFilter.SetAllVersionsCheck(filterNode.Element("IncludeAllVersions").Value == "true" ? true : false);
                    cMigrationFilter.SetIncludeMostRecentVersionsCheck(filterNode.Element("IncludeMostRecentVersionCheck").Value == "true" ? true : false);
                    // Convert.ToInt32 throws on an empty value or on anything outside int range,
                    // such as 2147483648. The filter then comes back as null with strErrMsg set.
                    cMigrationFilter.SetNumberOfRecentVersions(Convert.ToInt32(filterNode.Element("NumberOfMostRecentVersions").Value));
                    return cMigrationFilter;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                strErrMsg = WriteErrorLog(ex);
            }
            return null;
        }

        /// <summary>
        /// An empty SourceSelectedObjects element gives an empty list, not null.
        /// </summary>
        public List<ICloudObject> GetSourceObjects(ref string strErrMsg)
        {
            try
            {
                string strJobInfoPath = CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
                if (File.Exists(strJobInfoPath))
                {
                    List<ICloudObject> cloudSourceObjects = new List<ICloudObject>();
                    XDocument doc = XDocument.Load(strJobInfoPath);
                    // Elements() takes every child whatever its name, so each child must carry all
                    // eight sub-elements. A missing SourceSelectedObjects element throws here.
                    List<XElement> objectNodes = doc.Root.Element("SourceSelectedObjects").Elements().ToList();
                    foreach (XElement objectNode in objectNodes)
                    {
                        // Objects come back as CS3Object, so a list read here can be passed again
                        // to CS3JobInfoWriter, which casts each selected object to that type.
                        CS3Object cObject = new CS3Object();
                        cObject.SetId(objectNode.Element("ID").Value);
                        cObject.SetName(objectNode.Element("Name").Value);
                        cObject.SetPath(objectNode.Element("Path").Value);
                        cObject.SetTypeString(objectNode.Element("Type").Value);
                        cObject.SetBucketName(objectNode.Element("BucketName").Value);
                        // Parsed with DateTime.Parse under the current culture. One date that
                        // fails to parse discards the whole list, not just this object.
                        cObject.SetLastModification(DateTime.Parse(objectNode.Element("LastModificationDate").Value));
                        // Size goes through Convert.ToInt64, so an empty or non-numeric value also
                        // fails the whole list.
                        cObject.SetSize(Convert.ToInt64(objectNode.Element("Size").Value));
                        // Any value other than "DownloadWithFullHierarchy" falls back to
                        // DownloadCurrentFolderOnly.
                        cObject.SetCheckState(objectNode.Element("DownloadType").Value == "DownloadWithFullHierarchy" ? DownloadType.DownloadWithFullHierarchy : DownloadType.DownloadCurrentFolderOnly);
                        cloudSourceObjects.Add(cObject);
                    }
                    return cloudSourceObjects;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                strErrMsg = WriteErrorLog(ex);
            }
            return null;
        }

        /// <summary>
        /// Returns the root ids as plain strings in file order. An empty SourceRootFolderIds
        /// element gives an empty list; a missing one throws and gives null.
        /// </summary>
        public List<string> GetSourceRootFoldersIds(ref string strErrMsg)
        {
            try
            {
                string strJobInfoPath = CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
                if (File.Exists(strJobInfoPath))
                {
                    List<string> ids = new List<string>();
                    XDocument doc = XDocument.Load(strJobInfoPath);
                    List<XElement> idNodes = doc.Root.Element("SourceRootFolderIds").Elements().ToList();
                    foreach (XElement idNode in idNodes)
                    {
                        // Value joins the text of all descendants, so an ID holding nested
                        // elements would be read as their combined text.
                        ids.Add(idNode.Value);
                    }
                    return ids;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                strErrMsg = WriteErrorLog(ex);
            }
            return null;
        }

        /// <summary>
        /// Only builds the text returned to the caller; unlike the other classes, nothing is
        /// written to CLogger here.
        /// </summary>
        private string WriteErrorLog(Exception exception)
        {

            // Set before the try, so if the walk below throws, the outer message is still
            // returned.
            string errorMessage = exception.Message;
            try
            {
                Exception exp = exception;
                // The walk reassigns the parameter, so exp keeps the outer exception for its stack
                // trace.
                while (exception.InnerException != null)
                {
                    errorMessage += exception.InnerException.Message;
                    exception = exception.InnerException;
                }
                // "StackTrace" is appended with no spaces around it.
                errorMessage = errorMessage + "StackTrace" + exp.StackTrace;
            }
            catch (Exception ex)
            {
                // Calls itself recursively; the inner result is thrown away, so errorMessage is
                // returned as far as it had been built.
                WriteErrorLog(ex);
            }
            // For an outer message "A" with one inner "B", the result is "ABStackTrace" followed
            // by the outer exception's stack trace.
            return errorMessage;
        }
    }
}
