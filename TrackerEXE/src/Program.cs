using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ReadWriteXml;
using CloudInterfaces;
using TrackUnExpectedCondition;
using System.Diagnostics;
using System.Xml.Linq;

namespace TrackerEXE
{
    class Program
    {
        //this exe ( Intermidiate exe ) will track if the Cloud Scheduler exe or Logic Server EXE (i.e. Active servers) are closed because of some system crashes or 
        //something like killing from the task manager without completing it normally.
        //Then it will update the status of the session and the folder stared as pending.
        //Intermidiate exe will call the active server EXE and then wait for them to exit normally.
        //if normal exit then this exe will exit without doing anything.
        //In case of abnormal exit(i.e exit with a non-zero exit code ), Updtae the session detail and folder detail status as interruped.

        static void Main(string[] args)
        {
            // Only args[0] is used; it must hold all values in one comma-separated argument.
            if (args.Length == 0)
            {
                return;
            }

            string strProjectGuid = "";
            string strJobGuid = "";
            string strExePath = "";
            string strSessionId = "";
            string strScheduleType = "";

            try
            {
                string[] strSplitInputs = args[0].Split(',');
                //strSplitInputs[0] = ProjectGuid
                //strSplitInputs[1] = JobGuid
                //strSplitInputs[2] = ExePath
                //strSplitInputs[3] = -s , -m or -ad  // SCHEDULE TYPE

                if (ValidateInputs(strSplitInputs, strProjectGuid, strJobGuid, strSessionId))
                {
                    strProjectGuid = strSplitInputs[0];
                    strJobGuid = strSplitInputs[1];
                    strExePath = strSplitInputs[2];

                    CLastExe l = new CLastExe();
                    l.CheckLastSessionStatus(strSplitInputs[0], strSplitInputs[1]);

                    string tempPath = System.IO.Path.GetDirectoryName(Application.ExecutablePath);

                    CReadWriteJobHistory xml = new CReadWriteJobHistory();
                    strSessionId = xml.GetSessionId(strSplitInputs[0], strSplitInputs[1]);

                    // An empty session id means no worker is launched and nothing is updated; Main
                    // simply returns.
                    if (strSessionId != "")
                    {
                        string serverName = GetServerName(strProjectGuid, strJobGuid, strSessionId);
                        // A null name from a failed job info read falls through to the scheduler
                        // branch.
                        if (serverName == "Salesforce")
                        {
                            // Unlike the scheduler launch, these arguments carry no schedule type
                            // and no leading quote, so args[3] is not required for this path.
                            Process processSalesForce = Process.Start(System.IO.Path.Combine(tempPath, "SalesForceBackendExe.exe"), strProjectGuid + "," + strJobGuid + "," + strSessionId + "," + strExePath);
                            processSalesForce.WaitForExit();
                            if (processSalesForce.HasExited)
                            {
                                UpdateSesssionAndFolderDetail(strProjectGuid, strJobGuid, strSessionId, processSalesForce.ExitCode, processSalesForce.ExitTime.ToString());
                            }
                        }
                        else
                        {

                            // Read only on the non-Salesforce path; with fewer than four
                            // comma-separated values this throws IndexOutOfRangeException, which
                            // the outer catch logs and the worker is never started.
                            strScheduleType= strSplitInputs[3];

                            // The argument string is enclosed in double quotes,
                            // so the worker receives the comma-joined values as one argument; keep
                            // the order project, job, session, exe path, schedule type, since the
                            // worker splits on commas.
                            Process process = Process.Start(System.IO.Path.Combine(tempPath, "CloudBackupScheduler.exe"), "\"" + strProjectGuid + "," + strJobGuid + "," + strSessionId + "," + strExePath + "," + strScheduleType + "\"");

                            process.WaitForExit();

                            if (process.HasExited)
                            {
                                UpdateSesssionAndFolderDetail(strProjectGuid, strJobGuid, strSessionId, process.ExitCode, process.ExitTime.ToString());
                            }
                        }
                        // Reached after either worker has finished and the session has been
                        // updated; this process always reports exit code 1 here, regardless of the
                        // worker's own exit code, and the following read is never reached.
                        Environment.Exit(1);
                        Console.Read(); 
                    }
                }
                else
                {
                    CLogger.GetInstance().WriteErrorLog("Intermediate Exe Should not Get Right Input", strProjectGuid, strJobGuid, strSessionId,
                         "Program.cs", System.Reflection.MethodBase.GetCurrentMethod().Name, 81);
                }
            }
            catch (Exception ex)
            {
                string strErrorMsg = ex.Message;
                // Concatenates every inner exception message with no separator, so the logged text
                // is one run-on string.
                while (ex.InnerException != null)
                {
                    strErrorMsg = strErrorMsg + ex.InnerException.Message;
                    ex = ex.InnerException;
                }

                CLogger.GetInstance().WriteErrorLog(strErrorMsg, strProjectGuid, strJobGuid, strSessionId, "Program.cs",
                   System.Reflection.MethodBase.GetCurrentMethod().Name, 92);
            }
        }

        public static bool ValidateInputs(string[] strSplitInputs, string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                foreach (string item in strSplitInputs)
                {
                    // Rejects empty fields such as "a,,b" or a trailing comma, but does not check
                    // how many fields there are.
                    if (item == "")
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {

                string strErrorMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMsg = strErrorMsg + ex.InnerException.Message;
                    ex = ex.InnerException;
                }

                CLogger.GetInstance().WriteErrorLog(strErrorMsg, strProjectGuid, strJobGuid, strSessionId, "Program.cs",
                    System.Reflection.MethodBase.GetCurrentMethod().Name, 113);
            }
            // Also returned after a caught exception, so a failure during the check still counts
            // as valid input.
            return true;
        }

        public static void UpdateSesssionAndFolderDetail(string strProjectGuid, string strJobGuid, string strSessionId, int exitCode, string strExitTime)
        {
            try
            {
                if (exitCode != 0)
                {

                    // Append new entry into session details.
                    // So that user can see this session detail at the time of recovery.
                    CReadWriteJobHistory jHistory = new CReadWriteJobHistory();
                    CBackupSession backupSession = new CBackupSession();
                    backupSession.BackupSessionId = strSessionId;
                    backupSession.BackupStatus = "Abnormally Terminated";
                    // session exit code is not 0
                    backupSession.EndDateTime = strExitTime;
                    backupSession.Remark = "";
                    backupSession.TotalFailFileCount = "";
                    backupSession.TotalSuccessFileCount = "";
                    backupSession.TotalFailFolderCount = "";
                    backupSession.TotalSuccessFolderCount = "";
                    backupSession.TotalBackupSize = "";
                    backupSession.TotalRenameCount ="";

                    // The session id is parsed as an integer here; a non-numeric id throws and is
                    // logged, and then the job status and folder updates below are skipped.
                    jHistory.UpdateSessionDetail(backupSession, strProjectGuid, strJobGuid, Convert.ToInt32(strSessionId));

                    // update job status as abnormally terminated.
                    CReadWriteJobStatus jobStatus = new CReadWriteJobStatus();
                    // Runs only after the session detail has been written, so a failed session
                    // write leaves the job status unchanged.
                    jobStatus.WriteOrUpdateJobStatus(EnumJobState.Ready, strProjectGuid, strJobGuid);

                    // Update all folder status from previous session with Error.
                    // @ all folders pending state indicates this session is abnormally terminated.
                    CReadWriteBackupSummary folderStatus = new CReadWriteBackupSummary();
                    // Marks every folder of the last run, not only those left pending, with this
                    // message.
                    folderStatus.UpdateFolderStatusOfLastRun(strProjectGuid, strJobGuid, "Abnormally Stop while Processing");

                }
            }
            catch (Exception ex)
            {

                string strErrorMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMsg = strErrorMsg + ex.InnerException.Message;
                    ex = ex.InnerException;
                }

                CLogger.GetInstance().WriteErrorLog(strErrorMsg, strProjectGuid, strJobGuid, strSessionId, "Program.cs",
                    System.Reflection.MethodBase.GetCurrentMethod().Name, 157);
            }
        }

        // this method is written for Cloudscheduler server as well as salesforce server
        private static string GetServerName(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                XDocument jobInfoFile = XDocument.Load(CPathHandle.GetJobInfoPath(strProjectGuid, strJobGuid));
                // Expects SourceServerName directly under the root; if it is absent, Element
                // returns null, the resulting NullReferenceException is logged and null is
                // returned.
                return jobInfoFile.Root.Element("SourceServerName").Value;
            }
            catch (Exception ex)
            {
                string strErrorMsg = ex.Message;
                Exception ex1 = ex;
                while (ex.InnerException != null)
                {
                    strErrorMsg = strErrorMsg + ex.InnerException.Message;
                    ex = ex.InnerException;
                }

                // The stack trace is taken from the outermost exception, because ex has been moved
                // to the innermost one by the loop above.
                strErrorMsg = strErrorMsg + "StackTrace" + ex1.StackTrace;

                CLogger.GetInstance().WriteErrorLog(strErrorMsg, strProjectGuid, strJobGuid, strSessionId, "Program.cs",
                    System.Reflection.MethodBase.GetCurrentMethod().Name, 180);
            }
            return null;
        }
    }
}
