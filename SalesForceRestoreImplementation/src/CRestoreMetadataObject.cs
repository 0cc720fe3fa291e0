/*
 * Restores metadata from a backup folder into a Salesforce org over its REST and SOAP APIs, and
 * reports progress row by row through CSfRestoreHelper. StartRestore walks the selected objects
 * and hands each one to RestoreObject. For most objects, RestoreObject upserts every backed-up
 * file through CreateMetadata. For reports and dashboards, it recreates each backed-up folder with
 * CreateNewFolder and posts that folder's items with CreateReportandDashboard. Counts flow back
 * through ref parameters and a shared CRestoringProcess, whose counts, status and error text
 * become the object's row and its restore log entry. Cancellation is polled between objects, files
 * and items, so the item in flight always finishes, and exceptions are caught inside each method
 * instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using CsvHelper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using SalesforceHelper;

namespace SalesForceRestoreImplementation
{
    /// <summary>
    /// Holds no state of its own. Each method receives its connection, session path, cancellation
    /// token and progress helper as parameters.
    /// </summary>
    public class CRestoreMetadataObject
    {
        // Restoring Process
        public void StartRestore(List<ObjectInfo> SelectedObjects, CSfConnection cSfConnection, string SessionPath, string m_Sourcepath, string m_selectedbackup, CancellationToken cancellationToken, CSfRestoreHelper restoreHelper)
        {
            // Collects each object's result as it completes.
            List<CRestoringProcess> RestoringProcess = new List<CRestoringProcess>();
            string id1;
            try
            {
                // Starts as a blank result that each restored object replaces. On a cancel, the
                // zeroed fields are therefore written onto the last object's result, or onto this
                // blank one if no object ran yet.
                CRestoringProcess Process = new CRestoringProcess();
                string SourceFolderpath = Path.Combine(m_Sourcepath, m_selectedbackup);
                // Besides adding the long-path prefix, FolderLongPath creates the backup folder if
                // it does not exist.
                FolderLongPath(ref SourceFolderpath);
                foreach (ObjectInfo objectname in SelectedObjects)
                {
                    restoreHelper.UpdateRestoringObjectlabel(objectname.ObjectName);
                    // AddValue opens a row marked Processing and returns an index. Every later
                    // UpdateValue call for this object passes that index back, so all updates land
                    // on the same row.
                    int index = restoreHelper.AddValue(objectname.ObjectName, "Metadata", "", "", "", "", "", "Processing", "");
                    // Cancellation is checked before each object. An object already inside
                    // RestoreObject stops only at that method's own checks.
                    if (!cancellationToken.IsCancellationRequested)
                    {

                        // RestoreObject returns a fresh result, whose counts, status and error
                        // text fill the row. The skip column is always written as "0" here.
                        Process = RestoreObject(SourceFolderpath, "Metadata", cSfConnection, objectname.ObjectName, cancellationToken, SessionPath, restoreHelper, index);
                        restoreHelper.UpdateValue(objectname.ObjectName, "Metadata", Process.TotalCount.ToString(), Process.SucessCount.ToString(), Process.UpdateCount.ToString(), "0", Process.FailCount.ToString(), Process.status, Process.Error, index);
                        RestoringProcess.Add(Process);
                    }
                    else
                    {
                        Process.TotalCount = 0;
                        Process.SucessCount = 0;
                        Process.UpdateCount = 0;
                        Process.SkipCount = 0;
                        Process.FailCount = 0;
                        Process.status = "Cancelled by user.";
                        restoreHelper.UpdateValue(objectname.ObjectName, "Metadata", Process.TotalCount.ToString(), Process.SucessCount.ToString(), Process.UpdateCount.ToString(), "0", Process.FailCount.ToString(), Process.status, Process.Error, index);
                        // Returning here means the remaining objects never get a row. Only the
                        // object that saw the cancel is marked "Cancelled by user.".
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the loop; its message is kept only in a local and nothing is
                // logged.
                id1 = ex.Message;
            }
        }
        
        //Restore Object
        public CRestoringProcess RestoreObject(string Path, string SelectedProcess, CSfConnection cSfConnection, string ObjectName, CancellationToken cancellationToken, string SessionPath, CSfRestoreHelper restoreHelper, int RowIndex)
        {
            string id;

            // One result per call. The helpers fill it in place, and it is returned even after an
            // exception, holding whatever was set before it.
            CRestoringProcess restoringProcess = new CRestoringProcess();
            try
            {

                CRestoreDataObject dataObject = new CRestoreDataObject();
                // Reports and dashboards are read from one subfolder per backed-up folder, so they
                // take the analytics REST path instead of the SOAP upsert.
                if (ObjectName == "reports" || ObjectName == "dashboards")
                {
                    EnumerateReportAndDashboard(Path, cSfConnection, ObjectName, cancellationToken, restoringProcess, SessionPath, RowIndex, restoreHelper);
                    // For these two objects the log entry is written whatever the outcome,
                    // including a cancel.
                    dataObject.WriteRestoreLog(SessionPath, restoringProcess);
                    return restoringProcess;
                }
                // Files are read from backup/SelectedProcess/object, and StartRestore always
                // passes "Metadata" as SelectedProcess.
                string id1 = System.IO.Path.Combine(Path, SelectedProcess, ObjectName);
                // FolderLongPath creates a missing folder, so an object with no backup folder
                // yields an empty file list instead of throwing.
                FolderLongPath(ref id1);
                List<string> Enumeratefiles = Directory.EnumerateFiles(id1).ToList();

                // With no files, the counts keep their defaults, no status is set and no restore
                // log is written.
                if (Enumeratefiles.Count > 0)
                {
                    int failCount = 0;
                    int successCount = 0;
                    int UpdateCount = 0;

                    // Provisional total; it is replaced inside the loop by the running sum of
                    // outcomes.
                    restoringProcess.TotalCount = (long)(Enumeratefiles.Count);
                    restoreHelper.UpdateValue(ObjectName, "Metadata", (Enumeratefiles.Count).ToString(), "", "", "", "", "Processing", "", RowIndex);
                    foreach (string s in Enumeratefiles)
                    {
                        // CreateMetadata reports each file's outcome by incrementing successCount,
                        // UpdateCount or failCount through the ref parameters.
                        CreateMetadata(s, cSfConnection, ObjectName, restoringProcess, ref failCount, SessionPath, ref successCount, ref UpdateCount);
                        restoringProcess.FailCount = failCount;
                        // The total is recomputed from outcomes; a file that threw inside
                        // CreateMetadata counts as failed.
                        restoringProcess.TotalCount = successCount + UpdateCount + failCount;
                        // The row shows the running totals after each file, with the skip column
                        // fixed at "0".
                        restoreHelper.UpdateValue(ObjectName, "Metadata", restoringProcess.TotalCount.ToString(), successCount.ToString(), UpdateCount.ToString(), "0", failCount.ToString(), "processing", restoringProcess.Error, RowIndex);

                        // Checked after each file, so the file in flight is always finished. On a
                        // cancel the total goes back to the file count, and no restore log entry
                        // is written.
                        if (cancellationToken.IsCancellationRequested)
                        {
                            restoringProcess.bCancel = true;
                            restoringProcess.status = "Cancel by user";
                            restoringProcess.TotalCount = (long)(Enumeratefiles.Count);
                            restoringProcess.SucessCount = successCount;
                            restoringProcess.UpdateCount = UpdateCount;
                            restoringProcess.SkipCount = 0;
                            restoringProcess.FailCount = failCount;
                            return restoringProcess;
                        }

                    }

                    // Status comes from the failure count. For example, with 5 files, 5 failures
                    // give "fail", 2 failures give "partailly sucsess" and 0 failures give
                    // "success".
                    if (failCount == Enumeratefiles.Count)
                    {
                        restoringProcess.SucessCount = successCount;
                        restoringProcess.UpdateCount = UpdateCount;
                        restoringProcess.SkipCount = 0;
                        restoringProcess.FailCount = failCount;
                        restoringProcess.status = "fail";

                    }
                    else if (failCount <= Enumeratefiles.Count && failCount > 0)
                    {
                        restoringProcess.SucessCount = successCount;
                        restoringProcess.UpdateCount = UpdateCount;
                        restoringProcess.SkipCount = 0;
                        restoringProcess.FailCount = failCount;
                        restoringProcess.status = "partailly sucsess";
                    }
                    else
                    {
                        restoringProcess.SucessCount = successCount;
                        restoringProcess.UpdateCount = UpdateCount;
                        restoringProcess.SkipCount = 0;
                        restoringProcess.FailCount = failCount;
                        restoringProcess.status = "success"; 

                    }

                    // The log entry is written only when the loop finishes without a cancel.
                    dataObject.WriteRestoreLog(SessionPath, restoringProcess);
                }


            }
            catch (Exception ex)
            {
                id = ex.Message;
                // The partly filled result is still returned, so StartRestore writes whatever
                // counts it holds to the row.
                WriteErroLog(SessionPath, ex);
            }
            return restoringProcess;
        }

        // Enumerate Report And Dashboard From Folder Files
        private void EnumerateReportAndDashboard(string path, CSfConnection cSfConnection, string objectName, CancellationToken cancellationToken, CRestoringProcess restoringProcess, string SessionPath, int rowIndex, CSfRestoreHelper restoreHelper)
        {
            string id1;
            try
            {
                // Each subfolder of backup/Metadata/object is one backed-up report or dashboard
                // folder; the literal "Metadata" is used here rather than a passed-in process
                // name.
                string id = Path.Combine(path, "Metadata", objectName);
                FolderLongPath(ref id);
                List<string> Enumeratefiles = Directory.EnumerateDirectories(id).ToList();
                // These counters accumulate across all folders and are passed by ref into
                // CreateReportandDashboard, so the row and the final result show totals for the
                // whole object.
                int total = 0;
                int success = 0;
                int update = 0;
                int skip = 0;
                int failed = 0;
                foreach (string s in Enumeratefiles)
                {
                    // A cancel stops before the next folder is created.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        restoringProcess.bCancel = true;
                        restoringProcess.status = "Cancel by user";
                        break;
                    }
                    string folderlongpath = s;
                    FolderLongPath(ref folderlongpath);
                    List<string> files = Directory.EnumerateFiles(folderlongpath).ToList();
                    // A folder's attributes come from the first file whose path contains
                    // _FolderDetails.json. A folder without such a file is skipped and adds
                    // nothing to any counter.
                    string attributepath = files.Where(x => x.Contains("_FolderDetails.json")).FirstOrDefault();
                    if (attributepath != null)
                    {
                        fileLongPath(ref attributepath);
                        string json = File.ReadAllText(attributepath);
                        // Every other file in the folder is one item. For example, a folder
                        // holding the details file and 3 reports adds 3 to the total.
                        total = total + (files.Count - 1);
                        ReportDashboardFolderAttributes jsonData = JsonConvert.DeserializeObject<ReportDashboardFolderAttributes>(json);
                        // Items are posted only if a target folder id comes back. When folder
                        // creation fails for any reason other than a duplicate name, the folder's
                        // items count as failed.
                        string newId = CreateNewFolder(jsonData, cSfConnection, SessionPath);
                        if (!string.IsNullOrEmpty(newId))
                        {
                            CreateReportandDashboard(newId, files, cSfConnection, objectName, restoringProcess, cancellationToken, SessionPath, rowIndex, restoreHelper, ref success, ref update, ref skip, ref failed, ref total);
                        }
                        else
                        {
                            failed = failed + (files.Count - 1);
                            // Recomputed from the running totals. For example, a first folder of 3
                            // items whose creation fails gives 3 failed of 3 total, so the status
                            // is "fail". If an earlier folder had restored 2 items, 3 of 5 gives
                            // "partailly sucsess".
                            restoringProcess.status = failed == total ? "fail" : failed > 0 ? "partailly sucsess" : restoringProcess.status;
                        }
                    }
                }
                // The accumulated counts are copied over whether the loop ran to the end or broke
                // on a cancel.
                restoringProcess.ObjectName = objectName;
                restoringProcess.ObjectType = "Metadata";
                restoringProcess.TotalCount = total;
                restoringProcess.SucessCount = success;
                restoringProcess.UpdateCount = update;
                restoringProcess.SkipCount = skip;
                restoringProcess.FailCount = failed;
                restoreHelper.UpdateValue(objectName, "Metadata", total.ToString(), success.ToString(), update.ToString(), skip.ToString(), failed.ToString(), restoringProcess.status, restoringProcess.Error, rowIndex);


            }
            catch (Exception ex)
            {
                id1 = ex.Message;
                // On an exception the counters are not copied, so the result keeps whatever the
                // helpers last set on it.
                WriteErroLog(SessionPath, ex);
            }

        }

        // Create Bulk Report And Dashboard
        private void CreateReportandDashboard(string id, List<string> enumeratefiles, CSfConnection cSfConnection, string objectName, CRestoringProcess restoringProcess, CancellationToken cancellationToken, string SessionPath, int rowIndex, CSfRestoreHelper restoreHelper, ref int successCount, ref int updateCount, ref int skipCount, ref int failCount, ref int totalCount)
        {
            string id1;
            try
            {
                // Object is the analytics resource name appended to the URL and also the row key
                // passed to UpdateValue. It equals objectName for the two handled values and stays
                // empty otherwise.
                string Object = "";
                if (objectName == "dashboards")
                {
                    Object = "dashboards";
                }
                else if (objectName == "reports")
                {
                    Object = "reports";
                }
                // This per-folder count appears only in the first row update; later updates show
                // the caller's cumulative totalCount.
                int total = enumeratefiles.Count - 1;
                restoreHelper.UpdateValue(Object, "Metadata", total.ToString(), "", "", "", "", "Processing", "", rowIndex);
                foreach (string s in enumeratefiles)
                {
                    try
                    {
                        // The details file describes the folder itself and is not posted as an
                        // item.
                        if (!s.Contains("_FolderDetails.json"))
                        {
                            string filelongpath = s;
                            fileLongPath(ref filelongpath);
                            string json = File.ReadAllText(filelongpath);
                            // Parsed as dynamic JSON. For a report without reportMetadata, the
                            // folderId assignment below throws, and the per-file catch logs the
                            // file without counting it as a success or a failure.
                            dynamic jsondata = JsonConvert.DeserializeObject(json);
                            if (objectName == "reports")
                            {
                                // Reports carry their folder in reportMetadata.folderId. The
                                // backed-up value is replaced with the id of the folder created or
                                // matched on the target.
                                var metadata = jsondata["reportMetadata"];
                                metadata["folderId"] = id;
                                string body = JsonConvert.SerializeObject(jsondata);
                                // POSTs the edited JSON to the analytics reports or dashboards
                                // endpoint, using the session's bearer token.
                                var client = new RestClient(cSfConnection.DomainUrl + "/services/data/v60.0/analytics/" + Object);
                                client.Timeout = -1;
                                var request = new RestRequest(Method.POST);
                                request.AddHeader("Authorization", "Bearer " + cSfConnection.m_AccessToken);
                                request.AddParameter("Content-Type", "application/json");
                                request.AddParameter("application/json", body, ParameterType.RequestBody);
                                IRestResponse response = client.Execute(request);
                                if (response.IsSuccessful)
                                {
                                    successCount++;
                                }
                                else
                                {
                                    failCount++;
                                    // The error body is read as a JSON array, and only its first
                                    // entry's message and errorCode are kept. If the body has
                                    // another shape, the indexing throws and the per-file catch
                                    // logs it; the failure stays counted because failCount was
                                    // already incremented.
                                    dynamic response_result = JsonConvert.DeserializeObject(response.Content);
                                    string msg = response_result[0].message;
                                    string errorcode = response_result[0].errorCode;
                                    // Errors are numbered by the running failCount, so the numbers
                                    // continue across all folders of the same object.
                                    string erromsg = "Error No: " + failCount + "\nObject Name: " + objectName + "\nError Message: " + msg + " " + errorcode + "\n";
                                    restoringProcess.Error = restoringProcess.Error + erromsg + "\n";
                                }
                            }
                            else
                            {
                                // Dashboards carry folderId at the top level of their JSON.
                                jsondata["folderId"] = id;
                                
                                string body = JsonConvert.SerializeObject(jsondata);
                                var client = new RestClient(cSfConnection.DomainUrl + "/services/data/v60.0/analytics/" + Object);
                                client.Timeout = -1;
                                var request = new RestRequest(Method.POST);
                                request.AddHeader("Authorization", "Bearer " + cSfConnection.m_AccessToken);
                                request.AddParameter("Content-Type", "application/json");
                                request.AddParameter("application/json", body, ParameterType.RequestBody);
                                IRestResponse response = client.Execute(request);
                                if (response.IsSuccessful)
                                {
                                    successCount++;
                                }
                                else
                                {
                                    failCount++;
                                    dynamic response_result = JsonConvert.DeserializeObject(response.Content);
                                    string msg = response_result[0].message;
                                    string errorcode = response_result[0].errorCode;
                                    string erromsg = "Error No: " + failCount + "\nObject Name: " + objectName + "\nError Message: " + msg + " " + errorcode + "\n";
                                    restoringProcess.Error = restoringProcess.Error + erromsg + "\n";
                                }

                            }
                            restoreHelper.UpdateValue(Object, "Metadata", (totalCount).ToString(), successCount.ToString(), updateCount.ToString(), "0", failCount.ToString(), "Processing", "", rowIndex);
                            // Checked after each item. On a cancel, the status stays "Cancel by
                            // user" and the summary block below is skipped.
                            if (cancellationToken.IsCancellationRequested)
                            {
                                restoringProcess.bCancel = true;
                                restoringProcess.status = "Cancel by user";
                                restoringProcess.TotalCount = totalCount;
                                restoringProcess.SucessCount = successCount;
                                restoringProcess.FailCount = failCount;
                                return;
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // A file that throws is logged, and the loop moves on to the next file.
                        id1 = ex.Message;
                        WriteErroLog(SessionPath, ex);
                    }

                }

                // Status uses the totals across all folders so far; for example, totalCount 6 with
                // failCount 2 gives "partailly sucsess". When both are 0, as for a first folder
                // holding only its details file, the first branch matches and the status is
                // "fail".
                if (failCount == totalCount)
                {
                    restoringProcess.status = "fail";
                    restoringProcess.TotalCount = totalCount;
                    restoringProcess.SucessCount = successCount;
                    restoringProcess.FailCount = failCount;
                    restoringProcess.SkipCount = 0;
                    restoringProcess.UpdateCount = updateCount;
                    
                }
                else if (failCount <= totalCount && failCount > 0)
                {
                    restoringProcess.status = "partailly sucsess";
                    restoringProcess.TotalCount = totalCount;
                    restoringProcess.SucessCount = successCount;
                    restoringProcess.FailCount = failCount;
                    restoringProcess.SkipCount = 0;
                    restoringProcess.UpdateCount = updateCount;
                }
                else
                {
                    restoringProcess.status = "success";
                    restoringProcess.TotalCount = totalCount;
                    restoringProcess.SucessCount = successCount;
                    restoringProcess.FailCount = failCount;
                    restoringProcess.SkipCount = 0;
                    restoringProcess.UpdateCount = updateCount;
                }



            }
            catch (Exception ex)
            {
                id1 = ex.Message;
                WriteErroLog(SessionPath, ex);
            }

        }

        // Create New Reports And Dashboards Folder And Objects
        private string CreateNewFolder(ReportDashboardFolderAttributes reportDashboardFolder, CSfConnection cSfConnection, string SessionPath)
        {
            string folderid = "";
            string id;
            try
            {
                // The backed-up id is kept here and then cleared on the passed object before
                // serialising, so the create body does not carry the backed-up value. The caller's
                // object is changed as a result.
                string newid = reportDashboardFolder.Id;
                reportDashboardFolder.Id = null;
                string jsonobject = JsonConvert.SerializeObject(reportDashboardFolder);
                // POSTs the folder attributes to the Folder sObject endpoint. On success, the new
                // folder's id is read from the id field of the response.
                var client = new RestClient(cSfConnection.DomainUrl + "/services/data/v60.0/sobjects/Folder");
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                request.AddHeader("Authorization", "Bearer " + cSfConnection.m_AccessToken);
                request.AddParameter("Content-Type", "application/json");
                request.AddParameter("application/json", jsonobject, ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
                if (response.IsSuccessful)
                {
                    var data = JsonConvert.DeserializeObject<created>(response.Content);
                    folderid = data.id;
                }
                else
                {
                    dynamic jsonresult = JsonConvert.DeserializeObject(response.Content);
                    string error = jsonresult[0].message;
                    string errorcode = jsonresult[0].errorCode;
                    // Only the first error in the response array is examined. On
                    // DUPLICATE_DEVELOPER_NAME the backed-up id is returned, so the items are
                    // posted to the folder under that id.
                    if (errorcode == "DUPLICATE_DEVELOPER_NAME")
                    {
                        folderid = newid;
                    }

                }
            }
            catch (Exception ex)
            {
                id = ex.Message;
                WriteErroLog(SessionPath, ex);
            }
            // Returns the new id, the backed-up id on a duplicate name, or an empty string.
            return folderid;
        }

        // Create Only Metadata
        private void CreateMetadata(string files, CSfConnection cSfConnection, string objectName, CRestoringProcess restoringProcess, ref int icount, string SessionPath, ref int successCount, ref int UpdateCount)
        {
            string id;
            try
            {
                string longfilpath = files;
                fileLongPath(ref longfilpath);
                string jsondata = File.ReadAllText(longfilpath);
                // The upserted body is cut from the backup text itself: it starts one character
                // before the first "fullName" (the opening '<' of its tag) and ends one character
                // before the first "/records", so the closing tag's '<' is excluded. If either
                // marker is missing, IndexOf gives -1 and Substring throws, which lands in the
                // outer catch and counts the file as failed.
                int startindex = jsondata.IndexOf("fullName");
                startindex = startindex - 1;
                int lastindex = jsondata.IndexOf("/records") - 1;
                // Worked example: for "<records><fullName>A</fullName></records>", "fullName" is
                // found at 10, so the start is 9. "/records" is found at 32, so lastindex is 31
                // and the length is 22. Substring(9, 22) gives "<fullName>A</fullName>".
                int length = lastindex - startindex;
                int jsonlength = jsondata.Length;
                string metadata = jsondata.Substring(startindex, length).Trim();
                if (objectName == "Profile")
                {
                    // Every tabVisibilities block is dropped from a Profile, from the first
                    // opening tag to the last closing tag. A Profile with no such block is sent
                    // as it is.
                    int startTabvisibility = metadata.IndexOf("<tabVisibilities>");
                    int endTabvisibility = metadata.LastIndexOf("</tabVisibilities>");
                    if (startTabvisibility >= 0)
                    {
                        // The removed length runs through the end of the last closing tag, whose
                        // text is 18 characters long. For example, a start of 100 with the last
                        // closing tag at 300 removes 218 characters, indices 100 to 317.
                        metadata = metadata.Remove(startTabvisibility, endTabvisibility - startTabvisibility + ("</tabVisibilities>").Length);
                    }
                }
                // Upserts through the Metadata SOAP endpoint. The token is sent both in the SOAP
                // SessionHeader and as a bearer header.
                var client = new RestClient(cSfConnection.DomainUrl + "/services/Soap/m/60.0");
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "text/xml");
                request.AddHeader("charset", "UTF-8");
                request.AddHeader("SOAPAction", "''");
                request.AddHeader("Accept", "text/xml");
                request.AddHeader("Authorization", "Bearer " + cSfConnection.m_AccessToken);
                // The object name is sent as the xsi:type of the metadata element, and the
                // extracted XML becomes that element's inner content.
                string body = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:tns=\"http://soap.sforce.com/2006/04/metadata\">\n    <soapenv:Header>\n        <tns:SessionHeader>\n            <tns:sessionId>"+ cSfConnection.m_AccessToken + "</tns:sessionId>\n        </tns:SessionHeader>\n    </soapenv:Header>\n    <soapenv:Body>\n    <upsertMetadata xmlns='http://soap.sforce.com/2006/04/metadata'>\n    <metadata xsi:type='" + objectName + "' xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance'>\n"+ metadata + "</metadata>\n</upsertMetadata>\n</soapenv:Body>\n</soapenv:Envelope>";
                request.AddParameter("text/xml", body, ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
                if (response.IsSuccessful)
                {
                    // The SOAP reply is converted to JSON and walked down through Envelope, Body
                    // and upsertMetadataResponse. After SerializeXmlNode, element values are
                    // strings, which is why created is compared with the text "false".
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.LoadXml(response.Content);
                    var jsonbody = JObject.Parse(JsonConvert.SerializeXmlNode(xmldoc));
                    jsonbody = (JObject)jsonbody.GetValue("soapenv:Envelope");
                    jsonbody = (JObject)jsonbody.GetValue("soapenv:Body");
                    jsonbody = (JObject)jsonbody.GetValue("upsertMetadataResponse");
                    // A single result element converts to a JObject. Several result elements
                    // convert to a JArray; the cast then throws, and the catch below handles the
                    // array.
                    try {
                        jsonbody = (JObject)jsonbody.GetValue("result");
                        string created = jsonbody.GetValue("created")?.ToString();
                        string fullname = jsonbody.GetValue("fullName")?.ToString();
                        // A created value other than "false", including a missing one, counts as a
                        // success. A created value of "false" with no errors counts as an update,
                        // and with errors it counts as a failure.
                        if (created == "false")
                        {
                            if (jsonbody.GetValue("errors") != null)
                            {
                                Type errortype = jsonbody.GetValue("errors").GetType();
                                // A single errors element is a JObject and adds one numbered
                                // message. Several errors form a JArray whose messages all share
                                // one number, and the file still counts as one failure.
                                if (errortype.Name == "JObject")
                                {
                                    jsonbody = (JObject)jsonbody.GetValue("errors");
                                    icount++;
                                    string errormsg = (jsonbody.GetValue("message")).ToString();
                                    string errorcode = (jsonbody.GetValue("statusCode")).ToString();
                                    string erromsg = "Error No: " + icount + "\nObject Name: " + objectName + "\nError Message: " + errormsg + " " + errorcode + "\n";
                                    restoringProcess.Error = restoringProcess.Error + erromsg + "\n";
                                }
                                else if (errortype.Name == "JArray")
                                {
                                    foreach (JToken child in (JArray)jsonbody.GetValue("errors"))
                                    {
                                        JObject childobject = (JObject)child;
                                        if (childobject != null)
                                        {
                                            string errormsg = (childobject.GetValue("message")).ToString();
                                            string errorcode = (childobject.GetValue("statusCode")).ToString();
                                            string erromsg = "Error No: " + icount + "\nObject Name: " + objectName + "\nError Message: " + errormsg + " " + errorcode + "\n";
                                            restoringProcess.Error = restoringProcess.Error + erromsg + "\n";
                                        }
                                    }
                                    icount++;
                                }
                            }
                            else
                            {
                                UpdateCount++;
                            }
                        }
                        else
                        {
                            successCount++;
                        }
                    }
                    catch 
                    {
                        // Each element of the result array is counted on its own, so one file can
                        // add more than one to the counters.
                        var jsonarray = (JArray)jsonbody.GetValue("result");
                        foreach (JToken child in jsonarray)
                        {
                            JObject childobject = (JObject)child;
                            string fullname = childobject.GetValue("fullName")?.ToString();
                            string created = childobject.GetValue("created")?.ToString();
                            if (created == "false")
                            {
                                if (jsonbody.GetValue("errors") != null)
                                {
                                    Type errortype = jsonbody.GetValue("errors").GetType();
                                    if (errortype.Name == "JObject")
                                    {
                                        jsonbody = (JObject)childobject.GetValue("errors");
                                        icount++;
                                        string errormsg = (jsonbody.GetValue("message")).ToString();
                                        string errorcode = (jsonbody.GetValue("statusCode")).ToString();
                                        string erromsg = "Error No: " + icount + "\nObject Name: " + objectName + "\nError Message: " + errormsg + " " + errorcode + "\n";
                                        restoringProcess.Error = restoringProcess.Error + erromsg + "\n";
                                    }
                                    else if (errortype.Name == "JArray")
                                    {
                                        foreach (JToken subchild in (JArray)jsonbody.GetValue("errors"))
                                        {
                                            JObject childobject1 = (JObject)subchild;
                                            if (childobject1 != null)
                                            {
                                                string errormsg = (childobject1.GetValue("message")).ToString();
                                                string errorcode = (childobject1.GetValue("statusCode")).ToString();
                                                string erromsg = "Error No: " + icount + "\nObject Name: " + objectName + "\nError Message: " + errormsg + " " + errorcode + "\n";
                                                restoringProcess.Error = restoringProcess.Error + erromsg + "\n";
                                            }
                                        }
                                        icount++;
                                    }
                                }
                                else
                                {
                                    UpdateCount++;
                                }
                            }
                            else
                            {
                                successCount++;
                            }
                        }
                    }
                }
                else
                {
                    // A non-success HTTP status counts as a failure, and the whole response body
                    // becomes the error text.
                    icount++;
                    string erromsg = "Error No: " + icount + "\nObject Name: " + objectName + "\nError Message: " + response.Content + "\n";
                    restoringProcess.Error = restoringProcess.Error + erromsg;
                }

            }
            catch (Exception ex)
            {
                id = ex.Message;
                // Any exception, such as an unparsable reply, counts the file as one more failure,
                // recorded with the exception message.
                icount++;
                restoringProcess.Error = restoringProcess.Error + "Error No: " + icount + "\nObject Name: " + objectName + "\nError Message: " + ex.Message + "\n";
                WriteErroLog(SessionPath, ex);
            }

        }

        //Write Eroor Log
        public void WriteErroLog(string path, Exception ex, [System.Runtime.CompilerServices.CallerFilePath] string file = "", [System.Runtime.CompilerServices.CallerMemberName] string member = "", [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
        {
            string id;
            try
            {
                // The loop below moves ex to the innermost exception, and Errorlog receives that
                // exception's message. The message variable gathers the whole chain plus the outer
                // stack trace.
                string message = ex.Message;
                Exception stack = ex;
                CRestoreLogs ObjLogs = CRestoreLogs.GetObj();
                while (ex.InnerException != null)
                {
                    message += ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                message = message + "StackTrace" + stack.StackTrace;
                ObjLogs.Errorlog(path, ex.Message);

            }
            catch (Exception ex1)
            {
                // A failure while logging is swallowed, so it never reaches the caller's catch
                // block.
                id = ex1.Message;
            }
        }

        //Folder path
        public bool IsNetworkPathForLogPathExist(string strLongPath)
        {
            string id;
            bool startsWith = false;
            try
            {
                // Returns true when the string starts with a backslash, as a UNC path like
                // \\srv\share or an already prefixed \\?\ path does. Only the local copy is
                // trimmed, so the caller's string is unchanged. An empty string makes Substring
                // throw, which is caught and gives false.
                while (string.Compare(strLongPath.Substring(0, 1), "\\", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    strLongPath = strLongPath.Substring(1);
                    startsWith = true;
                }
            }
            catch (Exception ex)
            {
                id = ex.Message;
            }
            return startsWith;
        }
        public void FolderLongPath(ref string strLongPath)
        {
            string id;
            try
            {
                bool isLongPath = false;
                bool isUNCPath = false;
                // 248 is the classic Windows limit for directory paths; fileLongPath below uses
                // 260 for file paths.
                if (strLongPath.Length >= 248)
                {
                    if (this.IsNetworkPathForLogPathExist(strLongPath))
                    {
                        // A network path that is not yet prefixed loses its two leading
                        // backslashes and gains \\?\UNC\, so \\srv\share\... becomes
                        // \\?\UNC\srv\share\.... A path already starting with \\?\ also enters
                        // this branch and is left as it is.
                        if (strLongPath.Substring(0, 4) != "\\\\?\\" && !strLongPath.Contains("\\\\?\\UNC\\") && !isUNCPath && !isLongPath)
                        {
                            strLongPath = strLongPath.Substring(2);
                            strLongPath = "\\\\?\\UNC\\" + strLongPath;
                            isUNCPath = true;
                        }
                    }
                    else if (!isLongPath)
                    {
                        // A local long path such as C:\... gets the \\?\ prefix.
                        strLongPath = "\\\\?\\" + strLongPath;
                        isLongPath = true;
                    }
                }
                // Every call also creates the directory when it is missing, short paths included.
                // This is why callers can enumerate a folder that was never backed up.
                if (!Directory.Exists(strLongPath))
                    Directory.CreateDirectory(strLongPath);
            }
            catch (Exception ex)
            {
                // Errors are swallowed, and the path keeps whatever value it had reached.
                id = ex.Message;
            }
        }
        public void fileLongPath(ref string FilePath)
        {
            string id;
            try
            {
                // File paths use the 260 limit, and no directory is created. Paths starting with
                // two backslashes get \\?\UNC\ unless they already contain it. Any other long path
                // gets \\?\, so C:\backup\...\file.json becomes \\?\C:\backup\...\file.json.
                if (FilePath.Length >= 260 && FilePath.Substring(0, 4) != "\\\\?\\")
                {
                    if (FilePath.Substring(0, 2) == "\\\\")
                    {
                        if (!FilePath.Contains("\\\\?\\UNC\\"))
                        {
                            string des = FilePath.Substring(2);
                            des = "\\\\?\\UNC\\" + des;
                            FilePath = des;
                        }
                    }
                    else
                    {
                        string id1 = "\\\\?\\" + FilePath;
                        FilePath = id1;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are swallowed, leaving FilePath as it was.
                id = ex.Message;
            }
        }


    }
}
