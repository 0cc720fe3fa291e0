// Stands in for Salesforce (an org's REST, Tooling, Analytics and Metadata SOAP APIs) at the domain URL
// the user types: serves only the requests the backup (017, 019) and the restore (021) send, from files
// under <data>/salesforce/:
//   credentials.json                      {"client_id": "...", "client_secret": "..."} of the connected app
//   tokens/<token>                        access tokens handed out
//   sobjects/<Object>/describe.json       the object's describe (name, queryable, createable, updateable,
//                                         keyPrefix, fields[], childRelationships[])
//   sobjects/<Object>/records/<Id>.json   one record (field: value)
//   sobjects/ContentVersion/files/<Id>    a ContentVersion's VersionData
//   sobjects/<Object>/images/<Id>/<Field>/<refid>   a rich-text field's image
//   tooling/<Object>/records/<Id>.json    Tooling API records (CustomField: Id, DeveloperName, TableEnumOrId,
//                                         FullName, Metadata)
//   metadata/<Type>/<fullName>.xml        one component, <Type xmlns="http://soap.sforce.com/2006/04/metadata">…
//   analytics/reports|dashboards/<Id>.json   a report's or dashboard's analytics describe
// Records of Folder, Report and Dashboard (sobjects/…) are what the SOQL queries on them read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CloudServer
{
    public static class Salesforce
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace Meta = "http://soap.sforce.com/2006/04/metadata";
        static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";
        static readonly object Lock = new object();

        public static bool Serve(HttpListenerContext context, string strDataFolder)
        {
            string strPath = Regex.Replace(Uri.UnescapeDataString(context.Request.Url.AbsolutePath), "/+", "/").TrimEnd('/', ' ');
            if (!strPath.StartsWith("/services/"))
            {
                return false;
            }
            string strRoot = Path.Combine(strDataFolder, "salesforce");
            HttpListenerRequest request = context.Request;
            byte[] body;
            using (MemoryStream stream = new MemoryStream())
            {
                request.InputStream.CopyTo(stream);
                body = stream.ToArray();
            }
            lock (Lock)
            {
                if (strPath == "/services/oauth2/token")
                {
                    Token(context, strRoot, Encoding.UTF8.GetString(body));
                    return true;
                }
                string strAuth = request.Headers["Authorization"] ?? "";
                string strToken = strAuth.StartsWith("Bearer ") ? strAuth.Substring(7).Trim() : "";
                // Only Metadata API version 60.0 is answered here, so a SOAP call to any other
                // version is not served, unlike Salesforce, which also serves earlier versions.
                if (strPath == "/services/Soap/m/60.0")
                {
                    string strReply = MetadataApi(strRoot, Encoding.UTF8.GetString(body), strToken);
                    Program.Reply(context, strReply.Contains("soapenv:Fault") ? 500 : 200, "text/xml", strReply);
                    return true;
                }
                if (!IsToken(strRoot, strToken))
                {
                    Program.Reply(context, 401, "application/json", Errors("Session expired or invalid", "INVALID_SESSION_ID").ToString());
                    return true;
                }
                Match version = Regex.Match(strPath, "^/services/data/v[0-9.]+/(.*)$");
                if (!version.Success)
                {
                    return false;
                }
                string strRest = version.Groups[1].Value;
                if (request.HttpMethod == "POST" && strRest == "sobjects/ContentVersion" && (request.ContentType ?? "").StartsWith("multipart/"))
                {
                    Reply(context, UploadContentVersion(strRoot, request.ContentType, body));
                    return true;
                }
                string strBinary = strRest.EndsWith("/VersionData") ? Path.Combine(strRoot, "sobjects", "ContentVersion", "files", strRest.Split('/')[2]) : null;
                Match image = Regex.Match(strRest, "^sobjects/(\\w+)/(\\w+)/richTextImageFields/(\\w+)/(\\w+)$");
                if (image.Success)
                {
                    strBinary = Path.Combine(strRoot, "sobjects", image.Groups[1].Value, "images", image.Groups[2].Value, image.Groups[3].Value, image.Groups[4].Value);
                }
                if (strBinary != null)
                {
                    if (File.Exists(strBinary))
                        Program.Reply(context, 200, "application/octet-stream", File.ReadAllBytes(strBinary));
                    else
                        Reply(context, NotFound());
                    return true;
                }
                Dictionary<string, string> query = ParseQuery(request.Url.Query);
                string strBody = Encoding.UTF8.GetString(body);
                Reply(context, Handle(strRoot, request.HttpMethod, strRest, query, strBody.Length == 0 ? null : JToken.Parse(strBody)));
                return true;
            }
        }

        // One REST call below /services/data/vNN.N/, also used for the sub-requests of a composite call.
        static Tuple<int, JToken> Handle(string strRoot, string strMethod, string strRest, Dictionary<string, string> query, JToken body)
        {
            string[] parts = strRest.Split('/');
            if (strMethod == "GET" && strRest == "sobjects")
            {
                // Only the objects that have a describe.json on disk are listed, unlike
                // Salesforce, which lists every object in the org.
                JArray list = new JArray(Directory.EnumerateDirectories(Path.Combine(strRoot, "sobjects")).OrderBy(x => x, StringComparer.Ordinal).Where(x => File.Exists(Path.Combine(x, "describe.json")))
                    .Select(x => ReadJson(Path.Combine(x, "describe.json"))).Select(d => new JObject { ["name"] = d["name"], ["queryable"] = d["queryable"], ["createable"] = d["createable"], ["updateable"] = d["updateable"] }));
                return Ok(new JObject { ["encoding"] = "UTF-8", ["maxBatchSize"] = 200, ["sobjects"] = list });
            }
            if (strMethod == "GET" && parts.Length == 3 && parts[0] == "sobjects" && parts[2] == "describe")
            {
                JObject describe = Describe(strRoot, parts[1]);
                return describe == null ? NotFound() : Ok(describe);
            }
            if (parts[0] == "query" || (parts[0] == "tooling" && parts.Length > 1 && parts[1] == "query"))
            {
                string strStore = parts[0] == "tooling" ? "tooling" : "sobjects";
                string strLocator = parts.Length > (parts[0] == "tooling" ? 2 : 1) ? parts.Last() : null;
                string strSoql = strLocator == null ? query["q"] : Encoding.UTF8.GetString(Convert.FromBase64String(strLocator.Substring(0, strLocator.LastIndexOf('-')).Replace('_', '/')));
                int nStart = strLocator == null ? 0 : int.Parse(strLocator.Substring(strLocator.LastIndexOf('-') + 1));
                return Query(strRoot, strStore, strSoql, nStart);
            }
            if (strMethod == "POST" && strRest == "composite")
            {
                JArray responses = new JArray();
                // Sub-requests run in order with no cap on their count, and @{referenceId.field}
                // references in later URLs or bodies are left as they are, unlike Salesforce,
                // which resolves them and allows at most 25 sub-requests.
                foreach (JObject sub in (JArray)body["compositeRequest"])
                {
                    string strUrl = Regex.Replace((string)sub["url"], "^/services/data/v[0-9.]+/", "");
                    Tuple<int, JToken> result = Handle(strRoot, (string)sub["method"], strUrl, new Dictionary<string, string>(), sub["body"]);
                    responses.Add(new JObject { ["body"] = result.Item2, ["httpHeaders"] = new JObject(), ["httpStatusCode"] = result.Item1, ["referenceId"] = sub["referenceId"] });
                }
                return Ok(new JObject { ["compositeResponse"] = responses });
            }
            if (strMethod == "POST" && parts.Length == 3 && parts[0] == "composite" && parts[1] == "sobjects")
            {
                string strObject = parts[2].Trim();
                JArray fields = (JArray)body["fields"];
                return Ok(new JArray(body["ids"].Select(id => ReadRecord(strRoot, "sobjects", strObject, (string)id)).Select(r => r == null ? null : Project(strRoot, "sobjects", strObject, r, fields.Select(f => (string)f).ToList()))));
            }
            if ((strMethod == "POST" || strMethod == "PATCH") && strRest == "composite/sobjects")
            {
                bool bAllOrNone = (bool?)body["allOrNone"] ?? false;
                List<JObject> records = body["records"].Cast<JObject>().ToList();
                List<Tuple<int, JToken>> results = records.Select(r => Save(strRoot, "sobjects", (string)r["attributes"]["type"], r, strMethod == "PATCH" ? (string)r["Id"] : null)).ToList();
                // With allOrNone, records that did save still report success true here, while
                // Salesforce reports them as failed with ALL_OR_NONE_OPERATION_ROLLED_BACK; the
                // 200-record cap Salesforce puts on this call is not checked either.
                if (bAllOrNone && results.Any(x => x.Item1 >= 400))
                {
                    for (int i = 0; i < records.Count; i++)
                    {
                        if (results[i].Item1 < 400)
                            File.Delete(RecordPath(strRoot, "sobjects", (string)records[i]["attributes"]["type"], (string)results[i].Item2["id"]));
                    }
                }
                return Ok(new JArray(results.Select(x => x.Item1 < 400 ? new JObject { ["id"] = x.Item2["id"], ["success"] = true, ["errors"] = new JArray() } : new JObject { ["id"] = null, ["success"] = false, ["errors"] = x.Item2 })));
            }
            if (strMethod == "POST" && parts.Length == 2 && parts[0] == "sobjects")
            {
                return Save(strRoot, "sobjects", parts[1], (JObject)body, null);
            }
            if (strMethod == "PATCH" && (parts.Length == 3 && parts[0] == "sobjects" || parts.Length == 4 && parts[0] == "tooling"))
            {
                Tuple<int, JToken> saved = Save(strRoot, parts[0], parts[parts.Length - 2], (JObject)body, parts[parts.Length - 1]);
                return saved.Item1 < 400 ? Tuple.Create(204, (JToken)null) : saved;
            }
            if (strMethod == "GET" && parts.Length == 4 && parts[0] == "tooling")
            {
                JObject record = ReadRecord(strRoot, "tooling", parts[2], parts[3]);
                return record == null ? NotFound() : Ok(record);
            }
            if (parts[0] == "analytics" && parts.Length >= 2)
            {
                return Analytics(strRoot, strMethod, parts, body);
            }
            return NotFound();
        }

        // SOQL in the shapes the code sends: SELECT fields|FIELDS(ALL)|count() FROM X [WHERE f = 'v' | f IN ('v',…)] [LIMIT n] [OFFSET n].
        static Tuple<int, JToken> Query(string strRoot, string strStore, string strSoql, int nStart)
        {
            Match soql = Regex.Match(strSoql, @"^\s*select\s+(?<fields>.+?)\s+from\s+(?<object>\w+)(\s+where\s+(?<field>\w+)\s*(?<op>=|in)\s*(?<value>\(.*\)|'(?:[^'\\]|\\.)*'))?(\s+limit\s+(?<limit>\d+))?(\s+offset\s+(?<offset>\d+))?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!soql.Success)
            {
                return Fail(400, "unexpected token: " + strSoql, "MALFORMED_QUERY");
            }
            string strObject = soql.Groups["object"].Value;
            List<JObject> records;
            if (strObject.Equals("EntityDefinition", StringComparison.OrdinalIgnoreCase))
            {
                records = Directory.EnumerateDirectories(Path.Combine(strRoot, "sobjects")).Select(x => Describe(strRoot, Path.GetFileName(x))).Where(x => x != null)
                    .Select(d => new JObject { ["QualifiedApiName"] = d["name"], ["DurableId"] = d["durableId"] ?? d["name"] }).ToList();
            }
            else if (strStore == "tooling" || Directory.Exists(Path.Combine(strRoot, strStore, strObject)))
            {
                records = Directory.Exists(Path.Combine(strRoot, strStore, strObject, "records")) ? Directory.EnumerateFiles(Path.Combine(strRoot, strStore, strObject, "records"), "*.json").OrderBy(x => x, StringComparer.Ordinal).Select(ReadJson).ToList() : new List<JObject>();
            }
            else
            {
                return Fail(400, "sObject type '" + strObject + "' is not supported.", "INVALID_TYPE");
            }
            if (soql.Groups["field"].Success)
            {
                List<string> values = Regex.Matches(soql.Groups["value"].Value, @"'((?:[^'\\]|\\.)*)'").Cast<Match>().Select(m => Regex.Replace(m.Groups[1].Value, @"\\(.)", "$1")).ToList();
                string strField = soql.Groups["field"].Value;
                records = records.Where(r => values.Any(v => string.Equals(Value(r, strField)?.ToString(), v, StringComparison.OrdinalIgnoreCase))).ToList();
            }
            int nOffset = soql.Groups["offset"].Success ? int.Parse(soql.Groups["offset"].Value) : 0;
            records = records.Skip(nOffset).Take(soql.Groups["limit"].Success ? int.Parse(soql.Groups["limit"].Value) : int.MaxValue).ToList();
            string strFields = soql.Groups["fields"].Value.Trim();
            if (strFields.Equals("count()", StringComparison.OrdinalIgnoreCase))
            {
                return Ok(new JObject { ["totalSize"] = records.Count, ["done"] = true, ["records"] = new JArray() });
            }
            List<string> fields = strFields.Equals("FIELDS(ALL)", StringComparison.OrdinalIgnoreCase) ? null : strFields.Split(',').Select(x => x.Trim()).ToList();
            const int nBatch = 2000;
            JObject result = new JObject { ["totalSize"] = records.Count, ["done"] = nStart + nBatch >= records.Count };
            if (nStart + nBatch < records.Count)
            {
                result["nextRecordsUrl"] = "/services/data/v60.0/" + (strStore == "tooling" ? "tooling/" : "") + "query/" + Convert.ToBase64String(Encoding.UTF8.GetBytes(strSoql)).Replace('/', '_') + "-" + (nStart + nBatch);
            }
            result["records"] = new JArray(records.Skip(nStart).Take(nBatch).Select(r => Project(strRoot, strStore, strObject, r, fields)));
            return Ok(result);
        }

        // The record as the API returns it: attributes, then the asked fields (all fields of the describe for null).
        static JObject Project(string strRoot, string strStore, string strObject, JObject record, List<string> fields)
        {
            JObject describe = Describe(strRoot, strObject);
            List<string> names = describe != null ? describe["fields"].Select(f => (string)f["name"]).ToList() : record.Properties().Select(p => p.Name).ToList();
            JObject result = new JObject { ["attributes"] = new JObject { ["type"] = strObject, ["url"] = "/services/data/v60.0/" + (strStore == "tooling" ? "tooling/" : "") + "sobjects/" + strObject + "/" + record["Id"] } };
            foreach (string strField in fields ?? names)
            {
                // A field that is missing from the record comes back as null, and a dotted
                // relationship name is looked up as one property name; Salesforce rejects an
                // unknown field with INVALID_FIELD and returns a relationship as a nested record.
                result[names.FirstOrDefault(n => n.Equals(strField, StringComparison.OrdinalIgnoreCase)) ?? strField] = Value(record, strField)?.DeepClone();
            }
            return result;
        }

        // Creates (strId null) or updates a record; fields must be in the describe when there is one.
        static Tuple<int, JToken> Save(string strRoot, string strStore, string strObject, JObject body, string strId)
        {
            JObject describe = Describe(strRoot, strObject);
            JObject record = strId == null ? new JObject() : ReadRecord(strRoot, strStore, strObject, strId);
            if (record == null)
            {
                return Fail(404, "entity is deleted or does not exist: " + strId, "ENTITY_IS_DELETED");
            }
            foreach (JProperty property in body.Properties().Where(p => p.Name != "attributes" && p.Name != "Id"))
            {
                // Only the field's presence in the describe is checked, not its createable,
                // updateable or required flags, unlike Salesforce, which rejects writes to
                // read-only fields and creates that leave out required fields.
                if (describe != null && !describe["fields"].Any(f => ((string)f["name"]).Equals(property.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    return Fail(400, "No such column '" + property.Name + "' on sobject of type " + strObject, "INVALID_FIELD");
                }
                record[property.Name] = property.Value.DeepClone();
            }
            if (strObject == "Folder" && strId == null && Directory.Exists(Path.Combine(strRoot, strStore, "Folder", "records"))
                && Directory.EnumerateFiles(Path.Combine(strRoot, strStore, "Folder", "records")).Select(ReadJson).Any(f => (string)f["DeveloperName"] == (string)record["DeveloperName"]))
            {
                return Fail(400, "The name is already in use: " + record["DeveloperName"], "DUPLICATE_DEVELOPER_NAME");
            }
            // The new Id is 18 characters long, but its last three characters are random hex, not
            // the case checksum Salesforce derives from the first fifteen.
            record["Id"] = strId ?? NewId(describe);
            WriteRecord(strRoot, strStore, strObject, record);
            return Tuple.Create(strId == null ? 201 : 200, (JToken)new JObject { ["id"] = record["Id"], ["success"] = true, ["errors"] = new JArray() });
        }

        // multipart/form-data with entity_content (the ContentVersion's fields) and VersionData (the file).
        static Tuple<int, JToken> UploadContentVersion(string strRoot, string strContentType, byte[] body)
        {
            string strBoundary = "--" + Regex.Match(strContentType, "boundary=\"?([^\";]+)\"?").Groups[1].Value;
            string strText = Encoding.GetEncoding("ISO-8859-1").GetString(body);
            JObject fields = null;
            byte[] file = null;
            foreach (string strPart in strText.Split(new[] { strBoundary }, StringSplitOptions.None))
            {
                int nHeaderEnd = strPart.IndexOf("\r\n\r\n");
                if (nHeaderEnd < 0)
                {
                    continue;
                }
                string strName = Regex.Match(strPart.Substring(0, nHeaderEnd), "name=\"?([^\";\r\n]+)\"?").Groups[1].Value;
                string strContent = strPart.Substring(nHeaderEnd + 4, strPart.Length - nHeaderEnd - 4 - (strPart.EndsWith("\r\n") ? 2 : 0));
                byte[] content = Encoding.GetEncoding("ISO-8859-1").GetBytes(strContent);
                if (strName == "entity_content")
                    fields = JObject.Parse(Encoding.UTF8.GetString(content));
                else if (strName == "VersionData")
                    file = content;
            }
            if (fields == null || file == null)
            {
                return Fail(400, "Multipart message must include entity_content and VersionData", "INVALID_MULTIPART_REQUEST");
            }
            Tuple<int, JToken> saved = Save(strRoot, "sobjects", "ContentVersion", fields, null);
            if (saved.Item1 < 400)
            {
                string strId = (string)saved.Item2["id"];
                JObject record = ReadRecord(strRoot, "sobjects", "ContentVersion", strId);
                // Salesforce creates a separate ContentDocument with its own Id, while here the Id
                // is only 069 followed by the version Id's tail, and no ContentDocument record is
                // written.
                record["ContentDocumentId"] = record["ContentDocumentId"] ?? "069" + strId.Substring(3);
                record["VersionData"] = "/services/data/v60.0/sobjects/ContentVersion/" + strId + "/VersionData";
                record["IsLatest"] = true;
                record["ContentSize"] = file.Length;
                WriteRecord(strRoot, "sobjects", "ContentVersion", record);
                Directory.CreateDirectory(Path.Combine(strRoot, "sobjects", "ContentVersion", "files"));
                File.WriteAllBytes(Path.Combine(strRoot, "sobjects", "ContentVersion", "files", strId), file);
            }
            return saved;
        }

        // analytics/reports|dashboards: POST creates one in the folder it names, GET …/{Id}/describe reads it.
        static Tuple<int, JToken> Analytics(string strRoot, string strMethod, string[] parts, JToken body)
        {
            string strKind = parts[1];
            bool bReport = strKind == "reports";
            string strFolder = Path.Combine(strRoot, "analytics", strKind);
            if (strMethod == "GET" && parts.Length == 4 && parts[3] == "describe")
            {
                string strFile = Path.Combine(strFolder, parts[2] + ".json");
                return File.Exists(strFile) ? Ok(ReadJson(strFile)) : Fail(404, "The item you requested was not found.", "NOT_FOUND");
            }
            if (strMethod == "POST" && parts.Length == 2)
            {
                JObject item = (JObject)body;
                JObject header = bReport ? (JObject)item["reportMetadata"] : item;
                JObject folder = ReadRecord(strRoot, "sobjects", "Folder", (string)header["folderId"]);
                if (folder == null)
                {
                    return Fail(400, "The folder ID " + header["folderId"] + " is invalid.", "BAD_REQUEST");
                }
                string strId = (bReport ? "00O" : "01Z") + NewId(null).Substring(3);
                header["id"] = strId;
                Directory.CreateDirectory(strFolder);
                File.WriteAllText(Path.Combine(strFolder, strId + ".json"), item.ToString());
                JObject record = bReport
                    ? new JObject { ["Id"] = strId, ["OwnerId"] = folder["Id"], ["FolderName"] = folder["Name"], ["Name"] = header["name"], ["DeveloperName"] = header["developerName"], ["Format"] = header["reportFormat"], ["Description"] = header["description"] }
                    : new JObject { ["Id"] = strId, ["FolderId"] = folder["Id"], ["FolderName"] = folder["Name"], ["Title"] = header["name"], ["DeveloperName"] = header["developerName"], ["Description"] = header["description"] };
                WriteRecord(strRoot, "sobjects", bReport ? "Report" : "Dashboard", record);
                return Ok(item);
            }
            return NotFound();
        }

        // Metadata API (SOAP): describeMetadata, listMetadata, readMetadata, upsertMetadata over metadata/<Type>/<fullName>.xml.
        static string MetadataApi(string strRoot, string strBody, string strBearer)
        {
            XDocument request = XDocument.Parse(strBody);
            XElement call = request.Root.Element(Soap + "Body").Elements().First();
            XElement response = new XElement(Meta + (call.Name.LocalName + "Response"));
            string strMetadata = Path.Combine(strRoot, "metadata");
            if (!IsToken(strRoot, (string)request.Descendants(Meta + "sessionId").FirstOrDefault() ?? strBearer))
            {
                response = new XElement(Soap + "Fault", new XElement("faultcode", "sf:INVALID_SESSION_ID"), new XElement("faultstring", "INVALID_SESSION_ID: Invalid Session ID found in SessionHeader"));
            }
            else if (call.Name.LocalName == "describeMetadata")
            {
                IEnumerable<XElement> types = (Directory.Exists(strMetadata) ? Directory.EnumerateDirectories(strMetadata).Select(Path.GetFileName) : new string[0]).OrderBy(x => x, StringComparer.Ordinal)
                    .Select(x => MetadataObject(x.ToLowerInvariant(), false, x)).Concat(new[] { MetadataObject("reports", true, "Report"), MetadataObject("dashboards", true, "Dashboard") });
                response.Add(new XElement(Meta + "result", types, new XElement(Meta + "organizationNamespace"), new XElement(Meta + "partialSaveAllowed", "true"), new XElement(Meta + "testRequired", "false")));
            }
            else if (call.Name.LocalName == "listMetadata")
            {
                // Only each query's type is read and the folder a Report or Dashboard query names
                // is ignored, so every stored component of that type is listed, unlike Salesforce,
                // which lists only the ones in that folder.
                foreach (string strType in call.Elements(Meta + "queries").Select(q => (string)q.Element(Meta + "type")))
                {
                    string strTypeFolder = Path.Combine(strMetadata, strType);
                    foreach (string strFile in Directory.Exists(strTypeFolder) ? Directory.EnumerateFiles(strTypeFolder, "*.xml").OrderBy(x => x, StringComparer.Ordinal) : Enumerable.Empty<string>())
                    {
                        response.Add(new XElement(Meta + "result", new XElement(Meta + "fullName", (string)XElement.Load(strFile).Element(Meta + "fullName")), new XElement(Meta + "type", strType)));
                    }
                }
            }
            else if (call.Name.LocalName == "readMetadata")
            {
                string strType = (string)call.Element(Meta + "type");
                XElement result = new XElement(Meta + "result");
                foreach (string strFullName in call.Elements(Meta + "fullNames").Select(x => (string)x))
                {
                    string strFile = MetadataFile(strMetadata, strType, strFullName);
                    result.Add(File.Exists(strFile) ? new XElement(Meta + "records", new XAttribute(Xsi + "type", strType), XElement.Load(strFile).Elements()) : new XElement(Meta + "records", new XAttribute(Xsi + "nil", "true")));
                }
                response.Add(result);
            }
            else if (call.Name.LocalName == "upsertMetadata")
            {
                // Any number of components with any content are stored as given, whereas
                // Salesforce accepts at most ten per call and validates each one.
                foreach (XElement metadata in call.Elements(Meta + "metadata"))
                {
                    string strType = ((string)metadata.Attribute(Xsi + "type") ?? "").Split(':').Last();
                    string strFullName = (string)metadata.Element(Meta + "fullName");
                    XElement result = new XElement(Meta + "result");
                    if (string.IsNullOrEmpty(strType) || string.IsNullOrEmpty(strFullName))
                    {
                        result.Add(new XElement(Meta + "created", "false"), new XElement(Meta + "errors", new XElement(Meta + "message", "Must specify a non-blank fullName and type"), new XElement(Meta + "statusCode", "FIELD_INTEGRITY_EXCEPTION")), new XElement(Meta + "fullName", strFullName), new XElement(Meta + "success", "false"));
                    }
                    else
                    {
                        string strFile = MetadataFile(strMetadata, strType, strFullName);
                        bool bCreated = !File.Exists(strFile);
                        Directory.CreateDirectory(Path.GetDirectoryName(strFile));
                        new XElement(Meta + strType, metadata.Elements()).Save(strFile);
                        result.Add(new XElement(Meta + "created", bCreated ? "true" : "false"), new XElement(Meta + "fullName", strFullName), new XElement(Meta + "success", "true"));
                    }
                    response.Add(result);
                }
            }
            XElement envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soapenv", Soap), new XAttribute("xmlns", Meta), new XAttribute(XNamespace.Xmlns + "xsi", Xsi), new XElement(Soap + "Body", response));
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + envelope.ToString(SaveOptions.DisableFormatting);
        }

        static XElement MetadataObject(string strDirectory, bool bInFolder, string strXmlName)
        {
            return new XElement(Meta + "metadataObjects", new XElement(Meta + "directoryName", strDirectory), new XElement(Meta + "inFolder", bInFolder ? "true" : "false"), new XElement(Meta + "metaFile", "false"), new XElement(Meta + "xmlName", strXmlName));
        }

        static string MetadataFile(string strMetadata, string strType, string strFullName)
        {
            return Path.Combine(strMetadata, strType, string.Concat(strFullName.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c)) + ".xml");
        }

        // client_credentials grant against credentials.json; errors as Salesforce words them.
        static void Token(HttpListenerContext context, string strRoot, string strForm)
        {
            Dictionary<string, string> form = ParseQuery(strForm);
            JObject credentials = ReadJson(Path.Combine(strRoot, "credentials.json"));
            string strError = null;
            if (!form.TryGetValue("grant_type", out string strGrant) || strGrant != "client_credentials")
                strError = "unsupported_grant_type";
            else if (!form.TryGetValue("client_id", out string strId) || strId != (string)credentials["client_id"])
                strError = "invalid_client_id";
            else if (!form.TryGetValue("client_secret", out string strSecret) || strSecret != (string)credentials["client_secret"])
                strError = "invalid_client";
            if (strError != null)
            {
                Program.Reply(context, 400, "application/json", new JObject { ["error"] = strError, ["error_description"] = strError == "invalid_client" ? "invalid client credentials" : strError == "invalid_client_id" ? "client identifier invalid" : "grant type not supported" }.ToString());
                return;
            }
            string strToken = "00D" + Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Path.Combine(strRoot, "tokens"));
            // Tokens are never expired or revoked here, unlike Salesforce sessions, which time
            // out.
            File.WriteAllText(Path.Combine(strRoot, "tokens", strToken), DateTime.UtcNow.ToString("o"));
            string strBase = context.Request.Url.GetLeftPart(UriPartial.Authority);
            // The id URL names the same fixed org and user for every token handed out.
            Program.Reply(context, 200, "application/json", new JObject { ["access_token"] = strToken, ["instance_url"] = strBase, ["id"] = strBase + "/id/00D000000000001/005000000000001", ["token_type"] = "Bearer", ["issued_at"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString() }.ToString());
        }

        static bool IsToken(string strRoot, string strToken)
        {
            return Regex.IsMatch(strToken ?? "", "^[0-9A-Za-z]+$") && File.Exists(Path.Combine(strRoot, "tokens", strToken));
        }

        static JObject Describe(string strRoot, string strObject)
        {
            string strFile = Path.Combine(strRoot, "sobjects", strObject, "describe.json");
            return File.Exists(strFile) ? ReadJson(strFile) : null;
        }

        static string RecordPath(string strRoot, string strStore, string strObject, string strId)
        {
            return Path.Combine(strRoot, strStore, strObject, "records", strId + ".json");
        }

        static JObject ReadRecord(string strRoot, string strStore, string strObject, string strId)
        {
            string strFile = Regex.IsMatch(strId ?? "", "^\\w+$") ? RecordPath(strRoot, strStore, strObject, strId) : null;
            return strFile != null && File.Exists(strFile) ? ReadJson(strFile) : null;
        }

        static void WriteRecord(string strRoot, string strStore, string strObject, JObject record)
        {
            string strFile = RecordPath(strRoot, strStore, strObject, (string)record["Id"]);
            Directory.CreateDirectory(Path.GetDirectoryName(strFile));
            File.WriteAllText(strFile, record.ToString());
        }

        static string NewId(JObject describe)
        {
            return ((string)describe?["keyPrefix"] ?? "a00") + Guid.NewGuid().ToString("N").Substring(0, 15).ToUpperInvariant();
        }

        static JToken Value(JObject record, string strField)
        {
            return record.Properties().FirstOrDefault(p => p.Name.Equals(strField, StringComparison.OrdinalIgnoreCase))?.Value;
        }

        static JObject ReadJson(string strFile)
        {
            return JObject.Parse(File.ReadAllText(strFile));
        }

        static JArray Errors(string strMessage, string strCode)
        {
            return new JArray(new JObject { ["message"] = strMessage, ["errorCode"] = strCode });
        }

        static Tuple<int, JToken> Fail(int nStatus, string strMessage, string strCode)
        {
            return Tuple.Create(nStatus, (JToken)Errors(strMessage, strCode));
        }

        static Tuple<int, JToken> NotFound()
        {
            return Fail(404, "The requested resource does not exist", "NOT_FOUND");
        }

        static Tuple<int, JToken> Ok(JToken body)
        {
            return Tuple.Create(200, body);
        }

        static void Reply(HttpListenerContext context, Tuple<int, JToken> result)
        {
            Program.Reply(context, result.Item1, "application/json", result.Item2 == null ? "" : result.Item2.ToString(Formatting.None));
        }

        static Dictionary<string, string> ParseQuery(string strQuery)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (string strPair in strQuery.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int nEquals = strPair.IndexOf('=');
                string strKey = Uri.UnescapeDataString((nEquals < 0 ? strPair : strPair.Substring(0, nEquals)).Replace('+', ' '));
                values[strKey] = nEquals < 0 ? "" : Uri.UnescapeDataString(strPair.Substring(nEquals + 1).Replace('+', ' '));
            }
            return values;
        }
    }
}
