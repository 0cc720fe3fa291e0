/*
 * Restores backed-up records of selected objects into an org through its REST API, reading each
 * object's describe JSON and CSV from a backup folder. StartRestore walks the selected objects,
 * and ReadObjectDescribe picks one of three paths for each. ContentVersion rows are uploaded as
 * files. Objects with a ContentDocumentLink child go through composite calls that pair backup Ids
 * with new Ids, so file links can be recreated. The rest are inserted in sObject collection
 * batches, and on every path existing records can first be skipped or updated while required
 * custom fields are relaxed for the run. Counts and status collect in one CRestoringProcess per
 * object, shown through CSfRestoreHelper rows and written to CRestoreLogs, and most failures are
 * caught and logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using SalesforceHelper;


namespace SalesForceRestoreImplementation
{
    /// <summary>
    /// Has no fields: every call receives its connection, paths, mode, cancellation token and
    /// progress target as parameters, so nothing is shared between calls except what those
    /// parameters carry.
    /// </summary>
    public class CRestoreDataObject
    {
        /// <summary>
        /// Restores each selected object in list order on the calling thread. Each object first
        /// gets a Processing row from AddValue, and the row index it returns is what every later
        /// UpdateValue for that object targets. The backup folder is the source path joined with
        /// the selected backup name. An exception anywhere ends the whole loop and is logged to the
        /// session path, so objects after it get no row at all.
        /// </summary>
        public void StartRestore(List<SalesforceHelper.ObjectInfo> SelectedObjects, CSfConnection cSfConnection, string SessionPath, SalesforceHelper.SelectedMode selectedMode, string m_Sourcepath, string m_selectedbackup, CancellationToken cancellationToken, SalesforceHelper.CSfRestoreHelper restoreHelper)
        {
            List<SalesforceHelper.CRestoringProcess> restoringProcesses = new List<SalesforceHelper.CRestoringProcess>();

            try
            {
                SalesforceHelper.CRestoringProcess restoringProcess = new SalesforceHelper.CRestoringProcess();
                string strPath = Path.Combine(m_Sourcepath, m_selectedbackup);
                // FolderLongPath may prefix the path for long-path access, and it also creates the
                // folder when it is missing.
                FolderLongPath(ref strPath);
                foreach (var item in SelectedObjects)
                {
                    restoreHelper.UpdateRestoringObjectlabel(item.ObjectName);
                    // The row is added before the cancel check, so an object reached after
                    // cancellation still appears in the grid and is then marked by the else
                    // branch.
                    int rowIndex = restoreHelper.AddValue(item.ObjectName, "Data", "", "", "", "", "", "Processing", "");
                    if (!cancellationToken.IsCancellationRequested)
                    {
                        // ReadObjectDescribe returns a fresh CRestoringProcess for each object,
                        // and the final counts and status are written onto the same row
                        // afterwards.
                        restoringProcess = ReadObjectDescribe(strPath, "Data", cSfConnection, item.ObjectName, cancellationToken, SessionPath, selectedMode, restoreHelper, rowIndex);
                        restoreHelper.UpdateValue(item.ObjectName, "Data", restoringProcess.TotalCount.ToString(), restoringProcess.SucessCount.ToString(), restoringProcess.UpdateCount.ToString(), restoringProcess.SkipCount.ToString(), restoringProcess.FailCount.ToString(), restoringProcess.status, restoringProcess.Error, rowIndex);
                        restoringProcesses.Add(restoringProcess);
                    }
                    else 
                    {
                        // The counts shown next to the cancel status are whatever restoringProcess
                        // still holds: the previous object's result, or the values of a fresh
                        // CRestoringProcess when the first object is the one cancelled.
                        restoringProcess.status = "Cancelled by user.";
                        restoreHelper.UpdateValue(item.ObjectName, "Data", restoringProcess.TotalCount.ToString(), restoringProcess.SucessCount.ToString(), restoringProcess.UpdateCount.ToString(), restoringProcess.SkipCount.ToString(), restoringProcess.FailCount.ToString(), restoringProcess.status, restoringProcess.Error, rowIndex);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
                WriteErroLog(SessionPath, ex);
            }
        }
        /// <summary>
        /// Looks in FilePath\SelectedProcess\Object for Object_ObjectDescribe.json and Object.csv
        /// (StartRestore passes Data as SelectedProcess) and hands the parsed records to one
        /// restore routine, which fills the returned CRestoringProcess. When either file is
        /// missing, the result is marked Fail with zero counts and no request is sent. Exceptions
        /// are logged and whatever was filled so far is returned.
        /// </summary>
        public SalesforceHelper.CRestoringProcess ReadObjectDescribe(string FilePath, string SelectedProcess, CSfConnection cSfConnection, string ObjectName, CancellationToken cancellationToken, string SessionPath, SalesforceHelper.SelectedMode selectedMode, SalesforceHelper.CSfRestoreHelper restoreHelper, int rowIndex)
        {
            SalesforceHelper.CRestoringProcess restoringProcess = new SalesforceHelper.CRestoringProcess();
            try
            {
                // For FilePath D:\bk and object Account these give
                // D:\bk\Data\Account\Account_ObjectDescribe.json, D:\bk\Data\Account\Account.csv
                // and the folder D:\bk\Data\Account.
                string ObjectDescribepath = Path.Combine(FilePath, SelectedProcess, ObjectName, ObjectName + "_ObjectDescribe.json");
                string CSVpath = Path.Combine(FilePath, SelectedProcess, ObjectName, ObjectName + ".csv");
                string Objectpath = Path.Combine(FilePath, SelectedProcess, ObjectName);
                // File paths of 260 characters or more get the long-path prefix before they are
                // tested with File.Exists.
                fileLongPath(ref ObjectDescribepath);
                fileLongPath(ref CSVpath);
                FolderLongPath(ref ObjectDescribepath);
                if (File.Exists(ObjectDescribepath) && File.Exists(CSVpath))
                {
                    // The describe supplies the field list, with createable, updateable and type
                    // flags used to filter and convert columns, and the child relationships tested
                    // below.
                    CObjectField cObjectField = Newtonsoft.Json.JsonConvert.DeserializeObject<CObjectField>(File.ReadAllText(ObjectDescribepath));
                    // ReadFile returns an empty list when the CSV cannot be parsed, in which case
                    // the chosen routine runs with zero records.
                    List<Dictionary<string, dynamic>> records = ReadFile(CSVpath);
                    // True when some child relationship has ContentDocumentLink as its child
                    // object, meaning records of this object can have files attached; that selects
                    // the path that pairs old and new Ids.
                    bool value = cObjectField.childRelationships.Exists(x => x.childSObject == "ContentDocumentLink");

                    // ContentVersion is tested first, so it always takes the file upload path
                    // whatever the relationship check found.
                    if (ObjectName == "ContentVersion")
                    {
                        UploadFile(cSfConnection.m_AccessToken, cSfConnection.DomainUrl, records, cObjectField.fields, CSVpath, cancellationToken, restoringProcess, SessionPath, selectedMode, Objectpath, restoreHelper, rowIndex);
                        WriteRestoreLog(SessionPath, restoringProcess);
                        return restoringProcess;
                    }
                    string ObjectPath = Path.Combine(FilePath, SelectedProcess, ObjectName);

                    // Only the file-owning path receives the Configuration folder, which holds the
                    // ContentDocumentlink.csv that ReadContentDocument reads to relink files.
                    if (value)
                    {
                        string configPath = Path.Combine(FilePath, "Configuration");
                        FolderLongPath(ref ObjectPath);
                        FolderLongPath(ref configPath);
                        RestoreRecord(cObjectField.name, records, cObjectField.fields, cSfConnection.m_AccessToken, cSfConnection.DomainUrl, configPath, ObjectPath, cancellationToken, restoringProcess, SessionPath, selectedMode, restoreHelper, rowIndex);
                        WriteRestoreLog(SessionPath, restoringProcess);
                    }
                    else
                    {
                        FolderLongPath(ref ObjectPath);
                        RestoreMultipleRecord(cObjectField.name, records, cObjectField.fields, cSfConnection.m_AccessToken, cSfConnection.DomainUrl, ObjectPath, cancellationToken, restoringProcess, SessionPath, selectedMode, restoreHelper, rowIndex);
                        WriteRestoreLog(SessionPath, restoringProcess);
                    }
                }
                else 
                {
                    // A missing describe or CSV means nothing can be restored, so the object is
                    // reported as a failure with every count at zero.
                    restoringProcess.ObjectName = ObjectName;
                    restoringProcess.ObjectType = "Data";
                    restoringProcess.TotalCount = 0;
                    restoringProcess.SucessCount = 0;
                    restoringProcess.FailCount = 0;
                    restoringProcess.SkipCount = 0;
                    restoringProcess.UpdateCount = 0;
                    restoringProcess.status = "Fail";
                    restoringProcess.Error = "Object Data is not available in Source";
                    // StartRestore writes these same values to the row again once this method
                    // returns.
                    restoreHelper.UpdateValue(ObjectName, "Data", "0", "0", "0", "0", "0", "Fail", "Object Data is not available in Source", rowIndex);
                }
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
                WriteErroLog(SessionPath, ex);
            }
            return restoringProcess;
        }

        /// <summary>
        /// Formats one plain-text block with name, type, each count, status and error, one item per
        /// line, and hands it to the CRestoreLogs object from GetObj along with the session path. A
        /// null Error prints as empty through the null-conditional call, and any failure while
        /// logging is swallowed so the restore carries on.
        /// </summary>
        public void WriteRestoreLog(string sessionPath, SalesforceHelper.CRestoringProcess restoringProcess)
        {
            try
            {
                string strLog = ("ObjectName: " + restoringProcess.ObjectName + "\n"
                                    + "ObjectType: " + restoringProcess.ObjectType + "\n"
                                    + "TotalRecord: " + restoringProcess.TotalCount.ToString() + "\n"
                                    + "SucessCount: " + restoringProcess.SucessCount.ToString() + "\n"
                                    + "UpdateCount: " + restoringProcess.UpdateCount.ToString() + "\n"
                                    + "SkipCount: " + restoringProcess.SkipCount.ToString() + "\n"
                                    + "FailCount: " + restoringProcess.FailCount.ToString() + "\n"
                                    + "Status: " + restoringProcess.status + "\n"
                                    + "Error:" + restoringProcess.Error?.ToString());
                CRestoreLogs.GetObj().RestorationLogs(strLog, sessionPath);
            }
            catch (Exception ex) 
            {
                string Message = ex.Message;
            }
        }
        /// <summary>
        /// Restores an object whose records may own files. Records go in groups of 25, each record
        /// a POST subrequest of one composite call tagged with its backup Id, so every created
        /// record's new Id can be paired with its old one. Failed subrequests are retried one
        /// record at a time, and once all groups are done ReadContentDocument recreates the file
        /// links. Counts live in locals that helpers update by ref and are copied to
        /// restoringProcess at the end or on cancel.
        /// </summary>
        private void RestoreRecord(string name, List<Dictionary<string, dynamic>> records, List<CobjectFieldValue> fields, string accessToken, string domainUrl, string configpath, string objectpath, CancellationToken cancellationToken, SalesforceHelper.CRestoringProcess restoringProcess, string SessionPath, SalesforceHelper.SelectedMode selectedMode, SalesforceHelper.CSfRestoreHelper restoreHelper, int rowIndex)
        {
            try
            {
                restoringProcess.ObjectType = "Data";
                restoringProcess.ObjectName = name;
                int ifailCount = 0;
                int k = 0;
                int skipcount = 0;
                int updateCount = 0;
                int SucessCount = 0;
                string Error = "";
                CCustomObjectFieldUrl cCustomObjectFieldUrl;
                List<CCustomField> customFields = new List<CCustomField>();
                // The DurableId is needed to query the object's custom fields through the Tooling
                // API; when the lookup fails or finds no row, DurableId stays null and the whole
                // required-field step is skipped.
                SobjectDurableID sobjectDurableID = GetDurableId(domainUrl, accessToken, name, SessionPath, ref Error);
                if (sobjectDurableID.DurableId != null)
                {
                    cCustomObjectFieldUrl = GetCustomFieldIds(domainUrl, accessToken, name, SessionPath, sobjectDurableID.DurableId, ref Error);
                    if (cCustomObjectFieldUrl.records != null)
                    {
                        customFields = GetCustomFieldInfo(domainUrl, accessToken, name, SessionPath, cCustomObjectFieldUrl, ref Error);
                        if (customFields.Count > 0)
                        {
                            // Each custom field that is currently required gets required set to
                            // false before any insert. The same list is switched back to required
                            // after the last group, or on cancel.
                            UpdateField(domainUrl, accessToken, name, SessionPath, customFields, false);
                        }
                    }
                }
                // Drops every non-createable column except Id from each record in place; Id is
                // kept because the existence check and the old-to-new pairing both read it.
                FilterRecordData(records, fields, SessionPath);
                List<List<Dictionary<string, dynamic>>> recordList = new List<List<Dictionary<string, dynamic>>>();
                // Splits records into consecutive groups of at most 25, so 60 records give groups
                // of 25, 25 and 10. The groups hold the same dictionaries as records, so any
                // change made to a group member also shows in records.
                while (k < records.Count())
                {
                    List<Dictionary<string, dynamic>> list = new List<Dictionary<string, dynamic>>();
                    for (int j = 0; j < 25 && k < records.Count(); j++, k++)
                    {
                        list.Add(records[k]);
                    }
                    recordList.Add(list);
                }
                List<createdId> getcreatedId = new List<createdId>();
                restoringProcess.TotalCount = records.Count;
                // The row shows the total and Processing before the first group is sent; later
                // updates fill in the running counts.
                restoreHelper.UpdateValue(name, "Data", records.Count.ToString(), "", "", "", "", "Processing", "", rowIndex);
                foreach (List<Dictionary<string, dynamic>> recordGrp in recordList)
                {
                    try
                    {
                        // CheckExistingRecord removes from recordGrp every record whose Id already
                        // exists in the target, counting it as skipped or sending it to be
                        // updated, so only new records stay in the group. With neither mode
                        // chosen, every record is inserted.
                        if (selectedMode.SkipExisting || selectedMode.UpdateExisting)
                        {
                            CheckExistingRecord(accessToken, domainUrl, recordGrp, SessionPath, name, selectedMode, true, configpath, fields, objectpath, ref skipcount, ref updateCount, ref Error, ref ifailCount);
                        }
                        // A group can be empty here once all of its records were skipped or
                        // updated, and then no insert call is made for it.
                        if (recordGrp.Count > 0)
                        {
                            // Textarea values may carry inline img tags; FilterRec swaps their
                            // image references for base64 data taken from the backup's Images
                            // folder.
                            List<CobjectFieldValue> btextType = fields.Where(x => x.type == "textarea").ToList();
                            // Only datetime fields that are both createable and updateable are
                            // converted from their CSV text to DateTime, so the serializer writes
                            // them as date values. Empty cells were read as null and are left
                            // alone.
                            List<CobjectFieldValue> datetime = fields.Where(x => x.type == "datetime").Where(x => x.createable == true && x.updateable == true).ToList();
                            if (btextType.Count > 0)
                            {
                                FilterRec(recordGrp, btextType, objectpath, name, SessionPath);
                            }
                            CobjectRecord records1 = new CobjectRecord();
                            List<RecordRequestBody> compositeRequest = new List<RecordRequestBody>();
                            foreach (Dictionary<string, dynamic> item in recordGrp)
                            {
                                if (datetime.Count > 0)
                                {
                                    foreach (CobjectFieldValue field in datetime)
                                    {
                                        if (item.ContainsKey(field.name) && item[field.name] != null)
                                        {
                                            // Convert.ToDateTime parses with the current culture.
                                            // Text it cannot parse throws, and the catch around
                                            // the group then logs it, so that group's records are
                                            // neither sent nor counted.
                                            item[field.name] = Convert.ToDateTime(item[field.name]?.ToString());
                                        }
                                    }
                                }

                                // The backup Id survives only inside referenceId, because the POST
                                // body is sent with Id and attributes set to null. For a backup Id
                                // X the referenceId is aX, and Substring(1) on a reply's
                                // referenceId gives X back. A row without an Id column throws here
                                // and loses the group.
                                string Backupid = item["Id"].ToString();
                                item["Id"] = null;
                                item["attributes"] = null;
                                RecordRequestBody record = new RecordRequestBody
                                {
                                    body = item,
                                    referenceId = "a" + Backupid,
                                    method = "POST",
                                    url = "/services/data/v61.0/sobjects/" + name
                                };
                                compositeRequest.Add(record);
                            }
                            records1.compositeRequest = compositeRequest;
                            string jsondata = Newtonsoft.Json.JsonConvert.SerializeObject(records1);
                            // One composite call carries the whole group, so a group of 25 records
                            // costs a single HTTP request.
                            RestSharp.RestClient restClient = new RestSharp.RestClient(domainUrl + "/services/data/v61.0/composite/");
                            var request = new RestSharp.RestRequest(RestSharp.Method.POST);
                            request.AddHeader("Authorization", "Bearer " + accessToken);
                            request.AddParameter("Content-Type", "application/json");
                            request.AddParameter("application/json", jsondata, RestSharp.ParameterType.RequestBody);
                            RestSharp.IRestResponse response = restClient.Execute(request);
                            // IsSuccessful refers to the composite call as a whole; each
                            // subrequest still reports its own status code inside
                            // compositeResponse.
                            if (response.IsSuccessful)
                            {
                                RecordResult rd = Newtonsoft.Json.JsonConvert.DeserializeObject<RecordResult>(response.Content);
                                RecordList list = new RecordList();
                                foreach (var v in rd.compositeResponse)
                                {
                                    // Only 201 counts as created. The body of such a subresponse
                                    // carries the new record's id, which is paired with the backup
                                    // Id taken back out of referenceId.
                                    if (v.httpStatusCode == "201")
                                    {
                                        createdId createdID = new createdId();
                                        RecordId recordId = Newtonsoft.Json.JsonConvert.DeserializeObject<RecordId>(v.body.ToString());
                                        createdID.NewId = recordId.id;
                                        createdID.OldId = (v.referenceId).Substring(1);
                                        getcreatedId.Add(createdID);
                                        SucessCount++;
                                    }
                                    else
                                    {
                                        // The failed body is found by its referenceId and gets its
                                        // backup Id back, because CreateRecordOneByOne reads that
                                        // Id for pairing and for error text. The body is the same
                                        // dictionary as the record in recordGrp, so the record
                                        // itself regains its Id too.
                                        RecordRequestBody recordRequestBody = compositeRequest.Where(x => x.referenceId == v.referenceId).FirstOrDefault();
                                        recordRequestBody.body["Id"] = (v.referenceId).Substring(1); ;
                                        list.records.Add(recordRequestBody.body);
                                    }
                                }
                                if (list.records.Count > 0)
                                {
                                    bool bcontiainsContentDocumentId = true;
                                    // With the flag set, each record created one by one is paired
                                    // and has its file links made inside that call. ifailCount and
                                    // SucessCount go by ref, so retries add to this object's
                                    // totals.
                                    CreateRecordOneByOne(list, name, accessToken, domainUrl, bcontiainsContentDocumentId, objectpath, cancellationToken, restoringProcess, ref ifailCount, configpath, SessionPath, ref SucessCount);
                                }
                                // Cancellation is checked only after a whole group. A group
                                // already sent finishes before the stop, and the custom fields
                                // are made required again.
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    if (customFields.Count > 0)
                                    {
                                        UpdateField(domainUrl, accessToken, name, SessionPath, customFields, true);
                                    }
                                    restoringProcess.bCancel = true;
                                    restoringProcess.status = "Cancel by user";
                                    restoringProcess.TotalCount = records.Count;
                                    restoringProcess.SucessCount = SucessCount;
                                    restoringProcess.FailCount = ifailCount;
                                    restoringProcess.SkipCount = skipcount;
                                    restoringProcess.UpdateCount = updateCount;
                                    return;
                                }
                            }
                            else
                            {
                                // A refused request counts the whole group as failed. Only the
                                // last such message survives in Error, because each one
                                // overwrites the one before.
                                ifailCount += compositeRequest.Count;
                                // The error body is read as a list and only its first entry is
                                // kept. A body that is not such a list throws, and the group's
                                // catch logs it after the fail count was already raised.
                                List<CRecordError> rc = Newtonsoft.Json.JsonConvert.DeserializeObject<List<CRecordError>>(response.Content);
                                Error = "Error: " + rc[0].errorCode + " Error Message: " + rc[0].message;
                            }
                        }

                        // The row is refreshed after each group with cumulative counts; the status
                        // stays Processing until StartRestore writes the final one.
                        restoreHelper.UpdateValue(name, "Data", records.Count.ToString(), SucessCount.ToString(), updateCount.ToString(), skipcount.ToString(), ifailCount.ToString(), "Processing", "", rowIndex);
                    }
                    catch (Exception ex)
                    {
                        string Message = ex.Message;
                        WriteErroLog(SessionPath, ex);
                    }
                }

                // Turns required back on for the same fields that were relaxed before the loop.
                if (customFields.Count > 0)
                {
                    UpdateField(domainUrl, accessToken, name, SessionPath, customFields, true);
                }
                // Appends the last group-level message to restoringProcess.Error, which
                // CreateRecordOneByOne may already have filled with per-record blocks.
                if (!string.IsNullOrWhiteSpace(Error))
                {
                    restoringProcess.Error += Error;
                }

                // Status is fail when every record failed, Partially sucsess when some but not all
                // failed, and success otherwise; skipped and updated records never count as
                // failures. With 10 records and 3 failures the result is partial, and with no
                // records at all 0 equals 0, so the status is fail.
                if (ifailCount == records.Count)
                {
                    restoringProcess.status = "fail";
                    restoringProcess.TotalCount = records.Count;
                    restoringProcess.SucessCount = SucessCount;
                    restoringProcess.FailCount = ifailCount;
                    restoringProcess.SkipCount = skipcount;
                    restoringProcess.UpdateCount = updateCount;
                }
                else if (ifailCount <= records.Count && ifailCount > 0)
                {
                    restoringProcess.status = "Partially sucsess";
                    restoringProcess.TotalCount = records.Count;
                    restoringProcess.SucessCount = SucessCount;
                    restoringProcess.FailCount = ifailCount;
                    restoringProcess.SkipCount = skipcount;
                    restoringProcess.UpdateCount = updateCount;
                }
                else
                {
                    restoringProcess.status = "success";
                    restoringProcess.TotalCount = records.Count;
                    restoringProcess.SucessCount = SucessCount;
                    restoringProcess.FailCount = ifailCount;
                    restoringProcess.SkipCount = skipcount;
                    restoringProcess.UpdateCount = updateCount;
                }

                // Files are linked only after all groups, for every pair collected from composite
                // successes; pairs from one-by-one retries were already linked inside
                // CreateRecordOneByOne. A cancel returns before this point, so it is skipped then.
                if (getcreatedId.Count > 0)
                {
                    ReadContentDocument(getcreatedId, configpath, domainUrl, accessToken, SessionPath);
                }
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
                WriteErroLog(SessionPath, ex);
            }
        }
        /// <summary>
        /// Restores an object that has no file links through the sObject collections resource:
        /// groups of up to 150 records are posted in a single call with allOrNone set. Unlike
        /// RestoreRecord, the bodies keep no backup Id, no old-to-new pairing is built and no links
        /// are made. Required custom fields are relaxed around the loop in the same way, and the
        /// final status follows the same rules.
        /// </summary>
        private void RestoreMultipleRecord(string name, List<Dictionary<string, dynamic>> records, List<CobjectFieldValue> fields, string accessToken, string domainUrl, string objectpath, CancellationToken cancellationToken, SalesforceHelper.CRestoringProcess restoringProcess, string SessionPath, SalesforceHelper.SelectedMode selectedMode, SalesforceHelper.CSfRestoreHelper restoreHelper, int rowIndex)
        {
            try
            {
                restoringProcess.ObjectType = "Data";
                restoringProcess.ObjectName = name;
                // The column filter runs before grouping here, which has the same effect because
                // the groups share the record dictionaries.
                FilterRecordData(records, fields, SessionPath);

                int ifailCount = 0;
                int k = 0;
                int skipcount = 0;
                int updateCount = 0;
                int SucessCount = 0;
                string Error = "";
                List<List<Dictionary<string, dynamic>>> recordList = new List<List<Dictionary<string, dynamic>>>();
                while (k < records.Count())
                {
                    List<Dictionary<string, dynamic>> list = new List<Dictionary<string, dynamic>>();
                    // Groups of at most 150, so 400 records give groups of 150, 150 and 100.
                    for (int j = 0; j < 150 && k < records.Count(); j++, k++)
                    {
                        list.Add(records[k]);
                    }
                    recordList.Add(list);
                }
                CCustomObjectFieldUrl cCustomObjectFieldUrl;
                List<CCustomField> customFields = new List<CCustomField>();
                // Same required-field lookup as RestoreRecord, done here after grouping and before
                // the first insert.
                var sobjectDurableID = GetDurableId(domainUrl, accessToken, name, SessionPath, ref Error);
                if (sobjectDurableID.DurableId != null)
                {
                    cCustomObjectFieldUrl = GetCustomFieldIds(domainUrl, accessToken, name, SessionPath, sobjectDurableID.DurableId, ref Error);
                    if (cCustomObjectFieldUrl.records != null)
                    {
                        customFields = GetCustomFieldInfo(domainUrl, accessToken, name, SessionPath, cCustomObjectFieldUrl, ref Error);
                        if (customFields.Count > 0)
                        {
                            UpdateField(domainUrl, accessToken, name, SessionPath, customFields, false);
                        }
                    }
                }
                restoreHelper.UpdateValue(name, "Data", records.Count.ToString(), "", "", "", "", "Processing", "", rowIndex);
                foreach (List<Dictionary<string, dynamic>> recordGrp in recordList)
                {
                    try
                    {
                        if (selectedMode.SkipExisting || selectedMode.UpdateExisting)
                        {
                            // Passing false and an empty configpath makes existing records go
                            // through UpdateRecordComposite, with no file linking.
                            CheckExistingRecord(accessToken, domainUrl, recordGrp, SessionPath, name, selectedMode, false, "", fields, objectpath, ref skipcount, ref updateCount, ref Error, ref ifailCount);
                        }
                        if (recordGrp.Count > 0)
                        {
                            List<CobjectFieldValue> btextType = fields.Where(x => x.type == "textarea").ToList();
                            List<CobjectFieldValue> datetime = fields.Where(x => x.type == "datetime").Where(x => x.createable == true && x.updateable == true).ToList();
                            if (btextType.Count > 0)
                            {
                                FilterRec(recordGrp, btextType, objectpath, name, SessionPath);
                            }
                            RecordList records1 = new RecordList();
                            // With allOrNone set, one bad record keeps the whole group from being
                            // saved, which is why a single failed result below triggers a
                            // one-by-one retry of the entire group.
                            records1.allOrNone = true;
                            foreach (Dictionary<string, dynamic> item in recordGrp)
                            {
                                if (datetime.Count > 0)
                                {
                                    foreach (CobjectFieldValue field in datetime)
                                    {
                                        if (item.ContainsKey(field.name) && item[field.name] != null)
                                        {
                                            item[field.name] = Convert.ToDateTime(item[field.name]?.ToString());
                                        }
                                    }
                                }

                                // Collections need each record's type in attributes, and Id is
                                // cleared because these are inserts.
                                item["Id"] = null;
                                Dictionary<string, dynamic> attributes = new Dictionary<string, dynamic>();
                                attributes.Add("type", name);
                                item["attributes"] = attributes;
                                records1.records.Add(item);
                            }

                            string jsondata = Newtonsoft.Json.JsonConvert.SerializeObject(records1);
                            RestSharp.RestClient restClient = new RestSharp.RestClient(domainUrl + "/services/data/v61.0/composite/sobjects/");
                            var request = new RestSharp.RestRequest(RestSharp.Method.POST);
                            request.AddHeader("Authorization", "Bearer " + accessToken);
                            request.AddParameter("Content-Type", "application/json");
                            request.AddParameter("application/json", jsondata, RestSharp.ParameterType.RequestBody);
                            RestSharp.IRestResponse response = restClient.Execute(request);
                            if (response.IsSuccessful)
                            {
                                // The reply is one result per record, in the order the records
                                // were sent.
                                List<CompositeResponse> rd = Newtonsoft.Json.JsonConvert.DeserializeObject<List<CompositeResponse>>(response.Content);

                                // Results are read in order, and each success before the first
                                // failure adds to SucessCount. At the first unsuccessful result,
                                // every record of the group is sent again one at a time and the
                                // loop stops.
                                foreach (var composite in rd)
                                {
                                    if (composite.success == false)
                                    {
                                        // The retry passes false and an empty configpath, so
                                        // records created this way get no file links.
                                        CreateRecordOneByOne(records1, name, accessToken, domainUrl, false, objectpath, cancellationToken, restoringProcess, ref ifailCount, "", SessionPath, ref SucessCount);
                                        break;
                                    }
                                    else
                                    {
                                        SucessCount++;
                                    }
                                }
                            }
                            else
                            {
                                // A refused call counts every record of the group as failed and
                                // keeps only the first error entry's code and message.
                                ifailCount += records1.records.Count;
                                List<CRecordError> rc = Newtonsoft.Json.JsonConvert.DeserializeObject<List<CRecordError>>(response.Content);
                                Error = "Error: " + rc[0].errorCode + " Error Message: " + rc[0].message;
                            }
                            // Here cancellation is checked after every group whatever the
                            // response, and required flags are restored before returning.
                            if (cancellationToken.IsCancellationRequested)
                            {
                                if (customFields.Count > 0)
                                {
                                    UpdateField(domainUrl, accessToken, name, SessionPath, customFields, true);
                                }
                                restoringProcess.bCancel = true;
                                restoringProcess.status = "Cancel by user";
                                restoringProcess.TotalCount = records.Count;
                                restoringProcess.SucessCount = SucessCount;
                                restoringProcess.FailCount = ifailCount;
                                restoringProcess.SkipCount = skipcount;
                                restoringProcess.UpdateCount = updateCount;
                                return;
                            }
                        }

                        restoreHelper.UpdateValue(name, "Data", records.Count.ToString(), SucessCount.ToString(), updateCount.ToString(), skipcount.ToString(), ifailCount.ToString(), "Processing", "", rowIndex);
                    }
                    catch (Exception ex)
                    {
                        string Message = ex.Message;
                        WriteErroLog(SessionPath, ex);
                    }
                }

                if (customFields.Count > 0)
                {
                    UpdateField(domainUrl, accessToken, name, SessionPath, customFields, true);
                }
                if (!string.IsNullOrWhiteSpace(Error))
                {
                    restoringProcess.Error += Error;
                }

                if (ifailCount == records.Count)
                {
                    restoringProcess.status = "fail";
                    restoringProcess.TotalCount = records.Count;
                    restoringProcess.SucessCount = SucessCount;
                    restoringProcess.FailCount = ifailCount;
                    restoringProcess.SkipCount = skipcount;
                    restoringProcess.UpdateCount = updateCount;
                }
                else if (ifailCount <= records.Count && ifailCount > 0)
                {
                    restoringProcess.status = "Partially sucsess";
                    restoringProcess.TotalCount = records.Count;
                    restoringProcess.SucessCount = SucessCount;
                    restoringProcess.FailCount = ifailCount;
                    restoringProcess.SkipCount = skipcount;
                    restoringProcess.UpdateCount = updateCount;
                }
                else
                {
                    restoringProcess.status = "success";
                    restoringProcess.TotalCount = records.Count;
                    restoringProcess.SucessCount = SucessCount;
                    restoringProcess.FailCount = ifailCount;
                    restoringProcess.SkipCount = skipcount;
                    restoringProcess.UpdateCount = updateCount;
                }

            }
            catch (Exception ex)
            {
                string Message = ex.Message;
                WriteErroLog(SessionPath, ex);
            }
        }
        /// <summary>
        /// Posts each record of list to the object's sobjects endpoint in its own request, in list
        /// order. Each success raises sucessCount, and each failure raises iCount and appends a
        /// numbered block with the backup Id and the first error's message and code to
        /// restoringProcess.Error. When bContentDocumentLink is set, each new Id is paired with the
        /// backup Id, and after the loop ReadContentDocument links files from configpath.
        /// </summary>
        private void CreateRecordOneByOne(RecordList list, string name, string accessToken, string domainUrl, bool bContentDocumentLink, string objectpath, CancellationToken cancellationToken, SalesforceHelper.CRestoringProcess restoringProcess, ref int iCount, string configpath, string sessionPath, ref int sucessCount)
        {
            try
            {
                List<createdId> getcreatedId = new List<createdId>();
                string Backupid = "";
                foreach (Dictionary<string, dynamic> item in list.records)
                {
                    item["attributes"] = null;
                    // The backup Id is read before being cleared; for referenceId aX the caller
                    // already put X back into the body, so the pair becomes X and the new id.
                    Backupid = item["Id"]?.ToString();
                    item["Id"] = null;
                    string jsondata = Newtonsoft.Json.JsonConvert.SerializeObject(item);
                    RestSharp.RestClient restClient = new RestSharp.RestClient(domainUrl + "/services/data/v61.0/sobjects/" + name);
                    var request = new RestSharp.RestRequest(RestSharp.Method.POST);
                    request.AddHeader("Authorization", "Bearer " + accessToken);
                    request.AddParameter("Content-Type", "application/json");

                    request.AddParameter("application/json", jsondata, RestSharp.ParameterType.RequestBody);
                    RestSharp.IRestResponse response = restClient.Execute(request);
                    if (response.IsSuccessful)
                    {
                        if (bContentDocumentLink)
                        {
                            createdId createdID = new createdId();
                            RecordId recordId = Newtonsoft.Json.JsonConvert.DeserializeObject<RecordId>(response.Content);
                            createdID.NewId = recordId.id;
                            createdID.OldId = Backupid;
                            getcreatedId.Add(createdID);
                        }
                        sucessCount += 1;
                    }
                    else
                    {
                        iCount += 1;
                        // The failure body is read dynamically as an array and only its first
                        // entry is used. The block number is the running fail count passed in by
                        // ref, so numbering carries on across groups: the third failure overall is
                        // Error No: 3.
                        dynamic jsonObject = Newtonsoft.Json.JsonConvert.DeserializeObject(response.Content);
                        string message = jsonObject[0].message;
                        string errorCode = jsonObject[0].errorCode;
                        string strError = ("Error No: " + iCount.ToString() + "\n"
                                            + "Object Name: " + name + "\n"
                                            + "Record Id: " + Backupid + "\n"
                                            + "Error Message: " + message + " " + errorCode + "\n");
                        restoringProcess.Error += strError + "\n";
                    }

                    // Cancellation is checked after every single record, and returning here
                    // happens before the linking step below.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        restoringProcess.bCancel = true;
                        restoringProcess.status = "Cancel by user";
                        return;
                    }
                }

                if (getcreatedId.Count > 0)
                {
                    ReadContentDocument(getcreatedId, configpath, domainUrl, accessToken, sessionPath);
                }
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
                WriteErroLog(sessionPath, ex);
            }
        }

        /// <summary>
        /// Updates records that already exist in the target under the same Id with one PATCH to the
        /// sObject collections resource, allOrNone false so each record succeeds or fails on its
        /// own. The Ids stay in the bodies because the update is keyed on them. Each successful
        /// result raises updateCount, and each failed one raises icount and appends its first error
        /// message to Error.
        /// </summary>
        private void UpdateRecordComposite(List<Dictionary<string, dynamic>> records, string accessToken, string domainUrl, string objectName, string SessionPath, List<CobjectFieldValue> fields, string objectpath, ref int updateCount, ref string Error, ref int icount)
        {
            try
            {

                // Drops every column other than Id that is not both createable and updateable, a
                // stricter filter than FilterRecordData applies on the insert paths.
                FilterRecordsFields(records, fields, SessionPath);
                List<CobjectFieldValue> btextType = fields.Where(x => x.type == "textarea").ToList();
                List<CobjectFieldValue> datetime = fields.Where(x => x.type == "datetime").Where(x => x.createable == true && x.updateable == true).ToList();
                if (btextType.Count > 0)
                {
                    FilterRec(records, btextType, objectpath, objectName, SessionPath);
                }
                RecordList recordList = new RecordList();
                recordList.allOrNone = false;
                foreach (Dictionary<string, dynamic> item in records)
                {
                    if (datetime.Count > 0)
                    {
                        foreach (CobjectFieldValue field in datetime)
                        {
                            if (item.ContainsKey(field.name) && item[field.name] != null)
                            {
                                item[field.name] = Convert.ToDateTime(item[field.name]?.ToString());
                            }
                        }
                    }
                    // Each record needs its object type in attributes for the collections
                    // resource.
                    Dictionary<string, dynamic> attributes = new Dictionary<string, dynamic>();
                    attributes.Add("type", objectName);
                    item["attributes"] = attributes;
                    recordList.records.Add(item);
                }
                string jsondata = Newtonsoft.Json.JsonConvert.SerializeObject(recordList);
                RestSharp.RestClient restClient = new RestSharp.RestClient(domainUrl + "/services/data/v61.0/composite/sobjects/");
                var request = new RestSharp.RestRequest(RestSharp.Method.PATCH);
                request.AddHeader("Authorization", "Bearer " + accessToken);
                request.AddParameter("Content-Type", "application/json");
                request.AddParameter("application/json", jsondata, RestSharp.ParameterType.RequestBody);
                RestSharp.IRestResponse response = restClient.Execute(request);
                if (response.IsSuccessful)
                {
                    List<CompositeResponse> compositeResponses = Newtonsoft.Json.JsonConvert.DeserializeObject<List<CompositeResponse>>(response.Content);
                    foreach (var item in compositeResponses)
                    {
                        if (item.success)
                        {
                            updateCount += 1;
                        }
                        else
                        {
                            Error += "ObjectName: " + objectName + "Error While Updating Object " + item.errors[0]["message"].ToString() + "\n";
                            icount += 1;
                        }
                    }
                }
                else
                {
                    // A refused call counts every record as failed and replaces whatever Error
                    // held with the first error entry.
                    icount += recordList.records.Count;
                    List<CRecordError> rc = Newtonsoft.Json.JsonConvert.DeserializeObject<List<CRecordError>>(response.Content);
                    Error = "Error: " + rc[0].errorCode + " Error Message: " + rc[0].message;
                }
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
                WriteErroLog(SessionPath, ex);
            }
        }
        /// <summary>
        /// Updates existing records of an object that can own files: each record becomes a PATCH
        /// subrequest to sobjects/Object/Id inside one composite call. Body Id and attributes are
        /// cleared because the Id travels in the URL and in referenceId. A 201 or 204 subresponse
        /// counts as updated and pairs the Id with itself, so ReadContentDocument relinks the
        /// backup's files to that same record.
        /// </summary>
        private void UpdateRecordsBatch(List<Dictionary<string, dynamic>> records, string accessToken, string domainUrl, string objectName, string sessionPath, string configpath, List<CobjectFieldValue> fields, string objectpath, ref int updateCount, ref string Error, ref int icount)
        {
            try
            {
                FilterRecordsFields(records, fields, sessionPath);
                List<CobjectFieldValue> btextType = fields.Where(x => x.type == "textarea").ToList();
                List<CobjectFieldValue> datetime = fields.Where(x => x.type == "datetime").Where(x => x.createable == true && x.updateable == true).ToList();
                if (btextType.Count > 0)
                {
                    FilterRec(records, btextType, objectpath, objectName, sessionPath);
                }
                CobjectRecord records1 = new CobjectRecord();
                List<RecordRequestBody> compositeRequest = new List<RecordRequestBody>();
                foreach (Dictionary<string, dynamic> item in records)
                {
                    if (datetime.Count > 0)
                    {
                        foreach (CobjectFieldValue field in datetime)
                        {
                            if (item.ContainsKey(field.name) && item[field.name] != null)
                            {
                                item[field.name] = Convert.ToDateTime(item[field.name]?.ToString());
                            }
                        }
                    }
                    string Backupid = item["Id"].ToString();
                    item["Id"] = null;
                    item["attributes"] = null;
                    RecordRequestBody record = new RecordRequestBody
                    {
                        body = item,
                        referenceId = "a" + Backupid,
                        method="PATCH",
                        url= "/services/data/v61.0/sobjects/"+ objectName + "/" + Backupid
                    };
                    compositeRequest.Add(record);
                }
                records1.compositeRequest = compositeRequest;
                string jsondata = Newtonsoft.Json.JsonConvert.SerializeObject(records1);
                RestSharp.RestClient restClient = new RestSharp.RestClient(domainUrl + "/services/data/v61.0/composite/");
                var request = new RestSharp.RestRequest(RestSharp.Method.POST);
                request.AddHeader("Authorization", "Bearer " + accessToken);
                request.AddParameter("Content-Type", "application/json");
                request.AddParameter("application/json", jsondata, RestSharp.ParameterType.RequestBody);
                RestSharp.IRestResponse response = restClient.Execute(request);
                if (response.IsSuccessful)
                {
                    RecordResult rd = Newtonsoft.Json.JsonConvert.DeserializeObject<RecordResult>(response.Content);
                    List<createdId> getcreatedId = new List<createdId>();
                    foreach (var v in rd.compositeResponse)
                    {
                        // 204 is the standard HTTP reply for a success with no body, which is what
                        // a PATCH gives; 201 is accepted as well.
                        if (v.httpStatusCode == "201" || v.httpStatusCode == "204")
                        {
                            createdId createdID = new createdId();
                            // Old and new Id are the same here, because an update keeps the
                            // record, so link rows are matched and written with the unchanged Id.
                            string OldId = (v.referenceId).Substring(1);
                            createdID.OldId = OldId;
                            createdID.NewId = OldId;
                            getcreatedId.Add(createdID);
                            updateCount += 1;
                        }
                        else
                        {
                            Error += "ObjectName: " + objectName + "Error While Updating Object record: " + (v.referenceId).Substring(1) + " " + v.body.ToString();
                            icount += 1;
                        }
                    }
                    if (getcreatedId.Count > 0)
                    {
                        ReadContentDocument(getcreatedId, configpath, domainUrl, accessToken, sessionPath);
                    }
                }
                else
                {
                    icount += compositeRequest.Count;
                    List<CRecordError> rc = Newtonsoft.Json.JsonConvert.DeserializeObject<List<CRecordError>>(response.Content);
                    Error = "Error: " + rc[0].errorCode + " Error Message: " + rc[0].message;
                }
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
                WriteErroLog(sessionPath, ex);
            }
        }
        /// <summary>
        /// Removes, in place from every record, each column whose describe entry says createable is
        /// false, except Id. Columns that have no describe entry stay, and removing a key a record
        /// lacks does nothing.
        /// </summary>
        private void FilterRecordData(List<Dictionary<string, dynamic>> records, List<CobjectFieldValue> fields, string SessionPath)
        {
            try
            {
                foreach (CobjectFieldValue field in fields.ToList())
                {
                    if (!field.createable)
                    {
                        if (field.name != "Id")
                        {
                            foreach (Dictionary<string, dynamic> recordd in records)
                            {
                                recordd.Remove(field.name);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
                WriteErroLog(SessionPath, ex);
            }
        }
        /// <summary>
        /// Parses a comma-delimited CSV with TextFieldParser, which reads quoted fields, into one
        /// dictionary per data row keyed by the first row's headers. Empty cells become null, TRUE
        /// or FALSE in any case become bool, and every other cell stays a string. A missing file
        /// gives an empty list; on any exception the rows parsed so far are returned and nothing is
        /// logged.
        /// </summary>
        private List<Dictionary<string, dynamic>> ReadFile(string Path)
        {
            List<Dictionary<string, dynamic>> records = new List<Dictionary<string, dynamic>>();
            try
            {
                // HeaderValue is false only while the first row is read and is set true after
                // every row, so only the first row fills HeaderList.
                bool HeaderValue = false;
                List<string> HeaderList = new List<string>();
                string filePath = Path;
                fileLongPath(ref filePath);
                if (File.Exists(filePath))
                {
                    using (Microsoft.VisualBasic.FileIO.TextFieldParser parser = new
                      Microsoft.VisualBasic.FileIO.TextFieldParser(filePath))
                    {
                        parser.TextFieldType = Microsoft.VisualBasic.FileIO.FieldType.Delimited;
                        parser.SetDelimiters(",");
                        while (!parser.EndOfData)
                        {
                            string[] recordAray = parser.ReadFields();
                            int i = 0;
                            Dictionary<string, dynamic> record = new Dictionary<string, dynamic>();
                            foreach (string rd in recordAray)
                            {
                                if (!HeaderValue)
                                {
                                    HeaderList.Add(rd);
                                }
                                else if (HeaderList.Count > 0)
                                {
                                    // i walks the headers alongside the cells. A data row with
                                    // more cells than headers makes HeaderList[i] throw, and a
                                    // repeated header name makes Add throw; either ends parsing
                                    // through the catch.
                                    string value = rd == null ? "" : rd.ToString();
                                    if (string.IsNullOrEmpty(value))
                                    {
                                        value = null;
                                        record.Add(HeaderList[i], value);
                                        i++;
                                    }
                                    else
                                    {
                                        // TRUE or FALSE in any casing (the backup writes True and
                                        // False) is stored as the matching bool.
                                        if (value.ToUpper() == "FALSE" || value.ToUpper() == "TRUE")
                                        {
                                            bool result = false;
                                            if (value.ToUpper() == "TRUE")
                                            {
                                                result = true;
                                            }
                                            record.Add(HeaderList[i], result);
                                        }
                                        else
                                        {
                                            record.Add(HeaderList[i], value);
                                        }
                                        i++;
                                    }
                                }
                            }
                            // The header row itself is not added. A data row with fewer cells than
                            // headers simply lacks the trailing keys.
                            if (HeaderValue)
                            {
                                records.Add(record);
                            }
                            HeaderValue = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
            }
            return records;
        }
        /// <summary>
        /// Rebuilds file links for restored records. It reads ContentDocumentlink.csv from
        /// DestinationPath, the backup's Configuration folder, and for each pair collects the link
        /// rows whose LinkedEntityId equals the old Id, rewriting that column to the new Id in
        /// place. For a pair with old X and new Y, a row with LinkedEntityId X becomes Y and joins
        /// that pair's list. Nothing is sent when the CSV is missing or has no data rows.
        /// </summary>
        public void ReadContentDocument(List<createdId> createdRecord, string DestinationPath, string DomainUrl, string accesstoken, string sessionPath)
        {
            try
            {
                string contentPath = Path.Combine(DestinationPath, "ContentDocumentlink.csv");
                List<Dictionary<string, dynamic>> records = ReadFile(contentPath);
                if (records.Count > 0)
                {
                    foreach (createdId createdId in createdRecord)
                    {
                        // Every pair gets a new list, even one that matches no row;
                        // LinkRecordContentDocument only skips pairs whose list is null.
                        createdId.ContentDocumentId = new List<Dictionary<string, dynamic>>();
                        foreach (Dictionary<string, dynamic> record in records)
                        {
                            dynamic value;
                            if (record.TryGetValue("LinkedEntityId", out value) && value.ToString() == createdId.OldId)
                            {
                                record["LinkedEntityId"] = createdId.NewId;
                                createdId.ContentDocumentId.Add(record);
                            }
                        }
                    }
                    LinkRecordContentDocument(createdRecord, accesstoken, DomainUrl, sessionPath);
                }
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
                WriteErroLog(sessionPath, ex);
            }
        }
        /// <summary>
        /// For each pair with a list, posts its link rows as new ContentDocumentLink records in one
        /// sObject collections call with allOrNone set. SystemModstamp and IsDeleted are removed
        /// first and each row gets its type in attributes; every other CSV column is sent as it was
        /// read.
        /// </summary>
        public void LinkRecordContentDocument(List<createdId> createdRecord, string accesstoken, string domainUrl, string sessionPath)
        {
            try
            {
                foreach (createdId createdId in createdRecord)
                {
                    if (createdId.ContentDocumentId != null)
                    {
                        RecordList recordList1 = new RecordList();
                        recordList1.allOrNone = true;
                        foreach (Dictionary<string, dynamic> item in createdId.ContentDocumentId)
                        {
                            item.Remove("SystemModstamp");
                            item.Remove("IsDeleted");
                            Dictionary<string, dynamic> attributes = new Dictionary<string, dynamic>();
                            attributes.Add("type", "ContentDocumentLink");
                            item["attributes"] = attributes;
                            recordList1.records.Add(item);
                        }

                        string jsondata = Newtonsoft.Json.JsonConvert.SerializeObject(recordList1);
                        RestSharp.RestClient restClient = new RestSharp.RestClient(domainUrl + "/services/data/v61.0/composite/sobjects/");
                        var request = new RestSharp.RestRequest(RestSharp.Method.POST);
                        request.AddHeader("Authorization", "Bearer " + accesstoken);
                        request.AddParameter("Content-Type", "application/json");
                        request.AddParameter("application/json", jsondata, RestSharp.ParameterType.RequestBody);
                        RestSharp.IRestResponse response = restClient.Execute(request);
                    }
                }
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
                WriteErroLog(sessionPath, ex);
            }
        }
        /// <summary>
        /// Queries the target for which of the group's Ids already exist, then takes those records
        /// out of records, which is the caller's group, so they are not inserted. In update mode
        /// they are gathered and passed to UpdateRecord; otherwise each one raises skipCount. If
        /// the query is refused, Error is set and the group is left whole. bContentDocumentLink
        /// chooses which update routine runs.
        /// </summary>
        private void CheckExistingRecord(string accessToken, string domainUrl, List<Dictionary<string, dynamic>> records, string SessionPath, string ObjectName, SalesforceHelper.SelectedMode selectedMode, bool bContentDocumentLink, string configpath, List<CobjectFieldValue> fields, string objectpath, ref int skipCount, ref int updateCount, ref string Error, ref int icount)
        {
            try
            {
                List<Dictionary<string, dynamic>> updateRecord = new List<Dictionary<string, dynamic>>();
                string Ids = "";
                foreach (Dictionary<string, dynamic> item in records)
                {
                    // Builds a quoted, escaped IN list: Ids A and B give 'A','B' once the trailing
                    // comma is trimmed. A record whose Id is null adds ''.
                    Ids += "'" + EscapeSoql((string)item["Id"]?.ToString()) + "'" + ",";
                }
                Ids = Ids.TrimEnd(',');
                // The SOQL text is placed straight into the query string of the request URL.
                RestSharp.RestClient restClient = new RestSharp.RestClient(domainUrl + "/services/data/v61.0/query?q=Select Id from " + ObjectName + " where Id In (" + Ids + ")");
                var request = new RestSharp.RestRequest(RestSharp.Method.GET);
                request.AddHeader("Authorization", "Bearer " + accessToken);
                request.AddParameter("Content-Type", "application/json");
                RestSharp.IRestResponse response = restClient.Execute(request);
                if (response.IsSuccessful)
                {
                    ExistingRecord existingrecords = Newtonsoft.Json.JsonConvert.DeserializeObject<ExistingRecord>(response.Content);
                    for (int j = 0; j < existingrecords.records.Count; j++)
                    {
                        string Id = "";
                        if (selectedMode.UpdateExisting)
                        {
                            Id = existingrecords.records[j].id;

                            // FirstOrDefault picks the group's record whose stored Id equals the
                            // returned id exactly.
                            Dictionary<string, dynamic> SelectedRecord = records.Where(x => x["Id"].Equals(Id)).FirstOrDefault();
                            updateRecord.Add(SelectedRecord);
                            records.Remove(SelectedRecord);
                        }
                        else
                        {
                            skipCount += 1;
                            Id = existingrecords.records[j].id;
                            Dictionary<string, dynamic> SelectedRecord = records.Where(x => x["Id"].Equals(Id)).FirstOrDefault();
                            records.Remove(SelectedRecord);
                        }
                    }
                }
                else
                {
                    var rd = Newtonsoft.Json.JsonConvert.DeserializeObject<CRecordError>(response.Content);
                    Error = "Error: " + rd.errorCode + " Error Message: " + rd.message;
                }
                // ContentVersion returns before any update. In update mode its existing rows were
                // already taken out of the group, so UploadFile neither uploads nor updates them.
                if (ObjectName == "ContentVersion")
                {
                    return;
                }
                if (updateRecord.Count > 0)
                {
                    UpdateRecord(updateRecord, accessToken, domainUrl, ObjectName, SessionPath, bContentDocumentLink, configpath, fields, objectpath, ref updateCount, ref Error, ref icount);
                }
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
                WriteErroLog(SessionPath, ex);
            }
        }
        /// <summary>
        /// Escapes text for a single-quoted SOQL literal: backslashes are doubled first and quotes
        /// then get a backslash, so O'Brien becomes O\'Brien and a\b becomes a\\b. The order
        /// matters, because escaping quotes first would let the second Replace double the newly
        /// added backslash. Null stays null.
        /// </summary>
        private static string EscapeSoql(string value)
        {
            return value?.Replace("\\", "\\\\").Replace("'", "\\'");
        }
        /// <summary>
        /// Finds the first file in imagesPath whose full path contains the given text and returns
        /// its bytes as base64. When no file matches, indexing the empty list throws, the error is
        /// logged and an empty string is returned.
        /// </summary>
        private string GetFileBytes(string strSubstringURI2, string imagesPath, string SessionPath)
        {
            string result = "";
            try
            {
                fileLongPath(ref imagesPath);
                string strImagePath = Directory.EnumerateFiles(imagesPath).ToList().Where(x => x.Contains(strSubstringURI2)).ToList()[0];
                fileLongPath(ref strImagePath);
                result = Convert.ToBase64String(File.ReadAllBytes(strImagePath));
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
                WriteErroLog(SessionPath, ex);
            }
            return result;
        }
        /// <summary>
        /// Rewrites each img tag in a rich-text value so its src holds the image bytes inline. It
        /// expects tags shaped like src="...refid=KEY" alt="NAME" and uses KEY to find the image
        /// file. The result is the rewritten text, or an empty string when the value has no img tag
        /// or something throws, and FilterRec keeps the old value in that case.
        /// </summary>
        private string filterValue(dynamic value, string imagesPath, string SessionPath)
        {
            string str = "";
            try
            {
                List<int> indexList = new List<int>();
                int i = 0;
                {
                    string strValue = value.ToString();
                    if (strValue.Contains("<img"))
                    {
                        // Collects the start index of each img tag; with a single tag at index p,
                        // the first pass records p and sets i to p+4, which ends the loop.
                        while (i < (strValue.LastIndexOf("<img") + 4))
                        {
                            int ipos = strValue.IndexOf("<img", i);
                            indexList.Add(ipos);
                            int ilastindex = strValue.LastIndexOf("<img");
                            i = ipos + 4;
                        }
                        string strvalue = strValue;
                        foreach (int item in indexList)
                        {
                            string val = strValue.Substring(item);
                            // The offsets skip literal text: +5 passes src=" and alt=", and +6
                            // passes refid and the character after it. For the tag <img
                            // src="x?refid=R1" alt="pic">, temp is x?refid=R1" alt="pic">, refid
                            // lands on R and jpos on the first quote, so the key is R1, refidValue
                            // is x?refid=R1 and altValue is pic.
                            int src = val.IndexOf("src=") + 5;
                            string temp = val.Substring(src);
                            int refid = temp.IndexOf("refid") + 6;
                            int alt = temp.IndexOf("alt=") + 5;
                            string temp1 = temp.Substring(alt);
                            int jpos = temp.IndexOf("\"");
                            int kpos = temp1.IndexOf("\"");
                            string substringURI2 = temp.Substring(refid, jpos - refid);
                            string srcValue = GetFileBytes(substringURI2, imagesPath, SessionPath);
                            string refidValue = temp.Substring(0, jpos);
                            string altValue = temp1.Substring(0, kpos);

                            CObjectImage objectImage = new CObjectImage();
                            objectImage.Refid = refidValue;
                            objectImage.Name = altValue;

                            // The replacement only applies where the text is exactly src="..."
                            // alt="..." with one space between. The new text puts alt first and
                            // makes src a data URI that always says png, such as alt="pic"
                            // src="data:image/png;base64,...". Replace changes every identical
                            // occurrence, and strvalue gathers the changes for all tags.
                            string previousValue = "src=" + "\"" + refidValue + "\"" + " " + "alt=" + "\"" + altValue + "\"";
                            string strName = "png";
                            strvalue = strvalue.Replace(previousValue, "alt=" + "\"" + altValue + "\"" + " " + "src=" + "\"" + "data:image/" + strName + ";base64," + srcValue + "\"");
                        }
                        str = strvalue;
                    }
                }
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
                WriteErroLog(SessionPath, ex);
            }
            return str;
        }
        /// <summary>
        /// For each textarea field that has a value, runs filterValue on every record and stores
        /// the result when it is not blank. Images come from objectpath\Images; FolderLongPath
        /// creates that folder when it is missing, so the existence check passes whenever the
        /// folder can be made.
        /// </summary>
        private void FilterRec(List<Dictionary<string, dynamic>> record, List<CobjectFieldValue> btextType, string objectpath, string name, string SessionPath)
        {
            try
            {
                string filepath = Path.Combine(objectpath, "Images");
                FolderLongPath(ref filepath);
                if (Directory.Exists(filepath))
                {
                    foreach (CobjectFieldValue item in btextType)
                    {
                        for (int j = 0; j < record.Count; j++)
                        {
                            dynamic value = null;
                            record[j].TryGetValue(item.name, out value);
                            if (!string.IsNullOrEmpty(value?.ToString()))
                            {
                                dynamic Id = null;
                                record[j].TryGetValue("Id", out Id);
                                string strvalue = filterValue(value, filepath, SessionPath);
                                if (!string.IsNullOrEmpty(strvalue.Trim()))
                                {
                                    record[j][item.name] = strvalue;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
                WriteErroLog(SessionPath, ex);
            }
        }
        /// <summary>
        /// Update-side column filter: drops from each record every column other than Id whose
        /// describe entry is not createable or not updateable, so only fields writable both ways
        /// are sent.
        /// </summary>
        private void FilterRecordsFields(List<Dictionary<string, dynamic>> records, List<CobjectFieldValue> fields, string SessionPath)
        {
            try
            {
                foreach (CobjectFieldValue cobjectFieldValue in fields.ToList())
                {
                    if (!cobjectFieldValue.createable || !cobjectFieldValue.updateable)
                    {
                        if (cobjectFieldValue.name != "Id")
                        {
                            foreach (Dictionary<string, dynamic> record in records)
                            {
                                record.Remove(cobjectFieldValue.name);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
                WriteErroLog(SessionPath, ex);
            }
        }
        /// <summary>
        /// Logs an exception through the CRestoreLogs object from GetObj. The Caller attributes
        /// fill in the calling file, member and line automatically. The loop walks down to the
        /// innermost exception, and that exception's message is what Errorlog receives. Any error
        /// while logging is swallowed.
        /// </summary>
        public void WriteErroLog(string path, Exception ex, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            try
            {
                string Error = ex.Message;
                CRestoreLogs logs = CRestoreLogs.GetObj();
                var eh = ex;
                while (ex.InnerException != null)
                {
                    Error += ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                Error = Error + "StackTrace" + eh.StackTrace;

                logs.Errorlog(path, ex.Message, file, member, line);
            }
            catch (Exception ex1) 
            {
                string Error = ex1.Message;
            }
        }
        /// <summary>
        /// Chooses the update routine: the file-owning path (flag true) uses composite PATCH
        /// subrequests and relinks files, and the others use one collections PATCH.
        /// </summary>
        private void UpdateRecord(List<Dictionary<string, dynamic>> records, string accessToken, string domainUrl, string objectName, string sessionPath, bool bContentDocumentLink, string configpath, List<CobjectFieldValue> fields, string objectpath, ref int updateCount, ref string Error, ref int icount)
        {
            try
            {
                if (bContentDocumentLink)
                {
                    UpdateRecordsBatch(records, accessToken, domainUrl, objectName, sessionPath, configpath, fields, objectpath, ref updateCount, ref Error, ref icount);
                }
                else
                {
                    UpdateRecordComposite(records, accessToken, domainUrl, objectName, sessionPath, fields, objectpath, ref updateCount, ref Error, ref icount);
                }
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
                WriteErroLog(sessionPath, ex);
            }
        }
        /// <summary>
        /// Restores ContentVersion rows as real files. Records go in groups of 150 through the
        /// existence check, then each remaining record is uploaded alone as a multipart POST: the
        /// entity_content part carries the version fields as JSON and the VersionData part streams
        /// the backed-up file. The file is expected at objectPath\ContentDocumentId_PathOnClient,
        /// and a record whose file is missing is not sent and counts neither as success nor as
        /// failure.
        /// </summary>
        private void UploadFile(string accessToken, string domainUrl, List<Dictionary<string, dynamic>> records, List<CobjectFieldValue> fields, string recordPath, CancellationToken cancellationToken, SalesforceHelper.CRestoringProcess restoringProcess, string SessionPath, SalesforceHelper.SelectedMode selectedMode, string objectPath, SalesforceHelper.CSfRestoreHelper restoreHelper, int rowIndex)
        {
            try
            {
                // The insert-side column filter runs first, and Id stays so the existence check
                // can use it.
                FilterRecordData(records, fields, SessionPath);
                int i = 0;
                restoreHelper.UpdateValue("ContentVersion", "Data", records.Count.ToString(), "", "", "", "", "Processing", "", rowIndex);
                int ifailCount = 0;
                int skipcount = 0;
                int updateCount = 0;
                int SucessCount = 0;
                string Error = "";
                List<List<Dictionary<string, dynamic>>> recordList = new List<List<Dictionary<string, dynamic>>>();
                while (i < records.Count())
                {
                    List<Dictionary<string, dynamic>> list = new List<Dictionary<string, dynamic>>();
                    for (int k = 0; k < 150 && i < records.Count(); k++, i++)
                    {
                        list.Add(records[i]);
                    }
                    recordList.Add(list);
                }
                // With no records nothing below runs, and restoringProcess keeps whatever status
                // it had when it was created.
                if (records.Count > 0)
                {
                    foreach (List<Dictionary<string, dynamic>> recordGrp in recordList)
                    {
                        if (selectedMode.SkipExisting || selectedMode.UpdateExisting)
                        {
                            CheckExistingRecord(accessToken, domainUrl, recordGrp, SessionPath, "ContentVersion", selectedMode, false, "", fields, "", ref skipcount, ref updateCount, ref Error, ref ifailCount);
                        }
                        if (recordGrp.Count > 0)
                        {
                            foreach (Dictionary<string, dynamic> record in recordGrp)
                            {
                                try
                                {
                                    // Each of these keys must exist in the row, and every one but
                                    // Description must also hold a value. A missing column or a
                                    // null cell throws, the catch logs it and the record is left
                                    // uncounted.
                                    string Path = record["PathOnClient"].ToString();
                                    string ContentDocumentId = record["ContentDocumentId"].ToString();
                                    string Id = record["Id"].ToString();
                                    string Title = record["Title"].ToString();
                                    string Description = record["Description"]?.ToString();
                                    string OwnerId = record["OwnerId"].ToString();
                                    string ContentLocation = record["ContentLocation"].ToString();
                                    string sharingPrivacy = record["SharingPrivacy"].ToString();
                                    string SharingOption = record["SharingOption"].ToString();
                                    string filepath = System.IO.Path.Combine(objectPath, ContentDocumentId + "_" + Path);
                                    fileLongPath(ref filepath);
                                    if (File.Exists(filepath))
                                    {
                                        string url = domainUrl + "/services/data/v60.0/sobjects/ContentVersion";
                                        var request = new RestSharp.RestRequest(RestSharp.Method.POST);
                                        request.AddHeader("Authorization", "Bearer " + accessToken);
                                        // A new HttpClient is built for each file with a 20-minute
                                        // timeout and the bearer token as its default
                                        // authorization.
                                        using (var httpClient = new System.Net.Http.HttpClient())

                                        {
                                            httpClient.Timeout = TimeSpan.FromMinutes(20);
                                            httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", accessToken);
                                            // A fixed boundary string separates the JSON part from
                                            // the file part.
                                            string boundary = "----weblitForBoundary";
                                            var content = new System.Net.Http.MultipartFormDataContent(boundary);
                                            // The anonymous type sets the JSON property names; the
                                            // backup's Id and ContentDocumentId are not part of
                                            // it.
                                            var contentVersion = new { Title, PathOnClient = Path, Description, OwnerId, ContentLocation, SharingPrivacy = sharingPrivacy, SharingOption };
                                            var strobj = Newtonsoft.Json.JsonConvert.SerializeObject(contentVersion);
                                            var json = new System.Net.Http.StringContent(strobj, System.Text.Encoding.UTF8, "application/json");
                                            json.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("form-data")
                                            {
                                                Name = "entity_content"
                                            };
                                            content.Add(json);

                                            using (var fileStream = new System.IO.FileStream(filepath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                                            {
                                                var file = new System.Net.Http.StreamContent(fileStream);
                                                file.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
                                                file.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("form-data")
                                                {
                                                    Name = "VersionData",
                                                    FileName = Title
                                                };
                                                content.Add(file);
                                                // .Result blocks the calling thread until the post
                                                // completes. A timeout or network error throws here
                                                // and lands in the per-record catch, leaving that
                                                // record uncounted.
                                                var response1 = httpClient.PostAsync(url, content).Result;

                                                if (response1.IsSuccessStatusCode)
                                                {
                                                    string respo = response1.Content.ReadAsStringAsync().Result;
                                                    // This Success is overwritten by the group-level
                                                    // status chosen below.
                                                    restoringProcess.status = "Success";
                                                    SucessCount++;
                                                }
                                                else
                                                {
                                                    ifailCount++;
                                                    string strError = ("Error No: " + ifailCount.ToString() + "\n"
                                                                       + "Object Name: " + "ContentVersion" + "\n"
                                                                       + "Record Id: " + Id + "\n"
                                                                       + "Error Message: " + Title + " " + response1.ReasonPhrase.ToString() + "\n");
                                                    restoringProcess.Error += strError + "\n";
                                                }
                                                // Refreshes the row after each upload attempt,
                                                // success or failure, with the running counts.
                                                restoreHelper.UpdateValue("ContentVersion ", "Data", records.Count.ToString(), SucessCount.ToString(), updateCount.ToString(), skipcount.ToString(), ifailCount.ToString(), "Processing", "", rowIndex);
                                            }
                                        }
                                        // Cancellation is checked only after an upload attempt, so
                                        // a record whose file is missing never triggers the check.
                                        if (cancellationToken.IsCancellationRequested)
                                        {
                                            restoringProcess.bCancel = true;
                                            restoringProcess.status = "Cancel by user";
                                            restoringProcess.TotalCount = records.Count;
                                            restoringProcess.FailCount = ifailCount;
                                            restoringProcess.SucessCount = SucessCount;
                                            restoringProcess.SkipCount = skipcount;
                                            restoringProcess.UpdateCount = updateCount;
                                            return;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    string Message = ex.Message;
                                    WriteErroLog(SessionPath, ex);
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(Error))
                            {
                                restoringProcess.Error += Error;
                            }
                        }

                        // Status is recomputed after every group from the running totals, so the
                        // pass after the last group decides it. The rules match the other paths,
                        // but the partial text here is Partially success.
                        if (ifailCount == records.Count)
                        {
                            restoringProcess.status = "fail";
                            restoringProcess.TotalCount = records.Count;
                            restoringProcess.SucessCount = SucessCount;
                            restoringProcess.FailCount = ifailCount;
                            restoringProcess.SkipCount = skipcount;
                            restoringProcess.UpdateCount = updateCount;
                        }
                        else if (ifailCount <= records.Count && ifailCount > 0)
                        {
                            restoringProcess.status = "Partially success";
                            restoringProcess.TotalCount = records.Count;
                            restoringProcess.SucessCount = SucessCount;
                            restoringProcess.FailCount = ifailCount;
                            restoringProcess.SkipCount = skipcount;
                            restoringProcess.UpdateCount = updateCount;
                        }
                        else
                        {
                            restoringProcess.status = "success";
                            restoringProcess.TotalCount = records.Count;
                            restoringProcess.SucessCount = SucessCount;
                            restoringProcess.FailCount = ifailCount;
                            restoringProcess.SkipCount = skipcount;
                            restoringProcess.UpdateCount = updateCount;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
                WriteErroLog(SessionPath, ex);
            }
        }
        /// <summary>
        /// GETs the object's describe with a 300000 ms (five-minute) timeout and deserializes it
        /// into CObjectField. On a refused call or an exception, which is logged, an empty
        /// CObjectField comes back.
        /// </summary>
        public CObjectField DescribeObject(string DomainUrl, string AccessToken, string ObjectName, string sessionPath)
        {
            CObjectField objectField = new CObjectField();
            try
            {
                RestSharp.RestClient sampleAccClient = new RestSharp.RestClient(DomainUrl + "/services/data/v60.0/sobjects/" + ObjectName + "/describe");
                sampleAccClient.Timeout = 300000;
                var accrequest = new RestSharp.RestRequest(RestSharp.Method.GET);
                accrequest.AddParameter("Content-Type", "application/json");
                accrequest.AddHeader("Authorization", "Bearer " + AccessToken);
                RestSharp.IRestResponse accresponse = sampleAccClient.Execute(accrequest);
                if (accresponse.IsSuccessful)
                {
                    objectField = Newtonsoft.Json.JsonConvert.DeserializeObject<CObjectField>(accresponse.Content.ToString());
                }
            }
            catch (Exception ex)
            {
                WriteErroLog(sessionPath, ex);
            }
            return objectField;
        }
        /// <summary>
        /// Returns the fields that are createable, not nillable and custom, or an empty list when
        /// none match or an error is logged.
        /// </summary>
        public List<CobjectFieldValue> FilterField(string DomainUrl, string AccessToken, string ObjectName, string sessionPath, List<CobjectFieldValue> fieldValues)
        {
            List<CobjectFieldValue> objectFields = new List<CobjectFieldValue>();
            try
            {
                objectFields = fieldValues.Where(x => x.createable == true && x.nillable == false && x.custom == true).ToList();
                if (objectFields.Count > 0)
                {
                    return objectFields;
                }
            }
            catch (Exception ex)
            {
                WriteErroLog(sessionPath, ex);
            }
            return objectFields;
        }
        /// <summary>
        /// Sets required to bValue in each custom field's Metadata and PATCHes the whole field
        /// object to the Tooling API's CustomField/Id. Id is nulled before serializing so it is
        /// left out of the body, and it is put back only when the PATCH succeeds. Failures of
        /// single fields are not reported, and an exception stops the remaining fields and is
        /// logged.
        /// </summary>
        public void UpdateField(string DomainUrl, string AccessToken, string ObjectName, string sessionPath, List<CCustomField> customFields, bool bValue)
        {
            try
            {
                foreach (CCustomField customField in customFields)
                {
                    string customid = "";
                    customid = customField.Id;
                    string jsondata = "";
                    if (!bValue)
                    {
                        customField.Metadata["required"] = false;
                        customField.Id = null;
                    }
                    else
                    {
                        customField.Metadata["required"] = true;
                        customField.Id = null;
                    }
                    jsondata = Newtonsoft.Json.JsonConvert.SerializeObject(customField);
                    RestSharp.RestClient restClient = new RestSharp.RestClient(DomainUrl + "/services/data/v60.0/tooling/sobjects/CustomField/" + customid);
                    restClient.Timeout = -1;
                    var request = new RestSharp.RestRequest(RestSharp.Method.PATCH);
                    request.AddHeader("Authorization", "Bearer " + AccessToken);
                    request.AddParameter("Content-Type", "application/json");
                    request.AddParameter("application/json", jsondata, RestSharp.ParameterType.RequestBody);
                    RestSharp.IRestResponse response = restClient.Execute(request);
                    if (response.IsSuccessful)
                    {
                        customField.Id = customid;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteErroLog(sessionPath, ex);
            }
        }
        /// <summary>
        /// Maps describe type names to field-type labels: double gives Number and multipicklist
        /// gives MultiselectPicklist. id and reference map to themselves, and any unlisted type,
        /// base64 for one, is returned unchanged.
        /// </summary>
        public string ReturnType(string Type, string sessionPath)
        {
            string strType = "";
            try
            {
                switch (Type)
                {
                    case "string":
                        strType = "Text";
                        break;
                    case "boolean":
                        strType = "Checkbox";
                        break;
                    case "currency":
                        strType = "Currency";
                        break;
                    case "date":
                        strType = "Date";
                        break;
                    case "datetime":
                        strType = "DateTime";
                        break;
                    case "email":
                        strType = "Email";
                        break;
                    case "phone":
                        strType = "Phone";
                        break;
                    case "url":
                        strType = "URL";
                        break;
                    case "picklist":
                        strType = "Picklist";
                        break;
                    case "multipicklist":
                        strType = "MultiselectPicklist";
                        break;
                    case "textarea":
                        strType = "Textarea";
                        break;
                    case "double":
                        strType = "Number";
                        break;
                    case "percent":
                        strType = "Percent";
                        break;
                    case "id":
                        strType = "id";
                        break;
                    case "reference":
                        strType = "reference";
                        break;
                    default:
                        strType = Type;
                        break;
                }
            }
            catch (Exception ex)
            {
                WriteErroLog(sessionPath, ex);
                throw;
            }
            return strType;
        }
        /// <summary>
        /// Queries EntityDefinition by the object's escaped API name and returns the first row.
        /// When the query succeeds but finds no row, records[0] throws, the exception is logged and
        /// an empty SobjectDurableID is returned; a refused query instead fills error from its
        /// first error entry.
        /// </summary>
        public SobjectDurableID GetDurableId(string DomainUrl, string AccessToken, string ObjectName, string sessionPath, ref string error)
        {
            SobjectDurableID sobjectDurableID = new SobjectDurableID();
            try
            {
                RestSharp.RestClient sampleAccClient = new RestSharp.RestClient(DomainUrl + "/services/data/v61.0/query?q=SELECT fields(All) FROM EntityDefinition where QualifiedApiName= '" + EscapeSoql(ObjectName) + "' limit 200");
                sampleAccClient.Timeout = 300000;
                var accrequest = new RestSharp.RestRequest(RestSharp.Method.GET);
                accrequest.AddParameter("Content-Type", "application/json");
                accrequest.AddHeader("Authorization", "Bearer " + AccessToken);
                RestSharp.IRestResponse accresponse = sampleAccClient.Execute(accrequest);
                if (accresponse.IsSuccessful)
                {
                    DurableIdInfo dr = Newtonsoft.Json.JsonConvert.DeserializeObject<DurableIdInfo>(accresponse.Content);
                    sobjectDurableID = dr.records[0];
                }
                else
                {
                    List<CRecordError> rc = Newtonsoft.Json.JsonConvert.DeserializeObject<List<CRecordError>>(accresponse.Content);
                    error = "Error: " + rc[0].errorCode + " Error Message: " + rc[0].message;
                }
            }
            catch (Exception ex)
            {
                WriteErroLog(sessionPath, ex);
            }
            return sobjectDurableID;
        }
        /// <summary>
        /// Tooling query for the Id and DeveloperName of every custom field on the entity with this
        /// DurableId. On failure the returned object is the one built before the call, and callers
        /// check its records for null before going on.
        /// </summary>
        public CCustomObjectFieldUrl GetCustomFieldIds(string DomainUrl, string AccessToken, string ObjectName, string sessionPath, string DurableId, ref string error)
        {
            CCustomObjectFieldUrl objectFieldUrl = new CCustomObjectFieldUrl();
            try
            {
                RestSharp.RestClient sampleAccClient = new RestSharp.RestClient(DomainUrl + "/services/data/v60.0/tooling/query?q=select Id,DeveloperName from CustomField  where tableEnumorId = '" + EscapeSoql(DurableId) + "'");
                sampleAccClient.Timeout = 300000;
                var accrequest = new RestSharp.RestRequest(RestSharp.Method.GET);
                accrequest.AddParameter("Content-Type", "application/json");
                accrequest.AddHeader("Authorization", "Bearer " + AccessToken);
                RestSharp.IRestResponse accresponse = sampleAccClient.Execute(accrequest);
                if (accresponse.IsSuccessful)
                {
                    objectFieldUrl = Newtonsoft.Json.JsonConvert.DeserializeObject<CCustomObjectFieldUrl>(accresponse.Content);
                }
                else
                {
                    List<CRecordError> rc = Newtonsoft.Json.JsonConvert.DeserializeObject<List<CRecordError>>(accresponse.Content);
                    error = "Error: " + rc[0].errorCode + " Error Message: " + rc[0].message;
                }
            }
            catch (Exception ex)
            {
                WriteErroLog(sessionPath, ex);
            }
            return objectFieldUrl;
        }
        /// <summary>
        /// Fetches each custom field by Id and keeps only those whose Metadata marks them required,
        /// the set UpdateField later toggles. A refused fetch stores its error in Error, replacing
        /// any earlier one, and the loop moves on to the next field.
        /// </summary>
        public List<CCustomField> GetCustomFieldInfo(string DomainUrl, string AccessToken, string ObjectName, string sessionPath, CCustomObjectFieldUrl objectFieldUrl, ref string Error)
        {
            List<CCustomField> customFields = new List<CCustomField>();
            try
            {
                foreach (CCustomFieldUrL url in objectFieldUrl.records)
                {
                    RestSharp.RestClient restClient = new RestSharp.RestClient(DomainUrl + "/services/data/v60.0/tooling/sobjects/CustomField/" + url.Id);
                    restClient.Timeout = 300000;
                    var request = new RestSharp.RestRequest(RestSharp.Method.GET);
                    request.AddParameter("Content-Type", "application/json");
                    request.AddHeader("Authorization", "Bearer " + AccessToken);
                    RestSharp.IRestResponse response = restClient.Execute(request);
                    if (response.IsSuccessful)
                    {
                        CCustomField customField = Newtonsoft.Json.JsonConvert.DeserializeObject<CCustomField>(response.Content);
                        if (customField.Metadata["required"] != null && (customField.Metadata["required"]).Equals(true))
                        {
                            customFields.Add(customField);
                        }
                    }
                    else
                    {
                        List<CRecordError> rc = Newtonsoft.Json.JsonConvert.DeserializeObject<List<CRecordError>>(response.Content);
                        Error = "Error: " + rc[0].errorCode + " Error Message: " + rc[0].message;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteErroLog(sessionPath, ex);
            }
            return customFields;
        }
        /// <summary>
        /// Returns true when the path starts with at least one backslash; the leading backslashes
        /// are stripped one by one only so the loop can stop. The string is a value parameter, so
        /// the caller's path is not changed. \\server\share gives true, C:\data gives false, and an
        /// empty string makes Substring throw, which is caught and gives false.
        /// </summary>
        public bool IsNetworkPathForLogPathExist(string strLongPath)
        {
            bool bNetworkPath = false;
            try
            {
                while (true)
                {
                    if (string.Compare(strLongPath.Substring(0, 1), "\\", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        strLongPath = strLongPath.Substring(1);
                        bNetworkPath = true;
                    }
                    else
                    {
                        break;
                    }

                }
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
            }
            return bNetworkPath;
        }
        #region Common
        /// <summary>
        /// Prefixes a directory path of 248 characters or more for Windows long-path access, then
        /// creates the directory if it does not exist. A path that begins with a backslash counts
        /// as network: unless it already holds a \\?\ form, it becomes \\?\UNC\ plus the path
        /// without its first two characters, so \\server\share\... turns into
        /// \\?\UNC\server\share\.... Other long paths get \\?\ in front, and errors, including a
        /// failed creation, are swallowed.
        /// </summary>
        public void FolderLongPath(ref string strLongPath)
        {
            try
            {
                bool bLongPath = false;
                bool bNetworkPath = false;
                if (strLongPath.Length >= 248)
                {
                    if (IsNetworkPathForLogPathExist(strLongPath))
                    {
                        if ((strLongPath.Substring(0, 4) != @"\\?\") && (!strLongPath.Contains(@"\\?\UNC\")) &&
                            (bNetworkPath == false) &&
                            (bLongPath == false))
                        {
                            strLongPath = strLongPath.Substring(2, strLongPath.Length - 2);
                            strLongPath = @"\\?\UNC\" + strLongPath;
                            bNetworkPath = true;
                        }
                    }
                    else
                    {
                        if (bLongPath == false)
                        {
                            strLongPath = @"\\?\" + strLongPath;
                            bLongPath = true;
                        }
                    }

                }

                // This runs for every path, long or short, so each call also makes sure the
                // directory exists.
                if (!Directory.Exists(strLongPath))
                {
                    Directory.CreateDirectory(strLongPath);
                }
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
            }
        }
        /// <summary>
        /// Applies the same prefixing to file paths of 260 characters or more, without creating
        /// anything: \\server\... becomes \\?\UNC\server\..., C:\... becomes \\?\C:\..., and a path
        /// already starting with \\?\ is left alone. Shorter paths come back unchanged, and errors
        /// are swallowed.
        /// </summary>
        public void fileLongPath(ref string FilePath)
        {
            try
            {
                if (FilePath.Length >= 260)
                {
                    if ((FilePath.Substring(0, 4) != @"\\?\"))
                    {
                        if (FilePath.Substring(0, 2) == @"\\")
                        {
                            if (!FilePath.Contains(@"\\?\UNC\"))
                            {
                                string ModifiedPath = FilePath.Substring(2, FilePath.Length - 2);
                                ModifiedPath = @"\\?\UNC\" + ModifiedPath;
                                FilePath = ModifiedPath;
                            }
                        }
                        else
                        {
                            string Modified_Path = @"\\?\" + FilePath;
                            FilePath = Modified_Path;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
            }
        }
        #endregion
    }
}
