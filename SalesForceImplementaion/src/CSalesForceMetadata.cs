/*
 * Backs up an org's metadata through the Metadata SOAP API and the REST query and analytics
 * endpoints. GetMetaDataObject stores the domain and token in fields that CallSoap and Get read,
 * calls describeMetadata, then walks the returned types in order, checking pause and cancel
 * between types. Types outside folders go to BackupType, which lists and reads their components;
 * Report and Dashboard go to BackupFolders, which queries folders and items and fetches each
 * describe. A type that produced files or errors is then sized on disk, counted into the session
 * totals and recorded in the summary, and in the backup log when asked.
 */
using ReadWriteXml;
using Newtonsoft.Json;
using RestSharp;
using SalesForceBackendImplement;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using ReportAttributes = SalesForceRestoreImplementation.ReportAttributes;
using ReportDashboardFolderAttributes = SalesForceRestoreImplementation.ReportDashboardFolderAttributes;

namespace SalesForceImplementaion
{
    /// <summary>
    /// Backs up the metadata after the records: every type of describeMetadata is listed and read
    /// into Metadata\Type\fullName.xml (the readMetadata records element), and reports and
    /// dashboards are kept per folder with the folder's details and one analytics describe each.
    /// </summary>
    public class CSalesForceMetadata
    {
        static readonly XNamespace m_nsSoap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace m_nsMeta = "http://soap.sforce.com/2006/04/metadata";
        /// <summary>
        /// Set at the start of every GetMetaDataObject call; CallSoap and Get build their URLs and
        /// headers from these two fields, so they only work after that.
        /// </summary>
        string m_strDomainUrl;
        string m_strAccessToken;
        CDataObjectRecord m_cDataObjectRecord = new CDataObjectRecord();

        public void GetMetaDataObject(string DomainUrl, string AccessToken, string DestinationPath, CancellationTokenSource cancellationTokenSource, ref bool bIsPaused, string strBackupLogWriteOrNot, string strProjectGuid, string strJobGuid, int sessionId, ref string strErrmessage, CSessionInfo cSessionInfo)
        {
            m_strDomainUrl = DomainUrl;
            m_strAccessToken = AccessToken;
            string strSessionId = sessionId.ToString();
            try
            {
                string strMetadataPath = Path.Combine(DestinationPath, "Metadata");
                // The path is passed by ref, so whatever path FolderLongPath hands back is the one
                // every type folder is joined onto.
                m_cDataObjectRecord.FolderLongPath(ref strMetadataPath, strProjectGuid, strJobGuid, strSessionId);
                // When this returns null after a failed HTTP call, strErrmessage holds the reply
                // body; if the reply has no describeMetadataResponse element it is null as well,
                // but the message is left unchanged.
                XElement describe = CallSoap(new XElement(m_nsMeta + "describeMetadata", new XElement(m_nsMeta + "asOfVersion", "60.0")), ref strErrmessage);
                if (describe == null)
                {
                    return;
                }
                // An element missing from a metadataObjects entry casts to null, so a type without
                // inFolder is treated as not in a folder.
                List<MetadataObjects> lMetadataObjects = describe.Descendants(m_nsMeta + "metadataObjects").Select(x => new MetadataObjects { xmlName = (string)x.Element(m_nsMeta + "xmlName"), infolder = (string)x.Element(m_nsMeta + "inFolder"), directoryName = (string)x.Element(m_nsMeta + "directoryName") }).ToList();
                foreach (MetadataObjects metadataObject in lMetadataObjects)
                {
                    // Polls every two seconds while paused; a cancel ends the wait at once.
                    while (bIsPaused && !cancellationTokenSource.IsCancellationRequested)
                    {
                        Thread.Sleep(2000);
                    }
                    // Checked only between types, so a type already under way finishes before the
                    // abort takes effect.
                    if (cancellationTokenSource.IsCancellationRequested)
                    {
                        strErrmessage = "Aborted by User";
                        return;
                    }
                    // Folder types are stored under their directoryName and all others under their
                    // xmlName.
                    string strTypePath = Path.Combine(strMetadataPath, metadataObject.infolder == "true" ? metadataObject.directoryName : metadataObject.xmlName);
                    List<CErrorDetail> lErrorList = new List<CErrorDetail>();
                    int nCount = 0;
                    // In-folder types other than Report and Dashboard match neither branch, keep
                    // nCount 0 with no errors, and are skipped below.
                    if (metadataObject.infolder != "true")
                    {
                        nCount = BackupType(metadataObject.xmlName, strTypePath, lErrorList, strProjectGuid, strJobGuid, strSessionId);
                    }
                    else if (metadataObject.xmlName == "Report" || metadataObject.xmlName == "Dashboard")
                    {
                        nCount = BackupFolders(metadataObject.xmlName, strTypePath, lErrorList, strProjectGuid, strJobGuid, strSessionId);
                    }
                    if (nCount == 0 && lErrorList.Count == 0)
                    {
                        continue;
                    }
                    // Sums every file under the type folder, subfolders included, or 0 when the
                    // folder does not exist.
                    long lSize = Directory.Exists(strTypePath) ? new DirectoryInfo(strTypePath).EnumerateFiles("*", SearchOption.AllDirectories).Sum(x => x.Length) : 0;
                    cSessionInfo.lTotalBackupSize += lSize;
                    // The whole type counts as one entry: lTotalFileCount when it has any error,
                    // otherwise lTotalSuccessFileCount.
                    if (lErrorList.Count > 0)
                    {
                        cSessionInfo.lTotalFileCount += 1;
                    }
                    else
                    {
                        cSessionInfo.lTotalSuccessFileCount += 1;
                    }
                    if (strBackupLogWriteOrNot == "1")
                    {
                        // The log entry is written as Processing and then updated to Completed,
                        // with the error list attached even when it is not empty.
                        CFileDetail fileDetail = new CFileDetail() { SourceFileName = metadataObject.xmlName, DestinationFileName = strTypePath, Status = "Processing", ErrorDetail = "" };
                        m_cDataObjectRecord.WriteBackUpLog(fileDetail, strProjectGuid, strJobGuid, strSessionId);
                        fileDetail.Status = "Completed";
                        m_cDataObjectRecord.UpdateBackUpLog(fileDetail, strProjectGuid, strJobGuid, strSessionId, lErrorList);
                    }
                    m_cDataObjectRecord.WriteBacupSumm(metadataObject.xmlName, strTypePath, strTypePath, strProjectGuid, strJobGuid, strSessionId, "Processing");
                    // The summary gets the number of items written, the errors with their count,
                    // and the size on disk.
                    m_cDataObjectRecord.UpdateBackUpSumm(metadataObject.xmlName, strTypePath, strTypePath, strProjectGuid, strJobGuid, strSessionId, nCount.ToString(), lErrorList, lErrorList.Count, lSize);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including an unparsable SOAP reply from the helpers, ends the
                // whole metadata run here; strErrmessage is not set.
                m_cDataObjectRecord.WriteErrorLog(strProjectGuid, strJobGuid, strSessionId, ex);
            }
        }

        /// <summary>
        /// Lists the components of one type and reads them ten at a time; returns how many were written.
        /// </summary>
        int BackupType(string strType, string strTypePath, List<CErrorDetail> lErrorList, string strProjectGuid, string strJobGuid, string strSessionId)
        {
            string strError = "";
            XElement list = CallSoap(new XElement(m_nsMeta + "listMetadata", new XElement(m_nsMeta + "queries", new XElement(m_nsMeta + "type", strType)), new XElement(m_nsMeta + "asOfVersion", "60.0")), ref strError);
            // A failed list leaves no names, so the batch loop below does not run.
            List<string> lFullNames = list == null ? new List<string>() : list.Elements(m_nsMeta + "result").Select(x => (string)x.Element(m_nsMeta + "fullName")).ToList();
            int nCount = 0;
            // Names go out in batches of ten: 23 names give reads at 0, 10 and 20, of 10, 10 and 3
            // names.
            for (int i = 0; i < lFullNames.Count; i += 10)
            {
                XElement read = CallSoap(new XElement(m_nsMeta + "readMetadata", new XElement(m_nsMeta + "type", strType), lFullNames.Skip(i).Take(10).Select(x => new XElement(m_nsMeta + "fullNames", x))), ref strError);
                if (read == null)
                {
                    // A failed batch is recorded and the loop moves on to the next one; strError
                    // is shared, so it holds the latest reply.
                    lErrorList.Add(new CErrorDetail() { ErrorInfo = strError, FileName = "Error in Metadata " + strType });
                    continue;
                }
                // Only records that carry a fullName element are written, one file per component.
                foreach (XElement records in read.Descendants(m_nsMeta + "records").Where(x => x.Element(m_nsMeta + "fullName") != null))
                {
                    // Runs before each file on the parameter's own copy of the path, which leaves
                    // the caller's strTypePath untouched.
                    m_cDataObjectRecord.FolderLongPath(ref strTypePath, strProjectGuid, strJobGuid, strSessionId);
                    string strFile = Path.Combine(strTypePath, ToFileName((string)records.Element(m_nsMeta + "fullName")) + ".xml");
                    m_cDataObjectRecord.fileLongPath(ref strFile, strProjectGuid, strJobGuid, strSessionId);
                    // The file holds the records element's XML with its namespace, as the API
                    // returned it.
                    File.WriteAllText(strFile, records.ToString());
                    nCount++;
                }
            }
            // A failed listing is reported here, once; the list == null test keeps a read failure
            // from being added a second time.
            if (list == null && !string.IsNullOrEmpty(strError))
            {
                lErrorList.Add(new CErrorDetail() { ErrorInfo = strError, FileName = "Error in Metadata " + strType });
            }
            return nCount;
        }

        /// <summary>
        /// Writes each report or dashboard folder as Folder\Folder_FolderDetails.json and the analytics
        /// describe of each of its items as Folder\DeveloperName.json.
        /// </summary>
        int BackupFolders(string strType, string strTypePath, List<CErrorDetail> lErrorList, string strProjectGuid, string strJobGuid, string strSessionId)
        {
            int nCount = 0;
            string strError = "";
            // strType is quoted into the SOQL by Query, so only folders of that exact Type are
            // returned; a failed query yields null, which the loop treats as no folders.
            ReportDashboardFolder folders = Query<ReportDashboardFolder>("SELECT Id, ParentId, Name, DeveloperName, AccessType, IsReadonly, Type FROM Folder WHERE Type = '{0}'", strType, ref strError);
            foreach (ReportDashboardFolderAttributes folder in folders?.records ?? new List<ReportDashboardFolderAttributes>())
            {
                string strFolderPath = Path.Combine(strTypePath, ToFileName(folder.DeveloperName));
                m_cDataObjectRecord.FolderLongPath(ref strFolderPath, strProjectGuid, strJobGuid, strSessionId);
                // Folder details are written as JSON next to the items, and they do not add to
                // nCount.
                File.WriteAllText(Path.Combine(strFolderPath, ToFileName(folder.DeveloperName) + "_FolderDetails.json"), JsonConvert.SerializeObject(folder));
                // Reports are matched by OwnerId and dashboards by FolderId, each against the
                // folder's Id, and both results are read into the same Report shape.
                Report items = Query<Report>(strType == "Report" ? "SELECT Id, OwnerId, FolderName, Name, Description, DeveloperName, Format FROM Report WHERE OwnerId = '{0}'" : "SELECT Id, FolderName, Description, DeveloperName FROM Dashboard WHERE FolderId = '{0}'", folder.Id, ref strError);
                foreach (ReportAttributes item in items?.records ?? new List<ReportAttributes>())
                {
                    // One analytics describe per item; the body is written as it arrives.
                    IRestResponse response = Get("/services/data/v60.0/analytics/" + (strType == "Report" ? "reports/" : "dashboards/") + item.Id + "/describe");
                    if (response.IsSuccessful)
                    {
                        File.WriteAllText(Path.Combine(strFolderPath, ToFileName(item.DeveloperName) + ".json"), response.Content);
                        nCount++;
                    }
                    else
                    {
                        // A failed describe is recorded per item and does not stop the rest of the
                        // folder.
                        lErrorList.Add(new CErrorDetail() { ErrorInfo = response.Content, FileName = "Error in " + strType + " " + item.DeveloperName });
                    }
                }
            }
            // strError holds only the last failed query, so at most one query error is added per
            // type.
            if (!string.IsNullOrEmpty(strError))
            {
                lErrorList.Add(new CErrorDetail() { ErrorInfo = strError, FileName = "Error in Metadata " + strType });
            }
            return nCount;
        }

        /// <summary>
        /// Posts one Metadata API call and returns its response element, or null with the reply in strError.
        /// </summary>
        XElement CallSoap(XElement call, ref string strError)
        {
            // The access token goes both into the SOAP SessionHeader and into the Bearer header
            // below.
            XDocument envelope = new XDocument(new XElement(m_nsSoap + "Envelope", new XAttribute(XNamespace.Xmlns + "soapenv", m_nsSoap), new XAttribute(XNamespace.Xmlns + "met", m_nsMeta),
                new XElement(m_nsSoap + "Header", new XElement(m_nsMeta + "SessionHeader", new XElement(m_nsMeta + "sessionId", m_strAccessToken))),
                new XElement(m_nsSoap + "Body", call)));
            var client = new RestClient(m_strDomainUrl + "/services/Soap/m/60.0");
            // The timeout is 300000 ms, which is five minutes per call.
            client.Timeout = 300000;
            var request = new RestRequest(Method.POST);
            request.AddHeader("SOAPAction", "''");
            request.AddHeader("Authorization", "Bearer " + m_strAccessToken);
            request.AddParameter("text/xml", envelope.ToString(), ParameterType.RequestBody);
            IRestResponse response = client.Execute(request);
            // A non-success status returns null with the raw body in strError.
            if (!response.IsSuccessful)
            {
                strError = response.Content;
                return null;
            }
            // The expected element is the call's local name plus "Response", so "listMetadata"
            // looks for listMetadataResponse; it is null when absent, and a body that is not XML
            // throws.
            return XDocument.Parse(response.Content).Descendants(m_nsMeta + call.Name.LocalName + "Response").FirstOrDefault();
        }

        /// <summary>
        /// Runs a SOQL query whose one value is passed quoted and escaped, never spliced in raw.
        /// </summary>
        T Query<T>(string strSoql, string strValue, ref string strError)
        {
            // Backslashes are doubled before quotes are escaped, so the escaping backslash is not
            // doubled itself: O'Brien becomes O\'Brien inside the quotes, and the whole SOQL is
            // then URL-encoded.
            IRestResponse response = Get("/services/data/v60.0/query?q=" + Uri.EscapeDataString(string.Format(strSoql, strValue.Replace("\\", "\\\\").Replace("'", "\\'"))));
            if (!response.IsSuccessful)
            {
                strError = response.Content;
                // For the class types used here default(T) is null, which callers read through ?.
                // as no records.
                return default(T);
            }
            return JsonConvert.DeserializeObject<T>(response.Content);
        }

        IRestResponse Get(string strRelativeUrl)
        {
            // Each call builds a new client from the domain plus the relative path, with the same
            // five-minute timeout as the SOAP calls.
            var client = new RestClient(m_strDomainUrl + strRelativeUrl);
            client.Timeout = 300000;
            var request = new RestRequest(Method.GET);
            request.AddHeader("Authorization", "Bearer " + m_strAccessToken);
            return client.Execute(request);
        }

        static string ToFileName(string strName)
        {
            // Each character that is invalid in a file name becomes '_', so "a/b" gives "a_b".
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                strName = strName.Replace(c, '_');
            }
            return strName;
        }
    }
}
