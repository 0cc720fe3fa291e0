/*
 * Builds Blob service URLs, sends bearer-token REST requests through HttpWebRequest and turns the
 * XML list replies into container names and CAzureBlobObject entries. Hosts come from environment
 * variables, with the built-in defaults used when a variable is unset or empty. Requests flow from
 * GetBlobHostUrl through GetBlobUrl into GetText, which calls Send. ListContainers follows
 * NextMarker until every page is read, while ListBlobs returns a single page and hands the marker
 * back through its ref parameter, so the caller loops until it comes back as "". The only shared
 * state is the version constant.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Xml.Linq;

namespace AzureBlobImplementation
{
    /// <summary>
    /// The Azure hosts, each from one setting (environment variable) defaulting to the real host, and
    /// the Blob service requests the enumerator, the engines and the destination send.
    /// </summary>
    public static class CAzureBlobService
    {
        /// <summary>
        /// Sent by Send as the x-ms-version header on every request.
        /// </summary>
        public const string m_strApiVersion = "2020-10-02";

        public static string GetLoginHostUrl()
        {
            return GetSetting("AZURE_LOGIN_HOST_URL", "https://login.microsoftonline.com/");
        }
        public static string GetManagementHostUrl()
        {
            return GetSetting("AZURE_MANAGEMENT_HOST_URL", "https://management.azure.com/");
        }
        public static string GetBlobHostUrl(string strStorageAccountName)
        {
            // The host string, whether the default or an override, is a format string whose {0}
            // receives the account name; an override without {0} gives the same host for every
            // account.
            return string.Format(GetSetting("AZURE_BLOB_HOST_URL", "https://{0}.blob.core.windows.net/"), strStorageAccountName);
        }
        private static string GetSetting(string strName, string strDefault)
        {
            string strValue = Environment.GetEnvironmentVariable(strName);
            // An empty variable is treated like an unset one, so the default is used.
            return string.IsNullOrEmpty(strValue) ? strDefault : strValue;
        }

        /// <summary>
        /// URL of a container or blob; the blob name keeps its '/' separators, each segment escaped.
        /// </summary>
        public static string GetBlobUrl(string strStorageAccountName, string strContainerName, string strBlobName, string strQuery)
        {
            // The host ends in '/', so the container follows it directly and is escaped as a
            // whole.
            string strUrl = GetBlobHostUrl(strStorageAccountName) + Uri.EscapeDataString(strContainerName);
            if (!string.IsNullOrEmpty(strBlobName))
                strUrl += "/" + string.Join("/", Array.ConvertAll(strBlobName.Split('/'), Uri.EscapeDataString));
            // A null query adds no '?', but an empty query leaves a trailing '?'.
            return strQuery == null ? strUrl : strUrl + "?" + strQuery;
        }

        /// <summary>
        /// Sends one request with the bearer token; throws WebException for an error status.
        /// lRangeEnd below 0 sends no Range header.
        /// </summary>
        public static HttpWebResponse Send(string strMethod, string strUrl, string strToken, byte[] body, long lRangeStart, long lRangeEnd, bool bBlockBlob, int nTimeOut)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(strUrl);
            request.Method = strMethod;
            // Both timeouts take milliseconds; the same value covers getting the response and
            // reading or writing the streams.
            request.Timeout = nTimeOut;
            request.ReadWriteTimeout = nTimeOut;
            request.Headers.Add("Authorization", "Bearer " + strToken);
            request.Headers.Add("x-ms-version", m_strApiVersion);
            // "R" gives the RFC 1123 date format in UTC.
            request.Headers.Add("x-ms-date", DateTime.UtcNow.ToString("R"));
            if (bBlockBlob)
                request.Headers.Add("x-ms-blob-type", "BlockBlob");
            if (lRangeEnd >= 0)
                request.AddRange(lRangeStart, lRangeEnd);
            if (body != null)
            {
                // ContentLength has to be set before GetRequestStream is called.
                request.ContentLength = body.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
            }
            else if (strMethod == "PUT")
            {
                // A PUT with no body still declares a zero length.
                request.ContentLength = 0;
            }
            // GetResponse throws WebException for error statuses; the caller owns the returned
            // response and must dispose it.
            return (HttpWebResponse)request.GetResponse();
        }

        public static string GetText(string strUrl, string strToken, int nTimeOut)
        {
            // The -1 range end means no Range header, so the whole body is read as text.
            using (HttpWebResponse response = Send("GET", strUrl, strToken, null, 0, -1, false, nTimeOut))
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Names of the storage account's containers, all pages.
        /// </summary>
        public static List<string> ListContainers(string strStorageAccountName, string strToken, int nTimeOut)
        {
            List<string> lstContainers = new List<string>();
            // The empty marker asks for the first page.
            string strMarker = "";
            do
            {
                XElement root = XDocument.Parse(GetText(GetBlobHostUrl(strStorageAccountName) + "?comp=list&marker=" + Uri.EscapeDataString(strMarker), strToken, nTimeOut)).Root;
                foreach (XElement container in root.Element("Containers").Elements("Container"))
                    lstContainers.Add(container.Element("Name").Value);
                // A missing NextMarker element casts to null and becomes "", which ends the loop,
                // as does an empty one.
                strMarker = (string)root.Element("NextMarker") ?? "";
            }
            while (strMarker != "");
            return lstContainers;
        }

        /// <summary>
        /// One page of a container's blob list: virtual folders (type "Folder", path = prefix ending
        /// in '/') and blobs (type "File", path = blob name, id = version id when versions are
        /// listed). rstrNextMarker is "" after the last page.
        /// </summary>
        public static List<CAzureBlobObject> ListBlobs(string strStorageAccountName, string strContainerName, string strPrefix, string strDelimiter, bool bIncludeVersions, ref string rstrNextMarker, string strToken, int nTimeOut)
        {
            // A null prefix or marker is sent as empty, which lists from the start with no filter.
            string strQuery = "restype=container&comp=list&prefix=" + Uri.EscapeDataString(strPrefix ?? "") + "&marker=" + Uri.EscapeDataString(rstrNextMarker ?? "");
            if (strDelimiter != null)
                strQuery += "&delimiter=" + Uri.EscapeDataString(strDelimiter);
            if (bIncludeVersions)
                strQuery += "&include=versions";
            XElement root = XDocument.Parse(GetText(GetBlobUrl(strStorageAccountName, strContainerName, null, strQuery), strToken, nTimeOut)).Root;
            List<CAzureBlobObject> lstObjects = new List<CAzureBlobObject>();
            // Elements() takes both Blob and BlobPrefix items, in the order the service returns
            // them.
            foreach (XElement item in root.Element("Blobs").Elements())
            {
                string strName = item.Element("Name").Value;
                // A blob whose name ends in '/' is a folder placeholder, not a file.
                if (item.Name == "Blob" && strName.EndsWith("/"))
                    continue;
                CAzureBlobObject cAzureBlobObject = new CAzureBlobObject();
                cAzureBlobObject.SetStorageAccountName(strStorageAccountName);
                cAzureBlobObject.SetContainerName(strContainerName);
                cAzureBlobObject.SetPath(strName);
                // Trailing '/' is trimmed before the last segment is taken: "docs/sub/" gives
                // "sub", and "a.txt" (no '/', index -1 + 1 = 0) stays "a.txt".
                cAzureBlobObject.SetName(strName.TrimEnd('/').Substring(strName.TrimEnd('/').LastIndexOf('/') + 1));
                // This default id is replaced by the version id when the listing includes
                // versions.
                cAzureBlobObject.SetId(strStorageAccountName + "/" + strContainerName + "/" + strName);
                if (item.Name == "BlobPrefix")
                {
                    cAzureBlobObject.SetTypeString("Folder");
                }
                else
                {
                    cAzureBlobObject.SetTypeString("File");
                    if (item.Element("VersionId") != null)
                        cAzureBlobObject.SetId(item.Element("VersionId").Value);
                    XElement properties = item.Element("Properties");
                    cAzureBlobObject.SetSize(Convert.ToInt64(properties.Element("Content-Length").Value));
                    // Last-Modified is parsed with the invariant culture so the RFC 1123 text
                    // parses the same on any machine locale.
                    cAzureBlobObject.SetLastModification(DateTime.Parse(properties.Element("Last-Modified").Value, CultureInfo.InvariantCulture));
                }
                lstObjects.Add(cAzureBlobObject);
            }
            // The caller passes this value back in to fetch the next page.
            rstrNextMarker = (string)root.Element("NextMarker") ?? "";
            return lstObjects;
        }
    }
}
