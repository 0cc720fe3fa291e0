/*
 * Serializes one Azure Blob job to an XML file. The credential, the root object IDs, the selected
 * objects with their details, the destination, the filter settings and the schedule data are each
 * built as an XElement, joined under a JobInfo root, and saved at the path derived from the
 * project and job ids. Every part is built in memory before Save runs, so an exception from a cast
 * or a null input leaves any existing file on disk as it was. Failures are logged with their
 * message chain and rethrown unchanged.
 */
using CloudInterfaces;
using ReadWriteDestinationNode;
using ReadWriteXml;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace AzureBlobImplementation
{
    /// <summary>
    /// Writes one job's settings to its job-info XML file, replacing any existing file. Element
    /// names and order must stay in step with CAzureBlobJobObjectFactory, which reads them back.
    /// </summary>
    public class CAzureBlobJobInfoWriter : IJobInfoWriter
    {
        /// <summary>
        /// Only the IDs of rootCloudObjects are stored, while each selected object is stored in
        /// full. A null list makes Select throw ArgumentNullException, and a null filter or
        /// schedule object throws NullReferenceException; both reach the catch below and are
        /// rethrown.
        /// </summary>
        public void WriteInXML(ICloudCredential cloudCredential, List<ICloudObject> rootCloudObjects, List<ICloudObject> selectedSourceObjects, IMigrationFilter migrationFilter, ICloudDestination cloudDestination, CProjectJobId projectJobId, CJobScheduleInfo cJobScheduleInfo)
        {
            try
            {
                ReadWriteLicenseInfo readLicenseInfo = new ReadWriteLicenseInfo();
                // The factory finds the file through the same call with the same two ids, so a job
                // written here is read back only when both ids match.
                string strJobInfoPath = CPathHandle.GetJobInfoPath(projectJobId.m_strProjectId, projectJobId.m_strJobId);
                // Throws for non-Azure credentials, and the casts below throw for
                // non-CAzureBlobObject items; all are logged and passed on, and no file is written.
                CAzureBlobCredential cAzureBlobCredential = (CAzureBlobCredential)cloudCredential;
                XElement sourceServerName = new XElement("SourceServerName", "Azure Blob Storage");
                // Only the client secret is encrypted (Encrypt with flag true); the reader calls
                // Decrypt with the same flag, so both sides must change together.
                XElement sourceCredential = new XElement("SourceCredential",
                                                              new XElement("ClientId", cAzureBlobCredential.GetClientId()),
                                                              new XElement("ClientSecret", readLicenseInfo.Encrypt(cAzureBlobCredential.GetClientSecret(), true)),
                                                              new XElement("TenantId", cAzureBlobCredential.GetTenantId())
                                                              );
                // Each root object becomes one ID element in list order; an empty list yields an
                // empty SourceRootFolderIds element, which reads back as an empty list.
                XElement sourceRootFolderIds = new XElement("SourceRootFolderIds", rootCloudObjects.Select(rootObject => new XElement("ID", rootObject.GetId())));
                // The XElement constructor enumerates the Select at once, so a cast failure
                // surfaces here rather than at Save. The factory reads each child by name, and it
                // restores DownloadWithFullHierarchy only when the DownloadType text is exactly
                // that; any other text comes back as DownloadCurrentFolderOnly.
                XElement sourceSelectedObjects = new XElement("SourceSelectedObjects",
                    selectedSourceObjects.Select(selectedSourceObject => new XElement("FolderDetail",
                    new XElement("ID", ((CAzureBlobObject)selectedSourceObject).GetId()),
                    new XElement("Name", ((CAzureBlobObject)selectedSourceObject).GetName()),
                    new XElement("Path", ((CAzureBlobObject)selectedSourceObject).GetPath()),
                    new XElement("Type", ((CAzureBlobObject)selectedSourceObject).GetTypeString()),
                    new XElement("Size", ((CAzureBlobObject)selectedSourceObject).GetSize()),
                    new XElement("StorageAccountName", ((CAzureBlobObject)selectedSourceObject).GetStorageAccountName()),
                    new XElement("ContainerName", ((CAzureBlobObject)selectedSourceObject).GetContainerName()),
                    new XElement("LastModificationDate", ((CAzureBlobObject)selectedSourceObject).GetLastModificatione().ToString()),
                    new XElement("DownloadType", ((CAzureBlobObject)selectedSourceObject).GetCheckState())
                    )));
                // The factory looks up a child named Destination under the root, so the element
                // returned here must carry that name to be read back.
                XElement destination = new CWriteDestinationNode().GetXmlElementBasedOnSelectedDestinationType(cloudDestination);
                // XElement writes bool values as lowercase true or false, the form the factory's
                // comparisons accept, and the factory reads the numeric values back with
                // Convert.ToInt32.
                XElement filterInfo = new XElement("FilterInfo",
                                                     new XElement("DateFilter", migrationFilter.GetDateModificationCheck()),
                                                     new XElement("StartDate", migrationFilter.GetStartDate().ToString()),
                                                     new XElement("EndDate", migrationFilter.GetEndDate().ToString()),
                                                     new XElement("FileTypeFilter", migrationFilter.GetFileTypeCheck()),
                                                     new XElement("IncludeFileType", migrationFilter.GetIncludeFileType()),
                                                     new XElement("ExcludeFileType", migrationFilter.GetExcludeFileType()),
                                                     new XElement("SetOpertionTimeOut", migrationFilter.GetTimeOut().ToString()),
                                                     new XElement("IncludeVersion", migrationFilter.GetIncludeVersionCheck()),
                                                     new XElement("IncludeAllVersionsCheck", migrationFilter.GetAllVersionsCheck()),
                                                     new XElement("IncludeMostRecentVersionCheck", migrationFilter.GetIncludeMostRecentVersionsCheck()),
                                                     new XElement("NumberOfMostRecentVersions", migrationFilter.GetNumberOfRecentVersions())
                                                     );
                // The three schedule values are stored as text and restored as strings without
                // parsing.
                XElement jobScheduleInfo = new XElement("JobScheduleInfo",
                                                   new XElement("DeleteStatus", cJobScheduleInfo.DeleteStatus),
                                                   new XElement("CreationDate", cJobScheduleInfo.CreationDate),
                                                   new XElement("JobSummary", cJobScheduleInfo.JobSummary)
                                                   );
                XDocument xmlDocument = new XDocument(
                    new XElement("JobInfo",
                                  sourceServerName,
                                  sourceCredential,
                                  sourceRootFolderIds,
                                  sourceSelectedObjects,
                                  destination,
                                  filterInfo,
                                  jobScheduleInfo
                                  ));
                // Save overwrites the file. Errors are logged and passed on to the caller.
                xmlDocument.Save(strJobInfoPath);

            }
            catch (Exception e)
            {

                string strMsg = e.Message;
                // Kept because the loop reassigns e, so the outermost stack trace is still
                // available for the log.
                Exception outerException = e;
                while (e.InnerException != null)
                {
                    // Appends inner messages with no separator; the stack trace logged below is
                    // the outermost one.
                    strMsg = strMsg + e.InnerException.Message;
                    e = e.InnerException;
                }

                CLogger.GetInstance().WriteErrorLog
                    (strMsg + "And StackTrace " + outerException.StackTrace);
                // A bare throw rethrows the original exception with its stack trace, even though
                // the variable e now points at the innermost exception.
                throw;
            }
        }
    }
}
