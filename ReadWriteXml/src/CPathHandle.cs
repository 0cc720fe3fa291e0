/*
 * Builds the absolute paths of the XML files the program keeps, all but the license file under a
 * Setting\ProjectData tree beside the running executable. Each static method works on its own: it
 * joins the executable's folder with fixed folder names and the given ids, creates the target
 * folder when it is absent, and returns the full file name. Project, job and session ids nest as
 * Project_<id>\Job_<id>\JobHistory\..., so several methods resolve to the same folder and differ
 * only in file name. Each method catches any exception, logs it through CLogger and returns an
 * empty string instead.
 */
using System.IO;
using System.Windows.Forms;
using System;
using ProjectAttributes;
using CloudInterfaces;

namespace ReadWriteXml
{
    public class CPathHandle
    {

        /// <summary>
        /// Get the project info file path
        /// </summary>
        public static string GetProjectInfoPath()
        {
            try
            {
                // Application.ExecutablePath is the running exe, so the result is <exe
                // folder>\Setting\ProjectData\ProjectInfo.xml.
                string strPath = Path.GetDirectoryName(Application.ExecutablePath);
                strPath = Path.Combine(strPath, "Setting", "ProjectData");
                // CreateDirectory also builds any missing parents, so on a fresh install this one
                // call creates both Setting and ProjectData; the check only skips the call once
                // the folder exists.
                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }
                strPath = Path.Combine(strPath, "ProjectInfo.xml");

                return strPath;
            }

            catch (Exception ex)
            {
                // Builds a message string while stepping ex down the InnerException chain; after
                // the loop ex is the innermost exception, so the stack trace that gets logged is
                // the innermost one's.
                string str = ex.Message;
                while (ex.InnerException != null)
                {
                    str += ex.Message;
                    ex = ex.InnerException;
                }
                // Logs the text, stack trace and current time together with a fixed location
                // string, the method name and a fixed number.
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", str, ex.StackTrace, DateTime.Now), "D:\\Jordan Projects\\Source\\KernelCloud Backup(24.2)\\CloudBackup\\ObveZaCloudBackup_(25.0)\\src\\Obveza Cloud Backup\\ReadWriteXml\\CPathHandle.cs", "GetProjectInfoPath", 38);
                // Failure is reported by this empty string rather than by an exception, so callers
                // must check for it before opening the file.
                return "";
            }
        }

        /// <summary>
        /// Returns &lt;exe folder&gt;\Setting\ProjectData\Project_&lt;strGuid&gt;\ProjectJob.xml,
        /// creating the Project_ folder and any missing parents.
        /// </summary>
        public static string GetProjectJobPath(string strGuid)
        {
            try
            {
                string strPath = Path.GetDirectoryName(Application.ExecutablePath);
                // A null or empty guid returns the executable's folder itself; no file name is
                // appended and no folder is created.
                if (strGuid == null || strGuid == "")
                    return strPath;
                strPath = Path.Combine(strPath, "Setting", "ProjectData");
                // The guid is appended verbatim, e.g. strGuid "7f3a" yields
                // ...\ProjectData\Project_7f3a.
                strPath = Path.Combine(strPath, "Project_" + strGuid);
                
                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }

                strPath = Path.Combine(strPath, "ProjectJob.xml");

                return strPath;
            }

            catch (Exception ex)
            {
                // Same logging and empty-string result as in GetProjectInfoPath.
                string str = ex.Message;
                while (ex.InnerException != null)
                {
                    str += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", str, ex.StackTrace, DateTime.Now), "D:\\Jordan Projects\\Source\\KernelCloud Backup(24.2)\\CloudBackup\\ObveZaCloudBackup_(25.0)\\src\\Obveza Cloud Backup\\ReadWriteXml\\CPathHandle.cs", "GetProjectJobPath", 69);
                return "";
            }
        }

        /// <summary>
        /// Job folders nest inside their project folder, so both the project guid and the job guid
        /// are needed to place JobInfo.xml.
        /// </summary>
        public static string GetJobInfoPath(string strProjectGuid, string strJobGuid)
        {
            try
            {
                string strPath = Path.GetDirectoryName(Application.ExecutablePath);
                // If either guid is null or empty, the executable's folder is returned unchanged
                // and nothing is created.
                if (strProjectGuid == null || strProjectGuid == "" || strJobGuid == null || strJobGuid == "")
                    return strPath;
                strPath = Path.Combine(strPath, "Setting", "ProjectData");
                // Path.Combine joins its parts in order, e.g. P and J give
                // ...\ProjectData\Project_P\Job_J, the folder that also holds the JobHistory tree
                // used by the methods below.
                strPath = Path.Combine(strPath, "Project_" + strProjectGuid, "Job_" + strJobGuid);

                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }

                strPath = Path.Combine(strPath, "JobInfo.xml");
                return strPath;
            }

            catch (Exception ex)
            {
                string str = ex.Message;
                while (ex.InnerException != null)
                {
                    str += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", str, ex.StackTrace, DateTime.Now), "D:\\Jordan Projects\\Source\\KernelCloud Backup(24.2)\\CloudBackup\\ObveZaCloudBackup_(25.0)\\src\\Obveza Cloud Backup\\ReadWriteXml\\CPathHandle.cs", "GetJobInfoPath", 98);
                return "";
            }
        }


        public static string GetJobHistoryPath(string strProjectGuid, string strJobGuid)
        {
            try
            {
                string strPath = Path.GetDirectoryName(Application.ExecutablePath);
                if (strProjectGuid == null || strProjectGuid == "" || strJobGuid == null || strJobGuid == "")
                    return strPath;
                strPath = Path.Combine(strPath, "Setting", "ProjectData");
                // Goes one level below the job folder, e.g.
                // ...\Project_P\Job_J\JobHistory\JobHistory.xml; the session and status folders of
                // the later methods also live under this JobHistory folder.
                strPath = Path.Combine(strPath, "Project_" + strProjectGuid, "Job_" + strJobGuid, "JobHistory");

                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }

                strPath = Path.Combine(strPath, "JobHistory.xml");
                return strPath;
            }

            catch (Exception ex)
            {
                string str = ex.Message;
                while (ex.InnerException != null)
                {
                    str += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", str, ex.StackTrace, DateTime.Now), "D:\\Jordan Projects\\Source\\KernelCloud Backup(24.2)\\CloudBackup\\ObveZaCloudBackup_(25.0)\\src\\Obveza Cloud Backup\\ReadWriteXml\\CPathHandle.cs", "GetJobHistoryPath", 127);
                return "";
            }
        }

        /// <summary>
        /// Each backup session gets its own folder keyed by strSessionId; for ids P, J and S the
        /// result is ...\Project_P\Job_J\JobHistory\SessionHistory\Session_S\BackupSummary.xml.
        /// </summary>
        public static string GetBackupSummaryPath(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                string strPath = Path.GetDirectoryName(Application.ExecutablePath);
                // All three ids must be non-empty, otherwise the executable's folder is returned
                // and nothing is created.
                if (strProjectGuid == null || strProjectGuid == "" || strJobGuid == null || strJobGuid == "" || strSessionId == null || strSessionId == "")
                    return strPath;
                strPath = Path.Combine(strPath, "Setting", "ProjectData");
                strPath = Path.Combine(strPath, "Project_" + strProjectGuid, "Job_" + strJobGuid, "JobHistory", "SessionHistory", "Session_" + strSessionId);

                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }

                strPath = Path.Combine(strPath, "BackupSummary.xml");
                return strPath;
            }

            catch (Exception ex)
            {
                string str = ex.Message;
                while (ex.InnerException != null)
                {
                    str += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", str, ex.StackTrace, DateTime.Now), "D:\\Jordan Projects\\Source\\KernelCloud Backup(24.2)\\CloudBackup\\ObveZaCloudBackup_(25.0)\\src\\Obveza Cloud Backup\\ReadWriteXml\\CPathHandle.cs", "GetBackupSummaryPath", 160);
                return "";
            }
        }

        public static string GetBackupLogPath(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                string strPath = Path.GetDirectoryName(Application.ExecutablePath);
                if (strProjectGuid == null || strProjectGuid == "" || strJobGuid == null || strJobGuid == "" || strSessionId == null || strSessionId == "")
                    return strPath;
                strPath = Path.Combine(strPath, "Setting", "ProjectData");
                // Resolves the same session folder as GetBackupSummaryPath, so a session's summary
                // and log sit side by side and differ only in file name.
                strPath = Path.Combine(strPath, "Project_" + strProjectGuid, "Job_" + strJobGuid, "JobHistory", "SessionHistory", "Session_" + strSessionId);

                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }

                strPath = Path.Combine(strPath, "BackupLog.xml");
                return strPath;
            }

            catch (Exception ex)
            {
                string str = ex.Message;
                while (ex.InnerException != null)
                {
                    str += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", str, ex.StackTrace, DateTime.Now), "D:\\Jordan Projects\\Source\\KernelCloud Backup(24.2)\\CloudBackup\\ObveZaCloudBackup_(25.0)\\src\\Obveza Cloud Backup\\ReadWriteXml\\CPathHandle.cs", "GetBackupLogPath", 192);
                return "";
            }
        }

        public static string GetJobStatusPath(string strProjectGuid, string strJobGuid)
        {
            try
            {
                string strPath = Path.GetDirectoryName(Application.ExecutablePath);
                if (strProjectGuid == null || strProjectGuid == "" || strJobGuid == null || strJobGuid == "")
                    return strPath;
                strPath = Path.Combine(strPath, "Setting", "ProjectData");
                // This JobStatus folder is shared with GetProgressStatusPath and
                // GetCurrentProgreesDetailPath; only the file name differs, JobStatus.xml here.
                strPath = Path.Combine(strPath, "Project_" + strProjectGuid, "Job_" + strJobGuid, "JobHistory", "JobStatus");

                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }

                strPath = Path.Combine(strPath, "JobStatus.xml");
                return strPath;
            }

            catch (Exception ex)
            {
                string str = ex.Message;
                while (ex.InnerException != null)
                {
                    str += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", str, ex.StackTrace, DateTime.Now), "D:\\Jordan Projects\\Source\\KernelCloud Backup(24.2)\\CloudBackup\\ObveZaCloudBackup_(25.0)\\src\\Obveza Cloud Backup\\ReadWriteXml\\CPathHandle.cs", "GetJobStatusPath", 224);
                return "";
            }
        }

        public static string GetProgressStatusPath(string strProjectGuid, string strJobGuid)
        {
            try
            {
                string strPath = Path.GetDirectoryName(Application.ExecutablePath);
                if (strProjectGuid == null || strProjectGuid == "" || strJobGuid == null || strJobGuid == "")
                    return strPath;
                strPath = Path.Combine(strPath, "Setting", "ProjectData");
                strPath = Path.Combine(strPath, "Project_" + strProjectGuid, "Job_" + strJobGuid, "JobHistory", "JobStatus");

                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }

                // ProgressStatus.xml sits next to JobStatus.xml in the same JobStatus folder.
                strPath = Path.Combine(strPath, "ProgressStatus.xml");
                return strPath;
            }

            catch (Exception ex)
            {
                string str = ex.Message;
                while (ex.InnerException != null)
                {
                    str += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", str, ex.StackTrace, DateTime.Now), "D:\\Jordan Projects\\Source\\KernelCloud Backup(24.2)\\CloudBackup\\ObveZaCloudBackup_(25.0)\\src\\Obveza Cloud Backup\\ReadWriteXml\\CPathHandle.cs", "GetProgressStatusPath", 255);
                return "";
            }
        }

        /// <summary>
        /// Unlike the other methods, this path lives under the machine-wide common application data
        /// folder rather than beside the executable, and it takes no ids.
        /// </summary>
        public static string GetLicensePath()
        {
            try
            {
                string strPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                // The folder and the file are both named after the message title from
                // CProjectAttribute, so a title T gives <common app data>\T\T.xml.
                string strClientName = CProjectAttribute.GetObject().GetMessageTitle();
                // No folder is created here, so the returned path may point into a folder that
                // does not exist yet.
                strPath = Path.Combine(strPath, strClientName, strClientName+".xml");
                return strPath;
            }

            catch (Exception ex)
            {
                string str = ex.Message;
                while (ex.InnerException != null)
                {
                    str += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", str, ex.StackTrace, DateTime.Now), "D:\\Jordan Projects\\Source\\KernelCloud Backup(24.2)\\CloudBackup\\ObveZaCloudBackup_(25.0)\\src\\Obveza Cloud Backup\\ReadWriteXml\\CPathHandle.cs", "GetLicensePath", 278);
                return "";
            }
        }

        /// <summary>
        /// Uses the same folder as GetProjectInfoPath with RecentProjectInfo.xml as the file; it
        /// takes no ids, so it never falls back to returning the executable's folder.
        /// </summary>
        public static string GetRecentProjectInfoPath()
        {
            try
            {
                string strPath = Path.GetDirectoryName(Application.ExecutablePath);
                strPath = Path.Combine(strPath, "Setting", "ProjectData");
                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }
                strPath = Path.Combine(strPath, "RecentProjectInfo.xml");

                return strPath;
            }

            catch (Exception ex)
            {
                string str = ex.Message;
                while (ex.InnerException != null)
                {
                    str += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", str, ex.StackTrace, DateTime.Now), "D:\\Jordan Projects\\Source\\KernelCloud Backup(24.2)\\CloudBackup\\ObveZaCloudBackup_(25.0)\\src\\Obveza Cloud Backup\\ReadWriteXml\\CPathHandle.cs", "GetRecentProjectInfoPath", 303);
                return "";
            }
        }

        public static string GetCurrentProgreesDetailPath(string strProjectGuid, string strJobGuid)
        {
            try
            {
                string strPath = Path.GetDirectoryName(Application.ExecutablePath);
                if (strProjectGuid == null || strProjectGuid == "" || strJobGuid == null || strJobGuid == "")
                    return strPath;
                strPath = Path.Combine(strPath, "Setting", "ProjectData");
                strPath = Path.Combine(strPath, "Project_" + strProjectGuid, "Job_" + strJobGuid, "JobHistory", "JobStatus");

                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }

                // This is the third file in the shared JobStatus folder, e.g.
                // ...\Job_J\JobHistory\JobStatus\CurrentProgressDetail.xml.
                strPath = Path.Combine(strPath, "CurrentProgressDetail.xml");
                return strPath;
            }

            catch (Exception ex)
            {
                string str = ex.Message;
                while (ex.InnerException != null)
                {
                    str += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", str, ex.StackTrace, DateTime.Now), "D:\\Jordan Projects\\Source\\KernelCloud Backup(24.2)\\CloudBackup\\ObveZaCloudBackup_(25.0)\\src\\Obveza Cloud Backup\\ReadWriteXml\\CPathHandle.cs", "GetCurrentProgreesDetailPath", 334);
                return "";
            }
        }
    }
}
