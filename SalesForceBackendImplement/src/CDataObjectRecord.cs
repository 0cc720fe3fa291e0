/*
 * Backs up the records of remote objects through the REST API into a local tree of CSV files,
 * describe JSON and downloaded files, and reports progress to the backup summary and backup log
 * stores. Control runs filterObject, DivideObjectList, DescribeObjects, StartObjectBackup, then
 * GetObjectData for each object, which gets ids from GetRecordIds and rows from GetRecordDetails
 * (or GetRecordBulk), then linked documents, rich-text images and ContentVersion files. The pause
 * flag, limit flag, error message and link counter pass by ref down this chain, and session totals
 * accumulate in the shared CSessionInfo. filterObject must run first, because it sets
 * m_destinationPath for GetContentDocumentLink.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RestSharp;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using ReadWriteXml;
using System.Net.Http.Headers;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Http;
 
using System.Threading;
using System.Runtime.CompilerServices;
using CloudInterfaces;
using System.Data;
using System.IO;


namespace SalesForceBackendImplement
{
    /// <summary>
    /// This class contains functions for fetching and processing Object records.
    /// </summary>
    public class CDataObjectRecord
    {
        /// <summary>
        /// Root destination folder of the current run. filterObject sets it, and
        /// GetContentDocumentLink reads it to find the Configuration folder, so filterObject must
        /// run on this instance before any linked-document rows are written.
        /// </summary>
        public string m_destinationPath;

        /// <summary>
        /// This function filters the object list and calls function to divide Object list into group of 22 objects for describe  call.
        /// </summary>
        /// <param name="AccessToken"> This holds the accesstioken</param>
        /// <param name="DomainUrl">This holds the domain url of the account</param>
        /// <param name="salesForceObject"> This holds the required start and end point of url with objects of the account</param>
        /// <param name="DestinationPath">This holds the destination path where object records are to be downloaded</param>
        /// <param name="StrErrorMessage">Holds the error messgae,if function execution stops in middle</param>
        public void filterObject(string AccessToken, string DomainUrl, CSalesForceObject salesForceObject, string DestinationPath, CancellationTokenSource cancellationTokenSource, ref bool bIsPaused,String strBackupLogWriteOrNot, string strProjectGuid, string strJobGuid, int sessionId,
            ref string StrErrorMessage, CSessionInfo cSessionInfo)
        {
            // Collects only the queryable objects. This list, not the caller's full list, is what
            // gets grouped, described and backed up.
            CSalesForceObject sObjectListView = new CSalesForceObject() { sobjects = new List<CSalesforceObjectAtrributes>() };
            // Stored on the instance so that methods far down the call chain can reach the root
            // folder without another parameter.
            m_destinationPath = DestinationPath;
            try
            {
               List<ObjectInfo> objectInfoList = new List<ObjectInfo>();

                // Objects that are not queryable are skipped entirely: they appear neither in
                // ObjectInfo.json nor in the backup.
                foreach (CSalesforceObjectAtrributes obj in salesForceObject.sobjects)
                {
                    ObjectInfo objectInfo = new ObjectInfo();
                        // objectInfo is created for every object but added to objectInfoList only
                        // inside this branch, so a non-queryable object leaves no entry.
                        if (obj.queryable)
                        {
                            // Both branches copy the same name and Updateable value. Createable is
                            // true only when obj.createable equals true, and false in every other
                            // case.
                            if (obj.createable == true)
                            {
                                objectInfo.Createable = true;
                                objectInfo.ObjectName = obj.name;
                                objectInfo.Updateable = obj.updateable;
                            }
                            else
                            {
                                objectInfo.Createable = false;
                                objectInfo.ObjectName = obj.name;
                                objectInfo.Updateable = obj.updateable;

                            }
                            // Both lists get one entry per queryable object, in the same order as
                            // salesForceObject.sobjects.
                            sObjectListView.sobjects.Add(obj);
                            objectInfoList.Add(objectInfo);

                        }
                    
                }
                // If no object is queryable, neither the Configuration file nor any record backup
                // is produced, and no error is reported.
                if (sObjectListView.sobjects.Count > 0)
                {

                    // FolderLongPath creates the Configuration folder. On Windows it may also
                    // rewrite the path into long-path form when it reaches 248 characters, which
                    // is why the path is passed by ref.
                    String objectInfoFolderPath = Path.Combine(DestinationPath, "Configuration");
                    FolderLongPath(ref objectInfoFolderPath, strProjectGuid, strJobGuid, sessionId.ToString());
                    string ObjectLisInfo = JsonConvert.SerializeObject(objectInfoList);
                    // Overwrites any ObjectInfo.json left by an earlier run in the same
                    // destination with the list of queryable objects and their create and update
                    // flags.
                    File.WriteAllText(Path.Combine(objectInfoFolderPath, "ObjectInfo.json"), ObjectLisInfo);
                    // From here on the session id travels as a string, because every downstream
                    // logging and summary call takes a string id.
                    DivideObjectList(sObjectListView, AccessToken, DomainUrl, DestinationPath, cancellationTokenSource, ref bIsPaused,strBackupLogWriteOrNot, strProjectGuid, strJobGuid, sessionId.ToString(), ref StrErrorMessage, cSessionInfo);
                }


            }
            catch (Exception ex)
            {
                // Exceptions stop the whole backup for this call. They are logged, but
                // StrErrorMessage is not set here, so the caller sees no message for them.
                String error = ex.Message;
                WriteErrorLog(strProjectGuid, strJobGuid, sessionId.ToString(), ex);




            }
        }

        /// <summary>
        /// This function divides the Object records into group of 22 objects for describe
        /// </summary>
        public void DivideObjectList(CSalesForceObject salesForceObject, string AccessToken, string DomainUrl, string DestinationPath, CancellationTokenSource cancellationTokenSource, ref bool bIsPaused,String strBackupLogWriteOrNot,
            string strProjectGuid, string strJobGuid, string sessionId, ref string strErrorMessage, CSessionInfo cSessionInfo)
        {
                     
            try
            {
                // Each inner list becomes one composite describe request in DescribeObjects.
                List<List<CSalesforceObjectAtrributes>> ObjectGroup = new List<List<CSalesforceObjectAtrributes>>();
                int objIndex = 0;
                // Cuts the list into consecutive groups of at most 22 while keeping the original
                // order. Example: 50 objects give groups of 22, 22 and 6; an empty list gives no
                // groups.
                while (objIndex < salesForceObject.sobjects.Count())
                {
                    List<CSalesforceObjectAtrributes> objList = new List<CSalesforceObjectAtrributes>();
                    // The inner loop advances objIndex together with i, so the outer loop ends
                    // exactly when every object has been placed in a group.
                    for (int i = 0; i < 22 && objIndex < salesForceObject.sobjects.Count(); i++, objIndex++)
                    {
                        objList.Add(salesForceObject.sobjects[objIndex]);
                    }
                    ObjectGroup.Add(objList);

                }
                // With no groups there is nothing to describe, so DescribeObjects is not called.
                if (ObjectGroup.Count > 0)
                {
                    DescribeObjects(ObjectGroup, AccessToken, DomainUrl, DestinationPath, cancellationTokenSource, ref bIsPaused,strBackupLogWriteOrNot, strProjectGuid, strJobGuid, sessionId.ToString(), ref strErrorMessage, cSessionInfo);
                }
            }
            catch (Exception ex)
            {
                String error = ex.Message;
                // sessionId is already a string here; the ToString call returns the same text.
                WriteErrorLog(strProjectGuid, strJobGuid, sessionId.ToString(), ex);


            }

        }

        /// <summary>
        /// This function describe all the objects in Object group
        /// </summary>
        public void DescribeObjects(List<List<CSalesforceObjectAtrributes>> ObjectList, string AccessToken, string DomainUrl, string DestinationPath, CancellationTokenSource cancellationTokenSource, ref bool bIsPaused,String strBackupLogWriteOrNot,string strProjectGuid, 
            string strJobGuid, string sessionId, ref string strErrorMessage, CSessionInfo cSessionInfo)
        {
            try
            {
                // Counts successful linked-document query batches across all groups. It is passed
                // by ref through StartObjectBackup and GetObjectData to GetContentDocumentLink and
                // is reported once after the loop.
                int contentDocumentLinkCount = 0;
                foreach (List<CSalesforceObjectAtrributes> objectList in ObjectList)
                {

                    // Cancellation is checked only between groups. A cancelled run returns before
                    // the ContentDocumentLink summary below is written.
                    if(cancellationTokenSource.IsCancellationRequested)
                    {
                        strErrorMessage = "Aborted by User";
                        return; 
                    }
                    // ObjectName holds this group's object names in order; objectDetailList
                    // collects the describe results that came back with status 200.
                    List<String> ObjectName = new List<string>();
                    List<ObjectDetails> objectDetailList = new List<ObjectDetails>();
                    foreach (CSalesforceObjectAtrributes objAttribute in objectList)
                    {
                        ObjectName.Add(objAttribute.name);
                    }
                    // A null DomainUrl becomes an empty base URL instead of throwing here; the
                    // request then fails and the group is skipped.
                    var client = new RestClient(DomainUrl ?? "");
                    // RestSharp timeouts are in milliseconds, so 300000 allows five minutes for
                    // the whole composite call.
                    client.Timeout = 300000;
                    var request = new RestRequest("/services/data/v60.0/composite", Method.POST);
                    var requestData = new
                    {
                        compositeRequest = ObjectName.ConvertAll(name => new
                        {
                            method = "GET",
                            url = "/services/data/v60.0/sobjects/" + name + "/describe",
                            referenceId = name
                        })
                    };
                    // AddJsonBody serializes the anonymous object into JSON of the form
                    // {"compositeRequest":[{"method":"GET","url":...,"referenceId":...}, ...]}.
                    request.AddJsonBody(requestData);

                    request.AddParameter("Content-Type", "application/json");
                    request.AddHeader("Authorization", "Bearer " + AccessToken);
                    // Execute blocks until the response arrives or the timeout expires, so groups
                    // are described one after another.
                    var responsedescribe = client.Execute(request);
                    // If the composite call as a whole fails, objectDetailList stays empty and
                    // this group is skipped without any error entry.
                    if (responsedescribe.IsSuccessful)
                    {
                        ObjectDescribe objDescribe = JsonConvert.DeserializeObject<ObjectDescribe>(responsedescribe.Content);

                        // Each sub-response is checked on its own: only those whose httpStatusCode
                        // string is "200" are kept, so one failed describe does not drop the rest
                        // of the group.
                        for (int i = 0; i < objDescribe.compositeResponse.Count; i++)
                        {

                            if (objDescribe.compositeResponse[i].httpStatusCode == "200")
                            {
                                // The describe body is kept as raw JSON text; GetObjectData later
                                // parses it again for field names, child relationships and field
                                // types.
                                ObjectDetails detail = new ObjectDetails()
                                {
                                    ObjectDescribe = objDescribe.compositeResponse[i].body.ToString(),
                                    ObjectName = objDescribe.compositeResponse[i].referenceId,
                                };
                                objectDetailList.Add(detail);

                            }
                        }

                    }
                    if (objectDetailList.Count > 0)
                    {
                        // Passed down as bLimitExceeded. GetRecordDetails sets it when the API
                        // reports REQUEST_LIMIT_EXCEEDED.
                        bool ContentDocLink = false;
                        StartObjectBackup(AccessToken, DomainUrl, objectDetailList, DestinationPath, cancellationTokenSource, ref bIsPaused,strBackupLogWriteOrNot, strProjectGuid, strJobGuid, sessionId.ToString(), ref strErrorMessage, ref contentDocumentLinkCount, ref ContentDocLink, cSessionInfo);
                        // After the request limit is hit, the remaining groups and the
                        // ContentDocumentLink summary are skipped, because any further calls would
                        // also be refused.
                        if (ContentDocLink)
                        {
                            return;
                        }

                    }
                 }

                // Runs once, after every group, so the shared ContentDocumentLink CSV holds rows
                // from all parent objects before it is reported.
                if (contentDocumentLinkCount > 0)
                {

                    // Rebuilds the same Data/ContentDocumentLink/ContentDocumentlink.csv path that
                    // GetContentDocumentLink writes to, creating each folder if it is missing.
                    String StrDestinationPath = Path.Combine(DestinationPath, "Data");
                    FolderLongPath(ref StrDestinationPath, strProjectGuid, strJobGuid, sessionId);
                    String StrContentDocLink = Path.Combine(StrDestinationPath, "ContentDocumentLink");
                    FolderLongPath(ref StrContentDocLink, strProjectGuid, strJobGuid, sessionId);
                    String ObjectPath = Path.Combine(StrContentDocLink, "ContentDocumentlink.csv");
                    fileLongPath(ref ObjectPath, strProjectGuid, strJobGuid, sessionId);
                    // The count can be above zero while the file is absent, because a successful
                    // query that returns no links still raises the count but writes nothing. In
                    // that case nothing is reported.
                    if (File.Exists(ObjectPath))
                    {
                        // Get information about the file
                        FileInfo file = new FileInfo(ObjectPath);                       
                        // FileInfo.Length is measured in bytes, despite the variable name.
                        long fileSizeInBits = file.Length;
                        if (strBackupLogWriteOrNot == "1")
                        {
                            // The backup log gets a Processing entry first and is updated to
                            // Completed after the summary, the same pattern GetObjectData follows
                            // for each object.
                            CFileDetail fileDetail = new CFileDetail() { SourceFileName = "ContentDocumentLink", DestinationFileName = StrContentDocLink, Status = "Processing", ErrorDetail = "" };
                            WriteBackUpLog(fileDetail, strProjectGuid, strJobGuid, sessionId);
                        }
                        List<CErrorDetail> ErrorList = new List<CErrorDetail>();
                        // The summary row is created as Completed and then filled in. The record
                        // count reported is the number of successful query batches, not the number
                        // of link rows.
                        WriteBacupSumm("ContentDocumentLink", StrContentDocLink, StrContentDocLink, strProjectGuid, strJobGuid, sessionId, "Completed");
                        // The empty error list makes UpdateBackUpSumm mark the folder Completed
                        // with the measured file size.
                        UpdateBackUpSumm("ContentDocumentLink", StrContentDocLink,  StrContentDocLink, strProjectGuid, strJobGuid, sessionId, contentDocumentLinkCount.ToString(), ErrorList, 0, fileSizeInBits);
                        if (strBackupLogWriteOrNot == "1")
                        {
                            CFileDetail fileDetail = new CFileDetail() { SourceFileName = "ContentDocumentLink", DestinationFileName = StrContentDocLink, Status = "Completed", ErrorDetail = "" };
                            UpdateBackUpLog(fileDetail, strProjectGuid, strJobGuid, sessionId, null);
                        }
                    }


                }

            }
            catch (Exception ex)
            {
                String error = ex.Message;
                WriteErrorLog(strProjectGuid, strJobGuid, sessionId.ToString(), ex);
            }

        }

        /// <summary>
        /// This function starts the backups of the Object records 
        /// </summary>
        public void StartObjectBackup(string accessToken, string domainUrl, List<ObjectDetails> objectDetailList, string DestinationPath, CancellationTokenSource cancellationTokenSource, ref bool bIsPaused,String strBackupLogWriteOrNot,
            string strProjectGuid, string strJobGuid, string sessionId, ref string strErrorMessage, ref int contentDocumentLinkCount, ref bool bLimitExceeded, CSessionInfo cSessionInfo)
        {
            try
            {

                  // Every object folder and the shared ContentDocumentLink and ContentVersion
                  // folders are created beneath this Data folder.
                  DestinationPath = Path.Combine(DestinationPath, "Data");
                // Creates the Data folder and, on Windows, may switch the path to long-path form
                // before it is handed to each object.
                FolderLongPath(ref DestinationPath, strProjectGuid, strJobGuid, sessionId);

                // Objects are backed up one at a time, in describe order.
                foreach (ObjectDetails objectDetail in objectDetailList)
                {
                   
                    GetObjectData(accessToken,domainUrl, objectDetail.ObjectName, strProjectGuid, strJobGuid, sessionId, objectDetail, DestinationPath, cancellationTokenSource, ref bIsPaused,strBackupLogWriteOrNot, ref strErrorMessage, ref contentDocumentLinkCount, ref bLimitExceeded, cSessionInfo);
                    // GetObjectData sets bLimitExceeded when the API refuses further requests; the
                    // loop stops and DescribeObjects then stops the remaining groups.
                    if(bLimitExceeded)
                    {
                        return; 
                    }

                }

            }
            catch (Exception ex)
            {
                // Unlike the other methods, this catch does not log, so an exception here only
                // ends this group's loop.
                string error = ex.Message;
            }

        }

        /// <summary>
        /// This function gets the records of the Object records 
        /// </summary>
        public void GetObjectData(string AccessToken, string DomainUrl, string ObjectName, string strProjectGuid, string strJobGuid, string sessionId, ObjectDetails objectDetail,
            string DestinationPath, CancellationTokenSource cancellationTokenSource, ref bool bIsPaused,String strBackupLogWriteOrNot, ref string strErrorMessage,ref int contentDocumentLinkCount, ref bool bLimitExceeded, CSessionInfo cSessionInfo)
        {
            try
            {
                // Keeps the Data folder. Linked-document rows and ContentVersion files go into
                // sibling folders of the object folder, not inside it.
                string objDestPath = DestinationPath;


                DestinationPath = Path.Combine(DestinationPath, objectDetail.ObjectName);
                List<string> ColumnNames = new List<string>();
                // Every field name from the describe, in describe order, becomes a requested field
                // in GetRecordDetails and so a column of the CSV.
                JArray jsonColumns = (JArray)JObject.Parse(objectDetail.ObjectDescribe)["fields"];                
                foreach (JToken column in jsonColumns)
                {
                    ColumnNames.Add(column["name"].ToString());                   

                }

                var tqColumnNames = new List<string>();
                if (objectDetail.ObjectName != "ContentDocumentLink")
                {
                    // GetRecordIds returns an empty list on any failure, so an object whose id
                    // query fails is skipped with no summary row.
                    tqColumnNames = GetRecordIds(AccessToken, DomainUrl, objectDetail.ObjectName, strProjectGuid, strJobGuid, sessionId);
                    if (tqColumnNames.Count > 0)
                    {


                        int FailedCount = 0;
                        // Pause handling: both status stores are set to Paused, then the loop
                        // polls every two seconds. bIsPaused is a ref that reaches the caller's
                        // variable, so clearing that variable or cancelling the token ends the
                        // wait.
                        if (bIsPaused)
                        {

                            new CReadWriteBackupSummary().UpdateFolderStatus(DestinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Paused", "");
                            new CReadWriteJobHistory().UpdateSessionStatus(strProjectGuid, strJobGuid, sessionId.ToString(), "Paused");
                            
                            while (bIsPaused && !cancellationTokenSource.IsCancellationRequested)
                            {
                                Thread.Sleep(2000);

                            }
                            // Status returns to Running and Processing only on a real resume;
                            // after a cancellation the check below returns while the status is
                            // still Paused.
                            if (!cancellationTokenSource.IsCancellationRequested)
                            {
                                new CReadWriteJobHistory().UpdateSessionStatus(strProjectGuid, strJobGuid, sessionId.ToString(), "Running");
                                new CReadWriteBackupSummary().UpdateFolderStatus(DestinationPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Processing", "");
                            }
                        }
                        // Checked after any pause, so a cancel during the pause stops the backup
                        // before any record details are requested.
                        if (cancellationTokenSource.IsCancellationRequested)
                        {
                            strErrorMessage = "Aborted by User.";
                           
                            return;

                        }

                        List<Dictionary<string, object>> splitContent = new List<Dictionary<string, object>>();
                        List<CErrorDetail> ErrorList = new List<CErrorDetail>();                        
                        // Besides the rows, this fills ErrorList with one entry per failed id
                        // batch and raises FailedCount by the number of ids in each such batch.
                        splitContent = GetRecordDetails(AccessToken, DomainUrl, objectDetail.ObjectName, strProjectGuid, strJobGuid, sessionId, tqColumnNames, ColumnNames, ErrorList,ref bLimitExceeded, ref FailedCount);
                        // Rows gathered before the limit was hit are discarded. Nothing is written
                        // for this object, and the callers stop the whole run.
                        if (bLimitExceeded)
                        {
                            strErrorMessage = "Request Limit Exceeded";
                            
                            return;
                        }


                        // Every batch failed: the object folder and a summary row are still
                        // created, with zero records. Because ErrorList is not empty,
                        // UpdateBackUpSumm marks the row Partially completed, and the log entry
                        // ends as Error.
                        if (splitContent.Count == 0 && ErrorList.Count > 0)
                        {
                            if (strBackupLogWriteOrNot == "1")
                            {
                                CFileDetail fileDetail = new CFileDetail() { SourceFileName = objectDetail.ObjectName, DestinationFileName = DestinationPath, Status = "Processing", ErrorDetail = "" };
                                WriteBackUpLog(fileDetail, strProjectGuid, strJobGuid, sessionId);
                            }
                            FolderLongPath(ref DestinationPath, strProjectGuid, strJobGuid, sessionId);
                            WriteBacupSumm(objectDetail.ObjectName, DestinationPath, DestinationPath, strProjectGuid, strJobGuid, sessionId, "Processing");
                            // The session failure total grows by the number of failed record ids,
                            // not by one per object.
                            cSessionInfo.lTotalailFolderCount += FailedCount;
                            UpdateBackUpSumm(objectDetail.ObjectName, DestinationPath, DestinationPath, strProjectGuid, strJobGuid, sessionId, "0", ErrorList, FailedCount, 0);
                            if (strBackupLogWriteOrNot == "1")
                            {
                                CFileDetail fileDetail = new CFileDetail() { SourceFileName = objectDetail.ObjectName, DestinationFileName = DestinationPath, Status = "Error", ErrorDetail = "" };
                                UpdateBackUpLog(fileDetail, strProjectGuid, strJobGuid, sessionId, ErrorList);
                            }
                        }
                        // When there are no rows and no errors, for example when the id query
                        // found no records, neither branch runs and no folder or summary row is
                        // created.
                        if (splitContent.Count > 0)
                        {

                            if (strBackupLogWriteOrNot == "1")
                            {
                                CFileDetail fileDetail = new CFileDetail() { SourceFileName = objectDetail.ObjectName, DestinationFileName = DestinationPath, Status = "Processing", ErrorDetail = "" };
                                WriteBackUpLog(fileDetail, strProjectGuid, strJobGuid, sessionId);
                            }
                            // The object folder is created only now, so objects without data leave
                            // no empty folder behind.
                            FolderLongPath(ref DestinationPath, strProjectGuid, strJobGuid, sessionId);
                            WriteBacupSumm(objectDetail.ObjectName, DestinationPath, DestinationPath, strProjectGuid, strJobGuid, sessionId, "Processing");
                            // The describe is parsed a second time, now into the typed model, to
                            // read child relationships and field types.
                            CObjectField objField = JsonConvert.DeserializeObject<CObjectField>(objectDetail.ObjectDescribe);
                            // Linked-document rows are fetched only for objects that list
                            // ContentDocumentLink as a child relationship. The shared counter is
                            // passed by ref so DescribeObjects can report the total at the end.
                            if (objField.childRelationships.Exists(x => x.childSObject == "ContentDocumentLink"))
                            {
                                GetContentDocumentLink(splitContent, AccessToken, DomainUrl, objDestPath, strProjectGuid, strJobGuid, sessionId.ToString(), ErrorList, objectDetail.ObjectName, ref contentDocumentLinkCount);

                            }

                            // Only textarea fields are scanned for embedded images; GetImages
                            // stores what it finds under Data/<ObjectName>/Images.
                            List<CobjectFieldValue> Fields = objField.fields.Where(x => x.type == "textarea").ToList();
                            if (Fields.Count > 0)
                            {
                                GetImages(DestinationPath, DomainUrl, AccessToken, Fields, splitContent, objectDetail.ObjectName, strProjectGuid, strJobGuid, sessionId.ToString(), ErrorList);

                            }
                            long fileSize = 0;
                            // ContentVersion rows also carry file content: ContentVersion
                            // downloads each file into Data/ContentVersion and adds the bytes
                            // written to fileSize.
                            if (objectDetail.ObjectName == "ContentVersion")
                            {
                                ContentVersion(splitContent, objDestPath, DomainUrl, AccessToken, objectDetail.ObjectName, cancellationTokenSource, ref bIsPaused,strBackupLogWriteOrNot, strProjectGuid, strJobGuid, sessionId.ToString(), ref bLimitExceeded, ref fileSize);
                            }

                            // The describe JSON is saved beside the CSV under the name
                            // <ObjectName>_ObjectDescribe.json.
                            String filepath = Path.Combine(DestinationPath, objectDetail.ObjectName + "_ObjectDescribe.json");
                            fileLongPath(ref filepath, strProjectGuid, strJobGuid, sessionId);
                            File.WriteAllText(filepath, objectDetail.ObjectDescribe);
                            CReadWriteCsv csv = new CReadWriteCsv();
                            String csvPath =  Path.Combine(DestinationPath, objectDetail.ObjectName + ".csv");
                            fileLongPath(ref csvPath, strProjectGuid, strJobGuid, sessionId);
                            csv.WriteCsv(splitContent, csvPath);
                            // Get information about the file
                            FileInfo file = new FileInfo(csvPath);

                            // Get the file size in bytes
                            long fileSizeInBits = file.Length;
                            // For ContentVersion the downloaded file bytes are added to the CSV
                            // size, so the session total and the summary include the attachments.
                            if (objectDetail.ObjectName == "ContentVersion")
                            {
                                fileSizeInBits = fileSizeInBits + fileSize;
                                cSessionInfo.lTotalBackupSize += fileSizeInBits;
                            }
                            else
                            {
                                cSessionInfo.lTotalBackupSize += fileSizeInBits;
                            }

                            // Classifies the object by comparing failed ids with returned rows.
                            // Example: 3000 ids in batches of 1800 and 1200 where the second batch
                            // fails gives 1800 rows and FailedCount 1200, so this counts as
                            // partial and lTotalFileCount rises by one.
                            if (FailedCount >= splitContent.Count)
                            {
                             
                                cSessionInfo.lTotalailFolderCount += FailedCount;    
                            }
                            else if (FailedCount > 0)
                            {
                                cSessionInfo.lTotalFileCount += 1;

                            }
                            else
                            {
                                cSessionInfo.lTotalSuccessFileCount += 1;

                            }

                                // Reports the row count, the failed id count and the byte size.
                                // Any entry in ErrorList, including image or linked-document
                                // errors, turns the status into Partially completed.
                                UpdateBackUpSumm(objectDetail.ObjectName, DestinationPath, DestinationPath, strProjectGuid, strJobGuid, sessionId, splitContent.Count.ToString(), ErrorList, FailedCount, fileSizeInBits);
                            if (strBackupLogWriteOrNot == "1")
                            {
                                CFileDetail fileDetail = new CFileDetail() { SourceFileName = objectDetail.ObjectName, DestinationFileName = DestinationPath, Status = "Completed", ErrorDetail = "" };
                                UpdateBackUpLog(fileDetail, strProjectGuid, strJobGuid, sessionId, ErrorList);
                            }
                        }
                        
                   }
                }
                // Only the describe is written for ContentDocumentLink, into
                // Data/ContentDocumentLink, the same folder where GetContentDocumentLink writes
                // the link CSV.
                if (objectDetail.ObjectName == "ContentDocumentLink")
                {
                    String filepath = Path.Combine(DestinationPath, objectDetail.ObjectName + "_ObjectDescribe.json");
                    fileLongPath(ref filepath, strProjectGuid, strJobGuid, sessionId);
                    File.WriteAllText(filepath, objectDetail.ObjectDescribe);
                }
               

            }
            catch (Exception ex)
            {
                // Any exception, such as describe JSON without a fields array, ends this object
                // only; StartObjectBackup carries on with the next one.
                string error = ex.Message;
                WriteErrorLog(strProjectGuid, strJobGuid, sessionId.ToString(), ex);

            }

        }



        /// <summary>
        /// This function fetches the record ids for a particular object
        /// </summary>
        public List<string> GetRecordIds(string AccessToken, string DomainUrl, string ObjectName, string strProjectGuid, string strJobGuid, string sessionId)
        {
            // On failure the method returns an empty list rather than null, so callers can always
            // check Count.
            List<string> Recordids = new List<string>();

            try
            {
                // A query that selects only the id of every record of the object; the response is
                // paged through nextRecordsUrl.
                string initialRelativeUrl = $"/services/data/v60.0/query?q=SELECT id FROM {ObjectName}";
                string nextUrl = DomainUrl + initialRelativeUrl;

                do
                {
                    // The client is rebuilt on each pass because the full URL, including the query
                    // or the next-page locator, changes from page to page.
                    var client = new RestClient(nextUrl);
                    client.Timeout = 300000;
                    var request = new RestRequest(Method.GET);
                    request.AddParameter("grant_type", "client_credentials");
                    request.AddParameter("Content-Type", "application/json");
                    request.AddHeader("Authorization", $"Bearer {AccessToken}");

                    var response = client.Execute(request);

                    if (response.IsSuccessful)
                    {
                        JObject jresult = JObject.Parse(response.Content);
                        JArray records = jresult["records"] as JArray;

                        // Each record's Id is collected in page order. A record without an Id adds
                        // a null entry, because of the null-conditional call.
                        if (records.Count > 0)
                        {
                            foreach (var rcdId in records)
                            {
                                JObject objects = rcdId as JObject;
                                Recordids.Add(objects["Id"]?.ToString());
                            }
                        }

                        // nextRecordsUrl is a path relative to the instance, so it is joined to
                        // DomainUrl. A missing or empty value ends the loop after this page.
                        string nextRelativeUrl = jresult["nextRecordsUrl"]?.ToString();
                        if (!string.IsNullOrEmpty(nextRelativeUrl))
                        {
                            nextUrl = DomainUrl + nextRelativeUrl;
                        }
                        else
                        {
                            nextUrl = null; // No more pages to retrieve
                        }
                    }
                    else
                    {
                        // Any failed page aborts the whole listing; the message includes the
                        // response body so the log shows why the API refused.
                        throw new Exception("Record id query failed for " + ObjectName + ": " + response.Content); // Error encountered, exit loop
                    }
                } while (nextUrl != null);
            }
            catch (Exception ex)
            {
                String Error = ex.Message;
                // Ids already collected from earlier pages are discarded, so the caller gets all
                // of the ids or none of them.
                Recordids.Clear();
                WriteErrorLog(strProjectGuid, strJobGuid, sessionId.ToString(), ex);
            }

            return Recordids;
        }

        /// <summary>
        /// This function gets the actual object records based on the recordId fetched
        /// </summary>
        public List<Dictionary<string, object>> GetRecordDetails(string AccessToken, string DomainUrl,string ObjectName, string strProjectGuid, string strJobGuid,string sessionId,List<String> RecordIds, List<string> RecordColumns, List<CErrorDetail> ErrorList,ref bool bLimitExceeded, ref int strErrorCount)
        {
            // Collects the rows of every successful batch; the bulk fallback can replace this list
            // entirely.
            List<Dictionary<string, object>> output = new List<Dictionary<string, object>>() ;


            

            try
            {
                String queryColumns = "";
                // Concatenate all values with double quotes and commas
                foreach (string value in RecordColumns)
                {
                    queryColumns += "\"" + value + "\", ";
                }
                
                // Splits the ids into consecutive batches of at most 1800, each sent as one
                // request. Example: 4000 ids give batches of 1800, 1800 and 400.
                int currentIndex = 0;
                var partitionedIndex = new List<List<string>>();
                while (currentIndex < RecordIds.Count())
                {
                    List<string> recordIdPart = new List<string>();
                    for (int i = 0; i < 1800 && currentIndex < RecordIds.Count(); i++, currentIndex++)
                    {
                        recordIdPart.Add(RecordIds[currentIndex]);
                    }
                    partitionedIndex.Add(recordIdPart);

                }

                foreach (var eachPartition in partitionedIndex)
                {
                    // Retry state is reset for each batch, so each batch gets its own five
                    // attempts.
                    bool retry = false;
                    int RetryCount = 0;
                    String content = "";
                    bool apicallFailed = false;
                    try
                    {

                        String multipleRecordsIds = "";
                        foreach (string recordId in eachPartition)
                        {

                            multipleRecordsIds = multipleRecordsIds + "\"" + recordId + "\", ";

                        }
                        multipleRecordsIds = multipleRecordsIds.TrimEnd(' ').TrimEnd(',');
                        // Trimming is repeated for every batch, but after the first pass the
                        // string no longer ends in a comma or space, so later trims change
                        // nothing.
                        queryColumns = queryColumns.TrimEnd(' ').TrimEnd(',');

                        do
                        {
                            // The request body lists the wanted ids and fields. The response holds
                            // one entry per requested id, in the same order.
                            string jsonBody = "{\"ids\":[" + multipleRecordsIds + "],\"fields\":[" + queryColumns + "]}";

                            string strDomainUrl = DomainUrl + "/services/data/v61.0/composite/sobjects/" + ObjectName + " ";
                           
                            var client = new RestClient(strDomainUrl);
                            client.Timeout = 300000;
                            var request = new RestRequest(Method.POST);
                            request.AddParameter("Content-Type", "application/json");
                            request.AddHeader("Authorization", "Bearer " + AccessToken);
                            request.AddParameter("application/json", jsonBody, ParameterType.RequestBody);
                            var response = client.Execute(request);
                            content = response.Content;
                            if (response.IsSuccessful)
                            {
                                retry = false;
                                // A 2xx response is a JSON array; entries that are plain JSON
                                // values, such as null for ids that were not returned, are
                                // skipped, and each record object is flattened into a string
                                // dictionary.
                                JArray batchResponse = JArray.Parse(response.Content);

                                foreach(JToken item in batchResponse)
                                {
                                    if(item != null && item.GetType().Name!= "JValue")
                                    {
                                        JObject name = (JObject)item;
                                        var RecordPair = new Dictionary<String, object>();
                                        ParseJObject(name, RecordPair);
                                        output.Add(RecordPair);

                                        
                                    }
                                }

                            }
                            else
                            {
                                // Error bodies usually come as an array of error objects. If
                                // parsing them as an array throws, the catch below parses the body
                                // as a single error object instead.
                                try
                                {
                                    // Iterate over the token using a foreach loop
                                    foreach (var item in JArray.Parse(content))
                                    {
                                        RecordError tRecordError = JsonConvert.DeserializeObject<RecordError>(item.ToString());
                                        // For an object that rejects id-based fetching, the whole
                                        // object is fetched again by paged query. The result
                                        // replaces output, dropping rows from earlier batches, and
                                        // the method returns at once.
                                        if (tRecordError.message == "entity type does not support bulk id query" || tRecordError.errorCode == "UNKNOWN_EXCEPTION")
                                        {
                                            output = (GetRecordBulk(AccessToken, DomainUrl, ObjectName, RecordColumns));
                                            retry = false;
                                            apicallFailed = false;                                            
                                            return output;

                                        }
                                        else if(tRecordError.errorCode == "REQUEST_LIMIT_EXCEEDED")
                                        {
                                            bLimitExceeded = true;
                                            return output;
                                        }
                                       
                                    }
                                }
                                    catch
                                {
                                    // Same handling as the array case, used when the error body is
                                    // a single JSON object.
                                    RecordError tRecordError = JsonConvert.DeserializeObject<RecordError>(content);
                                    if (tRecordError.message == "entity type does not support bulk id query" || tRecordError.errorCode == "UNKNOWN_EXCEPTION")
                                    {
                                        output = (GetRecordBulk(AccessToken, DomainUrl, ObjectName, RecordColumns));
                                        retry = false;
                                        apicallFailed = false;
                                        return output;

                                    }
                                    else if(tRecordError.errorCode == "REQUEST_LIMIT_EXCEEDED")
                                    {
                                        bLimitExceeded = true;
                                        return output;
                                    }
                                }

                                // Any other error retries the same batch at once, with no delay.
                                // On the fifth failed attempt the batch is given up and recorded
                                // as failed.
                                retry = true;
                                RetryCount++;
                                if (RetryCount >= 5)
                                {
                                    retry = false;
                                    apicallFailed = true;

                                }
                            }
                        } while (retry);
                        // A failed batch adds one error entry holding the last response body.
                        // strErrorCount grows by the batch size, so counts are in record ids, not
                        // in requests.
                        if (apicallFailed)
                        {
                            CErrorDetail error = new CErrorDetail()
                            {
                                ErrorInfo = content,
                                FileName = "Error in Object" + ObjectName,
                            };
                            ErrorList.Add(error);
                            strErrorCount = strErrorCount + eachPartition.Count();
                            apicallFailed = false;
                        }

                    }
                    catch (Exception ex)
                    {
                        // An exception inside a batch is logged and the loop moves to the next
                        // batch; those ids are neither returned nor added to strErrorCount.
                        String error = ex.Message;
                        WriteErrorLog(strProjectGuid, strJobGuid, sessionId.ToString(), ex);

                    }


                }
            }
            catch (Exception ex)
            {
                String error = ex.Message;
                WriteErrorLog(strProjectGuid, strJobGuid, sessionId.ToString(), ex);

            }

            return output;
        }

        /// <summary>
        /// This function fetches the value of the attachment object records (ContentDocumentLink)
        /// </summary>
        private void GetContentDocumentLink(List<Dictionary<string, object>> Records, string strAccessToken, string domainUrl, string dataBackupPath, string strProjectGuid, string strJobGuid, string sessionId,List<CErrorDetail> errorList, string ObjectName, ref int contentDocumentLinkCount)
        {
            try
            {
                // Rows go into two copies of ContentDocumentlink.csv: one under
                // Data/ContentDocumentLink and one under Configuration.
                String name = "ContentDocumentLink";
                String path = Path.Combine(dataBackupPath, name);
                // Depends on m_destinationPath having been set by filterObject on this same
                // instance.
                String configPath = Path.Combine(m_destinationPath, "Configuration");
                FolderLongPath(ref path, strProjectGuid, strJobGuid, sessionId);
                FolderLongPath(ref configPath, strProjectGuid, strJobGuid, sessionId);


                if (Records.Count > 0)
                {
                    // Groups the parent records by index into lists of at most 100. Example: 250
                    // records give lists of 100, 100 and 50.
                    var partitioned = Records.Select((x, i) => new { Value = x, Index = i })
                                        .GroupBy(x => x.Index / 100)
                .Select(x => x.Select(v => v.Value).ToList())
                .ToList();

                    List<CAttachmentsAttribute> AttachmentList = new List<CAttachmentsAttribute>();
                    
                    foreach (var partitionedRecords in partitioned)
                    {
                        bool retry = false;
                        int RetryCount = 0;
                        // Retry state for this group of parents only.
                        bool apicallFailed7 = false;
                        String content = "";
                        try
                        {

                            // Builds the contents of an IN clause. Ids a and b give a','b',' which
                            // the query wraps as ('a','b',''). Records without an Id are left out.
                            String recordIds = "";
                            foreach (Dictionary<string, object> pr in partitionedRecords)
                            {
                                object value = "";
                                
                                if(pr.TryGetValue("Id",out value))
                                {
                                    recordIds = recordIds + value.ToString() + "','";
                                }


                            }
                            do
                            {
                                // Queries the link rows whose LinkedEntityId is one of this
                                // group's parent ids; only the first page of the result is read.
                                var client = new RestClient(domainUrl + "/services/data/v60.0/query?q=select IsDeleted,ShareType,SystemModstamp,Visibility,LinkedEntityId,ContentDocumentId from ContentDocumentLink where LinkedEntityId in ('" + recordIds + "')");
                                client.Timeout = 300000;
                                var request = new RestRequest(Method.GET);
                                request.AddParameter("Content-Type", "application/json");
                                request.AddHeader("Authorization", "Bearer " + strAccessToken);
                                var response = client.Execute(request);
                                content = response.Content.ToString();
                                if (response.IsSuccessful)
                                {

                                    CAttachments aValue = JsonConvert.DeserializeObject<CAttachments>(content);
                                    if (aValue.records.Count > 0)
                                    {
                                        foreach (var attachment in aValue.records)
                                        {
                                        
                                            // Links from every group of this parent object are
                                            // collected first and written once at the end.
                                            AttachmentList.Add(attachment);

                                        }
                                    }
                                    retry = false;
                                    // Raised once per successful query, whatever number of links
                                    // it returned. DescribeObjects uses this total as the record
                                    // count in the ContentDocumentLink summary.
                                    contentDocumentLinkCount = contentDocumentLinkCount + 1;

                                }
                                else
                                {
                                    // A failed query is retried at once; after five failures the
                                    // group is recorded as an error and skipped.
                                    retry = true;
                                    RetryCount++;
                                    if (RetryCount >= 5)
                                    {
                                        retry = false;
                                        apicallFailed7 = true;

                                    }
                                }
                            } while (retry);
                            if (apicallFailed7)
                            {
                                // The error keeps the last response body and names the parent
                                // object, so the summary shows which object's links are missing.
                                CErrorDetail error = new CErrorDetail();
                                error.ErrorInfo = content;
                                error.FileName = "Error in Object ContentDocumentLink :" + ObjectName;
                                errorList.Add(error);
                                apicallFailed7 = false;
                            }

                        }
                        catch (Exception ex)
                        {
                            // An exception for one group is logged and the remaining groups are
                            // still processed.
                            String error = ex.Message;
                            WriteErrorLog(strProjectGuid, strJobGuid, sessionId.ToString(), ex);

                        }


                    }
                    // Nothing is written when no links were found, and neither file is created in
                    // that case.
                    if (AttachmentList.Count > 0)
                    {
                        CReadWriteCsv csv = new CReadWriteCsv();
                        String csvPath = Path.Combine(path, "ContentDocumentlink.csv");
                        String configcsvPath = Path.Combine(configPath, "ContentDocumentlink.csv");
                        fileLongPath(ref csvPath, strProjectGuid, strJobGuid, sessionId);
                        fileLongPath(ref configcsvPath, strProjectGuid, strJobGuid, sessionId);
                        // The header is written only when the file does not exist yet. The rows
                        // are then passed to writeContentDocument for the same file, which every
                        // parent object in the run shares.
                        if (!File.Exists(csvPath))
                        {
                            csv.WriteContentDocumentHeader(csvPath);
                        }
                        csv.writeContentDocument(csvPath, AttachmentList);
                        // The Configuration copy follows the same header-then-rows rule as the
                        // data copy.
                        if(!File.Exists(configcsvPath))
                        {
                            csv.WriteContentDocumentHeader(configcsvPath);
                        }
                        csv.writeContentDocument(configcsvPath, AttachmentList);

                    }
                }
            }
            catch (Exception ex)
            {
                String error = ex.Message;
                WriteErrorLog(strProjectGuid, strJobGuid, sessionId.ToString(), ex);
            }


        }

        /// <summary>
        /// This function fetches the value of the  Object records (ContentVersion)
        /// </summary>
        private void ContentVersion(List<Dictionary<string, object>> writeData, string path, string domainUrl, string accessToken, string ObjectName, CancellationTokenSource cancellationTokenSource, ref bool bIsPaused,String strBackupLogWriteOrNot,
            string strProjectGuid,
            string strJobGuid, string sessionId,ref bool bLimitExceeded, ref long fileSize)
        {
            try
            {
                String name = "ContentVersion";
                // Files go to Data/ContentVersion, next to the ContentVersion object folder rather
                // than inside it.
                String newPath = Path.Combine(path, name);
                FolderLongPath(ref newPath, strProjectGuid, strJobGuid, sessionId);

                // One download per record. Each record has its own try block, so one failed
                // download does not stop the rest.
                foreach (var record in writeData)
                {
                    try
                    {
                        // Same pause protocol as GetObjectData, but the folder status is set on
                        // the ContentVersion folder. Pausing is checked before every file.
                        if (bIsPaused)
                        {

                            new CReadWriteBackupSummary().UpdateFolderStatus(newPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Paused", "");
                            new CReadWriteJobHistory().UpdateSessionStatus(strProjectGuid, strJobGuid, sessionId.ToString(), "Paused");
                            while (bIsPaused && !cancellationTokenSource.IsCancellationRequested)
                            {
                                Thread.Sleep(2000);

                            }
                            if (!cancellationTokenSource.IsCancellationRequested)
                            {
                                new CReadWriteJobHistory().UpdateSessionStatus(strProjectGuid, strJobGuid, sessionId.ToString(), "Running");
                                new CReadWriteBackupSummary().UpdateFolderStatus(newPath, strProjectGuid, strJobGuid, sessionId.ToString(), "Processing", "");
                            }
                        }
                        // A cancel returns without a message; files already downloaded stay on
                        // disk and fileSize still counts them.
                        if (cancellationTokenSource.IsCancellationRequested)
                        {
                            
                            return;

                        }
                        object VersionData = null;
                        object PathOnClient = null;
                        object ContentDocumentId = null;
                        // Only VersionData decides whether a download happens; PathOnClient and
                        // ContentDocumentId may be missing and then leave their part of the file
                        // name empty.
                        bool versionData = record.TryGetValue("VersionData", out VersionData);
                        record.TryGetValue("PathOnClient", out PathOnClient);
                        record.TryGetValue("ContentDocumentId", out ContentDocumentId);

                        if (versionData)
                        {
                            VersionData = VersionData.ToString();
                                    // VersionData holds a path relative to the instance, so it is
                                    // joined to the domain with a slash.
                                    string attachmentDetails = string.Format("{0}/{1}", domainUrl, VersionData);
                                        using (var htppClient = new HttpClient())
                                        {
                                            // ServicePointManager is process-wide, so this line
                                            // changes the TLS versions for every connection in the
                                            // process, not only this download.
                                            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls |
                                                SecurityProtocolType.Tls11 |
                                                SecurityProtocolType.Tls12;

                                            htppClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                                        // Allows up to thirty minutes per file. The .Result calls
                                        // block this thread until the download finishes.
                                        htppClient.Timeout = TimeSpan.FromMinutes(30);
                                        using (HttpResponseMessage response = htppClient.GetAsync(attachmentDetails).Result)
                                            {
                                                // A non-success status throws here; the per-record
                                                // catch logs it and the loop moves on to the next
                                                // record.
                                                response.EnsureSuccessStatusCode();
                                                using (HttpContent content = response.Content)
                                                {
                                                    byte[] data = content.ReadAsByteArrayAsync().Result;
                                                    // The file is named ContentDocumentId_PathOnClient
                                                    // with characters that are invalid in file names
                                                    // replaced by underscores. A null part adds nothing,
                                                    // so a record without an id gives a name like
                                                    // _report.pdf.
                                                    String fileName = Path.Combine(newPath, ToLocalFileName(ContentDocumentId + "_" + PathOnClient));
                                                    fileLongPath(ref fileName, strProjectGuid, strJobGuid, sessionId);
                                                    File.WriteAllBytes(fileName, data);
                            // Adds the bytes written, so GetObjectData can include them in the
                            // ContentVersion backup size.
                            fileSize = fileSize + data.Length;
                                                }
                                            }
                                        }
                        }
                    }
                    catch (Exception ex)
                    {
                        String error = ex.Message;
                        WriteErrorLog(strProjectGuid, strJobGuid, sessionId.ToString(), ex);
                    }

                }
              
            }
            catch (Exception ex)
            {
                String error = ex.Message;
                WriteErrorLog(strProjectGuid, strJobGuid, sessionId.ToString(), ex);
            }

        }

        /// <summary>
        /// This function fetches the value of the rich text images in the fields of object records if any are present
        /// </summary>
        private void GetImages(string path, string domainUrl, string accessToken, List<CobjectFieldValue> fields, List<Dictionary<string, object>> writeData, string ObjectName, string strProjectGuid, string strJobGuid,string sessionId, List<CErrorDetail> errorList)
        {
            try
            {
                // The caller already passes only textarea fields, so this filter repeats that
                // check and keeps the method usable with any field list.
                List<CobjectFieldValue> FilteredFields = fields.Where(x => x.type == "textarea").ToList();
                if (FilteredFields.Count > 0)
                {
                    // For each field every record is scanned, so a record is visited once per
                    // textarea field.
                    foreach (CobjectFieldValue field in FilteredFields)
                    {
                        foreach (var record in writeData)
                        {

                            object fieldValue = null;
                            record.TryGetValue(field.name, out fieldValue);
                            // Records whose field is missing, null or empty are skipped before any
                            // tag parsing.
                            if (!string.IsNullOrEmpty(fieldValue?.ToString()))
                            {
                                object Id = null;
                                record.TryGetValue("Id", out Id);
                                List<CObjectImage> objectImage = new List<CObjectImage>();
                                // filterValue returns the refid and alt text of each img tag; an
                                // empty list means this record has no embedded images in this
                                // field.
                                objectImage = filterValue(fieldValue, strProjectGuid, strJobGuid, sessionId.ToString());
                                if (objectImage.Count > 0)
                                {
                                    DownloadImages(Id, objectImage, field.name, path, domainUrl, accessToken, ObjectName, strProjectGuid, strJobGuid, sessionId.ToString(), errorList);

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                String error = ex.Message;
                WriteErrorLog(strProjectGuid, strJobGuid, sessionId.ToString(), ex);

            }
        }

        /// <summary>
        /// This Function downloads the Images
        /// </summary>
        private void DownloadImages(object id, List<CObjectImage> objectImage, String dataType, string path, string domainUrl, string accessToken, string objectName, string strProjectGuid, string strJobGuid, string sessionId, List<CErrorDetail> errorList)
        {
            try
            {


                // A null id throws here; the outer catch logs it and no image of this record and
                // field is downloaded.
                string Id = id.ToString();
                string directoryPath = Path.Combine(path, "Images");
                // Creates the object folder as well as its Images subfolder, because this method
                // can be reached before the object folder exists.
                FolderLongPath(ref path, strProjectGuid, strJobGuid, sessionId);
                FolderLongPath(ref directoryPath, strProjectGuid, strJobGuid, sessionId);


                foreach (CObjectImage image in objectImage)
                {
                    try
                    {
                        // Each image is fetched from the rich-text image endpoint of the record,
                        // identified by object, record id, field name and the image's refid.
                        var client = new RestClient(domainUrl + "/services/data/v60.0/sobjects/" + objectName + "/" + Id + "/richTextImageFields/" + dataType + "/" + image.Refid);
                        client.Timeout = 300000;
                        var request = new RestRequest(Method.GET);
                        request.AddParameter("Content-Type", "application/json");
                        request.AddHeader("Authorization", "Bearer " + accessToken);
                        var response = client.Execute(request);
                        if (response.IsSuccessful)
                        {
                            // Saved as refid_alttext, with characters that are invalid in file
                            // names replaced. The response bytes are written as they are.
                            String fileName = Path.Combine(directoryPath, ToLocalFileName(image.Refid + "_" + image.Name));
                            fileLongPath(ref fileName, strProjectGuid, strJobGuid, sessionId);
                            File.WriteAllBytes(fileName, response.RawBytes);
                        }
                        else
                        {
                            // A refused image becomes one error entry naming the object and
                            // record; the error list then makes the object's summary Partially
                            // completed.
                            CErrorDetail error = new CErrorDetail();
                            error.ErrorInfo = response.Content;
                            error.FileName = "Error in Object :" + objectName + " Record Id: " + Id;
                            errorList.Add(error);
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception for one image is dropped without logging, and the next
                        // image is still attempted.
                        string error = ex.Message;
                    }
                }
            }
            catch (Exception ex)
            {
                String error = ex.Message;
                WriteErrorLog(strProjectGuid, strJobGuid, sessionId.ToString(), ex);

            }
        }

        /// <summary>
        /// This function fetches rich text image url details 
        /// </summary>
        private List<CObjectImage> filterValue(object value, string strProjectGuid, string strJobGuid,string sessionId)
        {
            List<CObjectImage> objectImages = new List<CObjectImage>();
            try
            {
                // Holds the start index of each "<img" in the value.
                List<int> imageIndex = new List<int>() { };
                string values = value.ToString();
                // lastIndex marks the last tag; when it is -1 the value has no image and the empty
                // list is returned.
                int startLocation = 0, lastIndex = values.LastIndexOf("<img");
                if (lastIndex >= 0)
                {
                    // for finding count of images
                    while (startLocation < lastIndex + 4)
                    {
                        // Each search starts just past the previous match. Example: tags at 10 and
                        // 50 give searches from 0, 14 and, since 54 is not below 54, none after
                        // that, so the indexes are 10 and 50.
                        int indexOfImage = values.IndexOf("<img", startLocation);
                        imageIndex.Add(indexOfImage);
                        int lastIndexOf = values.LastIndexOf("<img");
                        startLocation = indexOfImage + 4;
                    }
                    foreach (var imageStart in imageIndex)
                    {
                        // Each tag is parsed from its own start to the end of the text, so the src
                        // and alt searches below find the first occurrences after this tag.
                        string imageDetail = values.Substring(imageStart);
                        // Adding 5 skips src=" and adding 6 skips refid=. The refid runs to the
                        // first quote in the src value.
                        int srcLength = imageDetail.IndexOf("src=") + 5;
                        string srcStar = imageDetail.Substring(srcLength);
                        int refIdLength = srcStar.IndexOf("refid") + 6;
                        int altLength = imageDetail.IndexOf("alt=") + 5;
                        string altStar = imageDetail.Substring(altLength);
                        int quotedRefIdIndex = srcStar.IndexOf("\"");
                        int quotesAltIndex = altStar.IndexOf("\"");
                        // Example: for <img src="/x?refid=abc" alt="logo"> the refid is abc and
                        // the name is logo.
                        string refId = srcStar.Substring(refIdLength, quotedRefIdIndex - refIdLength);
                        string name = altStar.Substring(0, quotesAltIndex);
                        CObjectImage image = new CObjectImage();
                        image.Refid = refId;
                        image.Name = name;
                        objectImages.Add(image);
                    }

                }

            }
            catch (Exception ex)
            {
                // A malformed tag makes Substring throw; the exception is logged and the images
                // parsed before that tag are still returned.
                String error = ex.Message;
                WriteErrorLog(strProjectGuid, strJobGuid, sessionId.ToString(), ex);

            }
            return objectImages;
        }

        /// <summary>
        /// The caller attributes fill in the calling file, member and line automatically, so call
        /// sites pass only the ids and the exception.
        /// </summary>
        public void WriteErrorLog(string ProjectId, string JobId, string SessionId, Exception ex, [CallerFilePath] string file = "",
            [CallerMemberName] string member = "",
            [CallerLineNumber] int line = 0)
        {
            try
            {
                string strError = "";
                string allmsg = "";



                CLogger objLogger = CLogger.GetInstance();
                // Without any network interface, only a connection-lost message is logged. The
                // throw below is caught by this method's own catch, so the exception details are
                // not logged in that case.
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    strError = strError + "Your Internet Connection is Lost";

                    objLogger.WriteErrorLog(strError, ProjectId, JobId, SessionId.ToString(), file, member, line);
                    throw new Exception("No Internet");
                }

                allmsg = ex.Message;
                // e keeps the outer exception, because ex is moved down the inner chain and the
                // stack trace must come from the outer one.
                var e = ex;


                // Inner messages are joined with no separator: outer A with inner B gives AB.
                while (ex.InnerException != null)
                {
                    allmsg = allmsg + ex.InnerException.Message;
                    ex = ex.InnerException;


                }
                allmsg = allmsg + "StackTrace" + e.StackTrace;
                objLogger.WriteErrorLog(allmsg, ProjectId, JobId, SessionId.ToString(), file, member, line);
            }
            catch (Exception ex1)
            {
                // Logging failures are swallowed so that reporting an error never throws into the
                // caller's catch block.
                string msg = ex1.Message;
            }

        }


        /// <summary>
        /// This function fetches the attachments of the object records (ContentVersion)
        /// </summary>
        private void DownloadAttachments(string strVersionData, string path, string domainUrl, string accessToken, CSalesforceObjectAtrributes objectName, String strFileName, string strProjectGuid, string strJobGuid, string sessionId)
        {
            try
            {
                // Builds paths with backslashes directly; Directory.CreateDirectory also creates
                // any missing parents and does nothing if the folder exists.
                String Path1 = path + "\\" + objectName.name;
                Directory.CreateDirectory(Path1);



                String newPath = Path1 + "\\" + "ContentVersion";
                if (!Directory.Exists(newPath))
                {
                    Directory.CreateDirectory(newPath);

                }

                // strVersionData is a path relative to the instance, joined to the domain with a
                // slash.
                var aUrl = domainUrl + "/" + strVersionData;


                using (var client = new HttpClient())
                {
                    // Sets the TLS versions process-wide, the same as in ContentVersion.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls |
                        SecurityProtocolType.Tls11 |
                        SecurityProtocolType.Tls12;


                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                    client.Timeout = TimeSpan.FromMinutes(30);
                    using (HttpResponseMessage response = client.GetAsync(aUrl).Result)
                    {
                        response.EnsureSuccessStatusCode();
                        using (HttpContent content = response.Content)
                        {
                            byte[] data = content.ReadAsByteArrayAsync().Result;
                            // The file name is made valid for the file system by ToLocalFileName
                            // before it is joined to the folder.
                            File.WriteAllBytes(newPath + "\\" + ToLocalFileName(strFileName), data);
                        }
                    }
                }



            }
            catch (Exception ex)
            {
                String error = ex.Message;
                WriteErrorLog(strProjectGuid, strJobGuid, sessionId.ToString(), ex);

            }
        }

        /// <summary>
        /// Turns a name taken from record data into a single file name by replacing characters not allowed in file names
        /// </summary>
        private static string ToLocalFileName(string name)
        {
            // Replaces every character that the platform forbids in file names, including path
            // separators, so a name from record data cannot point into another folder. Example: on
            // Windows a:b/c.txt becomes a_b_c.txt.
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            return name;
        }

        /// <summary>
        /// This function gets the object records in bulk
        /// </summary>
        public List<Dictionary<string, object>> GetRecordBulk(string AccessToken, string DomainUrl, string ObjectName, List<String> RecordColumns)
        {
            List<Dictionary<string, object>> RecordPair = new List<Dictionary<string, object>>();
            // Reads the object in pages of 200 rows, moving OFFSET forward after each full page.
            int limit = 200;
            int offset = 0;
            bool continueProcessing = true;

            try
            {
                while (continueProcessing)
                {
                    // FIELDS(ALL) asks for every field, so the columns come from the response
                    // rather than from the describe.
                    var client = new RestClient($"{DomainUrl}/services/data/v60.0/query?q=SELECT FIELDS(ALL) FROM {ObjectName} LIMIT {limit} OFFSET {offset}");
                    client.Timeout = 300000;
                    var request = new RestRequest(Method.GET);
                    request.AddParameter("Content-Type", "application/json");
                    request.AddHeader("Authorization", $"Bearer {AccessToken}");
                    var response = client.Execute(request);

                    if (response.IsSuccessful)
                    {
                        dynamic contentData = JsonConvert.DeserializeObject(response.Content.ToString());

                        // Paging continues only while totalSize equals the page limit. Example:
                        // 200 moves the offset to 200 and asks again; 57 adds those records and
                        // stops.
                        int totalSize = (int)contentData.GetValue("totalSize");
                        if (totalSize == limit)
                        {
                            offset += totalSize;
                        }
                        else
                        {
                            continueProcessing = false;
                        }

                        foreach (JToken jtRecord in (JArray)contentData.GetValue("records"))
                        {
                            var recordPair = new Dictionary<string, object>();
                            JObject jRecord = (JObject)jtRecord;
                            ParseJObject(jRecord, recordPair);
                            RecordPair.Add(recordPair);
                        }
                    }
                    else
                    {
                        // A failed page ends paging, and the rows from earlier pages are still
                        // returned.
                        continueProcessing = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are swallowed and the rows gathered so far are returned, so the
                // caller cannot tell a partial result from a complete one.
                string error = ex.Message;
            }

            return RecordPair;
        }


        /// <summary>
        /// This function parse functions are used to fetch the record values and column names of the object records
        /// </summary>
        private void ParseJObject(JObject RecordDict, Dictionary<string, object> RecordPair)
        {
            try
            {
                // Each top-level property becomes one dictionary entry holding its string form;
                // nested objects are stored as their JSON text.
                foreach (var field in RecordDict)
                {
                    // Both branches store field.Value?.ToString(), so a value with children and a
                    // scalar are handled the same way.
                    if (field.Value.Count() == 0)
                    {
                        RecordPair.Add(field.Key, field.Value?.ToString());
                    }
                    else
                    {
                        RecordPair.Add(field.Key, field.Value?.ToString());

                    }
                }
            }
            catch (Exception ex)
            {
             // A failure while flattening leaves the properties added so far in RecordPair; the
             // caller still adds that partial row.
             String error = ex.Message;
               
            }
            
        }



        /// <summary>
        /// This function writes information to backup summary file for each object
        /// </summary>
        public void WriteBacupSumm(string ObjectName, string DestinationPath, string FolderID, string strProjectGuid,
            string strJobGuid, string sessionId, string strStatus)
        {
            try
            {
                CReadWriteBackupSummary objBackupSumm = new CReadWriteBackupSummary();
                // Creates the summary row with zero counts and size; UpdateBackUpSumm fills in the
                // real values later. Every caller passes the destination path as the folder id
                // too.
                CFolderDetail folderDetail = new CFolderDetail();
                folderDetail.SourcePath = ObjectName;
                folderDetail.DestinationPath = DestinationPath;
                folderDetail.FailFileCount = "0";
                folderDetail.SuccessFileCount = "0";
                folderDetail.ErrorDetails = null;
                folderDetail.FolderId = FolderID;
                folderDetail.Status = strStatus;
                folderDetail.TotalSizeBackup = "0";
                objBackupSumm.WriteBackupSummary(folderDetail, strProjectGuid, strJobGuid, sessionId);
            }
            catch (Exception ex)
            {
                string error = ex.Message;
                WriteErrorLog(strProjectGuid, strJobGuid, sessionId.ToString(), ex);

            }
        }

        /// <summary>
        /// This function Updates the Backup summary file according to its upload status like partially completed, completed, failed
        /// </summary>
        public void UpdateBackUpSumm(string ObjectName, string DestinationPath, string FolderID, string strProjectGuid,
            string strJobGuid, string sessionId, string RecordCount, List<CErrorDetail> errorList, int errorCount, long lFileSize)
        {
            try
            {
                CReadWriteBackupSummary objBackupSumm = new CReadWriteBackupSummary();
                // With errors, only the first row written carries the record count, the error
                // count and the size; each later error row writes zeros, so the totals are not
                // counted twice. Example: three errors give one full row and two rows of zeros.
                if (errorList.Count > 0)
                {
                    // False until the first row has been written, then true for the rest of the
                    // loop.
                    bool bFirstRow = false;
                    foreach (CErrorDetail errorDetail in errorList)
                    {
                        if (bFirstRow)
                        {
                            objBackupSumm.UpdateFolderDetail("0", "0", errorDetail, DestinationPath, strProjectGuid, strJobGuid, sessionId, "0");

                        }
                        else
                        {
                            objBackupSumm.UpdateFolderDetail(RecordCount, errorCount.ToString(), errorDetail, DestinationPath, strProjectGuid, strJobGuid, sessionId, lFileSize.ToString());
                            bFirstRow = true;
                        }
                        
                    }

                    // Any error at all gives the folder the Partially completed status, stamped
                    // with the local time.
                    objBackupSumm.UpdateFolderStatus(DestinationPath, strProjectGuid, strJobGuid, sessionId, "Partially completed", DateTime.Now.ToString());

                }
                else
                {
                    // Without errors a single row holds the counts and size, and the folder is
                    // marked Completed.
                    objBackupSumm.UpdateFolderDetail(RecordCount, errorCount.ToString(), null, DestinationPath, strProjectGuid, strJobGuid, sessionId, lFileSize.ToString());
                    objBackupSumm.UpdateFolderStatus(DestinationPath, strProjectGuid, strJobGuid, sessionId, "Completed", DateTime.Now.ToString());

                }

            }
            catch (Exception ex)
            {
                string error = ex.Message;
                WriteErrorLog(strProjectGuid, strJobGuid, sessionId.ToString(), ex);

            }
        }



        /// <summary>
        /// This function writes Backup log information 
        /// </summary>
        public void WriteBackUpLog(CFileDetail fileDetail, string strProjectGuid, string strJobGuid, string sessionId)
        {
            try
            {
                CReadWriteBackupLog objBackupLog = new CReadWriteBackupLog();
                // Each call creates a fresh backup log accessor; no state is kept between calls.
                objBackupLog.WriteBackupLog(fileDetail, strProjectGuid, strJobGuid, sessionId.ToString());
            }
            catch (Exception ex)
            {
                string error = ex.Message;
                WriteErrorLog(strProjectGuid, strJobGuid, sessionId.ToString(), ex);

            }

        }

        /// <summary>
        /// This function  Updates Backup log information according to its upload status like Processing, completed ,Error
        /// </summary>
        public void UpdateBackUpLog(CFileDetail fileDetail, string strProjectGuid, string strJobGuid, string sessionId, List<CErrorDetail> errorList)
        {
            try
            {
                // A null or empty error list leads to a single update with the status already set
                // on fileDetail.
                if (errorList != null && errorList.Count > 0)
                {
                    foreach (CErrorDetail errorDetail in errorList)
                    {
                        // One update is written per error. The same fileDetail object is changed
                        // in place, so after the loop its ErrorDetail holds the last error.
                        fileDetail.ErrorDetail = errorDetail.ErrorInfo + " " + errorDetail.FileName;
                        new CReadWriteBackupLog().UpdateFileDetail(fileDetail, strProjectGuid, strJobGuid, sessionId.ToString());

                    }
                }
                else
                {
                    new CReadWriteBackupLog().UpdateFileDetail(fileDetail, strProjectGuid, strJobGuid, sessionId.ToString());


                }


            }
            catch (Exception ex)
            {
                string error = ex.Message;
                WriteErrorLog(strProjectGuid, strJobGuid, sessionId.ToString(), ex);

            }

        }



        /// <summary>
        /// Turns a JSON array into a list: nested objects and arrays are converted recursively, and
        /// scalars become strings, with JSON null becoming a null entry.
        /// </summary>
        private List<object> ConvertJArrayToList(JArray jArray)
        {
            List<object> list = new List<object>();

            foreach (JToken token in jArray)
            {
                switch (token.Type)
                {
                    case JTokenType.Object:
                        JObject jObject = token as JObject;
                        if (jObject != null)
                        {
                            list.Add(ConvertJObjectToDictionary(jObject));
                        }
                        break;
                    case JTokenType.Array:
                        JArray jItemArray = token as JArray;
                        if (jItemArray != null)
                        {
                            list.Add(ConvertJArrayToList(jItemArray));
                        }
                        break;
                    default:
                        // The default case assumes a scalar token; any other token type would make
                        // this cast throw.
                        list.Add(((JValue)token).Value?.ToString());
                        break;
                }
            }

            return list;
        }


        /// <summary>
        /// Turns a JSON object into nested dictionaries and lists, working together with
        /// ConvertJArrayToList. Example: {"a":1,"b":{"c":null}} becomes a → "1" and b → a
        /// dictionary with c → null.
        /// </summary>
        public Dictionary<string, object> ConvertJObjectToDictionary(JObject jsonObject)
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();

            foreach (JProperty property in jsonObject.Properties())
            {
                string key = property.Name;
                JToken value = property.Value;

                switch (value.Type)
                {
                    case JTokenType.Object:
                        JObject jObject = value as JObject;
                        if (jObject != null)
                        {
                            // The indexer assigns rather than adds, so a repeated key keeps its
                            // last value instead of throwing.
                            dictionary[key] = ConvertJObjectToDictionary(jObject);
                        }
                        break;
                    case JTokenType.Array:
                        JArray jArray = value as JArray;
                        if (jArray != null)
                        {
                            dictionary[key] = ConvertJArrayToList(jArray);
                        }
                        break;
                    default:
                        dictionary[key] = ((JValue)value).Value?.ToString();
                        break;
                }
            }

            return dictionary;
        }






        /// <summary>
        /// Checks if the path is a network path (UNC path)
        /// </summary>
        /// <param name="strLongPath">Long path</param>
        /// <returns>Success: Returns true if the path is a network path otherwise false</returns>
        public bool IsNetworkPathForLogPathExist(string strLongPath, string strProjectGuid, string strJobGuid, string strSessionId)
        {
            // Works on a local copy of the path; the caller's string is not changed.
            bool bIsUNCPath = false;
            try
            {
               // Strips leading backslashes one at a time and returns true if there was at least
               // one. Example: \\srv\share gives true; C:\data gives false.
               while(true)
                {
                    // A path made only of backslashes throws once it is empty; the exception is
                    // logged and true is still returned.
                    if (string.Compare(strLongPath.Substring(0, 1), @"\" , StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        strLongPath = strLongPath.Substring(1);
                        bIsUNCPath = true;
                    }
                    else
                    {
                        break;
                    }

                }
            }
            catch (Exception ex)
            {
                
                WriteErrorLog(strProjectGuid, strJobGuid, strSessionId, ex);
            }
            return bIsUNCPath;
        }

        /// <summary>
        /// Converts the path to long path if path length is more than 248 characters
        /// </summary>
        /// <param name="strLongPath">Long path</param>
        /// <param name="strProjectGuid">Project guid</param>
        /// <param name="strJobGuid">Job guid</param>
        /// <param name="strSessionId">SessionId</param>
        public void FolderLongPath(ref string strLongPath, string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {

                #region Folder long path
                //Converts the path to long path format if its length is more than 248 characters
                bool isUNCPath = false;
                // Both flags start false on every call and only guard the branches below within
                // this single call.
                bool isUNCPathConvert = false;
                // Only Windows paths of 248 characters or more are rewritten; shorter paths and
                // other platforms pass through unchanged, though the folder is still created.
                if (strLongPath.Length >= 248 && Path.DirectorySeparatorChar == '\\')
                { 
                    //Checks if the path is a network path (UNC path)
                    if (IsNetworkPathForLogPathExist(strLongPath, strProjectGuid, strJobGuid, strSessionId.ToString()))
                    {
                        if ((strLongPath.Substring(0, 4) != @"\\?\") && (!strLongPath.Contains(@"\\?\UNC\")) && (!isUNCPathConvert) && (!isUNCPath))
                        {
                            // Network form: \\srv\share\... becomes \\?\UNC\srv\share\..., because
                            // the long-path prefix replaces the two leading backslashes.
                            strLongPath = strLongPath.Substring(2);
                            strLongPath = @"\\?\UNC\" + strLongPath;
                            isUNCPathConvert = true;
                        }
                    }
                    else
                    {
                        if (!isUNCPath)
                        {
                            // Local form: C:\... becomes \\?\C:\..., the prefix that lets the
                            // Windows file APIs accept paths beyond the usual length limit.
                            strLongPath = @"\\?\" + strLongPath;
                            isUNCPath = true;

                        }
                    }
                }
                // Each call ensures the folder exists, so callers use this method to create
                // folders as well as to convert paths.
                if (!Directory.Exists(strLongPath))
                {
                    Directory.CreateDirectory(strLongPath);
                }
                #endregion Folder long path

            }
            catch (Exception ex)
            {
              
                WriteErrorLog(strProjectGuid, strJobGuid, strSessionId, ex);
            }

        }

        public void fileLongPath(ref String FilePath, string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                // Same conversion as FolderLongPath but for file paths, with a threshold of 260
                // characters, and it creates nothing.
                if (FilePath.Length >= 260 && Path.DirectorySeparatorChar == '\\')
                {
                    if (FilePath.Substring(0, 4) != @"\\?\")
                    {
                        // A path already starting with \\?\UNC\ also starts with \\ and contains
                        // that marker, so it is left unchanged.
                        if (FilePath.Substring(0, 2) == @"\\")
                        {
                            if (!FilePath.Contains(@"\\?\UNC\"))
                            {
                                String newFilePath = FilePath.Substring(2);
                                newFilePath = @"\\?\UNC\" + newFilePath;
                                FilePath = newFilePath;
                            }

                        }
                        else
                        {
                            String newFilePath = @"\\?\" + FilePath;
                            FilePath = newFilePath;
                        }


                    }
                }

            }
            catch (Exception ex)
            {
                // Exceptions are swallowed without logging; the path then stays as it was.
                String msg = ex.Message;
            }
        }



        /// <summary>
        /// This function fetches the value of the attachment object records (ContentDocumentLink)
        /// </summary>
        private void ContentDocumentLink(string accessToken, string domainUrl, CSalesforceObjectAtrributes objectName, string DataBackupPath, List<Dictionary<string, object>> writeData, string strProjectGuid, string strJobGuid, string sessionId)
        {
            try
            {
                String name = "ContentDocumentLink";
                // Uses a hard-coded backslash separator and creates the ContentDocumentLink folder
                // when it is missing.
                String path = DataBackupPath + "\\" + name;

                if (!Directory.Exists(path))
                {

                    Directory.CreateDirectory(path);

                }

                List<CAttachmentsAttribute> AttachmentList = new List<CAttachmentsAttribute>();
                foreach (var consoleWrites in writeData)
                {

                    // A record without an Id throws KeyNotFoundException, and the method-level
                    // catch then stops the whole method.
                    string id = consoleWrites["Id"].ToString();

                    // One query per parent record, reading all fields of at most 200 links.
                    var client = new RestClient(domainUrl + "/services/data/v60.0/query?q=select fields(all) from ContentDocumentLink where LinkedEntityId ='" + id + "' limit 200");
                    client.Timeout = 300000;
                    var request = new RestRequest(Method.GET);
                    request.AddParameter("Content-Type", "application/json");
                    request.AddHeader("Authorization", "Bearer " + accessToken);
                    var response = client.Execute(request);

                    String content = response.Content.ToString();

                    CAttachments aValue = JsonConvert.DeserializeObject<CAttachments>(content);

                    if (aValue.records.Count > 0)
                    {
                        foreach (var attachment in aValue.records)
                        {
                            AttachmentList.Add(attachment);

                        }
                    }


                }
                if (AttachmentList.Count > 0)
                {
                    CReadWriteCsv csv = new CReadWriteCsv();

                    string csvPath = path + "\\ContentDocumentlink.csv";
                    // Header only for a new file, then the rows, the same pattern as
                    // GetContentDocumentLink.
                    if (!File.Exists(csvPath))
                    {
                        csv.WriteContentDocumentHeader(csvPath);
                    }
                    csv.writeContentDocument(csvPath, AttachmentList);
                }
            }
            catch (Exception ex)
            {
                String error = ex.Message;
                WriteErrorLog(strProjectGuid, strJobGuid, sessionId.ToString(), ex);
            }

        }

        public void GetObjectFields(string AccessToken, string DomainUrl, List<CSalesforceObjectAtrributes> sobjects, string DestinationPath)
        {
            try
            {
                foreach (CSalesforceObjectAtrributes obj in sobjects)
                {
                    // Requests the describe of each object one at a time.
                    var client = new RestClient(DomainUrl + "/services/data/v60.0/sobjects/" + obj.name + "/describe");
                    client.Timeout = 300000;
                    var request = new RestRequest(Method.GET);
                    request.AddParameter("Content-Type", "application/json");
                    request.AddHeader("Authorization", "Bearer " + AccessToken);
                    var response = client.Execute(request);
                    if (response.IsSuccessful)
                    {
                        CObjectField objField = JsonConvert.DeserializeObject<CObjectField>(response.Content.ToString());
                            // The field count goes only into a local variable; the method returns
                            // nothing and writes no file.
                            int objCount = objField.fields.Count();
                    }
                }

            }
            catch (Exception ex)
            {
                String error = ex.Message;
            }


        }

        /// <summary>
        /// This function fetches the records of an object and writes them to csv
        /// </summary>
        private void GetObjectRecords(string accessToken, string domainUrl, CSalesforceObjectAtrributes ObjectName, string DestinationPath, string describedata, CObjectField objectField)
        {


            // Pages of 200 rows, with the same totalSize rule as GetRecordBulk.
            int limit = 200;
            int offset = 0;
            bool continueProcessing = true;

            try
            {

                String strDestinationPath = DestinationPath + "\\" + "Data";

                String objDirectoryPath = strDestinationPath + "\\" + ObjectName.name;
                List<Dictionary<string, object>> RecordPair = new List<Dictionary<string, object>>();
                while (continueProcessing)
                {
                    var client = new RestClient($"{domainUrl}/services/data/v60.0/query?q=SELECT FIELDS(ALL) FROM {ObjectName.name} LIMIT {limit} OFFSET {offset}");
                    client.Timeout = 300000;
                    var request = new RestRequest(Method.GET);
                    request.AddParameter("Content-Type", "application/json");
                    request.AddHeader("Authorization", $"Bearer {accessToken}");
                    var response = client.Execute(request);

                    if (response.IsSuccessful)
                    {
                        dynamic contentData = JsonConvert.DeserializeObject(response.Content.ToString());

                        int totalSize = (int)contentData.GetValue("totalSize");
                        if (totalSize == limit)
                        {
                            offset += totalSize;
                        }
                        else
                        {
                            continueProcessing = false;
                        }

                        foreach (JToken jtRecord in (JArray)contentData.GetValue("records"))
                        {
                            var recordPair = new Dictionary<string, object>();
                            JObject jRecord = (JObject)jtRecord;
                            // Each row is built from the describe's field list, not from the
                            // response, so every row has the same columns; a field missing from
                            // the response becomes an empty string.
                            foreach (CobjectFieldValue fieldValue in objectField.fields)
                            {
                                string value = jRecord.GetValue(fieldValue.name) == null ? "" : jRecord.GetValue(fieldValue.name).ToString();
                                recordPair.Add(fieldValue.name, value);
                            }
                            RecordPair.Add(recordPair);
                        }
                    }
                    else
                    {
                        continueProcessing = false;
                    }
                }

                // The describe for ContentDocumentLink is written before the folder-creation
                // checks below.
                if (ObjectName.name == "ContentDocumentLink")
                {
                    File.WriteAllText(objDirectoryPath + "\\" + ObjectName.name + "ObjectDescribe.json", describedata);

                }

                // Folders, the describe and the CSV are created only when at least one row was
                // read.
                if (RecordPair.Count > 0)
                {
                    if (!Directory.Exists(strDestinationPath))
                    {
                        Directory.CreateDirectory(strDestinationPath);


                    }
                    if (!Directory.Exists(objDirectoryPath))
                    {
                        Directory.CreateDirectory(objDirectoryPath);


                    }

                    File.WriteAllText(objDirectoryPath + "\\" + ObjectName.name + "_ObjectDescribe.json", describedata);
                    CReadWriteCsv csv = new CReadWriteCsv();

                    csv.WriteCsv(RecordPair, objDirectoryPath + "\\" + ObjectName.name + ".csv");

                }
            }

            catch (Exception ex)
            {
                String Error = ex.Message;

            }

        }

        /// <summary>
        /// This function fetches the version data of the ContentVersion records and downloads the attachments
        /// </summary>
        private void GetVersionData(CAttachments data, string path, string domainUrl, string accessToken, CSalesforceObjectAtrributes objectName, string recordId, string strProjectGuid, string strJobGuid, string sessionId)
        {
            try
            {


                // Looks up the latest version of each attached document and downloads its content.
                foreach (CAttachmentsAttribute attachment in data.records)
                {
                    var client = new RestClient(domainUrl + "/services/data/v60.0/query?q=SELECT PathOnClient,VersionData FROM ContentVersion WHERE (ContentDocumentId = '" + attachment.ContentDocumentId + "') AND IsLatest = true");
                    client.Timeout = 300000;
                    var request = new RestRequest(Method.GET);
                    request.AddParameter("Content-Type", "application/json");
                    request.AddHeader("Authorization", "Bearer " + accessToken);
                    var response = client.Execute(request);
                    String content = response.Content.ToString();
                    JObject response1 = JObject.Parse(response.Content);

                    JArray jAttachmentArray = (JArray)response1.GetValue("records");
                    foreach (JToken jtRecord in jAttachmentArray)
                    {
                        JObject jRecord = (JObject)jtRecord;

                        String strVersionData = jRecord.GetValue("VersionData").ToString();
                        String strFileName = jRecord.GetValue("PathOnClient").ToString();
                        // The file name is prefixed with the parent record id, so files from
                        // different records cannot share a name in the ContentVersion folder.
                        strFileName = recordId + "_" + strFileName;
                        // Versions with no VersionData path are skipped.
                        if (!string.IsNullOrEmpty(strVersionData))
                        {
                            DownloadAttachments(strVersionData, path, domainUrl, accessToken, objectName, strFileName, strProjectGuid, strJobGuid, sessionId.ToString());
                        }

                    }


                }

            }
            catch (Exception ex)
            {
                // Exceptions are swallowed without logging, so one failed lookup ends the loop
                // over the remaining attachments.
                String eror = ex.Message;
            }
        }

        /// <summary>
        /// This function fetches the records of the objects in groups of columns and writes them to csv
        /// </summary>
        private void GetRecord(string accessToken, string domainUrl, List<ObjectDetails> objectDetailList, string DestinationPath, CancellationTokenSource cancellationTokenSource, ref bool bIsPaused,String strBackupLogWriteOrNot, string strProjectGuid, string strJobGuid, string sessionId)
        {
            try
            {
                foreach (ObjectDetails objectDetail in objectDetailList)
                {
                    try
                    {
                        // Waits while paused, polling every two seconds, but unlike GetObjectData
                        // it sets no Paused status.
                        if (bIsPaused)
                        {
                            while (bIsPaused && !cancellationTokenSource.IsCancellationRequested)
                            {
                                Thread.Sleep(2000);

                            }
                        }
                        if (cancellationTokenSource.IsCancellationRequested)
                        {

                            return;

                        }
                        String strDestinationPath = DestinationPath + "\\" + "Data";

                        String objDirectoryPath = strDestinationPath + "\\" + objectDetail.ObjectName;
                        JObject jsonObject = JObject.Parse(objectDetail.ObjectDescribe);
                        List<string> ColumnNames = new List<string>();
                        JArray jsonColumns = (JArray)jsonObject["fields"];

                        foreach (JToken column in jsonColumns)
                        {
                            ColumnNames.Add(column["name"].ToString());
                        }

                        List<String> splittedColumns = new List<string>();
                        // Splits the fields into comma-joined groups of 100 so that each query
                        // stays short. Example: 250 fields give groups of 100, 100 and 50.
                        splittedColumns = ColumnNames
                       .Select((field, index) => new { field, index })
                       .GroupBy(x => x.index / 100)
                       .Select(g => string.Join(",", g.Select(x => x.field)))
                       .ToList();

                        if (splittedColumns.Count > 0)
                        {
                            // Every group after the first gets Id appended, so rows from different
                            // groups can be merged by record id.
                            for (int i = 1; i < splittedColumns.Count; i++)
                            {
                                splittedColumns[i] = splittedColumns[i] + "," + "Id";
                            }
                        }

                        var result = new List<JObject>();
                        foreach (String eachList in splittedColumns)
                        {
                            // One paged query per field group; each group reads every record of
                            // the object.
                            String url = $"/services/data/v60.0/query?q=select {eachList} from {objectDetail .ObjectName}";
                            string nextUrl = domainUrl + url;

                            while (!string.IsNullOrEmpty(nextUrl))
                            {
                                var client = new RestClient(nextUrl);
                                client.Timeout = 300000;
                                var request = new RestRequest(Method.GET);
                                request.AddParameter("Content-Type", "application/json");
                                // Asks for pages of up to 1000 rows.
                                request.AddParameter("sforce-query-options", string.Format("batchSize={0}", 1000));
                                request.AddHeader("Authorization", $"Bearer {accessToken}");
                                var response = client.Execute(request);

                                if (response.IsSuccessful)
                                {
                                    var responseJson = JObject.Parse(response.Content);
                                    JArray records = responseJson["records"] as JArray;

                                    if (records.Count > 0)
                                    {
                                        foreach (var record in records)
                                        {
                                            // Records without an Id cannot be merged and are
                                            // ignored.
                                            if (record is JObject recordObj)
                                            {
                                                var recordId = recordObj["Id"]?.ToString();
                                                if (recordId != null)
                                                {
                                                    // A linear search by Id: the first group adds each
                                                    // record, and later groups copy into it only the
                                                    // properties it does not have yet.
                                                    var existingRecord = result.FirstOrDefault(r => r["Id"].ToString() == recordId);
                                                    if (existingRecord != null)
                                                    {
                                                        foreach (var prop in recordObj.Properties())
                                                        {
                                                            if (existingRecord[prop.Name] == null)
                                                            {
                                                                existingRecord[prop.Name] = prop.Value;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        result.Add(recordObj);
                                                    }
                                                }
                                            }
                                        }

                                        // Follows nextRecordsUrl until it is empty; an empty page
                                        // or a failed request also ends the paging of this group.
                                        string nextRelativeUrl = responseJson["nextRecordsUrl"]?.ToString();
                                        if (!string.IsNullOrEmpty(nextRelativeUrl))
                                        {
                                            nextUrl = domainUrl + nextRelativeUrl;
                                        }
                                        else
                                        {
                                            nextUrl = null; // No more pages to retrieve
                                        }
                                    }
                                    else
                                    {
                                        nextUrl = null; // No more records found
                                    }
                                }
                                else
                                {
                                    nextUrl = null; // Error encountered, exit loop
                                }
                            }
                        }
                    

                        List<Dictionary<string, object>> RecordPair = new List<Dictionary<string, object>>();
                        foreach (JObject item in result)
                        {
                            // Converts each merged record to a dictionary of JSON tokens; the
                            // ContainsKey check keeps the first value of any repeated key.
                            Dictionary<string, object> dict = new Dictionary<string, object>();

                            foreach (KeyValuePair<string, JToken> kv in item)
                            {
                                if (!dict.ContainsKey(kv.Key))
                                {
                                    dict.Add(kv.Key, kv.Value);
                                }
                            }

                            RecordPair.Add(dict);
                        }
                        List<CobjectFieldValue> Fields = JsonConvert.DeserializeObject<CObjectField>(objectDetail.ObjectDescribe).fields.Where(x => x.type == "textarea").ToList();
                        if (Fields.Count > 0)
                        {
                            // Images are fetched before the object folder is written;
                            // DownloadImages creates the folder it needs.
                            GetImages(objDirectoryPath, domainUrl, accessToken, Fields, RecordPair, objectDetail.ObjectName, strProjectGuid, strJobGuid, sessionId, null);

                        }

                        if (objectDetail.ObjectName == "ContentDocumentLink")
                        {
                            File.WriteAllText(objDirectoryPath + "\\" + objectDetail.ObjectName + "_ObjectDescribe.json", objectDetail.ObjectDescribe);

                        }

                        // Objects with no rows produce no folder, CSV or summary row.
                        if (RecordPair.Count > 0)
                        {
                            if (!Directory.Exists(strDestinationPath))
                            {
                                Directory.CreateDirectory(strDestinationPath);


                            }
                            if (!Directory.Exists(objDirectoryPath))
                            {
                                Directory.CreateDirectory(objDirectoryPath);


                            }


                            File.WriteAllText(objDirectoryPath + "\\" + objectDetail.ObjectName + "_ObjectDescribe.json", objectDetail.ObjectDescribe);
                            CReadWriteCsv csv = new CReadWriteCsv();

                            csv.WriteCsv(RecordPair, objDirectoryPath + "\\" + objectDetail.ObjectName + ".csv");

                            CReadWriteBackupSummary objBackupSumm = new CReadWriteBackupSummary();
                            CFolderDetail folderDetail = new CFolderDetail();
                            folderDetail.SourcePath = objectDetail.ObjectName;
                            folderDetail.DestinationPath = objDirectoryPath;
                            folderDetail.FailFileCount = "0";
                            folderDetail.SuccessFileCount = "0";
                            folderDetail.ErrorDetails = null;
                            folderDetail.FolderId = objDirectoryPath;
                            // Writes the summary row and then immediately marks it Completed with
                            // the row count, with zero errors and zero size.
                            objBackupSumm.WriteBackupSummary(folderDetail, strProjectGuid, strJobGuid, sessionId);

                            objBackupSumm.UpdateFolderDetail(RecordPair.Count.ToString(), "0", null, objDirectoryPath, strProjectGuid, strJobGuid, sessionId, "0");
                            objBackupSumm.UpdateFolderStatus(objDirectoryPath, strProjectGuid, strJobGuid, sessionId, "Completed", DateTime.Now.ToString());


                        }
                    }
                    catch (Exception ex)
                    {
                        string error = ex.Message;
                        WriteErrorLog(strProjectGuid, strJobGuid, sessionId.ToString(), ex);
                    }

                }
            }

            catch (Exception ex)
            {
                String Error = ex.Message;
                WriteErrorLog(strProjectGuid, strJobGuid, sessionId.ToString(), ex);

            }

        }

        /// <summary>
        /// This Function gets record count of all the objects in the account
        /// </summary>
        private void GetRecordCount(List<ObjectDetails> objectDetailList, string accessToken, string domainUrl, string strProjectGuid, string strJobGuid, string sessionId)
        {

            try
            {
                foreach (ObjectDetails objDetails in objectDetailList)
                {
                    // count() returns only a total, read from totalSize; no records come back.
                    var client = new RestClient(domainUrl + "/services/data/v61.0/query?q=SELECT count() FROM " + objDetails.ObjectName);
                    client.Timeout = 300000;
                    var request = new RestRequest(Method.GET);
                    request.AddHeader("Authorization", "Bearer " + accessToken);
                    var response = client.Execute(request);
                    if (response.IsSuccessful)
                    {
                        RecordCountProperties objCountDetail = JsonConvert.DeserializeObject<RecordCountProperties>(response.Content);
                        // The counts are stored on the ObjectDetails objects passed in, so the
                        // caller sees them through its own list.
                        objDetails.RecordCount = objCountDetail.totalSize;

                    }
                    else
                    {
                        // A failed count query records zero instead of raising an error, so zero
                        // can mean either no records or a refused query.
                        objDetails.RecordCount = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                String error = ex.Message;
                WriteErrorLog(strProjectGuid, strJobGuid, sessionId.ToString(), ex);
            }

        }
    }
}
