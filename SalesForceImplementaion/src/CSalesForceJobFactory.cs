/*
 * Reads a Salesforce job's settings from job-info XML: the operation, the source credentials, the
 * destination path, the domain and the schedule info. The Read* methods take an explicit path and
 * ignore all errors, returning empty or partly filled results. The Get* methods find the file
 * through CPathHandle.GetJobInfoPath from the CProjectJobId given to the constructor, log
 * failures, and return null or "". The SourceCredential, DestinationPath and JobScheduleInfo
 * element names match what CSalesForceJobInfoWriter writes.
 */
using CloudInterfaces;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace SalesForceImplementaion
{
    public class CSalesForceJobFactory : IJobObjectFactory
    {
        /// <summary>
        /// May be null (the constructor default). The Get* methods then throw a
        /// NullReferenceException, which each one catches and logs.
        /// </summary>
        CProjectJobId m_cProjectJobId;
        public CSalesForceJobFactory(CProjectJobId cProjectJobId = null)
        {
            m_cProjectJobId = cProjectJobId;
        }
        /// <summary>
        /// Returns "" when the file is missing or malformed or has no Operation element.
        /// </summary>
        public string ReadOperation(string XmlPath)
        {
            string Operation = "";
            try
            {

                XDocument document = XDocument.Load(XmlPath);
                Operation = document.Root.Element("Operation").Value;
            }
            catch (Exception)
            {
            }
            return Operation;
        }
        /// <summary>
        /// Fields are set in order, so a failure part way leaves the later fields null; for
        /// example, a missing ClientSecret leaves the id set but the secret and the domain unset.
        /// Any failure still returns a credential object, never null.
        /// </summary>
        public ICloudCredential ReadCredtionals(string xmlPath)
        {
            CSalesForceCredtionals cSalesForceCredtionals = new CSalesForceCredtionals();
            ReadWriteLicenseInfo readWriteLicenseInfo = new ReadWriteLicenseInfo();
            try
            {
                XDocument document = XDocument.Load(xmlPath);
                XElement SourceCredential = document.Root.Element("SourceCredential");
                // Decrypt with true is paired with Encrypt with true in CSalesForceJobInfoWriter,
                // so both must change together.
                cSalesForceCredtionals.SetClientId((readWriteLicenseInfo.Decrypt(SourceCredential.Element("ClientID").Value,true)));
                cSalesForceCredtionals.SetClientSecret((readWriteLicenseInfo.Decrypt(SourceCredential.Element("ClientSecret").Value, true)));
                // XML names are case-sensitive, so "DomainURl" must stay spelled exactly as the
                // writer writes it.
                cSalesForceCredtionals.SetDomainUrl(SourceCredential.Element("DomainURl").Value);
            }
            catch (Exception)
            {
            }
            return cSalesForceCredtionals;
        }

        public ICloudDestination ReadDestination(string xmlPath)
        {
            CSalesForceDestinationPath cSalesForceDestinationPath = new CSalesForceDestinationPath();

            try
            {

                XDocument document = XDocument.Load(xmlPath);
                XElement SourceCredential = document.Root.Element("DestinationPath");
                // Value is the element's full text content, taken as the path.
                cSalesForceDestinationPath.SetDestinationPath(SourceCredential.Value);
            }
            catch (Exception)
            {
            }
            return cSalesForceDestinationPath;
        }

        public ICloudCredential GetCloudCredential(ref string StrErrorMsg)
        {
            throw new System.NotImplementedException();
        }

        public List<ICloudObject> GetSourceObjects(ref string StrErrorMsg)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Returns a CCloudDestination rather than a CSalesForceDestinationPath. It returns null
        /// with StrErrorMsg unchanged when the file does not exist.
        /// </summary>
        public ICloudDestination GetCloudDestination(ref string StrErrorMsg)
        {
            try
            {
                var documentXmlPath = ReadWriteXml.CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
                if (System.IO.File.Exists(documentXmlPath))
                {
                    XDocument document = XDocument.Load(documentXmlPath);
                    ICloudDestination destination = new CCloudDestination();
                    string iDestinationId = document.Root.Element("DestinationPath").Value;
                    destination.SetDestinationPath(iDestinationId);
                    return destination;
                }
            }
            catch (Exception exception)
            {
                // The caller gets the full ToString text, stack trace included; the log line adds
                // the current time.
                StrErrorMsg = exception.ToString();
                string ErrorText = exception.Message;
                while (exception.InnerException != null)
                {
                    ErrorText = ErrorText + exception.Message;
                    exception = exception.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ErrorText, exception.StackTrace, System.DateTime.Now));
            }

            return null;
        }
        /// <summary>
        /// Returns "" when the file is missing or reading fails; only the failure case sets
        /// strErrormsg.
        /// </summary>
        public string GetCloudDomain(ref string strErrormsg)
        {
            string Domain = "";
            CSalesForceCredtionals cSalesForceCredtionals = new CSalesForceCredtionals();
            ReadWriteLicenseInfo readWriteLicenseInfo = new ReadWriteLicenseInfo();
            try
            {
                var documentXmlPath = ReadWriteXml.CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
                if (System.IO.File.Exists(documentXmlPath))
                {
                    XDocument document = XDocument.Load(documentXmlPath);
                    XElement SourceCredential = document.Root.Element("SourceCredential");
                    cSalesForceCredtionals.SetDomainUrl(SourceCredential.Element("DomainURl").Value);
                    Domain = cSalesForceCredtionals.GetDomainUrl();
                }
            }
            catch (Exception exception)
            {
                strErrormsg = exception.ToString();
                string ErrorText = exception.Message;
                while (exception.InnerException != null)
                {
                    ErrorText = ErrorText + exception.Message;
                    exception = exception.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ErrorText, exception.StackTrace, System.DateTime.Now));
            }
            return Domain;
        }
        /// <summary>
        /// Always returns null, whatever the job file holds.
        /// </summary>
        public IMigrationFilter GetMigrationFilter(ref string StrErrorMsg)
        {
            return null;
        }

        /// <summary>
        /// There is no File.Exists check here, so a missing file goes through the catch and is
        /// logged. Any missing child element also ends in null.
        /// </summary>
        public CJobScheduleInfo GetJobScheduleInfo(ref string StrErrorMsg)
        {
            try
            {
                var documentXmlPath = ReadWriteXml.CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
                XDocument document = XDocument.Load(documentXmlPath);
                var jobInfo = document.Root.Element("JobScheduleInfo");
                CJobScheduleInfo cJobScheduleInfo = new CJobScheduleInfo()
                {
                    DeleteStatus = jobInfo.Element("DeleteStatus").Value,
                    CreationDate = jobInfo.Element("CreationDate").Value,
                    JobSummary = jobInfo.Element("JobSummary").Value
                };
                return cJobScheduleInfo;
            }
            catch (Exception exception)
            {

                string ErrorText = exception.Message;
                while (exception.InnerException != null)
                {
                    ErrorText = ErrorText + exception.Message;
                    exception = exception.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ErrorText, exception.StackTrace, System.DateTime.Now));
            }
            return null;
        }
    }
}
