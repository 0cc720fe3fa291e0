/*
 * Saves a Salesforce job's settings to the job-info file found by CPathHandle.GetJobInfoPath. The
 * root element is JobInfo, holding SourceServerName "Salesforce", SourceCredential (client id and
 * secret encrypted, domain URL in plain text), DestinationPath and JobScheduleInfo.
 * CSalesForceJobFactory reads this same layout back.
 */
using CloudInterfaces;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace SalesForceImplementaion
{
    public class CSalesForceJobInfoWriter : IJobInfoWriter
    {
        /// <summary>
        /// Expects CSalesForceCredtionals and CSalesForceDestinationPath; other types make the cast
        /// throw, and every error is passed on to the caller, so nothing is saved.
        /// </summary>
        public void WriteInXML(ICloudCredential cloudCredential, List<ICloudObject> rootCloudObjects, List<ICloudObject> selectedSourceObjects, IMigrationFilter migrationFilter, ICloudDestination cloudDestination, CProjectJobId projectJobId, CJobScheduleInfo cJobScheduleInfo)
        {
            try
            {
                ReadWriteLicenseInfo readWriteLicenseInfo = new ReadWriteLicenseInfo();
                // projectJobId must be non-null, or this line throws before anything is written.
                string savePath = ReadWriteXml.CPathHandle.GetJobInfoPath(projectJobId.m_strProjectId, projectJobId.m_strJobId);
                XElement SourceServerName = new XElement("SourceServerName", "Salesforce");
                XElement SourceCredential = new XElement("SourceCredential", new XElement("ClientID", readWriteLicenseInfo.Encrypt(((CSalesForceCredtionals)cloudCredential).GetClientId(), true)),
                        new XElement("ClientSecret", readWriteLicenseInfo.Encrypt(((CSalesForceCredtionals)cloudCredential).GetClientSecret(), true)),
                        new XElement("DomainURl", ((CSalesForceCredtionals)cloudCredential).GetDomainUrl()));
                XElement DestinationPath = new XElement("DestinationPath", ((CSalesForceDestinationPath)cloudDestination).GetDestinationPath());
                // cJobScheduleInfo must be non-null. A null property value gives an empty element,
                // which the factory reads back as "".
                XElement JobScheduleInfo = new XElement("JobScheduleInfo", new XElement("DeleteStatus", cJobScheduleInfo.DeleteStatus), new XElement("CreationDate", cJobScheduleInfo.CreationDate), new XElement("JobSummary", cJobScheduleInfo.JobSummary));

                XDocument XDocument = new XDocument(new XElement("JobInfo", SourceServerName, SourceCredential, DestinationPath, JobScheduleInfo));
                // Save replaces any existing file at this path with the new content.
                XDocument.Save(savePath);
            }
            catch (Exception)
            {
                // A bare throw passes the exception on with its original stack trace.
                throw;
            }
        }
    }
}
