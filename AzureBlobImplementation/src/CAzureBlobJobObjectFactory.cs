/*
 * Reads a saved Azure Blob job back from its XML file, one section per public getter. The
 * constructor stores the project and job ids. Every getter resolves the same job-info path, checks
 * that the file exists, loads the whole document and converts one child of the root into objects,
 * so the getters need no call order and each sees the file as it is at call time. Any exception,
 * including one caused by a missing element, is caught, and the private helper turns it into the
 * text placed in strErrMsg.
 */
using CloudInterfaces;
using ReadWriteDestinationNode;
using ReadWriteXml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace AzureBlobImplementation
{
    /// <summary>
    /// Rebuilds a job's settings from the XML written by CAzureBlobJobInfoWriter. Each getter
    /// reloads the file. It returns null both when the file is missing (strErrMsg untouched) and on
    /// error (strErrMsg set).
    /// </summary>
    public class CAzureBlobJobObjectFactory : IJobObjectFactory
    {
        /// <summary>
        /// The only state; the constructor sets it once, and every getter uses it to build the file
        /// path.
        /// </summary>
        CProjectJobId m_cProjectJobId;


        public CAzureBlobJobObjectFactory(CProjectJobId cProjectJobId)
        {
            m_cProjectJobId = cProjectJobId;
        }

        public CloudInterfaces.ICloudCredential GetCloudCredential(ref string strErrMsg)
        {
            try
            {
                ReadWriteLicenseInfo readLicenseInfo = new ReadWriteLicenseInfo();
                string xmlDocPath = CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
                // When the file is missing, strErrMsg keeps whatever the caller passed in, so a
                // caller that needs to tell a missing file from an error must clear it first.
                if (File.Exists(xmlDocPath))
                {
                    CAzureBlobCredential cAzureBlobCredential = new CAzureBlobCredential();
                    // A missing SourceCredential section or child element makes Element return
                    // null and .Value throw NullReferenceException, which the catch turns into the
                    // error message.
                    XElement sourceCredential = XDocument.Load(xmlDocPath).Root.Element("SourceCredential");
                    cAzureBlobCredential.SetClientId(sourceCredential.Element("ClientId").Value);
                    cAzureBlobCredential.SetClientSecret(readLicenseInfo.Decrypt(sourceCredential.Element("ClientSecret").Value, true));
                    cAzureBlobCredential.SetTenantId(sourceCredential.Element("TenantId").Value);
                    // Always false, so a Connect call with this credential fails without
                    // requesting a token. The subscription id is neither saved nor restored.
                    cAzureBlobCredential.SetIsForStorageAccount(false);
                    return (CloudInterfaces.ICloudCredential)cAzureBlobCredential;
                }
            }
            catch (Exception ex)
            {
                // strErrMsg is overwritten with the helper's text, not appended to; every getter
                // follows the same pattern.
                strErrMsg = WriteErrorLog(ex);
            }
            return null;
        }

        public CloudInterfaces.ICloudDestination GetCloudDestination(ref string strErrMsg)
        {
            try
            {
                string xmlDocPath = CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
                if (File.Exists(xmlDocPath))
                {
                    // Root.Element returns null when there is no Destination section, and that
                    // null is passed on as is.
                    XElement destination = XDocument.Load(xmlDocPath).Root.Element("Destination");
                    return new CReadDestinationNode().ReadDestinationNode(destination);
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
                string xmlDocPath = CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
                if (File.Exists(xmlDocPath))
                {
                    XElement jobScheduleInfo = XDocument.Load(xmlDocPath).Root.Element("JobScheduleInfo");
                    // Values are copied as raw text, so any content, including empty text, is
                    // accepted.
                    return new CJobScheduleInfo()
                    {
                        DeleteStatus = jobScheduleInfo.Element("DeleteStatus").Value,
                        CreationDate = jobScheduleInfo.Element("CreationDate").Value,
                        JobSummary = jobScheduleInfo.Element("JobSummary").Value
                    };
                }
            }
            catch (Exception ex)
            {
                strErrMsg = WriteErrorLog(ex);
            }
            return null;
        }

        public CloudInterfaces.IMigrationFilter GetMigrationFilter(ref string strErrMsg)
        {
            try
            {
                string xmlDocPath = CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
                if (File.Exists(xmlDocPath))
                {
                    CloudInterfaces.IMigrationFilter cMigrationFilter = new CMigrationFilter();
                    XElement filterInfo = XDocument.Load(xmlDocPath).Root.Element("FilterInfo");
                    // Only the exact lowercase text "true", as produced when XElement writes a
                    // bool, counts as true.
                    cMigrationFilter.SetDateModificationCheck(filterInfo.Element("DateFilter").Value == "true" ? true : false);
                    // DateTime.Parse uses the current culture, so a file written under another
                    // culture may throw here or swap day and month; if it throws, the whole filter
                    // is lost.
                    cMigrationFilter.SetStartDate(DateTime.Parse(filterInfo.Element("StartDate").Value));
                    cMigrationFilter.SetEndDate(DateTime.Parse(filterInfo.Element("EndDate").Value));
                    cMigrationFilter.SetFileTypeCheck(filterInfo.Element("FileTypeFilter").Value == "true" ? true : false);
                    cMigrationFilter.SetIncludeFileType(filterInfo.Element("IncludeFileType").Value);
                    cMigrationFilter.SetExcludeFileType(filterInfo.Element("ExcludeFileType").Value);
                    // Convert.ToInt32 throws on empty or non-numeric text, which fails the whole
                    // filter load.
                    cMigrationFilter.SetTimeOut(Convert.ToInt32(filterInfo.Element("SetOpertionTimeOut").Value));
                    cMigrationFilter.SetIncludeVersionCheck(filterInfo.Element("IncludeVersion").Value == "true" ? true : false);
                    cMigrationFilter.SetAllVersionsCheck(filterInfo.Element("IncludeAllVersionsCheck").Value == "true" ? true : false);
                    cMigrationFilter.SetIncludeMostRecentVersionsCheck(filterInfo.Element("IncludeMostRecentVersionCheck").Value == "true" ? true : false);
                    // The version count also goes through Convert.ToInt32, so the same empty or
                    // non-numeric rule applies, and a value outside the int range throws
                    // OverflowException.
                    cMigrationFilter.SetNumberOfRecentVersions(Convert.ToInt32(filterInfo.Element("NumberOfMostRecentVersions").Value));

                    return (CloudInterfaces.IMigrationFilter)cMigrationFilter;
                }
            }
            catch (Exception ex)
            {
                strErrMsg = WriteErrorLog(ex);
            }
            return null;
        }

        /// <summary>
        /// Items come back in file order, which is the order the selected objects had when written;
        /// each is a new CAzureBlobObject built from text.
        /// </summary>
        public List<CloudInterfaces.ICloudObject> GetSourceObjects(ref string strErrMsg)
        {
            try
            {
                string xmlDocPath = CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
                if (File.Exists(xmlDocPath))
                {
                    List<CloudInterfaces.ICloudObject> cFolderObjectList = new List<CloudInterfaces.ICloudObject>();
                    // Every child element is read as an item, so any non-FolderDetail child must
                    // still carry all the elements read below, or Element(...).Value throws.
                    List<XElement> sourceSelectedObjects = XDocument.Load(xmlDocPath).Root.Element("SourceSelectedObjects").Elements().ToList();
                    foreach (XElement sourceSelectedObject in sourceSelectedObjects)
                    {
                        CAzureBlobObject cAzureBlobObject = new CAzureBlobObject();
                        cAzureBlobObject.SetId(sourceSelectedObject.Element("ID").Value);
                        cAzureBlobObject.SetName(sourceSelectedObject.Element("Name").Value);
                        cAzureBlobObject.SetPath(sourceSelectedObject.Element("Path").Value);
                        cAzureBlobObject.SetTypeString(sourceSelectedObject.Element("Type").Value);
                        // Parses with the current culture, matching the culture that ToString used
                        // when writing.
                        cAzureBlobObject.SetLastModification(DateTime.Parse(sourceSelectedObject.Element("LastModificationDate").Value));
                        // Convert.ToInt64 throws on empty or non-numeric text; one bad item fails
                        // the whole list, and the method returns null rather than the items read
                        // so far.
                        cAzureBlobObject.SetSize(Convert.ToInt64(sourceSelectedObject.Element("Size").Value));
                        // Example: the text DownloadWithFullHierarchy restores that value, while
                        // DownloadCurrentFolderOnly, an empty string or a misspelling all restore
                        // DownloadCurrentFolderOnly.
                        cAzureBlobObject.SetCheckState(sourceSelectedObject.Element("DownloadType").Value == "DownloadWithFullHierarchy" ? DownloadType.DownloadWithFullHierarchy : DownloadType.DownloadCurrentFolderOnly);
                        cAzureBlobObject.SetContainerName(sourceSelectedObject.Element("ContainerName").Value);
                        cAzureBlobObject.SetStorageAccountName(sourceSelectedObject.Element("StorageAccountName").Value);
                        cFolderObjectList.Add(cAzureBlobObject);
                    }
                    return cFolderObjectList;
                }
            }
            catch (Exception ex)
            {
                strErrMsg = WriteErrorLog(ex);
            }
            return null;
        }

        public List<string> GetSourceRootFoldersIds(ref string strErrMsg)
        {
            try
            {
                string xmlDocPath = CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);

                if (File.Exists(xmlDocPath))
                {
                    List<string> rootIds = new List<string>();
                    // Every child of SourceRootFolderIds is taken, whatever its name; an empty
                    // section gives an empty list, and a missing one throws and returns null.
                    List<XElement> sourceRootFolders = XDocument.Load(xmlDocPath).Root.Element("SourceRootFolderIds").Elements().ToList();
                    foreach (XElement rootFolder in sourceRootFolders)
                    {
                        // Value is the element's text, so an ID element with no text adds an empty
                        // string.
                        rootIds.Add(rootFolder.Value);
                    }
                    return rootIds;
                }
            }
            catch (Exception ex)
            {
                strErrMsg = WriteErrorLog(ex);
            }
            return null;
        }
        /// <summary>
        /// Returns the message chain and outer stack trace for the caller's strErrMsg; unlike the
        /// connection class, it does not write to the log.
        /// </summary>
        private string WriteErrorLog(Exception exception)
        {
            // The outer message is taken before the try so that it is returned even if the walk
            // below fails.
            string strError = exception.Message;
            try
            {
                var ext = exception;
                // Inner messages are appended with no separator; for an outer message A and an
                // inner message B the result starts with AB.
                while (exception.InnerException != null)
                {
                    strError += exception.InnerException.Message;
                    exception = exception.InnerException;
                }
                // The label is appended with no space before it, and the trace belongs to the
                // outermost exception, which was saved in ext before the loop.
                strError += "StackTrace" + ext.StackTrace;
            }
            catch (Exception e)
            {
                // The recursive call's result is discarded; strError as built so far is still
                // returned.
                WriteErrorLog(e);
            }
            return strError;
        }
    }
}
