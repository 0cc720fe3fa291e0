// Stands in for Azure AD's client-credentials token endpoint, Azure Resource Manager's storage-account list and the Azure
// Blob service, as AzureBlobImplementation calls them (hosts set by AZURE_LOGIN_HOST_URL = http://127.0.0.1:<port>/azure/login/,
// AZURE_MANAGEMENT_HOST_URL = .../azure/management/, AZURE_BLOB_HOST_URL = .../azure/blob/{0}/).
// Data under <data>/azure/: credentials.json = [{"tenantId","clientId","clientSecret","subscriptionId"}];
// subscriptions/<subscription>/<account>/<container>/<blob name as folders and file>; earlier versions of a blob in
// <account>/$versions/<container>/<blob name>/<version id>; uncommitted blocks in <account>/$blocks/...; tokens/<token>.
// A version id is the last-write time (UTC) of its file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace CloudServer
{
    public static class Azure
    {
        private const string VersionsFolder = "$versions";
        private const string BlocksFolder = "$blocks";

        public static bool Serve(HttpListenerContext context, string strDataFolder)
        {
            string strPath = context.Request.Url.AbsolutePath;
            if (!strPath.StartsWith("/azure/"))
                return false;
            string strAzureFolder = Path.Combine(strDataFolder, "azure");
            string[] segments = strPath.Substring("/azure/".Length).Split('/').Select(Uri.UnescapeDataString).ToArray();
            if (segments[0] == "login")
                Token(context, strAzureFolder, segments);
            else if (segments[0] == "management")
                StorageAccounts(context, strAzureFolder, segments);
            else if (segments[0] == "blob")
                Blob(context, strAzureFolder, segments);
            else
                return false;
            return true;
        }

        // POST login/<tenant>/oauth2/token, form client_id, client_secret, grant_type=client_credentials, resource.
        private static void Token(HttpListenerContext context, string strAzureFolder, string[] segments)
        {
            Dictionary<string, string> form = Program.ReadBody(context.Request).Split('&').Where(s => s.Contains("="))
                .ToDictionary(s => Uri.UnescapeDataString(s.Substring(0, s.IndexOf('=')).Replace('+', ' ')), s => Uri.UnescapeDataString(s.Substring(s.IndexOf('=') + 1).Replace('+', ' ')));
            string strTenant = segments[1];
            string strClient = form.ContainsKey("client_id") ? form["client_id"] : "";
            JObject credential = Credentials(strAzureFolder).FirstOrDefault(c => (string)c["tenantId"] == strTenant && (string)c["clientId"] == strClient);
            string strError = null;
            if (!Credentials(strAzureFolder).Any(c => (string)c["tenantId"] == strTenant))
                strError = "AADSTS90002: Specified tenant identifier '" + strTenant + "' is neither a valid DNS name, nor a valid external domain.";
            else if (credential == null)
                strError = "AADSTS700016: Application with identifier '" + strClient + "' was not found in the directory '" + strTenant + "'.";
            else if (!form.ContainsKey("client_secret") || (string)credential["clientSecret"] != form["client_secret"])
                strError = "AADSTS7000215: Invalid client secret provided. Ensure the secret being sent in the request is the client secret value, not the client secret ID.";
            else if (!form.ContainsKey("grant_type") || form["grant_type"] != "client_credentials" || !form.ContainsKey("resource"))
                strError = "AADSTS900144: The request body must contain the parameters 'grant_type' (client_credentials) and 'resource'.";
            if (strError != null)
            {
                // Every refusal here is a 400 with error invalid_request, whereas Azure AD answers
                // a wrong client secret with 401 and invalid_client.
                Program.Reply(context, 400, "application/json", new JObject { ["error"] = "invalid_request", ["error_description"] = strError }.ToString());
                return;
            }
            // The access token is a random hex string kept as a file, not a signed JWT as Azure AD
            // issues, so a client cannot read claims from it.
            string strToken = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Path.Combine(strAzureFolder, "tokens"));
            File.WriteAllText(Path.Combine(strAzureFolder, "tokens", strToken), new JObject { ["clientId"] = strClient, ["tenantId"] = strTenant, ["resource"] = form["resource"], ["expires"] = DateTime.UtcNow.AddHours(1) }.ToString());
            Program.Reply(context, 200, "application/json", new JObject { ["token_type"] = "Bearer", ["expires_in"] = "3599", ["resource"] = form["resource"], ["access_token"] = strToken }.ToString());
        }

        // GET management/subscriptions/<subscription>/providers/Microsoft.Storage/storageAccounts
        private static void StorageAccounts(HttpListenerContext context, string strAzureFolder, string[] segments)
        {
            JObject credential = Authorize(context, strAzureFolder, "https://management.azure.com/");
            if (credential == null)
            {
                Program.Reply(context, 401, "application/json", new JObject { ["error"] = new JObject { ["code"] = "InvalidAuthenticationToken", ["message"] = "The access token is invalid." } }.ToString());
                return;
            }
            string strSubscription = segments[2];
            // The api-version query parameter is not checked, unlike Azure Resource Manager, which
            // refuses a request without it.
            if (segments.Length != 6 || segments[1] != "subscriptions" || segments[5] != "storageAccounts" || (string)credential["subscriptionId"] != strSubscription)
            {
                Program.Reply(context, 403, "application/json", new JObject { ["error"] = new JObject { ["code"] = "AuthorizationFailed", ["message"] = "The client does not have authorization to perform action over scope '/subscriptions/" + strSubscription + "'." } }.ToString());
                return;
            }
            string strFolder = Path.Combine(strAzureFolder, "subscriptions", strSubscription);
            JArray accounts = new JArray();
            if (Directory.Exists(strFolder))
            {
                foreach (string strAccount in Directory.GetDirectories(strFolder).Select(Path.GetFileName).OrderBy(s => s, StringComparer.Ordinal))
                    accounts.Add(new JObject { ["id"] = "/subscriptions/" + strSubscription + "/providers/Microsoft.Storage/storageAccounts/" + strAccount, ["name"] = strAccount, ["type"] = "Microsoft.Storage/storageAccounts" });
            }
            Program.Reply(context, 200, "application/json", new JObject { ["value"] = accounts }.ToString());
        }

        // blob/<account>/[<container>[/<blob name>]]
        private static void Blob(HttpListenerContext context, string strAzureFolder, string[] segments)
        {
            HttpListenerRequest request = context.Request;
            JObject credential = Authorize(context, strAzureFolder, "https://storage.azure.com/");
            if (credential == null)
            {
                Error(context, 401, "InvalidAuthenticationInfo", "Authentication information is not given in the correct format or the token is not valid.");
                return;
            }
            // Any valid storage token reaches every account folder of its subscription and may do
            // every operation below, whereas Azure also requires a data role assignment and an
            // x-ms-version header on bearer-token requests.
            string strAccountFolder = Path.Combine(strAzureFolder, "subscriptions", (string)credential["subscriptionId"], segments[1]);
            if (!Directory.Exists(strAccountFolder))
            {
                Error(context, 403, "AuthorizationPermissionMismatch", "This request is not authorized to perform this operation using this permission.");
                return;
            }
            string strContainer = segments.Length > 2 ? segments[2] : "";
            string strBlobName = string.Join("/", segments.Skip(3));
            string strContainerFolder = Path.Combine(strAccountFolder, strContainer);
            string strComp = request.QueryString["comp"];
            if (strContainer == "" && request.HttpMethod == "GET" && strComp == "list")
            {
                XElement containers = new XElement("Containers", Directory.GetDirectories(strAccountFolder).Select(Path.GetFileName).Where(s => !s.StartsWith("$"))
                    .OrderBy(s => s, StringComparer.Ordinal).Select(s => new XElement("Container", new XElement("Name", s), new XElement("Properties", new XElement("Last-Modified", Directory.GetLastWriteTimeUtc(Path.Combine(strAccountFolder, s)).ToString("R"))))));
                Program.Reply(context, 200, "application/xml", new XElement("EnumerationResults", containers, new XElement("NextMarker")).ToString());
            }
            else if (strBlobName == "" && request.HttpMethod == "PUT" && request.QueryString["restype"] == "container")
            {
                if (Directory.Exists(strContainerFolder))
                {
                    Error(context, 409, "ContainerAlreadyExists", "The specified container already exists.");
                    return;
                }
                // Any name is accepted for a container, where Azure requires 3 to 63 lowercase
                // letters, digits and hyphens.
                Directory.CreateDirectory(strContainerFolder);
                Program.Reply(context, 201, "text/plain", "");
            }
            else if (!Directory.Exists(strContainerFolder))
            {
                Error(context, 404, "ContainerNotFound", "The specified container does not exist.");
            }
            else if (strBlobName == "" && request.HttpMethod == "GET" && strComp == "list")
            {
                ListBlobs(context, strAccountFolder, strContainer);
            }
            else if (strBlobName != "" && request.HttpMethod == "GET")
            {
                ReadBlob(context, strAccountFolder, strContainer, strBlobName);
            }
            else if (strBlobName != "" && request.HttpMethod == "PUT" && strComp == "block")
            {
                string strBlocksFolder = Path.Combine(strAccountFolder, BlocksFolder, strContainer, strBlobName);
                Directory.CreateDirectory(strBlocksFolder);
                using (FileStream file = File.Create(Path.Combine(strBlocksFolder, Uri.EscapeDataString(request.QueryString["blockid"]))))
                    request.InputStream.CopyTo(file);
                Program.Reply(context, 201, "text/plain", "");
            }
            else if (strBlobName != "" && request.HttpMethod == "PUT" && strComp == "blocklist")
            {
                string strBlocksFolder = Path.Combine(strAccountFolder, BlocksFolder, strContainer, strBlobName);
                // Every child element of the list is read as an uncommitted block id, whatever its
                // name, whereas Azure also lets Committed or Latest elements point at blocks
                // already in the blob.
                List<string> blockFiles = XDocument.Parse(Program.ReadBody(request)).Root.Elements().Select(e => Path.Combine(strBlocksFolder, Uri.EscapeDataString(e.Value))).ToList();
                if (!blockFiles.All(File.Exists))
                {
                    Error(context, 400, "InvalidBlockList", "The specified block list is invalid.");
                    return;
                }
                string strTempFile = Path.Combine(strAccountFolder, BlocksFolder, Guid.NewGuid().ToString("N"));
                using (FileStream file = File.Create(strTempFile))
                {
                    foreach (string strBlockFile in blockFiles)
                        using (FileStream block = File.OpenRead(strBlockFile))
                            block.CopyTo(file);
                }
                WriteBlob(strAccountFolder, strContainer, strBlobName, strTempFile);
                Directory.Delete(strBlocksFolder, true);
                Program.Reply(context, 201, "text/plain", "");
            }
            else if (strBlobName != "" && request.HttpMethod == "PUT" && strComp == null && request.Headers["x-ms-blob-type"] == "BlockBlob")
            {
                string strTempFile = Path.Combine(strAccountFolder, BlocksFolder, Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(Path.GetDirectoryName(strTempFile));
                using (FileStream file = File.Create(strTempFile))
                    request.InputStream.CopyTo(file);
                WriteBlob(strAccountFolder, strContainer, strBlobName, strTempFile);
                Program.Reply(context, 201, "text/plain", "");
            }
            else
            {
                Error(context, 400, "UnsupportedHttpVerb", "The resource doesn't support the specified request.");
            }
        }

        // The new content becomes the blob; the content it replaces is kept as a version.
        private static void WriteBlob(string strAccountFolder, string strContainer, string strBlobName, string strNewFile)
        {
            // A version is kept on every overwrite, while Azure keeps versions only when blob
            // versioning is enabled on the account.
            string strBlobFile = Path.Combine(strAccountFolder, strContainer, strBlobName);
            Directory.CreateDirectory(Path.GetDirectoryName(strBlobFile));
            if (File.Exists(strBlobFile))
            {
                string strVersionsFolder = Path.Combine(strAccountFolder, VersionsFolder, strContainer, strBlobName);
                Directory.CreateDirectory(strVersionsFolder);
                File.Move(strBlobFile, Path.Combine(strVersionsFolder, VersionId(strBlobFile)));
            }
            File.Move(strNewFile, strBlobFile);
            File.SetLastWriteTimeUtc(strBlobFile, DateTime.UtcNow);
        }

        private static string VersionId(string strFile)
        {
            return File.GetLastWriteTimeUtc(strFile).ToString("yyyy-MM-ddTHH:mm:ss.fffffffZ");
        }

        // prefix, delimiter, marker (the first name of the page), include=versions; 5000 entries a page.
        private static void ListBlobs(HttpListenerContext context, string strAccountFolder, string strContainer)
        {
            string strContainerFolder = Path.Combine(strAccountFolder, strContainer);
            string strPrefix = context.Request.QueryString["prefix"] ?? "";
            string strDelimiter = context.Request.QueryString["delimiter"] ?? "";
            string strMarker = context.Request.QueryString["marker"] ?? "";
            bool bVersions = (context.Request.QueryString["include"] ?? "").Split(',').Contains("versions");
            IEnumerable<string> names = Directory.GetFiles(strContainerFolder, "*", SearchOption.AllDirectories)
                .Select(f => f.Substring(strContainerFolder.Length + 1).Replace(Path.DirectorySeparatorChar, '/')).Where(n => n.StartsWith(strPrefix, StringComparison.Ordinal));
            // Each entry is a blob name or, with a delimiter, a prefix standing for the blobs below it.
            List<string> entries = names.Select(n => strDelimiter != "" && n.IndexOf(strDelimiter, strPrefix.Length, StringComparison.Ordinal) >= 0
                    ? n.Substring(0, n.IndexOf(strDelimiter, strPrefix.Length, StringComparison.Ordinal) + strDelimiter.Length) : n)
                .Distinct().OrderBy(n => n, StringComparer.Ordinal).Where(n => string.CompareOrdinal(n, strMarker) >= 0).ToList();
            XElement blobs = new XElement("Blobs");
            // The maxresults parameter is ignored, so a page always holds up to 5000 entries,
            // Azure's default and upper limit.
            foreach (string strEntry in entries.Take(5000))
            {
                string strFile = Path.Combine(strContainerFolder, strEntry);
                if (strDelimiter != "" && strEntry.EndsWith(strDelimiter) && !File.Exists(strFile))
                {
                    blobs.Add(new XElement("BlobPrefix", new XElement("Name", strEntry)));
                    continue;
                }
                List<string> versionFiles = new List<string>();
                string strVersionsFolder = Path.Combine(strAccountFolder, VersionsFolder, strContainer, strEntry);
                if (bVersions && Directory.Exists(strVersionsFolder))
                    versionFiles.AddRange(Directory.GetFiles(strVersionsFolder).OrderBy(f => f, StringComparer.Ordinal));
                versionFiles.Add(strFile);
                foreach (string strVersionFile in versionFiles)
                {
                    FileInfo info = new FileInfo(strVersionFile);
                    XElement blob = new XElement("Blob", new XElement("Name", strEntry));
                    if (bVersions)
                    {
                        blob.Add(new XElement("VersionId", strVersionFile == strFile ? VersionId(strFile) : info.Name));
                        if (strVersionFile == strFile)
                            blob.Add(new XElement("IsCurrentVersion", "true"));
                    }
                    blob.Add(new XElement("Properties", new XElement("Last-Modified", info.LastWriteTimeUtc.ToString("R")), new XElement("Content-Length", info.Length), new XElement("BlobType", "BlockBlob")));
                    blobs.Add(blob);
                }
            }
            XElement result = new XElement("EnumerationResults", new XAttribute("ContainerName", strContainer), new XElement("Prefix", strPrefix), new XElement("Marker", strMarker),
                new XElement("Delimiter", strDelimiter), blobs, new XElement("NextMarker", entries.Count > 5000 ? entries[5000] : ""));
            Program.Reply(context, 200, "application/xml", result.ToString());
        }

        // The blob or the version asked for, whole or the Range "bytes=a-b".
        private static void ReadBlob(HttpListenerContext context, string strAccountFolder, string strContainer, string strBlobName)
        {
            string strFile = Path.Combine(strAccountFolder, strContainer, strBlobName);
            string strVersionId = context.Request.QueryString["versionid"];
            if (strVersionId != null && !(File.Exists(strFile) && VersionId(strFile) == strVersionId))
                strFile = Path.Combine(strAccountFolder, VersionsFolder, strContainer, strBlobName, strVersionId);
            if (!File.Exists(strFile))
            {
                Error(context, 404, "BlobNotFound", "The specified blob does not exist.");
                return;
            }
            long lLength = new FileInfo(strFile).Length;
            long lStart = 0;
            long lEnd = lLength - 1;
            string strRange = context.Request.Headers["x-ms-range"] ?? context.Request.Headers["Range"];
            if (strRange != null)
            {
                string[] range = strRange.Substring("bytes=".Length).Split('-');
                lStart = long.Parse(range[0]);
                lEnd = range[1] == "" ? lLength - 1 : Math.Min(long.Parse(range[1]), lLength - 1);
                if (lStart >= lLength)
                {
                    Error(context, 416, "InvalidRange", "The range specified is invalid for the current size of the resource.");
                    return;
                }
                context.Response.Headers["Content-Range"] = "bytes " + lStart + "-" + lEnd + "/" + lLength;
            }
            byte[] content = new byte[lEnd - lStart + 1];
            using (FileStream file = File.OpenRead(strFile))
            {
                file.Position = lStart;
                for (int nRead = 0; nRead < content.Length;)
                    nRead += file.Read(content, nRead, content.Length - nRead);
            }
            Program.Reply(context, strRange == null ? 200 : 206, "application/octet-stream", content);
        }

        // The credential of a bearer token for the resource, or null.
        private static JObject Authorize(HttpListenerContext context, string strAzureFolder, string strResource)
        {
            string strAuthorization = context.Request.Headers["Authorization"] ?? "";
            string strToken = strAuthorization.StartsWith("Bearer ") ? strAuthorization.Substring("Bearer ".Length) : "";
            string strTokenFile = Path.Combine(strAzureFolder, "tokens", strToken);
            if (strToken == "" || strToken.Contains("/") || strToken.Contains("..") || !File.Exists(strTokenFile))
                return null;
            JObject token = JObject.Parse(File.ReadAllText(strTokenFile));
            if ((string)token["resource"] != strResource || (DateTime)token["expires"] < DateTime.UtcNow)
                return null;
            return Credentials(strAzureFolder).FirstOrDefault(c => (string)c["tenantId"] == (string)token["tenantId"] && (string)c["clientId"] == (string)token["clientId"]);
        }

        private static List<JObject> Credentials(string strAzureFolder)
        {
            string strFile = Path.Combine(strAzureFolder, "credentials.json");
            return File.Exists(strFile) ? JArray.Parse(File.ReadAllText(strFile)).Cast<JObject>().ToList() : new List<JObject>();
        }

        private static void Error(HttpListenerContext context, int nStatus, string strCode, string strMessage)
        {
            context.Response.Headers["x-ms-error-code"] = strCode;
            Program.Reply(context, nStatus, "application/xml", new XElement("Error", new XElement("Code", strCode), new XElement("Message", strMessage)).ToString());
        }
    }
}
