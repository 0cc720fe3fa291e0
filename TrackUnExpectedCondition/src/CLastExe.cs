/*
 * Records that a job's last run ended abnormally by updating the job history, the job state and
 * the last run's folder status in turn, and logs any failure instead of rethrowing it.
 */
using CloudInterfaces;

using ReadWriteXml;

using System;



namespace TrackUnExpectedCondition
{
    public class CLastExe
    {
        public void CheckLastSessionStatus(string strProjectId,string strJobId)
        {
            try {


                new CReadWriteJobHistory().UpdateLastBackupSessionStatus(strProjectId, strJobId, "Abnormally Terminated");
                // The job is set to Ready even though the run failed, so its state no longer
                // shows it as running.
                new CReadWriteJobStatus().WriteOrUpdateJobStatus( EnumJobState.Ready, strProjectId,  strJobId);
                // If an earlier step throws, the later steps are skipped, so the records can be
                // left partly updated.
                new CReadWriteBackupSummary().UpdateFolderStatusOfLastRun(strProjectId, strJobId, "Abnormally stop while  processing ");


            } catch (Exception ex) {

                var strException = ex.Message;
                // Keeps the outermost exception, because the loop below moves ex down to the
                // innermost one.
                Exception error = ex;
                while (ex.InnerException != null)
                {
                    strException += ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                strException = strException + "StackTrace" + error.StackTrace;
                // The log gets the outer stack trace inside strException and the innermost trace
                // from ex.
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strException, ex.StackTrace, DateTime.Now),
                    "D:\\Dev Projects\\Source\\Cloud Backup(24.2)\\CloudBackup\\ObveZaCloudBackup_(25.0)\\src\\Obveza Cloud Backup\\TrackUnExpectedCondition\\CLastExe.cs", "CheckLastSessionStatus", 40);
            

        }

    }
}
}
