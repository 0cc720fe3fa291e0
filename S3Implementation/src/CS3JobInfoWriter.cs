/*
 * Turns one S3 migration job into an XML file at the path CPathHandle.GetJobInfoPath gives for the
 * project and job id. It builds one element for each part of the job: a fixed source name, the
 * credential with an encrypted secret key, root ids, selected objects, the destination, the filter
 * and the schedule. It then nests them under a JobInfo root and saves the document. The
 * destination element's shape is set by CWriteDestinationNode, not here. Any failure is logged
 * with the messages of all inner exceptions and then rethrown to the caller.
 */
using CloudInterfaces;
using ReadWriteDestinationNode;
using ReadWriteXml;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace S3Implementation
{
    /// <summary>
    /// Writes the whole job file in one pass; CS3JobObjectFactory reads back the same element
    /// names, so renaming one here breaks reloading.
    /// </summary>
    public class CS3JobInfoWriter : IJobInfoWriter
    {
        /// <summary>
        /// No argument is null-checked. A null list, filter, schedule, credential or job id throws
        /// inside the try, so the error is logged and rethrown and no file is saved.
        /// </summary>
        public void WriteInXML(ICloudCredential cloudCredential, List<ICloudObject> rootCloudObjects, List<ICloudObject> selectedSourceObjects, IMigrationFilter migrationFilter, ICloudDestination cloudDestination, CProjectJobId projectJobId, CJobScheduleInfo cJobScheduleInfo)
        {
            try
            {
                ReadWriteLicenseInfo objReadWriteLicenseInfo = new ReadWriteLicenseInfo();
                string strJobInfoPath = CPathHandle.GetJobInfoPath(projectJobId.m_strProjectId, projectJobId.m_strJobId);
                // The cast throws InvalidCastException for any other ICloudCredential
                // implementation, so this writer accepts only S3 credentials.
                CS3Credential cloudCredential1 = (CS3Credential)cloudCredential;
                // A fixed label; none of the getters in CS3JobObjectFactory read this element
                // back.
                XElement xSourceServer = new XElement("SourceServerName", "AWSS3");
                // Only the secret key is encrypted; the access key and region are stored as plain
                // text.
                XElement sourceCredNodes = new XElement("SourceCredential", new XElement("AccessKey", cloudCredential1.GetAccessKey()), new XElement("SecretKey", objReadWriteLicenseInfo.Encrypt(cloudCredential1.GetSecretKey(), true)), new XElement("EndPointRegion", cloudCredential1.GetRegionEndPoint()));

                // Root ids are written as they are, with no cast, so any ICloudObject works here,
                // unlike the selected objects below.
                XElement sourceRootFolderIdNodes = new XElement("SourceRootFolderIds",
                                            from rootObject in rootCloudObjects
                                            select new XElement("ID", rootObject.GetId()));
                // Every selected object must be a CS3Object or the cast throws and no file is
                // written.
                XElement sourceSelectedObjectNodes = new XElement("SourceSelectedObjects",
                    from selectedSourceObject in selectedSourceObjects
                    select new XElement("FolderDetail",
                                 new XElement("ID", ((CS3Object)selectedSourceObject).GetId()),
                                 new XElement("Name", ((CS3Object)selectedSourceObject).GetName()),
                                 new XElement("Path", ((CS3Object)selectedSourceObject).GetPath()),
                                 new XElement("Type", ((CS3Object)selectedSourceObject).GetTypeString()),
                                 new XElement("Size", ((CS3Object)selectedSourceObject).GetSize()),
                                 new XElement("BucketName", ((CS3Object)selectedSourceObject).GetBucketName()),
                                 new XElement("LastModificationDate", ((CS3Object)selectedSourceObject).GetLastModificatione()),
                                 new XElement("DownloadType", ((CS3Object)selectedSourceObject).GetCheckState())));

                // This element must be named "Destination", because that is the name
                // CS3JobObjectFactory.GetCloudDestination looks up.
                XElement cloudDestinationInfo = new CWriteDestinationNode().GetXmlElementBasedOnSelectedDestinationType(cloudDestination);

                // On reload each flag is compared with the exact text "true", which is how
                // XElement writes a bool true. The timeout and version count must be whole numbers
                // within int range, or the reader's Convert.ToInt32 fails.
                XElement fileFilterInfo = new XElement("FilterInfo",
                                            new XElement("DateFilter", migrationFilter.GetDateModificationCheck()),
                                            new XElement("StartDate", migrationFilter.GetStartDate().ToString()),
                                            new XElement("EndDate", migrationFilter.GetEndDate().ToString()),
                                            new XElement("FileTypeFilter", migrationFilter.GetFileTypeCheck()),
                                            new XElement("IncludeFileType", migrationFilter.GetIncludeFileType()),
                                            new XElement("ExcludeFileType", migrationFilter.GetExcludeFileType()),
                                            new XElement("SetOpertionTimeOut", migrationFilter.GetTimeOut().ToString()),
                                            new XElement("IncludeVersion", migrationFilter.GetIncludeVersionCheck()),
                                            new XElement("IncludeAllVersions", migrationFilter.GetAllVersionsCheck()),
                                            new XElement("IncludeMostRecentVersionCheck", migrationFilter.GetIncludeMostRecentVersionsCheck()),
                                            new XElement("NumberOfMostRecentVersions", migrationFilter.GetNumberOfRecentVersions())
                                            );
                // The three schedule values are written as given, and the factory reads them back
                // as plain strings.
                XElement jobScheduleInfo = new XElement("JobScheduleInfo",
                                                new XElement("DeleteStatus", cJobScheduleInfo.DeleteStatus),
                                                new XElement("CreationDate", cJobScheduleInfo.CreationDate),
                                                new XElement("JobSummary", cJobScheduleInfo.JobSummary));

                // The factory finds each part by its element name under JobInfo. The order of
                // these children can change without breaking reloading, but their names cannot.
                XDocument doc = new XDocument(
                    new XElement("JobInfo",
                      xSourceServer,
                      sourceCredNodes,
                      sourceRootFolderIdNodes,
                      sourceSelectedObjectNodes,
                      cloudDestinationInfo,
                      fileFilterInfo,
                      jobScheduleInfo
                    )
                  );

                // Overwrites any existing job file at this path.
                doc.Save(strJobInfoPath);
            }
            catch(Exception ex)
            {
                string errorMessage = ex.Message;
                Exception exception = ex;
                // Inner messages are appended with no separator, so an outer "A" wrapping "B" logs
                // "AB". The variable exception keeps the outer exception for its stack trace while
                // ex walks down the chain.
                while (ex.InnerException != null)
                {
                    errorMessage += ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", errorMessage, exception.StackTrace, DateTime.Now));
                // A bare throw rethrows the original exception with its stack, so the caller still
                // sees the failure after it has been logged.
                throw;
            }
           
        }
    }
}
