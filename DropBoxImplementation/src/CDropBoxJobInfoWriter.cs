/*
 * Saves a Dropbox backup job's settings as a JobInfo XML file at the path CPathHandle gives for
 * the project and job IDs. One XDocument is built in memory from the credential, the root and
 * selected source objects, the destination, the filter settings and the schedule, then saved in a
 * single step. The client secret is written encrypted through ReadWriteLicenseInfo, while the
 * client ID is stored as plain text. Any exception is logged with its inner messages and then
 * rethrown to the caller.
 */
namespace DropBoxImplementation
{
    using ReadWriteXml;
    using ReadWriteDestinationNode;
    using CloudInterfaces;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    public class CDropBoxJobInfoWriter : CloudInterfaces.IJobInfoWriter
    {
        public void WriteInXML(ICloudCredential cloudCredential, List<ICloudObject> rootCloudObjects, List<ICloudObject> selectedSourceObjects, IMigrationFilter migrationFilter, ICloudDestination cloudDestination, CProjectJobId projectJobId, CJobScheduleInfo cJobScheduleInfo)
        {
            try
            {

                ReadWriteLicenseInfo cReadWriteLicenseInfo = new ReadWriteLicenseInfo();
                string strJobInfoPath = CPathHandle.GetJobInfoPath(projectJobId.m_strProjectId, projectJobId.m_strJobId);
                // A credential of another type throws InvalidCastException here; it is logged and
                // rethrown.
                CDropBoxCredential dropBoxCredential = (CDropBoxCredential)cloudCredential;

                XElement xSourceServerName = new XElement("SourceServerName", "DropBox");

                XElement xSourceCredential = new XElement("SourceCredential",
                new XElement("ClientId", dropBoxCredential.GetClientId()),
                new XElement("ClientSecret", cReadWriteLicenseInfo.Encrypt(dropBoxCredential.GetClientSecret(), true)));

                // Each root object becomes one ID child, in list order; an empty list gives an
                // empty element.
                XElement xSourceRootFolderIds = new XElement("SourceRootFolderIds", from rootObject in rootCloudObjects
                                                                                    select new XElement("ID", rootObject.GetId()));

                // Every selected object must be a CDropBoxObject or the cast throws. The XElement
                // constructor enumerates the query immediately, so such a failure happens here,
                // before Save, and the file on disk is left untouched. DownloadType stores the
                // object's check state.
                XElement xSourceSelectedObjects = new XElement("SourceSelectedObjects", from selectedSourceObject in selectedSourceObjects
                                                                                        select new XElement("FolderDetail",
                                                                                        new XElement("ID", ((CDropBoxObject)selectedSourceObject).GetId()),
                                                                                        new XElement("Name", ((CDropBoxObject)selectedSourceObject).GetName()),
                                                                                        new XElement("Path", ((CDropBoxObject)selectedSourceObject).GetPath()),
                                                                                        new XElement("Type", ((CDropBoxObject)selectedSourceObject).GetTypeString()),
                                                                                        new XElement("Size", ((CDropBoxObject)selectedSourceObject).GetSize()),
                                                                                        new XElement("UserId", ((CDropBoxObject)selectedSourceObject).GetUserID()),
                                                                                        new XElement("FolderType", ((CDropBoxObject)selectedSourceObject).GetFolderType()),
                                                                                        new XElement("WindowPath", ((CDropBoxObject)selectedSourceObject).GetWindowPath()),
                                                                                        new XElement("LastModificationDate", ((CDropBoxObject)selectedSourceObject).GetLastModificatione()),
                                                                                        new XElement("DownloadType", ((CDropBoxObject)selectedSourceObject).GetCheckState())
                                                                                        ));
                CWriteDestinationNode cWriteDestinationNode = new CWriteDestinationNode();
                // CWriteDestinationNode chooses the shape of the destination element from the
                // destination's type.
                XElement xDestinationDetail = cWriteDestinationNode.GetXmlElementBasedOnSelectedDestinationType(cloudDestination);

                /* Backup specific filter info */
                XElement xFilterInfo = new XElement("FilterInfo",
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
                    new XElement("NumberOfRecentVersionsCheck", migrationFilter.GetNumberOfRecentVersions())
                    );

                XElement xJobScheduleInfo = new XElement("JobScheduleInfo",
                            new XElement("DeleteStatus", cJobScheduleInfo.DeleteStatus),
                            new XElement("CreationDate", cJobScheduleInfo.CreationDate),
                            new XElement("JobSummary", cJobScheduleInfo.JobSummary));

                // The order of the children here fixes the order of the elements in the saved
                // file.
                XDocument xJobInfoDoc = new XDocument(
                new XElement("JobInfo", xSourceServerName, xSourceCredential, xSourceRootFolderIds, xSourceSelectedObjects, xDestinationDetail, xFilterInfo, xJobScheduleInfo)
                );

                // Saving replaces any file already at this path.
                xJobInfoDoc.Save(strJobInfoPath);

            }
            catch (Exception eX)
            {
                string strErrorMessage = eX.Message;
                Exception currenteX = eX;
                while (eX.InnerException != null)
                {
                    strErrorMessage += eX.InnerException.Message;
                    eX = eX.InnerException;
                }

                strErrorMessage = strErrorMessage + "And StackTrace " + currenteX.StackTrace;
                CloudInterfaces.CLogger.GetInstance().WriteErrorLog(strErrorMessage, @"D:\Dev Projects\Source\KernelCloud Backup(24.2)\CloudBackup\ObveZaCloudBackup_(25.0)\src\Obveza Cloud Backup\DropBoxClasses\CDropBoxJobInfoWriter.cs", "WriteInXML", 81);
                // The bare throw rethrows the same exception with its original stack, unlike
                // CDropBoxConnection, which turns errors into a false return.
                throw;
            }
        }
    }

}
