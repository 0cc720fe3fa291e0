/*
 * Runs a single Salesforce backup session for one project, job and session ID, and records its
 * outcome in the job status and job history stores. StartBackup loads licence data, starts two
 * 2-second polling timers and marks the job Running. It then logs the session as started, checks
 * the licence and connects with the job's stored credentials. If both succeed, it hands the
 * connection to the backup engine and writes a BackUpInfo.xml summary into the backup folder. The
 * timers run alongside the engine: one toggles a shared pause flag from the stored job state, the
 * other cancels the shared token when a stop is requested. Every path ends in
 * UpdateJobAndSessionStatusAfterCompletion, unless a user stop has already recorded the abort.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using CloudInterfaces;
using System.IO;
using System.Threading;
using System.Xml;
using ReadWriteXml;
using ProjectAttributes;
using LicensingInterface;

namespace SalesForceBAckendExe
{
    class CSFStartBackup
    {
        private string m_strLicenseGuid = "";
        /// <summary>
        /// Written by Tracker on a timer thread and handed to the backup engine by reference, so
        /// the engine sees pause and resume changes while it runs.
        /// </summary>
        bool bIsPaused = false;
        /// <summary>
        /// Cancelled only by KillJob; the engine receives it, and StartBackup's catch block and
        /// CheckBaackUpDetails read it to tell a user stop from other endings.
        /// </summary>
        CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Both timers are held in fields so they are not garbage-collected while StartBackup is
        /// still blocked in the engine.
        /// </summary>
        System.Threading.Timer m_timerToTrackPauseAndResume = null;
        System.Threading.Timer m_timerToKillProcess = null;
        /// <summary>
        /// Shared error text. The engine fills it by reference, a failed connection or an exception
        /// sets it, and UpdateJobAndSessionStatusAfterCompletion picks the final status from it.
        /// </summary>
        string StrErromessage = "";
        CLicenseValidator m_cLicenseValidator = null;
        /// <summary>
        /// Stays null if reading the licence file fails; ValidateLicense then throws inside its try
        /// and returns false.
        /// </summary>
        List<ModuleWiseLicenseDetails> m_lModuleWiseLicenseDetails = null;
        /// <summary>
        /// These three IDs are copied from StartBackup's arguments so that methods without ID
        /// parameters can still log against the right session.
        /// </summary>
        string m_strProjectId = "";
        string m_strJobId = "";
        string m_strSessionId = "";
        /// <summary>
        /// Runs synchronously and blocks until the engine returns. Exceptions are caught and logged
        /// here rather than passed to the caller, so Program exits with 0 whenever it reaches this
        /// call.
        /// </summary>
        public void StartBackup(string strProjectGuid, string strJobGuid, string strSessionId, string strBackupLogWriteOrNot)
        {
            try
            {
                // The IDs must be stored before GetLicesneDetail runs, because its error logging
                // reads these fields.
                m_strProjectId = strProjectGuid;
                m_strJobId = strJobGuid;
                m_strSessionId = strSessionId;

                GetLicesneDetail();
                string strErrMsg = "";
                // Both timers fire at once (due time 0) and then every 2000 ms on thread-pool
                // threads, so pause and stop requests are picked up within about two seconds for
                // the rest of the run.
                CreateTimer(strProjectGuid, strJobGuid, strSessionId);
                CreateTimerTOKillProcess(strProjectGuid, strJobGuid, strSessionId);
                CReadWriteJobStatus ObjReadWriteJobStatus = new CReadWriteJobStatus();
                ObjReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);

                // Fields have no zero padding, so 9:07:02 contributes "9_7_2". The same string
                // names the backup folder and becomes StartTime in BackUpInfo.xml.
                string strCurrentDateTime = DateTime.Now.Day.ToString() + "_" + DateTime.Now.Month.ToString() + "_" + DateTime.Now.Year.ToString() + "_" +
                   DateTime.Now.Hour.ToString() + "_" + DateTime.Now.Minute.ToString() + "_" + DateTime.Now.Second.ToString();

                DateTime dtStartTime = DateTime.Now;
                // Adds the "Running" history entry that UpdateSessionDetail or KillJob later
                // completes for the same numeric session ID.
                AddSessionDetailInFile(strProjectGuid, strJobGuid, strSessionId, dtStartTime.ToString());

                // One job-info location holds both the credentials and the destination folder, so
                // the two reads below use the same path.
                string strCredentialAndDistinationPath = CPathHandle.GetJobInfoPath(strProjectGuid, strJobGuid);
                SalesForceImplementaion.CSalesForceBackupEngine objSFBackupEngine = new SalesForceImplementaion.CSalesForceBackupEngine();

                List<ICloudObject> lMasterdata;
                lMasterdata = new List<ICloudObject>();

                CMigrationFilter MigrationFilter;
                MigrationFilter = new CMigrationFilter();
                ICloudConnection objICloudConnection = new SalesForceImplementaion.CSalesForceConnection();

                SalesForceImplementaion.CSalesForceCredtionals objCred = new SalesForceImplementaion.CSalesForceCredtionals();
                SalesForceImplementaion.CSalesForceDestinationPath objDest = new SalesForceImplementaion.CSalesForceDestinationPath();
                SalesForceImplementaion.CSalesForceJobFactory objSFF = new SalesForceImplementaion.CSalesForceJobFactory(null);
                // The casts throw if the factory returns another type; the outer catch then logs
                // the error and records the session as Failed.
                objCred = (SalesForceImplementaion.CSalesForceCredtionals)(objSFF.ReadCredtionals(strCredentialAndDistinationPath));
                objDest = (SalesForceImplementaion.CSalesForceDestinationPath)(objSFF.ReadDestination(strCredentialAndDistinationPath));

                string ConnectionMsg = "";
                bool bConnection = false;
                CSessionInfo sessionInfo = new CSessionInfo();
                
                // A failed licence check still closes the session, recorded as "Failed" (the
                // flag marks a run that could not start, as a failed connection does).
                if (!ValidateLicense(ref strErrMsg))
                {
                    bConnection = true;
                    UpdateJobAndSessionStatusAfterCompletion(strProjectGuid, strJobGuid, strSessionId, dtStartTime.ToString(), bConnection, sessionInfo);
                    return;
                }
                // Credentials are checked here, before any backup folder is made, so a failed
                // login leaves nothing on disk.
                if (objICloudConnection.Connect(objCred, ref ConnectionMsg,10))//Here check credential
                {
                    //Backup path
                    string strBackupActualPath = System.IO.Path.Combine(objDest.m_DestinationPath, "Salesforce_Backup" + strCurrentDateTime);
                    // The pause flag and the error text go in by reference, so the timer's writes
                    // reach the engine and the engine's error reaches the status logic below.
                    objSFBackupEngine.StartBackup(objICloudConnection, lMasterdata, MigrationFilter, strBackupActualPath, strProjectGuid, strJobGuid, Convert.ToInt32(strSessionId), ref bIsPaused, strBackupLogWriteOrNot, null, m_cancellationTokenSource, ref StrErromessage, sessionInfo);
                    // BackUpInfo.xml is written before the final history update. bConnection is
                    // still false on this path, so the recorded status depends only on
                    // StrErromessage.
                    CheckBaackUpDetails( m_cancellationTokenSource, StrErromessage, strProjectGuid, strSessionId, strJobGuid, strBackupActualPath, strCurrentDateTime);
                    UpdateJobAndSessionStatusAfterCompletion(strProjectGuid, strJobGuid, strSessionId, dtStartTime.ToString(), bConnection, sessionInfo);
                }
                else
                {
                    StrErromessage = ConnectionMsg;
                    // Despite its name, this flag being true marks a failed connection, and it
                    // yields "Failed" unless ConnectionMsg is a rate-limit or abort message.
                    bConnection = true;
                    UpdateJobAndSessionStatusAfterCompletion(strProjectGuid, strJobGuid, strSessionId, dtStartTime.ToString(), bConnection, sessionInfo);
                }
            }
            catch (Exception ex)
            {
                // Joins the messages of the whole inner-exception chain and then appends only the
                // outermost stack trace.
                string strErrMessage = ex.Message;
                Exception exCaught = ex;
                while (ex.InnerException != null)
                {
                    strErrMessage = strErrMessage + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                strErrMessage = strErrMessage + "StackTrace" + exCaught.StackTrace;
                CLogger.GetInstance().WriteErrorLog(strErrMessage, strProjectGuid, strJobGuid, strSessionId);
                // After a user stop, KillJob has already written "Aborted By User" and set the job
                // to Ready, so this skips the Failed update that would overwrite it. The current
                // time stands in as the start time here.
                if (!m_cancellationTokenSource.IsCancellationRequested)
                {
                    StrErromessage = exCaught.Message;
                    UpdateJobAndSessionStatusAfterCompletion(strProjectGuid, strJobGuid, strSessionId, DateTime.Now.ToString(), true, new CSessionInfo());
                }
            }
        }

        /// <summary>
        /// The parameter shadows the field of the same name, and the only caller passes that field.
        /// Any exception, including a failed folder creation or XML write, is logged and the method
        /// returns normally.
        /// </summary>
        private void CheckBaackUpDetails(System.Threading.CancellationTokenSource m_cancellationTokenSource, string strError, string strProjectGuid, string strSessionId, string strJobGuid, string backUpPath, string currentDateTime)
        {
            try
            {
                string strStatus = "";
                // Unlike the history status, a cancelled run counts as "Partially Completed" here,
                // and only the exact rate-limit message counts as an error. Any other error text
                // still gives "Completed".
                if (m_cancellationTokenSource.IsCancellationRequested || strError == "Request Limit Exceeded")
                {
                    strStatus = "Partially Completed";
                }
                else
                {
                    strStatus = "Completed";
                }
                // Same unpadded day_month_year_hour_minute_second format as the start timestamp,
                // so both fields in the file can be compared directly.
                string EndDateTime = DateTime.Now.Day.ToString() + "_" + DateTime.Now.Month.ToString() + "_" + DateTime.Now.Year.ToString() + "_" +
                   DateTime.Now.Hour.ToString() + "_" + DateTime.Now.Minute.ToString() + "_" + DateTime.Now.Second.ToString();
                string strPath = System.IO.Path.Combine(backUpPath, "Configuration");
                // Creates the Configuration folder and may rewrite the path with a long-path
                // prefix. The file path below is built from the rewritten value.
                FolderLongPath(ref  strPath, strProjectGuid,strJobGuid, strSessionId);
                string strPath1 = System.IO.Path.Combine(strPath, "BackUpInfo.xml");
                fileLongPath(ref  strPath1, strProjectGuid, strJobGuid, strSessionId);
                // An existing BackUpInfo.xml is never overwritten. Since the folder name includes
                // the start second, a fresh run normally finds no file.
                if (!File.Exists(strPath1))
                {
                    using (XmlWriter writer = XmlWriter.Create(strPath1))
                    {
                        // Write the root element
                        writer.WriteStartDocument();
                        writer.WriteStartElement("BackUpInfo");

                        // Write the BackUpDetails node
                        // Write the start element and other inner elements and attributes.
                        writer.WriteStartElement("BackUpDetails");

                        // Write element ProjectId.
                        writer.WriteStartElement("ProjectId");
                        writer.WriteString(strProjectGuid);
                        writer.WriteEndElement();

                        // Write element JobId.
                        writer.WriteStartElement("JobId");
                        writer.WriteString(strJobGuid);
                        writer.WriteEndElement();

                        // Write element SessionId.
                        writer.WriteStartElement("SessionId");
                        writer.WriteString(strSessionId);
                        writer.WriteEndElement();

                        // Write element Status.
                        writer.WriteStartElement("Status");
                        writer.WriteString(strStatus);
                        writer.WriteEndElement();

                        // Write element Error.
                        writer.WriteStartElement("Error");
                        writer.WriteString(strError);
                        writer.WriteEndElement();

                        // Write element Start Time.
                        writer.WriteStartElement("StartTime");
                        writer.WriteString(currentDateTime);
                        writer.WriteEndElement();

                        // Write element End Time.
                        writer.WriteStartElement("EndTime");
                        writer.WriteString(EndDateTime);
                        writer.WriteEndElement();



                        //End Backup Details
                        writer.WriteEndElement();

                        //End BackupInfo
                        writer.WriteEndElement();
                        // End the document.
                        writer.WriteEndDocument();
                    }
                }

            }
            catch (Exception ex)
            {
                string strErrMessage = ex.Message;
                Exception exCaught = ex;
                while (ex.InnerException != null)
                {
                    strErrMessage = strErrMessage + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                strErrMessage = strErrMessage + "StackTrace" + exCaught.StackTrace;
                CLogger.GetInstance().WriteErrorLog(strErrMessage, strProjectGuid, strJobGuid, strSessionId);
            }
        }

        /// <summary>
        /// Runs on each tick of the pause timer. Any state other than Paused or Resuming leaves the
        /// flag as it was, so a paused job stays paused until Resuming is stored.
        /// </summary>
        void Tracker(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                CReadWriteJobStatus ObjReadWriteJobStatus = new CReadWriteJobStatus();
                EnumJobState enJobState = ObjReadWriteJobStatus.ReadJobStatus(strProjectGuid, strJobGuid);
                if (enJobState == EnumJobState.Paused)
                {
                    bIsPaused = true;
                }
                else if (enJobState == EnumJobState.Resuming)
                {
                    bIsPaused = false;
                    // Writing Running back stops the next tick from seeing Resuming again, and
                    // shows the job as running to whoever reads the status.
                    ObjReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Running, strProjectGuid, strJobGuid);
                }
            }
            catch (Exception ex)
            {
                string strErrMessage = ex.Message;
                Exception exCaught = ex;
                while (ex.InnerException != null)
                {
                    strErrMessage = strErrMessage + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                strErrMessage = strErrMessage + "StackTrace" + exCaught.StackTrace;
                CLogger.GetInstance().WriteErrorLog(strErrMessage, strProjectGuid, strJobGuid, strSessionId);
            }
        }
        void CreateTimer(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                // The lambda captures the three IDs. Ticks can overlap if a status read takes
                // longer than two seconds.
                m_timerToTrackPauseAndResume = new System.Threading.Timer(e => this.Tracker(strProjectGuid, strJobGuid, strSessionId), null, 0, 2000);
            }
            catch (Exception ex)
            {
                string strErrMessage = ex.Message;
                Exception exCaught = ex;
                while (ex.InnerException != null)
                {
                    strErrMessage = strErrMessage + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                strErrMessage = strErrMessage + "StackTrace" + exCaught.StackTrace;
                CLogger.GetInstance().WriteErrorLog(strErrMessage, strProjectGuid, strJobGuid, strSessionId);
            }

        }
        /// <summary>
        /// Runs on each tick of the stop timer. A Stoping state cancels the engine's token, puts
        /// the job back to Ready and closes the history entry as "Aborted By User".
        /// </summary>
        void KillJob(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                CReadWriteJobStatus ObjReadWriteJobStatus = new CReadWriteJobStatus();
                EnumJobState enJobState = ObjReadWriteJobStatus.ReadJobStatus(strProjectGuid, strJobGuid);
                if (enJobState == EnumJobState.Stoping)
                {
                    m_cancellationTokenSource.Cancel();
                    // Setting Ready means later ticks no longer see Stoping, so the cancel and the
                    // history update happen once per stop request.
                    ObjReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Ready, strProjectGuid, strJobGuid);
                    CBackupSession obSession = new CBackupSession();
                    obSession.BackupSessionId = strSessionId;
                    obSession.EndDateTime = DateTime.Now.ToString();
                    obSession.BackupStatus = "Aborted By User";
                    CReadWriteJobHistory objCReadWriteJobHistory = new CReadWriteJobHistory();
                    objCReadWriteJobHistory.UpdateSessionDetail(obSession, strProjectGuid, strJobGuid, Convert.ToInt32(strSessionId));
                }
            }
            catch (Exception ex)
            {
                string strErrMessage = ex.Message;
                Exception exCaught = ex;
                while (ex.InnerException != null)
                {
                    strErrMessage = strErrMessage + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                strErrMessage = strErrMessage + "StackTrace" + exCaught.StackTrace;
                CLogger.GetInstance().WriteErrorLog(strErrMessage, strProjectGuid, strJobGuid, strSessionId);
            }

        }
        void CreateTimerTOKillProcess(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                m_timerToKillProcess = new System.Threading.Timer(e => this.KillJob(strProjectGuid, strJobGuid, strSessionId), null, 0, 2000);
            }
            catch (Exception ex)
            {
                string strErrMessage = ex.Message;
                Exception exCaught = ex;
                while (ex.InnerException != null)
                {
                    strErrMessage = strErrMessage + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                strErrMessage = strErrMessage + "StackTrace" + exCaught.StackTrace;
                CLogger.GetInstance().WriteErrorLog(strErrMessage, strProjectGuid, strJobGuid, strSessionId);
            }
        }
        /// <summary>
        /// Convert.ToInt32 throws on a non-numeric session ID; the exception is logged here and the
        /// backup carries on with no start entry.
        /// </summary>
        void AddSessionDetailInFile(string strProjectGuid, string strJobGuid, string strSessionId, string strSatrtTime)
        {
            try
            {//write history in file
                CBackupSession sessiondata = new CBackupSession();
                sessiondata.BackupSessionId = strSessionId;
                sessiondata.StartDateTime = strSatrtTime;
                sessiondata.EndDateTime = "";
                sessiondata.BackupStatus = "Running";
                CReadWriteJobHistory objCReadWriteJobHistory = new CReadWriteJobHistory();

                objCReadWriteJobHistory.WriteJobHistory(sessiondata, strProjectGuid, strJobGuid, Convert.ToInt32(strSessionId));
            }
            catch (Exception ex)
            {
                string strErrMessage = ex.Message;
                Exception exCaught = ex;
                while (ex.InnerException != null)
                {
                    strErrMessage = strErrMessage + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                strErrMessage = strErrMessage + "StackTrace" + exCaught.StackTrace;
                CLogger.GetInstance().WriteErrorLog(strErrMessage, strProjectGuid, strJobGuid, strSessionId);
            }
        }
        /// <summary>
        /// The checks run in priority order: a rate-limit error, then a user abort message, then
        /// a connection failure, then any other error (partial), and only then success. The job
        /// state is set to Ready whatever the outcome.
        /// </summary>
        void UpdateJobAndSessionStatusAfterCompletion(string strProjectGuid, string strJobGuid, string strSessionId, string strStartTime, bool bConnection, CSessionInfo sessionInfo)
        {
            try
            {
                string strAbortByuser = "Aborted By User";
                string strStatus = "";
                // This first test is an exact, case-sensitive match. The abort test below ignores
                // case, and a null error text would make ToLower throw into the catch, leaving no
                // final update.
                if (StrErromessage =="Request Limit Exceeded")
                {
                    strStatus = "Partially Completed";
                }
                else if (StrErromessage.ToLower() == strAbortByuser.ToLower())
                {
                    strStatus = "Aborted By User";
                }
                else if (bConnection)
                {
                    strStatus = "Failed";
                }
                else if (!string.IsNullOrEmpty(StrErromessage))
                {
                    strStatus = "Partially Completed";
                }
                else
                {
                    strStatus = "Completed";
                }

                CReadWriteJobStatus objReadWriteJobStatus = new CReadWriteJobStatus();
                // Ready is written before the history update, so the job returns to Ready even if
                // the history write below throws.
                objReadWriteJobStatus.WriteOrUpdateJobStatus(EnumJobState.Ready, strProjectGuid, strJobGuid);


                sessionInfo.lTotalSuccessFolderCount = sessionInfo.lTotalFileCount + sessionInfo.lTotalSuccessFileCount + sessionInfo.lTotalailFolderCount;
                sessionInfo.lTotalRenameCount = 0;

                CBackupSession obSession = new CBackupSession();
                obSession.BackupSessionId = strSessionId;
                // The end time is taken now, and the start time is kept as the string StartBackup
                // captured, in the current culture's default format.
                obSession.EndDateTime = DateTime.Now.ToString();
                obSession.StartDateTime = strStartTime.ToString();
                obSession.BackupStatus = strStatus;
                obSession.Remark = StrErromessage;
                obSession.TotalBackupSize = sessionInfo.lTotalBackupSize.ToString();
                obSession.TotalFailFileCount = sessionInfo.lTotalailFolderCount.ToString();
                obSession.TotalSuccessFileCount = sessionInfo.lTotalSuccessFileCount.ToString();
                obSession.TotalSuccessFolderCount = sessionInfo.lTotalSuccessFolderCount.ToString();
                obSession.TotalFailFolderCount = sessionInfo.lTotalFileCount.ToString();
                obSession.TotalRenameCount = sessionInfo.lTotalRenameCount.ToString();
                CReadWriteJobHistory objCReadWriteJobHistory = new CReadWriteJobHistory();
                objCReadWriteJobHistory.UpdateSessionDetail(obSession, strProjectGuid, strJobGuid, Convert.ToInt32(strSessionId));
            }
            catch (Exception ex)
            {
                string strErrMessage = ex.Message;
                Exception exCaught = ex;
                while (ex.InnerException != null)
                {
                    strErrMessage = strErrMessage + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                strErrMessage = strErrMessage + "StackTrace" + exCaught.StackTrace;
                CLogger.GetInstance().WriteErrorLog(strErrMessage, strProjectGuid, strJobGuid, strSessionId);
            }
        }
        #region license
        /// <summary>
        /// Licence data is produced in three steps: writeInFile asks the licensing library to write
        /// licence XML, the file at CPathHandle.GetLicensePath() is read into module entries, and
        /// then that file is deleted.
        /// </summary>
        void GetLicesneDetail()
        {
            try
            {
                writeInFile();
                string strFilePath = CPathHandle.GetLicensePath();

                String strErrorReturned = "";

                ReadWriteLicenseInfo readWriteLicenseInfo = new ReadWriteLicenseInfo();
                m_lModuleWiseLicenseDetails = readWriteLicenseInfo.ReadLicenseInfoFromXMLFile(strFilePath, ref strErrorReturned);
                // The delete runs only after a read that did not throw. If reading throws, the
                // file stays on disk and the module list stays null.
                File.Delete(strFilePath);
            }
            catch (Exception ex)
            {
                string strErrMessage = ex.Message;
                Exception exCaught = ex;
                while (ex.InnerException != null)
                {
                    strErrMessage = strErrMessage + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                strErrMessage = strErrMessage + "StackTrace" + exCaught.StackTrace;
                CLogger.GetInstance().WriteErrorLog(strErrMessage, m_strProjectId, m_strJobId, m_strSessionId);
            }
        }
        /// <summary>
        /// Requests licence XML only for the Salesforce module name, using the project's message
        /// title and icon index.
        /// </summary>
        void writeInFile()
        {
            try
            {
                CProjectAttribute objCProjectAttribute = CProjectAttribute.GetObject();
                List<string> lLicensegUID = new List<string>();

                lLicensegUID.Add(objCProjectAttribute.GetSalesforceModuleName());
                IObveZaLicensing objCObveZaLicensing = new CObveZaLicensing();

                objCObveZaLicensing.WriteLicenseXML(lLicensegUID, objCProjectAttribute.GetMessageTitle(), (int)objCProjectAttribute.GetIconIndex());
            }
            catch (Exception ex)
            {
                string strErrMessage = ex.Message;
                Exception exCaught = ex;
                while (ex.InnerException != null)
                {
                    strErrMessage = strErrMessage + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                strErrMessage = strErrMessage + "StackTrace" + exCaught.StackTrace;
                CLogger.GetInstance().WriteErrorLog(strErrMessage, m_strProjectId, m_strJobId, m_strSessionId);
            }
        }

        /// <summary>
        /// Returns true on the first entry whose module name matches and whose validator reports
        /// full validity. Every matching entry is tried in order, and an empty list gives false.
        /// The error text left by the last failed check is returned through rstrErrMsg.
        /// </summary>
        bool ValidateLicense(ref string rstrErrMsg)
        {
            try
            {
                // A null list makes foreach throw; the catch logs it and returns false, so
                // StartBackup records the run as Failed.
                foreach (ModuleWiseLicenseDetails lst in m_lModuleWiseLicenseDetails)
                {
                    if (lst.m_strModuleName == CProjectAttribute.GetObject().GetSalesforceModuleName())
                    {
                        m_cLicenseValidator = new CLicenseValidator(lst, CProjectAttribute.GetObject().GetSalesforceModuleGuid());
                        if (m_cLicenseValidator.CheckForFullValid(ref rstrErrMsg))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                string strErrMessage = ex.Message;
                Exception exCaught = ex;
                while (ex.InnerException != null)
                {
                    strErrMessage = strErrMessage + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                strErrMessage = strErrMessage + "StackTrace" + exCaught.StackTrace;
                CLogger.GetInstance().WriteErrorLog(strErrMessage, m_strProjectId, m_strJobId, m_strSessionId);
                return false;
            }
        }

        #endregion


        #region LongPath
        /// <summary>
        /// Reports whether the path starts with a backslash. Leading backslashes are stripped only
        /// from the local copy, and the caller's string is unchanged.
        /// </summary>
        public bool IsNetworkPathForLogPathExist(string strLongPath, string strProjectGuid, string strJobGuid, string strSessionId)
        {
            bool bIsNetworkPath = false;
            try
            {

                while (true)
                {
                    // An empty string, or one made only of backslashes, makes Substring throw once
                    // all characters are gone. The catch logs it and the flag keeps its current
                    // value, so "" gives false and "\\" gives true.
                    if (System.String.Compare(strLongPath.Substring(0, 1), "\\", System.StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        strLongPath = strLongPath.Substring(1);
                        bIsNetworkPath = true;
                    }
                    else
                        break;
                }
            }
            catch (Exception ex)
            {
                string strErrMessage = ex.Message;
                Exception exCaught = ex;
                while (ex.InnerException != null)
                {
                    strErrMessage = strErrMessage + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                strErrMessage = strErrMessage + "StackTrace" + exCaught.StackTrace;
                CLogger.GetInstance().WriteErrorLog(strErrMessage, m_strProjectId, m_strJobId, m_strSessionId);
            }
            return bIsNetworkPath;
        }
        /// <summary>
        /// Adds the extended-length prefix only to paths of 248 characters or more, then creates
        /// the directory if it is missing. A shorter path is created as it is.
        /// </summary>
        public void FolderLongPath(ref string strLongPath, string strProjectGuid, string strJobGuid, string strSessionId)//here is chnages for long path support
        {
            try
            {
                bool ValidDetinationFolderPath = false;
                bool ValidNetworkFile = false;

                // The length test comes first, so short paths skip the prefix logic. The separator
                // check limits the rewrite to Windows-style paths.
                if (strLongPath.Length >= 248 && Path.DirectorySeparatorChar == '\\')
                {
                    if (IsNetworkPathForLogPathExist(strLongPath, strProjectGuid, strJobGuid, strSessionId.ToString()))
                    {
                        if (strLongPath.Substring(0, 4) != @"\\?\" && (strLongPath.Contains(@"\\?\UNC\") == false) && ValidNetworkFile == false && ValidDetinationFolderPath == false)
                        {
                            // Drops the two leading backslashes: "\\server\share\x" becomes
                            // "\\?\UNC\server\share\x". A path that starts with only one backslash
                            // also passes the network test and loses its first two characters.
                            strLongPath = strLongPath.Substring(2);
                            strLongPath = @"\\?\UNC\" + strLongPath;
                            ValidNetworkFile = true;
                        }
                    }
                    else
                    {
                        if (ValidDetinationFolderPath == false)
                        {
                            strLongPath = @"\\?\" + strLongPath;
                            ValidDetinationFolderPath = true;
                        }
                    }
                }
                // CreateDirectory makes any missing parent folders too. A failure is logged, and
                // the caller then tries the file path anyway.
                if (Directory.Exists(strLongPath) == false)
                {
                    Directory.CreateDirectory(strLongPath);
                }
            }
            catch (Exception ex)
            {
                string strErrMessage = ex.Message;
                Exception exCaught = ex;
                while (ex.InnerException != null)
                {
                    strErrMessage = strErrMessage + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                strErrMessage = strErrMessage + "StackTrace" + exCaught.StackTrace;
                CLogger.GetInstance().WriteErrorLog(strErrMessage, m_strProjectId, m_strJobId, m_strSessionId);
            }
        }

        /// <summary>
        /// File paths are prefixed from 260 characters, not 248, and this method neither creates
        /// nor checks anything on disk.
        /// </summary>
        public void fileLongPath(ref string FilePath, string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                // The && short-circuit means Substring(0, 4) only runs on strings of 260 or more
                // characters, so it cannot go out of range here.
                if (FilePath.Length >= 260 && Path.DirectorySeparatorChar == '\\' && FilePath.Substring(0, 4) != @"\\?\")
                {
                    if (FilePath.Substring(0, 2) == @"\\")
                    {
                        if (!FilePath.Contains(@"\\?\UNC\"))
                        {
                            string strNetworkPath = FilePath.Substring(2);
                            strNetworkPath = @"\\?\UNC\" + strNetworkPath;
                            FilePath = strNetworkPath;
                        }
                    }
                    else
                    {
                        string strPath = @"\\?\" + FilePath;
                        FilePath = strPath;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception leaves FilePath as it was and is not logged.
                string strErrMessage = ex.Message;
            }
        }
        #endregion
    }
}
