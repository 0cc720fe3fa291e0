/*
 * Runs one backup session for a project job. It loads module licenses, records the session as
 * Running and reads the job's source server name, then validates that module's license and hands
 * the work to the matching Box, Dropbox, Amazon S3 or Azure Blob engine. Shared fields carry state
 * between steps: m_cLicenseValidator is created by ValidateLicense and used later, m_strErrorMsg
 * gathers the outcome that becomes the session remark and status, and cSessionInfo holds counters
 * filled by the engines. Each per-server method builds a timestamped destination folder before it
 * starts a disk or cloud-destination engine. Last, the job status is reset and the session history
 * entry is closed.
 */
using CloudInterfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using BoxImplementation;
using DropBoxImplementation;
using S3Implementation;
using BoxClasses;
using ReadWriteXml;
using System.Xml.Linq;
using ProjectAttributes;
using System.Threading;
using LicensingInterface;
using AzureBlobImplementation;

namespace CloudBackupScheduler
{
    /// <summary>
    /// Fields live per instance, and m_strErrorMsg, cSessionInfo and the validator are never reset
    /// inside StartBackup. A second StartBackup call on the same object would therefore begin with
    /// the previous session's values.
    /// </summary>
    public class CStartBackup
    {
        /// <summary>
        /// Passed by reference into the disk backup engines. Tracker sets it to true when the job
        /// status file reads Paused and to false on Resuming.
        /// </summary>
        bool bIsPaused;
        string m_strLicenseGuid = "";

        /// <summary>
        /// Its token goes only to the disk backup engines, and KillJob cancels it when the job
        /// status reads Stoping. The cloud-destination engines are never given this source.
        /// </summary>
        CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Created in ValidateLicense for the selected module, then used by the per-server methods
        /// for AddMembers and passed into every engine. ValidateLicense must therefore run before
        /// any StartBackupFor method, or this field is null.
        /// </summary>
        CloudInterfaces.CLicenseValidator m_cLicenseValidator;
        /// <summary>
        /// Outcome text for the session, shared by reference with the per-server methods and
        /// engines. The values "Failed", "License Limit Exceeded" and "Aborted By User" steer
        /// GetBackupStatusBasedOnReason, and whatever the field holds at the end is written as the
        /// session Remark.
        /// </summary>
        string m_strErrorMsg = "";

        /// <summary>
        /// The engines fill these counters. The session history copies them twice: once in the
        /// opening Running entry and again in the completion update.
        /// </summary>
        ReadWriteXml.CSessionInfo cSessionInfo = new ReadWriteXml.CSessionInfo();
        /// <summary>
        /// Filled by GetLicesneDetail, and stays null if reading the license file throws.
        /// GetModuleWiseLicenseDetails then returns null for every module.
        /// </summary>
        List<CloudInterfaces.ModuleWiseLicenseDetails> m_lModuleWiseLicenseDetails;


        /// <summary>
        /// Entry point for one session. strSessionId must parse as an Int32, because the history
        /// writers and the engines receive it converted. Licenses load first so the module lookup
        /// has data. The Running entry is written before any server work, and the completion update
        /// runs after whichever branch was taken, including license failure and unknown server
        /// names.
        /// </summary>
        public void StartBackup(string strProjectGuid, string strJobGuid, string strSessionId, string strBackupLogWriteOrNot, string strTempPath)
        {
            try
            {
                // Must run before any branch below, since each branch searches the list it fills
                // by module name.
                GetLicesneDetail();
                // Timestamp used in every destination folder name. It is
                // day-month-year-hour-minute-second with no zero padding and a 24-hour hour, so
                // single-digit values appear as one digit.
                string strCurrentDateTime = DateTime.Now.Day.ToString() + "-" + DateTime.Now.Month.ToString() + "-" + DateTime.Now.Year.ToString() + "-" + DateTime.Now.Hour.ToString() + "-" + DateTime.Now.Minute.ToString() + "-" + DateTime.Now.Second.ToString();
                // Kept as a DateTime and later turned into a current-culture string. The Running
                // entry and the completion update both receive that same string as the start time.
                DateTime objStartDateTime = DateTime.Now;
                // Written before the server name is read, so a session that ends early still has a
                // history entry to close.
                AddSessionDetailInFile(strProjectGuid, strJobGuid, strSessionId, objStartDateTime.ToString());
                ReadWriteXml.CReadWriteJobStatus objStaus = new CReadWriteJobStatus();
                // Marks the job Running in the status file.
                // UpdateJobAndSessionStatusAfterCompletion overwrites this state at the end.
                objStaus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);

                // GetServerName reloads the job info XML for each comparison, so the XML can be
                // read up to four times. If it returns null, or a name that matches none of the
                // four literals, no branch runs. The session then goes straight to the completion
                // update, and its status depends only on the counters and m_strErrorMsg.
                if (GetServerName(strProjectGuid, strJobGuid, strSessionId) == "Box")
                {
                    // The guid goes to the license validator. The module name selects the entry in
                    // m_lModuleWiseLicenseDetails, so it must match exactly the name that
                    // writeInFile put into the license XML.
                    m_strLicenseGuid = CProjectAttribute.GetObject().GetBoxModuleGuid();
                    string strServerName = CProjectAttribute.GetObject().GetBoxModuleName();
                    var moduleWiseLicenseDetails =  GetModuleWiseLicenseDetails(strServerName, strProjectGuid, strJobGuid, strSessionId);
                    // A failed or expired license writes a log entry and marks the session Failed.
                    // The job still goes on to UpdateJobAndSessionStatusAfterCompletion, which sets
                    // the state back to Idle.
                    if (!ValidateLicense(m_strLicenseGuid, moduleWiseLicenseDetails, strProjectGuid, strJobGuid, strSessionId))
                    {
                        CLogger.GetInstance().WriteErrorLog("License Expired", strProjectGuid, strJobGuid, strSessionId);
                        m_strErrorMsg = "Failed";
                    }
                    else
                    {
                        // m_strErrorMsg is passed by reference, so anything the method assigns to
                        // strErrMsg lands directly in the field and later in the session Remark.
                        StartBackupForBox(strProjectGuid, strJobGuid, strSessionId, strBackupLogWriteOrNot, strCurrentDateTime, ref m_strErrorMsg, strTempPath);
                    }
                }
                else if (GetServerName(strProjectGuid, strJobGuid, strSessionId) == "DropBox")
                {
                    // Same guid, name and validation steps as the Box branch, using the Dropbox
                    // module values.
                    m_strLicenseGuid = CProjectAttribute.GetObject().GetDropboxModuleGuid();
                    string strServerName = CProjectAttribute.GetObject().GetDropboxModuleName();
                    var moduleWiseLicenseDetails = GetModuleWiseLicenseDetails(strServerName, strProjectGuid, strJobGuid, strSessionId);
                    if (!ValidateLicense(m_strLicenseGuid, moduleWiseLicenseDetails, strProjectGuid, strJobGuid, strSessionId))
                    {
                        CLogger.GetInstance().WriteErrorLog("License Expired", strProjectGuid, strJobGuid, strSessionId);
                        m_strErrorMsg = "Failed";
                    }
                    else
                    {
                        StartBackupForDropBox(strProjectGuid, strJobGuid, strSessionId, strBackupLogWriteOrNot, strCurrentDateTime, ref m_strErrorMsg, strTempPath);
                    }
                }
                else if (GetServerName(strProjectGuid, strJobGuid, strSessionId) == "AWSS3") {
                    // Same steps for the Amazon S3 module; the branch matches the literal server
                    // name "AWSS3".
                    m_strLicenseGuid = CProjectAttribute.GetObject().GetAwsModuleGuid();
                    string strServerName = CProjectAttribute.GetObject().GetAwsModuleName();
                    var moduleWiseLicenseDetails = GetModuleWiseLicenseDetails(strServerName, strProjectGuid, strJobGuid, strSessionId);
                    if (!ValidateLicense(m_strLicenseGuid, moduleWiseLicenseDetails, strProjectGuid, strJobGuid, strSessionId))
                    {
                        CLogger.GetInstance().WriteErrorLog("License Expired", strProjectGuid, strJobGuid, strSessionId);
                        m_strErrorMsg = "Failed";
                    }
                    else
                    {
                        StartBackupForAWS(strProjectGuid, strJobGuid, strSessionId, strBackupLogWriteOrNot, strCurrentDateTime, ref m_strErrorMsg, strTempPath);
                    }
                }
                else if (GetServerName(strProjectGuid, strJobGuid, strSessionId) == "Azure Blob Storage") {
                    // Same steps for Azure Blob, matched on the literal "Azure Blob Storage",
                    // spaces included.
                    m_strLicenseGuid = CProjectAttribute.GetObject().GetAzureBlobModuleGuid();
                    string strServerName = CProjectAttribute.GetObject().GetAzureBlobModuleName();
                    var moduleWiseLicenseDetails = GetModuleWiseLicenseDetails(strServerName, strProjectGuid, strJobGuid, strSessionId);
                    if (!ValidateLicense(m_strLicenseGuid, moduleWiseLicenseDetails, strProjectGuid, strJobGuid, strSessionId))
                    {
                        CLogger.GetInstance().WriteErrorLog("License Expired", strProjectGuid, strJobGuid, strSessionId);
                        m_strErrorMsg = "Failed";
                    }
                    else
                    {
                        // Unlike the other three branches, this call passes no error reference.
                        // The Azure method writes m_strErrorMsg directly.
                        StartBackupForAzureBlobStorage(strProjectGuid, strJobGuid, strSessionId, strBackupLogWriteOrNot, strCurrentDateTime, strTempPath);
                    }
                }
                // Reached after every branch, so a license failure or an early return from a
                // per-server method still ends with the job status reset and the session entry
                // closed.
                UpdateJobAndSessionStatusAfterCompletion(strProjectGuid, strJobGuid, strSessionId, objStartDateTime.ToString());
            }
            catch (System.Exception exp)
            {
                // Joins the messages down the inner-exception chain with no separator, then adds
                // the outermost stack trace; exInner keeps the outer exception while exp moves
                // inward. For outer "A" with inner "B", the log text is "AB", then "StackTrace",
                // then the outer trace. An exception reaching this handler skips the completion
                // update, so the status file keeps Running.
                String strErrMessages = exp.Message;
                System.Exception exInner = exp;
                while (exp.InnerException != null)
                {
                    strErrMessages += exp.InnerException.Message;
                    exp = exp.InnerException;
                }
                strErrMessages += "StackTrace" + exInner.StackTrace;
                CLogger.GetInstance().WriteErrorLog(strErrMessages, strProjectGuid, strJobGuid, strSessionId);
            }
        }

        /// <summary>
        /// Returns the SourceServerName element of the job info XML for this project and job. A
        /// missing file, unparsable XML or a missing element throws; the error is logged and null
        /// is returned.
        /// </summary>
        private string GetServerName(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                return XDocument.Load(CPathHandle.GetJobInfoPath(strProjectGuid,strJobGuid)).Root.Element("SourceServerName").Value;
            }
            catch (System.Exception exp)
            {
                String strErrMessages = exp.Message;
                System.Exception exInner = exp;
                while (exp.InnerException != null)
                {
                    strErrMessages += exp.InnerException.Message;
                    exp = exp.InnerException;
                }
                strErrMessages += "StackTrace" + exInner.StackTrace;
                CLogger.GetInstance().WriteErrorLog(strErrMessages, strProjectGuid, strJobGuid, strSessionId);
            }
             return null;
        }

        /// <summary>
        /// Reads the job status file. Paused sets bIsPaused. Resuming clears it and writes Running
        /// back, so the same Resuming request is acted on only once. Any other state leaves the
        /// flag unchanged.
        /// </summary>
        private void Tracker(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                ReadWriteXml.CReadWriteJobStatus objReadJobStatus = new ReadWriteXml.CReadWriteJobStatus();
                CloudInterfaces.EnumJobState enumJobStatus = objReadJobStatus.ReadJobStatus(strProjectGuid, strJobGuid);
                if (enumJobStatus == CloudInterfaces.EnumJobState.Paused)
                {
                    bIsPaused = true;
                }
                else if (enumJobStatus == CloudInterfaces.EnumJobState.Resuming)
                {
                    bIsPaused = false;
                    objReadJobStatus.WriteOrUpdateJobStatus(CloudInterfaces.EnumJobState.Running, strProjectGuid, strJobGuid);
                }
            }
            catch (System.Exception exp)
            {
                String strErrMessages = exp.Message;
                System.Exception exInner = exp;
                while (exp.InnerException != null)
                {
                    strErrMessages += exp.InnerException.Message;
                    exp = exp.InnerException;
                }
                strErrMessages += "StackTrace" + exInner.StackTrace;
                CLogger.GetInstance().WriteErrorLog(strErrMessages, strProjectGuid, strJobGuid, strSessionId);
            }
        }
        /// <summary>
        /// Returns true only when CheckForExpiry succeeds. A false result, or any exception (which
        /// is logged), gives false.
        /// </summary>
        private bool ValidateLicense(string strLicenseGuid, ModuleWiseLicenseDetails moduleWiseLicenseDetails, string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                // Replaced on each call, so the validator used by the later StartBackupFor method
                // is the one built for the module checked here.
                m_cLicenseValidator = new CloudInterfaces.CLicenseValidator(moduleWiseLicenseDetails, strLicenseGuid);
                // CheckForExpiry may write its reason into m_strErrorMsg. On a failure the caller
                // logs it and replaces it with "Failed", the session Remark and status.
                if (m_cLicenseValidator.CheckForExpiry(ref m_strErrorMsg))
                {
                    return true;
                }
            }
            catch (System.Exception exp)
            {
                String strErrMessages = exp.Message;
                System.Exception exInner = exp;
                while (exp.InnerException != null)
                {
                    strErrMessages += exp.InnerException.Message;
                    exp = exp.InnerException;
                }
                strErrMessages += "StackTrace" + exInner.StackTrace;
                CLogger.GetInstance().WriteErrorLog(strErrMessages, strProjectGuid, strJobGuid, strSessionId);
            }
            return false;
        }

        /// <summary>
        /// Returns the first entry whose m_strModuleName equals strServerName under C# string
        /// equality, which is ordinal and case-sensitive; it returns null when none matches. If the
        /// list is null, the foreach throws, the error is logged and null is returned.
        /// </summary>
        private ModuleWiseLicenseDetails GetModuleWiseLicenseDetails(string strServerName, string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                foreach (var module in m_lModuleWiseLicenseDetails)
                {
                    if (module.m_strModuleName == strServerName)
                    {
                        return module;
                    }

                    if (module.m_strModuleName == strServerName)
                    {
                        return module;
                    }

                    if (module.m_strModuleName == strServerName)
                    {
                        return module;
                    }

                }
            }
            catch (System.Exception exp)
            {
                String strErrMessages = exp.Message;
                System.Exception exInner = exp;
                while (exp.InnerException != null)
                {
                    strErrMessages += exp.InnerException.Message;
                    exp = exp.InnerException;
                }
                strErrMessages += "StackTrace" + exInner.StackTrace;
                CLogger.GetInstance().WriteErrorLog(strErrMessages, strProjectGuid, strJobGuid, strSessionId);
            }
            return null;
        }

        /// <summary>
        /// Has the licensing library write a license XML covering all four module names, reads it
        /// back into m_lModuleWiseLicenseDetails, then deletes the file, so the details exist only
        /// in memory for this session. On an exception the list keeps its previous value, which is
        /// null on a fresh object.
        /// </summary>
        private void GetLicesneDetail()
        {
            try
            {
                writeInFile();
                string strErrorMsg = "";
                ReadWriteLicenseInfo readWriteLicenseInfo = new ReadWriteLicenseInfo();
                string strLicensePath = CPathHandle.GetLicensePath();
                // The reader's own message goes into the local strErrorMsg, which nothing here
                // reads afterwards.
                m_lModuleWiseLicenseDetails = readWriteLicenseInfo.ReadLicenseInfoFromXMLFile(strLicensePath, ref strErrorMsg);
                // Runs only if the read succeeded. If ReadLicenseInfoFromXMLFile throws, the
                // delete is skipped and the file stays on disk.
                File.Delete(strLicensePath);
            }
            catch (System.Exception exp)
            {
                String strErrMessages = exp.Message;
                System.Exception exInner = exp;
                while (exp.InnerException != null)
                {
                    strErrMessages += exp.InnerException.Message;
                    exp = exp.InnerException;
                }
                strErrMessages += "StackTrace" + exInner.StackTrace;
            }
        }

        /// <summary>
        /// Builds the module names in the order AWS, Box, Dropbox, Azure Blob and passes them, with
        /// the message title and icon index, to WriteLicenseXML. It has no handler of its own, so
        /// exceptions reach the handler in GetLicesneDetail.
        /// </summary>
        private void writeInFile()
        {
            CProjectAttribute objAttributes = CProjectAttribute.GetObject();
            List<string> listModuleName = new List<string>();
            listModuleName.Add(objAttributes.GetAwsModuleName());
            listModuleName.Add(objAttributes.GetBoxModuleName());
            listModuleName.Add(objAttributes.GetDropboxModuleName());
            listModuleName.Add(objAttributes.GetAzureBlobModuleName());
            IObveZaLicensing objObveZaLicensing = new CObveZaLicensing();
            // GetIconIndex is cast to int because WriteLicenseXML takes an integer index.
            objObveZaLicensing.WriteLicenseXML(listModuleName, objAttributes.GetMessageTitle(), (int)objAttributes.GetIconIndex());
        }

        /// <summary>
        /// Reads the Box job's credential, filter, root folder ids, destination and selected source
        /// objects from the job files. Each read reports problems through err; a non-empty err is
        /// logged with a step-specific message, sets m_strErrorMsg to "Failed" and returns false.
        /// Next the license member check runs, and then the engine that matches the destination
        /// type. A caught exception is logged, and the method still returns true.
        /// </summary>
        private bool StartBackupForBox(string strProjectGuid, string strJobGuid, string strSessionId, string strBackupLogWriteOrNot, string strCurrentDateTime, ref string strErrMsg, string strTemppPath)
        {
            try
            {
                string err = "";
                CBoxJobObjectFactory objBoxJobObjectFactory = new CBoxJobObjectFactory(new CProjectJobId(strProjectGuid, strJobGuid, ""));
                CBoxCredential objCredential = (CBoxCredential)objBoxJobObjectFactory.GetCloudCredential(ref err);
                // The same err variable is passed to every factory call. Any non-empty text after
                // a call ends the method at that step.
                if (err != "")
                {
                    CLogger.GetInstance().WriteErrorLog("Error while getting Credentials of Box  from file And Error is " + err, strProjectGuid, strJobGuid, strSessionId);
                    m_strErrorMsg = "Failed";
                    return false;
                }
                // An empty config path is replaced with null, so the Box credential carries an
                // unset path instead of an empty string.
                if (objCredential.GetConfigFilePath() == "")
                {
                    objCredential.SetConfigFilePath(null);
                }
                IMigrationFilter objMigrationFilter = objBoxJobObjectFactory.GetMigrationFilter(ref err);
                if (err != "")
                {
                    CLogger.GetInstance().WriteErrorLog("Error while getting Filters details for backup from file And Error is " + err, strProjectGuid, strJobGuid, strSessionId);
                    m_strErrorMsg = "Failed";
                    return false;
                }
                // Root folder ids are used only for the license count in AddMembers. This method
                // reads them before building the connection; the Dropbox, S3 and Azure methods
                // read them after the source objects.
                var listSources = objBoxJobObjectFactory.GetSourceRootFoldersIds(ref err);
                if (err != "")
                {
                    CLogger.GetInstance().WriteErrorLog("Error while getting Root Object of Source for backup from file And Error is " + err, strProjectGuid, strJobGuid, strSessionId);
                    m_strErrorMsg = "Failed";
                    return false;
                }

                // The connection only receives the credential here. No connect call or success
                // check happens at this point, unlike the S3 method.
                CBoxConnection cConn = new CBoxConnection();
                cConn.SetBoxCredentials(objCredential);
                // SetDestinationPath below changes this object in place. Disk engines receive only
                // the resulting path string, while cloud-destination engines receive the object
                // itself.
                ICloudDestination objDestination = objBoxJobObjectFactory.GetCloudDestination(ref err);
                if (err != "")
                {
                    CLogger.GetInstance().WriteErrorLog("Error while getting Destination details for backup from file And Error is " + err, strProjectGuid, strJobGuid, strSessionId);
                    m_strErrorMsg = "Failed";
                    return false;
                }
                // For a disk destination, Path.Combine appends a "BoxBackup-" folder with the
                // timestamp, so each session writes into a new folder under the configured path.
                if (objDestination.GetDestinationType() == EnumDestinationType.BackupToDisk)
                {
                    string strDestiPath1 = objDestination.GetDestinationPath();
                    strDestiPath1 = Path.Combine(strDestiPath1, "BoxBackup-" + strCurrentDateTime);
                    objDestination.SetDestinationPath(strDestiPath1);
                }
                else if (objDestination.GetDestinationType() == EnumDestinationType.backupToAzureBlobStorage)
                {
                    string strDestiPath1 = objDestination.GetDestinationPath();
                    // The text after the first colon is treated as the in-bucket path, and the
                    // prefix up to and including the colon is kept. For "mybucket:data",
                    // bucketPath is "data" and the result is "mybucket:data/boxbackup-" plus the
                    // timestamp. Without a colon, IndexOf gives -1, so bucketPath is the whole
                    // string and the suffix is simply appended.
                    string bucketPath = strDestiPath1.Substring(strDestiPath1.IndexOf(':') + 1);
                    // Azure folder names are in lower case here. The other cloud branch below
                    // uses the mixed-case "BoxBackup-" form.
                    var strDestiPath = strDestiPath1.Substring(0, strDestiPath1.Length - bucketPath.Length) + bucketPath +"/boxbackup-"+ strCurrentDateTime;
                    objDestination.SetDestinationPath(strDestiPath);
                }
                else
                {
                    string strDestiPath1 = objDestination.GetDestinationPath();
                    string bucketPath = strDestiPath1.Substring(strDestiPath1.IndexOf(':') + 1);
                    // Any destination that is neither disk nor Azure Blob, S3 included, gets the
                    // "BoxBackup-" suffix after the same colon split.
                    var strDestiPath = strDestiPath1.Substring(0, strDestiPath1.Length - bucketPath.Length) + bucketPath+"/BoxBackup-"+strCurrentDateTime;
                    objDestination.SetDestinationPath(strDestiPath);
                }
                // These selected objects are what the engines back up; the root ids read earlier
                // serve only the license check.
                List<ICloudObject> lstSources = objBoxJobObjectFactory.GetSourceObjects(ref err);
                if (err != "")
                {
                    CLogger.GetInstance().WriteErrorLog("Error while getting Selected folders of Source for backup from file And Error is " + err, strProjectGuid, strJobGuid, strSessionId);
                    m_strErrorMsg = "Failed";
                    return false;
                }

                // Registers the source root ids with the validator. A false result sets
                // m_strErrorMsg, through the strErrMsg reference, to "License Limit Exceeded",
                // which GetBackupStatusBasedOnReason maps to "Completed with error"; no engine
                // runs.
                if (!m_cLicenseValidator.AddMembers(listSources, ref strErrMsg))
                {
                    strErrMsg = "License Limit Exceeded";
                    return false;
                }
                // Disk engines get the pause flag by reference and the cancellation source.
                // Cloud-destination engines get the destination object and the temp path instead.
                // A destination type that is none of disk, Azure Blob or S3 runs no engine, and
                // the method returns true.
                if (objDestination.GetDestinationType() == EnumDestinationType.BackupToDisk)
                {
                    CBoxBackupEngine objBoxBackupEngine = new CBoxBackupEngine();
                    objBoxBackupEngine.StartBackup(cConn, lstSources, objMigrationFilter, objDestination.GetDestinationPath(), strProjectGuid, strJobGuid, Convert.ToInt32(strSessionId), ref bIsPaused, strBackupLogWriteOrNot, m_cLicenseValidator, m_cancellationTokenSource, ref m_strErrorMsg, cSessionInfo);
                }

                else if (objDestination.GetDestinationType() == EnumDestinationType.backupToAzureBlobStorage || objDestination.GetDestinationType() == EnumDestinationType.BackupToAWSS3)
                {
                    CBoxBackupEngineForCloudDestination objBoxBackupEngine = new CBoxBackupEngineForCloudDestination();
                    objBoxBackupEngine.StartBackup(cConn, lstSources, objMigrationFilter, objDestination, strProjectGuid, strJobGuid, Convert.ToInt32(strSessionId), strBackupLogWriteOrNot, m_cLicenseValidator, ref m_strErrorMsg, cSessionInfo, strTemppPath);
                }
            }
            catch (System.Exception exp)
            {
                String strErrMessages = exp.Message;
                System.Exception exInner = exp;
                while (exp.InnerException != null)
                {
                    // Inner messages are appended, each after a space, to strErrMsg, which is
                    // m_strErrorMsg by reference, so they reach the session Remark behind any
                    // earlier text. The outer message goes only into the log.
                    strErrMsg +=" "+ exp.InnerException.Message;
                    exp = exp.InnerException;
                }
                strErrMessages += strErrMsg;
                strErrMessages += "StackTrace" + exInner.StackTrace;
                CLogger.GetInstance().WriteErrorLog(strErrMessages, strProjectGuid, strJobGuid, strSessionId);
            }
            // Reached both after an engine run and after a caught exception.
            return true;
        }

        /// <summary>
        /// Follows the same steps as the Box method with a Dropbox factory, except that the
        /// connection is opened with Connect and the source objects are read before the root ids.
        /// </summary>
        private bool StartBackupForDropBox(string strProjectGuid, string strJobGuid, string strSessionId, string strBackupLogWriteOrNot, string strCurrentDateTime, ref string strErrMsg, string strTemppPath) // For dropBox
        {
            try
            {
                string err = "";
                CDropBoxJobObjectFactory objCDropBoxJobObjectFactory = new CDropBoxJobObjectFactory(new CProjectJobId(strProjectGuid, strJobGuid, ""));
                CDropBoxCredential objCredential = (CDropBoxCredential)objCDropBoxJobObjectFactory.GetCloudCredential(ref err);
                if (err != "")
                {
                    CLogger.GetInstance().WriteErrorLog("Error while getting Credentials of DropBox  from file And Error is " + err, strProjectGuid, strJobGuid, strSessionId);
                    m_strErrorMsg = "Failed";
                    return false;
                }
                IMigrationFilter objMigrationFilter = objCDropBoxJobObjectFactory.GetMigrationFilter(ref err);
                if (err != "")
                {
                    CLogger.GetInstance().WriteErrorLog("Error while getting Filters details for backup from file And Error is " + err, strProjectGuid, strJobGuid, strSessionId);
                    m_strErrorMsg = "Failed";
                    return false;
                }
                CDropBoxConnection cConn = new CDropBoxConnection();
                // Connect gets a timeout argument of 10 and strErrMsg, which is m_strErrorMsg by
                // reference, for its message. Execution moves on to the destination whatever
                // Connect returns.
                cConn.Connect(objCredential, ref strErrMsg, 10);
                ICloudDestination objDestination = objCDropBoxJobObjectFactory.GetCloudDestination(ref err);
                if (err != "")
                {
                    CLogger.GetInstance().WriteErrorLog("Error while getting Destination details for backup from file And Error is " + err, strProjectGuid, strJobGuid, strSessionId);
                    m_strErrorMsg = "Failed";
                    return false;
                }
                if (objDestination.GetDestinationType() == EnumDestinationType.BackupToDisk)
                {
                    string strDestiPath1 = objDestination.GetDestinationPath();
                    // Disk destinations get a new "DropBoxBackup-" timestamped folder under the
                    // configured path.
                    strDestiPath1 = Path.Combine(strDestiPath1, "DropBoxBackup-" + strCurrentDateTime);
                    objDestination.SetDestinationPath(strDestiPath1);
                }
                else if (objDestination.GetDestinationType() == EnumDestinationType.backupToAzureBlobStorage)
                {
                    string strDestiPath1 = objDestination.GetDestinationPath();
                    string bucketPath = strDestiPath1.Substring(strDestiPath1.IndexOf(':') + 1);
                    // Same colon split as in the Box method, with a lower-case "dropboxbackup-"
                    // suffix for Azure Blob.
                    var strDestiPath = strDestiPath1.Substring(0, strDestiPath1.Length - bucketPath.Length) + bucketPath +"/dropboxbackup-"+strCurrentDateTime;
                    objDestination.SetDestinationPath(strDestiPath);
                }
                else
                {
                    string strDestiPath1 = objDestination.GetDestinationPath();
                    string bucketPath = strDestiPath1.Substring(strDestiPath1.IndexOf(':') + 1);
                    // Other cloud destinations get the mixed-case "DropBoxBackup-" suffix.
                    var strDestiPath = strDestiPath1.Substring(0, strDestiPath1.Length - bucketPath.Length) + bucketPath+"/DropBoxBackup-"+strCurrentDateTime;
                    objDestination.SetDestinationPath(strDestiPath);
                }

                List<ICloudObject> lstSources = objCDropBoxJobObjectFactory.GetSourceObjects(ref err);
                if (err != "")
                {
                    CLogger.GetInstance().WriteErrorLog("Error while getting Selected folders of Source for backup from file And Error is " + err, strProjectGuid, strJobGuid, strSessionId);
                    m_strErrorMsg = "Failed";
                    return false;
                }

                var listSources = objCDropBoxJobObjectFactory.GetSourceRootFoldersIds(ref err);
                if (err != "")
                {
                    CLogger.GetInstance().WriteErrorLog("Error while getting Root Object of Source for backup from file And Error is " + err, strProjectGuid, strJobGuid, strSessionId);
                    m_strErrorMsg = "Failed";
                    return false;
                }
                // A false result replaces the field's text with "License Limit Exceeded" and stops
                // before any engine starts.
                if (!m_cLicenseValidator.AddMembers(listSources, ref strErrMsg))
                {
                    strErrMsg = "License Limit Exceeded";
                    return false;
                }
                if (objDestination.GetDestinationType() == EnumDestinationType.BackupToDisk)
                {
                    CDropBoxBackupEngine objCDropBoxBackupEngine = new CDropBoxBackupEngine();
                    // This disk engine receives strErrMsg and the cloud engine below receives
                    // m_strErrorMsg; both refer to the same field.
                    objCDropBoxBackupEngine.StartBackup(cConn, lstSources, objMigrationFilter, objDestination.GetDestinationPath(), strProjectGuid, strJobGuid, Convert.ToInt32(strSessionId), ref bIsPaused, strBackupLogWriteOrNot, m_cLicenseValidator, m_cancellationTokenSource, ref strErrMsg, cSessionInfo);
                }

                else if (objDestination.GetDestinationType() == EnumDestinationType.backupToAzureBlobStorage || objDestination.GetDestinationType() == EnumDestinationType.BackupToAWSS3)
                {
                    CDropBoxBackupEngineForCloudDestination objCDropBoxBackupEngine = new CDropBoxBackupEngineForCloudDestination();
                    objCDropBoxBackupEngine.StartBackup(cConn, lstSources, objMigrationFilter, objDestination, strProjectGuid, strJobGuid, Convert.ToInt32(strSessionId), strBackupLogWriteOrNot, m_cLicenseValidator, ref m_strErrorMsg, cSessionInfo, strTemppPath);
                }
            }
            catch (System.Exception exp)
            {
                String strErrMessages = exp.Message;
                // Unlike the Box handler, this one first replaces the field with the outer
                // message, then appends the inner messages with spaces, so the Remark holds the
                // whole chain. For outer "A" with inner "B", the Remark becomes "A B" and the log
                // text "AA B", followed by the trace.
                strErrMsg = exp.Message;
                System.Exception exInner = exp;
                while (exp.InnerException != null)
                {
                    strErrMsg += " "+exp.InnerException.Message;
                    exp = exp.InnerException;
                }
                strErrMessages += strErrMsg;
                strErrMessages += "StackTrace" + exInner.StackTrace;
                CLogger.GetInstance().WriteErrorLog(strErrMessages, strProjectGuid, strJobGuid, strSessionId);
            }
            return true;
        }

        /// <summary>
        /// Same steps for Amazon S3, except that the connection must succeed before the destination
        /// is read. The connect timeout comes from the job's migration filter.
        /// </summary>
        private bool StartBackupForAWS(string strProjectGuid, string strJobGuid, string strSessionId, string strBackupLogWriteOrNot, string strCurrentDateTime, ref string strErrMsg, string strTemppPath) // For S3
        {
            try
            {
                string err = "";
                CS3JobObjectFactory objCJobObjectFactory = new CS3JobObjectFactory(new CProjectJobId(strProjectGuid, strJobGuid, ""));
                CS3Credential objCS3Credential = (CS3Credential)objCJobObjectFactory.GetCloudCredential(ref err);
                if (err != "")
                {
                    CLogger.GetInstance().WriteErrorLog("Error while getting Credentials of AWSS3  from file And Error is " + err, strProjectGuid, strJobGuid, strSessionId);
                    m_strErrorMsg = "Failed";
                    return false;
                }
                IMigrationFilter objMigrationFilter = objCJobObjectFactory.GetMigrationFilter(ref err);
                if (err != "")
                {
                    CLogger.GetInstance().WriteErrorLog("Error while getting Filters details for backup from file And Error is " + err, strProjectGuid, strJobGuid, strSessionId);
                    m_strErrorMsg = "Failed";
                    return false;
                }
                CS3Connection cS3Conn = new CS3Connection();
                // Connect's message is left in strErrMsg. On failure that text is logged in the
                // else branch and then replaced by "Failed".
                if (cS3Conn.Connect(objCS3Credential, ref strErrMsg, objMigrationFilter.GetTimeOut()))
                {
                    ICloudDestination objDestination = objCJobObjectFactory.GetCloudDestination(ref err);
                    if (err != "")
                    {
                        CLogger.GetInstance().WriteErrorLog("Error while getting Destination details for backup from file And Error is " + err, strProjectGuid, strJobGuid, strSessionId);
                        m_strErrorMsg = "Failed";
                        return false;
                    }
                    if (objDestination.GetDestinationType() == EnumDestinationType.BackupToDisk)
                    {
                        string strDestiPath1 = objDestination.GetDestinationPath();
                        // Disk destinations get a new "AWSBackup-" timestamped folder under the
                        // configured path.
                        strDestiPath1 = Path.Combine(strDestiPath1, "AWSBackup-" + strCurrentDateTime);
                        objDestination.SetDestinationPath(strDestiPath1);
                    }
                    else if(objDestination.GetDestinationType()==EnumDestinationType.backupToAzureBlobStorage)
                    {
                        string strDestiPath1 = objDestination.GetDestinationPath();
                        string bucketPath = strDestiPath1.Substring(strDestiPath1.IndexOf(':') + 1);
                        // Same colon split as the other methods, with a lower-case "awsbackup-"
                        // suffix for Azure Blob.
                        var strDestiPath = strDestiPath1.Substring(0, strDestiPath1.Length - bucketPath.Length) + bucketPath +"/awsbackup-"+strCurrentDateTime;
                        objDestination.SetDestinationPath(strDestiPath);
                    }
                    else
                    {
                        string strDestiPath1 = objDestination.GetDestinationPath();
                        string bucketPath = strDestiPath1.Substring(strDestiPath1.IndexOf(':') + 1);
                        var strDestiPath = strDestiPath1.Substring(0, strDestiPath1.Length - bucketPath.Length) + bucketPath + "/AWSBackup-" + strCurrentDateTime;
                        objDestination.SetDestinationPath(strDestiPath);
                    }
                    List<ICloudObject> lstSources = objCJobObjectFactory.GetSourceObjects(ref err);
                    if (err != "")
                    {
                        CLogger.GetInstance().WriteErrorLog("Error while getting Selected folders of Source for backup from file And Error is " + err, strProjectGuid, strJobGuid, strSessionId);
                        m_strErrorMsg = "Failed";
                        return false;
                    }

                    var listSources = objCJobObjectFactory.GetSourceRootFoldersIds(ref err);
                    if (err != "")
                    {
                        CLogger.GetInstance().WriteErrorLog("Error while getting Root Object of Source for backup from file And Error is " + err, strProjectGuid, strJobGuid, strSessionId);
                        m_strErrorMsg = "Failed";
                        return false;
                    }
                    // Only a false result changes the field, to "License Limit Exceeded", and no
                    // engine runs.
                    if (!m_cLicenseValidator.AddMembers(listSources, ref strErrMsg))
                    {
                        strErrMsg = "License Limit Exceeded";
                        return false;
                    }
                    if (objDestination.GetDestinationType() == EnumDestinationType.BackupToDisk)
                    {
                        CS3BackupEngine objS3BackupEngine = new CS3BackupEngine();
                        objS3BackupEngine.StartBackup(cS3Conn, lstSources, objMigrationFilter, objDestination.GetDestinationPath(), strProjectGuid, strJobGuid, Convert.ToInt32(strSessionId), ref bIsPaused, strBackupLogWriteOrNot, m_cLicenseValidator, m_cancellationTokenSource, ref strErrMsg, cSessionInfo);
                    }

                    else if (objDestination.GetDestinationType() == EnumDestinationType.backupToAzureBlobStorage || objDestination.GetDestinationType() == EnumDestinationType.BackupToAWSS3)
                    {
                        CS3BackupEngineForCloudDestination objS3BackupEngine = new CS3BackupEngineForCloudDestination();
                        objS3BackupEngine.StartBackup(cS3Conn, lstSources, objMigrationFilter, objDestination, strProjectGuid, strJobGuid, Convert.ToInt32(strSessionId), strBackupLogWriteOrNot, m_cLicenseValidator, ref m_strErrorMsg, cSessionInfo, strTemppPath);
                    }
                }
                else
                {
                    // strErrMsg still holds Connect's message at this point, so it is logged
                    // before the field is set to "Failed".
                    CLogger.GetInstance().WriteErrorLog("Error while creating connection with Amazon S3 And the Error is " + strErrMsg, strProjectGuid, strJobGuid, strSessionId);
                    m_strErrorMsg = "Failed";
                    return false;
                }
            }
            catch (System.Exception exp)
            {
                String strErrMessages = exp.Message;
                // Same chain handling as the Dropbox handler: the Remark is the outer message
                // followed by each inner message after a space.
                strErrMsg = exp.Message;
                System.Exception exInner = exp;
                while (exp.InnerException != null)
                {
                    strErrMsg += " "+exp.InnerException.Message;
                    exp = exp.InnerException;
                }
                strErrMessages += strErrMsg;
                strErrMessages += "StackTrace" + exInner.StackTrace;
                CLogger.GetInstance().WriteErrorLog(strErrMessages, strProjectGuid, strJobGuid, strSessionId);
            }
            return true;
        }

        /// <summary>
        /// Azure Blob variant. It has no error reference parameter and sets m_strErrorMsg itself.
        /// Connection and license messages go into the local err1, so they never reach the session
        /// Remark.
        /// </summary>
        private bool StartBackupForAzureBlobStorage(string strProjectGuid, string strJobGuid, string strSessionId, string strBackupLogWriteOrNot, string currentDateTime, string strTemppPath)
        {
            try
            {
                string err = "";
                CAzureBlobJobObjectFactory objCJobObjectFactory = new CAzureBlobJobObjectFactory(new CProjectJobId(strProjectGuid, strJobGuid, ""));
                CAzureBlobCredential objCAzureBlobCredential = (CAzureBlobCredential)objCJobObjectFactory.GetCloudCredential(ref err);
                if (err != "")
                {
                    CLogger.GetInstance().WriteErrorLog("Error while getting Credentials of Azure Blob Storage from file And Error is " + err, strProjectGuid, strJobGuid, strSessionId);
                    m_strErrorMsg = "Failed";
                    return false;
                }
                IMigrationFilter objMigrationFilter = objCJobObjectFactory.GetMigrationFilter(ref err);
                if (err != "")
                {
                    CLogger.GetInstance().WriteErrorLog("Error while getting Filters details for backup from file And Error is " + err, strProjectGuid, strJobGuid, strSessionId);
                    m_strErrorMsg = "Failed";
                    return false;
                }
                CAzureBlobConnection cAzureBlobConnection = new CAzureBlobConnection();
                string err1 = string.Empty;
                // Called with a timeout argument of 10. Neither the return value nor err1 is
                // checked before the destination is read.
                cAzureBlobConnection.Connect(objCAzureBlobCredential, ref err1, 10);
                ICloudDestination objDestination = objCJobObjectFactory.GetCloudDestination(ref err);
                if (err != "")
                {
                    CLogger.GetInstance().WriteErrorLog("Error while getting Destination details for backup from file And Error is " + err, strProjectGuid, strJobGuid, strSessionId);
                    m_strErrorMsg = "Failed";
                    return false;
                }
                if (objDestination.GetDestinationType() == EnumDestinationType.BackupToDisk)
                {
                    string strDestiPath1 = objDestination.GetDestinationPath();
                    // Disk destinations get a new "AzureBlobStorageBackup-" timestamped folder
                    // under the configured path.
                    strDestiPath1 = Path.Combine(strDestiPath1, "AzureBlobStorageBackup-" + currentDateTime);
                    objDestination.SetDestinationPath(strDestiPath1);
                }
                else if (objDestination.GetDestinationType() == EnumDestinationType.backupToAzureBlobStorage)
                {
                    string strDestiPath1 = objDestination.GetDestinationPath();
                    string bucketPath = strDestiPath1.Substring(strDestiPath1.IndexOf(':') + 1);
                    // Same colon split, with a lower-case "azureblobstoragebackup-" suffix for
                    // Azure Blob destinations.
                    var strDestiPath = strDestiPath1.Substring(0, strDestiPath1.Length - bucketPath.Length) + bucketPath+ "/azureblobstoragebackup-"+currentDateTime;
                    objDestination.SetDestinationPath(strDestiPath);
                }
                else
                {
                    string strDestiPath1 = objDestination.GetDestinationPath();
                    string bucketPath = strDestiPath1.Substring(strDestiPath1.IndexOf(':') + 1);
                    var strDestiPath = strDestiPath1.Substring(0, strDestiPath1.Length - bucketPath.Length) + bucketPath + "/AzureBlobStorageBackup-" + currentDateTime;
                    objDestination.SetDestinationPath(strDestiPath);
                }
                List<ICloudObject> lstSources = objCJobObjectFactory.GetSourceObjects(ref err);
                if (err != "")
                {
                    CLogger.GetInstance().WriteErrorLog("Error while getting Selected folders of Source for backup from file And Error is " + err, strProjectGuid, strJobGuid, strSessionId);
                    m_strErrorMsg = "Failed";
                    return false;
                }

                var listSources = objCJobObjectFactory.GetSourceRootFoldersIds(ref err);
                if(err != "")
                {
                    CLogger.GetInstance().WriteErrorLog("Error while getting Root Object of Source for backup from file And Error is " + err, strProjectGuid, strJobGuid, strSessionId);
                    m_strErrorMsg = "Failed";
                    return false;
                }
                // Only a false result changes m_strErrorMsg, to "License Limit Exceeded".
                if (!m_cLicenseValidator.AddMembers(listSources, ref err1))
                {
                    m_strErrorMsg = "License Limit Exceeded";
                    return false;
                }
                // Here every non-disk destination type goes to the cloud-destination engine, not
                // only Azure Blob or S3 as in the other three methods.
                if (objDestination.GetDestinationType() == CloudInterfaces.EnumDestinationType.BackupToDisk)
                {
                    CAzureBlobBackupEngine cAzureBlobBackupEngine = new CAzureBlobBackupEngine();
                    cAzureBlobBackupEngine.StartBackup(cAzureBlobConnection, lstSources, objMigrationFilter, objDestination.GetDestinationPath(), strProjectGuid, strJobGuid, Convert.ToInt32(strSessionId), ref bIsPaused, strBackupLogWriteOrNot, m_cLicenseValidator, m_cancellationTokenSource, ref m_strErrorMsg, cSessionInfo);
                }
                else
                {
                    new CAzureBlobBackupEngineForCloudDestination().StartBackup(cAzureBlobConnection, lstSources, objMigrationFilter, objDestination, strProjectGuid, strJobGuid, Convert.ToInt32(strSessionId), strBackupLogWriteOrNot, m_cLicenseValidator, ref m_strErrorMsg, cSessionInfo, strTemppPath);
                }
            }
            catch (System.Exception exp)
            {
                String strErrMessages = exp.Message;
                // The field gets the outer message, then a space and the joined chain. For outer
                // "A" with inner "B", the Remark becomes "A AB" and the log text "AB", followed by
                // the trace.
                m_strErrorMsg = exp.Message;
                System.Exception exInner = exp;
                while (exp.InnerException != null)
                {
                    strErrMessages += exp.InnerException.Message;
                    exp = exp.InnerException;
                }
                m_strErrorMsg += " " + strErrMessages;
                strErrMessages += "StackTrace" + exInner.StackTrace;
                CLogger.GetInstance().WriteErrorLog(strErrMessages, strProjectGuid, strJobGuid, strSessionId);
            }

            return true;
        }

        /// <summary>
        /// Closes the session. It writes Ready to the job status, then updates the history entry
        /// for the numeric session id with the given start time, the current time as end, the
        /// computed status, m_strErrorMsg as Remark and the cSessionInfo counters. BackupSessionId
        /// is left empty because the id travels as a separate argument to UpdateSessionDetail.
        /// </summary>
        private void UpdateJobAndSessionStatusAfterCompletion(string strProjectGuid, string strJobGuid, string strSessionId, string strStartTime)
        {
            try
            {
                ReadWriteXml.CReadWriteJobStatus objREadWriteSttatusFile = new ReadWriteXml.CReadWriteJobStatus();
                // Written before the history update, so if the history update then throws, the job
                // is already Ready.
                objREadWriteSttatusFile.WriteOrUpdateJobStatus(EnumJobState.Ready, strProjectGuid, strJobGuid);
                CReadWriteJobHistory objXmlProjectWriter = new CReadWriteJobHistory();
                CBackupSession objBackupSession = new CBackupSession();
                objBackupSession.StartDateTime = strStartTime;
                objBackupSession.EndDateTime = DateTime.Now.ToString();
                objBackupSession.BackupSessionId = "";
                // Must come after the engines have run, because the status depends on the counters
                // they leave in cSessionInfo.
                objBackupSession.BackupStatus = GetBackupStatusBasedOnReason(strProjectGuid, strJobGuid, strSessionId);
                objBackupSession.Remark = m_strErrorMsg;
                objBackupSession.TotalFailFileCount = cSessionInfo.lTotalFileCount.ToString();
                objBackupSession.TotalSuccessFileCount = cSessionInfo.lTotalSuccessFileCount.ToString();
                objBackupSession.TotalFailFolderCount = cSessionInfo.lTotalailFolderCount.ToString();
                objBackupSession.TotalSuccessFolderCount = cSessionInfo.lTotalSuccessFolderCount.ToString();
                objBackupSession.TotalBackupSize = cSessionInfo.lTotalBackupSize.ToString();
                objBackupSession.TotalRenameCount = cSessionInfo.lTotalRenameCount.ToString();
                // A non-numeric session id makes Convert.ToInt32 throw; the error is logged and
                // the Running entry stays open.
                objXmlProjectWriter.UpdateSessionDetail(objBackupSession, strProjectGuid, strJobGuid, Convert.ToInt32(strSessionId));
            }
            catch (System.Exception exp)
            {
                String strErrMessages = exp.Message;
                System.Exception exInner = exp;
                while (exp.InnerException != null)
                {
                    strErrMessages += exp.InnerException.Message;
                    exp = exp.InnerException;
                }
                strErrMessages += "StackTrace" + exInner.StackTrace;
                CLogger.GetInstance().WriteErrorLog(strErrMessages, strProjectGuid, strJobGuid, strSessionId);
            }
        }

        /// <summary>
        /// Writes the opening history entry with status "Running", an empty end time and the
        /// current counter values, keyed by the session id as an Int32. A non-numeric id throws
        /// FormatException, which is logged, and no entry is written.
        /// </summary>
        private void AddSessionDetailInFile(string strProjectGuid, string strJobGuid, string strSessionId, string strSatrtTime)
        {
            try
            {
                ReadWriteXml.CReadWriteJobHistory objXmlProjectWriter = new ReadWriteXml.CReadWriteJobHistory();
                CBackupSession objBackupSession = new CBackupSession();
                objBackupSession.StartDateTime = strSatrtTime;
                objBackupSession.EndDateTime = "";
                objBackupSession.BackupSessionId = strSessionId;
                objBackupSession.BackupStatus ="Running";
                objBackupSession.TotalFailFileCount = cSessionInfo.lTotalFileCount.ToString();
                objBackupSession.TotalSuccessFileCount = cSessionInfo.lTotalSuccessFileCount.ToString();
                objBackupSession.TotalFailFolderCount = cSessionInfo.lTotalailFolderCount.ToString();
                objBackupSession.TotalSuccessFolderCount = cSessionInfo.lTotalSuccessFolderCount.ToString();
                objBackupSession.TotalBackupSize = cSessionInfo.lTotalBackupSize.ToString();
                objBackupSession.TotalRenameCount = cSessionInfo.lTotalRenameCount.ToString();
                objXmlProjectWriter.WriteJobHistory(objBackupSession, strProjectGuid, strJobGuid, Convert.ToInt32(strSessionId));
            }
            catch (System.Exception exp)
            {
                String strErrMessages = exp.Message;
                System.Exception exInner = exp;
                while (exp.InnerException != null)
                {
                    strErrMessages += exp.InnerException.Message;
                    exp = exp.InnerException;
                }
                strErrMessages += "StackTrace" + exInner.StackTrace;
                CLogger.GetInstance().WriteErrorLog(strErrMessages, strProjectGuid, strJobGuid, strSessionId);
            }
        }

        /// <summary>
        /// Acts only when the status file reads Stoping: it cancels the shared token held by the
        /// disk engines and writes Ready. A second Cancel on an already cancelled source has no
        /// further effect.
        /// </summary>
        private void KillJob(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                ReadWriteXml.CReadWriteJobStatus objREadWriteSttatusFile = new ReadWriteXml.CReadWriteJobStatus();
                if (objREadWriteSttatusFile.ReadJobStatus(strProjectGuid, strJobGuid) == CloudInterfaces.EnumJobState.Stoping)
                {
                    m_cancellationTokenSource.Cancel();
                    objREadWriteSttatusFile.WriteOrUpdateJobStatus(CloudInterfaces.EnumJobState.Ready, strProjectGuid, strJobGuid);
                }
            }
            catch (System.Exception exp)
            {
                String strErrMessages = exp.Message;
                System.Exception exInner = exp;
                while (exp.InnerException != null)
                {
                    strErrMessages += exp.InnerException.Message;
                    exp = exp.InnerException;
                }
                strErrMessages += "StackTrace" + exInner.StackTrace;
                CLogger.GetInstance().WriteErrorLog(strErrMessages, strProjectGuid, strJobGuid, strSessionId);
            }
        }

        /// <summary>
        /// Order sets precedence, and the first match wins. "License Limit Exceeded" and "Aborted
        /// By User" are checked before the counters. A non-zero lTotalailFolderCount,
        /// lTotalFileCount or lTotalRenameCount then gives "Completed with warning", even when
        /// m_strErrorMsg is "Failed". For example, "Failed" with a rename count of 2 yields
        /// "Completed with warning".
        /// </summary>
        private string GetBackupStatusBasedOnReason(string strProjectGuid, string strJobGuid, string strSessionId)
        {
           
            string strBackupStatus = "";
            try
            {
                if (m_strErrorMsg == "License Limit Exceeded")
                {
                    strBackupStatus = "Completed with error";
                }
                else if (m_strErrorMsg == "Aborted By User")
                {
                    strBackupStatus = "Aborted By User";
                }
                else if (cSessionInfo.lTotalailFolderCount != 0 || cSessionInfo.lTotalFileCount != 0 || cSessionInfo.lTotalRenameCount != 0)
                {
                    strBackupStatus = "Completed with warning";
                }
                else if (m_strErrorMsg == "Failed")
                {
                    // Reported only when all three counters are zero.
                    strBackupStatus = "Failed";
                }
                else
                {
                    // Any other text, including an empty field, a Connect message or exception
                    // text, counts as "Completed".
                    strBackupStatus = "Completed";
                }
            }
            catch (System.Exception exp)
            {
                String strErrMessages = exp.Message;
                System.Exception exInner = exp;
                while (exp.InnerException != null)
                {
                    strErrMessages += exp.InnerException.Message;
                    exp = exp.InnerException;
                }
                strErrMessages += "StackTrace" + exInner.StackTrace;
                CLogger.GetInstance().WriteErrorLog(strErrMessages, strProjectGuid, strJobGuid, strSessionId);
            }
            return strBackupStatus;
        }
    }
}
