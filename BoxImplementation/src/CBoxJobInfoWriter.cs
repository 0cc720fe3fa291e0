/*
 * Saves a Box migration job to its job-info XML file. WriteInXML first writes an encrypted copy of
 * any config file beside the job file and points the passed credential at that copy. It then
 * builds one JobInfo document from the credential, root folder ids, selected objects, destination,
 * filter settings and schedule, and saves it over the job file. Failures while building or saving
 * are logged and rethrown; failures while copying the config file are only logged.
 */
using CloudInterfaces;
using ReadWriteDestinationNode;
using ReadWriteXml;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BoxImplementation
{
    public class CBoxJobInfoWriter : IJobInfoWriter
    {
        public void WriteInXML(ICloudCredential cloudCredential, List<ICloudObject> rootCloudObjects, List<ICloudObject> selectedSourceObjects, IMigrationFilter migrationFilter, ICloudDestination cloudDestination, CProjectJobId projectJobId, CJobScheduleInfo cJobScheduleInfo)
        {
            try
            {
                var licenseRW = new CloudInterfaces.ReadWriteLicenseInfo();
                // The job file location comes from the project and job ids; the encrypted copy is
                // crbox.dat in that same directory, so a later save of the job overwrites it.
                string strJobInfoFilePath = ReadWriteXml.CPathHandle.GetJobInfoPath(projectJobId.m_strProjectId, projectJobId.m_strJobId);
                CBoxCredential cBoxCredential = (CBoxCredential)cloudCredential;
                string newDriveFilePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(strJobInfoFilePath), "crbox.dat");

                // Null and empty paths both skip the copy. The caller's credential object is
                // changed here and keeps the crbox.dat path after this call.
                if (cBoxCredential.GetConfigFilePath() != null && cBoxCredential.GetConfigFilePath() != "")
                {
                    EncrptFile(cBoxCredential.GetConfigFilePath(), newDriveFilePath);
                    cBoxCredential.SetConfigFilePath(newDriveFilePath);
                }

                var sourceServerName = new XElement("SourceServerName", "Box");
                // Only the client secret is encrypted. Client id, enterprise id and the crbox.dat
                // path are stored as plain text, and the user id and key fields are not written.
                var sourceCredential = new XElement("SourceCredential",
                                                     new XElement("ClientId", cBoxCredential.GetClientId()),
                                                     new XElement("ClientSecret", licenseRW.Encrypt(cBoxCredential.GetClientSecret(), true)),
                                                     new XElement("EnterpriseId", cBoxCredential.GetEnterpriseId()),
                                                     new XElement("SourceConfigFilePath",cBoxCredential.GetConfigFilePath()));
                // Each root object gives one ID element in list order; an empty list gives an
                // empty SourceRootFolderIds element.
                var parentIdElements = new XElement("SourceRootFolderIds", rootCloudObjects.Select(rootObject => new XElement("ID", rootObject.GetId())));
                // The casts throw InvalidCastException for any object that is not a CBoxObject,
                // which reaches the catch and is rethrown; DownloadType holds the object's check
                // state.
                var selectedChildren = new XElement("SourceSelectedObjects", selectedSourceObjects.Select(selectedSourceObject => new XElement("FolderDetail", new XElement("ID", ((CBoxObject)selectedSourceObject).GetId()), new XElement("Name", ((CBoxObject)selectedSourceObject).GetName()), new XElement("Path", ((CBoxObject)selectedSourceObject).GetPath()), new XElement("Type", ((CBoxObject)selectedSourceObject).GetTypeString()), new XElement("UserID", ((CBoxObject)selectedSourceObject).GetUserId()), new XElement("Size", ((CBoxObject)selectedSourceObject).GetSize()), new XElement("LastModificationDate", ((CBoxObject)selectedSourceObject).GetLastModificatione()), new XElement("DownloadType", ((CBoxObject)selectedSourceObject).GetCheckState()))));

                var cWriteDestinationNode = new CWriteDestinationNode();
                // CWriteDestinationNode builds this element according to the destination's type;
                // it sits between the selected objects and the filter.
                XElement destination = cWriteDestinationNode.GetXmlElementBasedOnSelectedDestinationType(cloudDestination);


                // Start date, end date and timeout are converted with ToString(); the other values
                // go to XElement as returned.
                var filterInfo = new XElement("FilterInfo",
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
                                                    new XElement("NumberOfMostRecentVersions", migrationFilter.GetNumberOfRecentVersions()));

                var jobScheduleInfo = new XElement("JobScheduleInfo",
                                                   new XElement("DeleteStatus", cJobScheduleInfo.DeleteStatus),
                                                   new XElement("CreationDate", cJobScheduleInfo.CreationDate),
                                                   new XElement("JobSummary", cJobScheduleInfo.JobSummary));

                var doc = new XDocument(
                    new XElement("JobInfo",
                                    sourceServerName,
                                    sourceCredential,
                                    parentIdElements,
                                    selectedChildren,
                                    destination,
                                    filterInfo,
                                    jobScheduleInfo
                                    )
                    );
                // Overwrites any job file already at that path.
                doc.Save(strJobInfoFilePath);
            }
            catch (Exception exception)
            {
                // Failures are logged and then passed on to the caller; the file may be missing
                // or left from an earlier save.
                var errMsg = exception.Message;
                var excpetionRootCause = exception;
                while (exception.InnerException != null)
                {

                    errMsg += exception.InnerException.Message;
                    exception = exception.InnerException;
                }
                errMsg = errMsg + "And StackTrace " + excpetionRootCause.StackTrace;

                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(errMsg);
                // A bare throw rethrows the same exception with its original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Reads the whole config file as text, encrypts it with ReadWriteLicenseInfo.Encrypt and
        /// writes the result to strNewFilePath, replacing any existing file. Errors are logged and
        /// not rethrown, so WriteInXML still points the credential at the new path when the copy
        /// was not written.
        /// </summary>
        void EncrptFile(string strFilePath, string strNewFilePath)
        {
            try
            {
                string text = System.IO.File.ReadAllText(strFilePath);
                var licenseRW = new CloudInterfaces.ReadWriteLicenseInfo();
                string strToken = licenseRW.Encrypt(text, true);
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(strNewFilePath, false))
                {
                    sw.Write(strToken);
                }
            }
            catch (Exception exception)
            {
                var errMsg = exception.Message;
                var excpetionRootCause = exception;
                while (exception.InnerException != null)
                {

                    errMsg += exception.InnerException.Message;
                    exception = exception.InnerException;
                }
                errMsg = errMsg + "And StackTrace " + excpetionRootCause.StackTrace;

                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(errMsg);
            }

        }
    }
}
