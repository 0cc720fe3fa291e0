/*
 * Writes the application's text logs under a Log folder beside the executable, through one shared
 * instance that GetInstance creates on first use. Creating that instance fixes a run timestamp and
 * creates an empty Backup_Log file, and the error, debug and backup-log writers name their files
 * from that same timestamp, so one run's files share a suffix. Error entries go through
 * WriteMessage, which adds a column header once per instance; the backup-log writers append lines
 * to the path built in the constructor. Most writers show failures in a message box rather than
 * throwing them, while both WriteDebugLog overloads let I/O exceptions reach the caller.
 */
using ProjectAttributes;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;

namespace CloudInterfaces
{
    public class CLogger
    {
        /// <summary>
        /// Guards both the first creation in GetInstance and the five-argument WriteMigrationLog;
        /// the other migration-log writers append without taking it.
        /// </summary>
        private static readonly object m_LockMigrationFile = new object();
        /// <summary>
        /// Static, yet assigned only by the constructor: first the Backup_Log folder path, then the
        /// full path of this run's backup log file inside it.
        /// </summary>
        private static string m_strMigrationLogFile;
        /// <summary>
        /// Static so GetInstance's catch can title its message box even when no instance exists; it
        /// stays empty until a constructor has read the project title.
        /// </summary>
        private static string m_messageTitle = "";
        /// <summary>
        /// Set by the first WriteMessage call and never reset, so the column header is written once
        /// per instance, into whichever error file is written first; later files, such as another
        /// session's ErrorLog.txt, get no header.
        /// </summary>
        private bool isHeaderCreatedForErrorLog;
        /// <summary>
        /// Run suffix shared by the Backup_Log, ErrorLog and Debug_Log file names, fixed once by
        /// the constructor.
        /// </summary>
        private string m_strDateTimeStamp = string.Empty;
        /// <summary>
        /// Log folder beside the executable; the error and debug log folders are built under it.
        /// </summary>
        private string m_strFilePath = string.Empty;
        private static CLogger LogInstance = null;
        private CProjectAttribute m_projectAttribute;

        /// <summary>
        /// Private so callers must go through GetInstance, which runs it only when no instance
        /// exists yet.
        /// </summary>
        private CLogger()
        {
            try
            {
                m_projectAttribute = CProjectAttribute.GetObject();
                m_messageTitle = m_projectAttribute.GetMessageTitle();

                // Uses the current culture's date format with '/' and ':' swapped out, because
                // neither character may appear in a Windows file name; for example a time part
                // 9:05:07 becomes 9_05_07.
                m_strDateTimeStamp = DateTime.Now.ToString().Replace("/", "-").Replace(":", "_");
                m_strFilePath = Path.GetDirectoryName(Application.ExecutablePath);
                m_strFilePath = Path.Combine(m_strFilePath, "Log");

                if (!Directory.Exists(m_strFilePath))
                {
                    Directory.CreateDirectory(m_strFilePath);
                }

                m_strMigrationLogFile = Path.Combine(m_strFilePath, "Backup_Log");
                if (!Directory.Exists(m_strMigrationLogFile))
                {
                    Directory.CreateDirectory(m_strMigrationLogFile);
                }

                m_strMigrationLogFile = Path.Combine(m_strMigrationLogFile, "Backup_Log_" + m_strDateTimeStamp + ".txt");

                // File.Create overwrites any file of that name and returns an open stream, which
                // is closed at once so later writers can open the path; the result is an empty
                // backup log for this run.
                File.Create(m_strMigrationLogFile).Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, m_projectAttribute.GetMessageTitle(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Lazily creates the single instance under the lock, so concurrent first calls build only
        /// one; later calls also take the lock and return the same object.
        /// </summary>
        public static CLogger GetInstance()
        {
            try
            {
                lock (m_LockMigrationFile)
                {
                    if (LogInstance == null)
                    {
                        LogInstance = new CLogger();
                    }
                }

                return LogInstance;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, m_messageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return null;
            }
        }

        public void WriteErrorLog(string message, [CallerFilePath]string file = "", [CallerMemberName]string member = "", [CallerLineNumber]int line = 0)
        {
            try
            {
                string errorLogPath = Path.Combine(m_strFilePath, "ErrorLog");
                if (!Directory.Exists(errorLogPath))
                {
                    Directory.CreateDirectory(errorLogPath); 
                }

                string strFile = Path.Combine(errorLogPath, "ErrorLog_" + m_strDateTimeStamp + ".txt");
                WriteMessage(strFile, string.Format("[{0}] [{1}_{2}({3})]  [{4}] ", DateTime.Now, Path.GetFileName(file), member, line, message)); 
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, m_projectAttribute.GetMessageTitle(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Shared by the three error writers: opens strFile in append mode, creating it if absent,
        /// writes the header on the first call of this instance, then the message and a line break.
        /// The using block closes the file after each entry, so nothing stays open between calls.
        /// </summary>
        private void WriteMessage(string strFile, string strMessage)
        {
            try
            {
                StringBuilder sbMessage = new StringBuilder();
                sbMessage.AppendLine(strMessage);

                using (StreamWriter writer = new StreamWriter(strFile, true))
                {
                    if (!isHeaderCreatedForErrorLog)
                    {
                        writer.WriteLine("[Date Time] , [File Name & Method Name & Line Number] , [Error Message]");
                        writer.WriteLine("============================================================================");
                        isHeaderCreatedForErrorLog = true;
                    }
                    writer.Write(sbMessage.ToString());
                    writer.Flush();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, m_projectAttribute.GetMessageTitle(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Appends one backup record as [dateTime] , [source] , [destination] , [status]; when
        /// errorDetail differs from the empty string a second line [ Error Detail : ... ] follows.
        /// The two final WriteLine calls end the record and leave a blank line before the next one.
        /// A null errorDetail also differs from the empty string and yields a detail line with
        /// nothing inside.
        /// </summary>
        public void WriteMigrationLog(string source, string destination, string status, string errorDetail, DateTime dateTime)
        {
            try
            {
                lock (m_LockMigrationFile)
                {
                    FileStream fileStream = new FileStream(m_strMigrationLogFile, FileMode.Append);
                    StreamWriter StreamWriter = new StreamWriter(fileStream);

                    StreamWriter.Write(string.Format("[{0}] , ", dateTime));
                    StreamWriter.Write("[" + source + "] , ");
                    StreamWriter.Write("[" + destination + "] , ");
                    StreamWriter.Write("[" + status + "]");
                    if (errorDetail != "")
                    {
                        StreamWriter.WriteLine();
                        StreamWriter.WriteLine("[ Error Detail : " + errorDetail + " ]");
                    }
                    StreamWriter.WriteLine();
                    StreamWriter.WriteLine();
                    // Close flushes the buffered text, so the record reaches the file only at this
                    // point.
                    StreamWriter.Close();
                    fileStream.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, m_projectAttribute.GetMessageTitle(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Returns the backup log path built in the constructor.
        /// </summary>
        public string GetMigrationLogFilePath()
        {
            return m_strMigrationLogFile;
        }

        /// <summary>
        /// Writes [dateTime] and the message with no separator between them, then a line break, so
        /// any spacing must be at the start of message.
        /// </summary>
        public void WriteMigrationLog(DateTime dateTime, string message)
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(m_strMigrationLogFile, true))
                {
                    writer.Write(string.Format("[{0}]", dateTime));
                    writer.Write(message);
                    writer.WriteLine();
                    writer.Flush();
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, m_projectAttribute.GetMessageTitle(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Appends message as its own line with no timestamp.
        /// </summary>
        public void WriteMigrationLog(string message)
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(m_strMigrationLogFile, true))
                {
                    writer.Write(message);
                    writer.WriteLine();
                    writer.Flush();
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, m_projectAttribute.GetMessageTitle(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Writes a 'Source Folders :' heading and one tab-indented, numbered line per object,
        /// counting from 1: two folders named A and B give '\t 1. A' and '\t 2. B'. An empty list
        /// leaves the heading alone.
        /// </summary>
        public void WriteSourceFoldersDetailInMigrationLog(List<ICloudObject> listCloudObject)
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(m_strMigrationLogFile, true))
                {
                    writer.WriteLine("Source Folders :");
                    int nCount = 1;
                    foreach (ICloudObject cloudObject in listCloudObject)
                    {
                        writer.WriteLine(string.Format("\t {0}. {1}", nCount++, cloudObject.GetName()));
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, m_projectAttribute.GetMessageTitle(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Writes the heading only when at least one filter is on, then the date range if the
        /// modification-date check is set, and the exclude and include patterns, in that order, if
        /// the file-type check is set. A pattern equal to the empty string is skipped, so with only
        /// the file-type check on and both patterns empty, the heading is written with nothing
        /// under it.
        /// </summary>
        public void WriteFilterDetailInMigrationLog(CMigrationFilter cMigrationFilter)
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(m_strMigrationLogFile, true))
                {
                    if (cMigrationFilter.GetDateModificationCheck() || cMigrationFilter.GetFileTypeCheck())
                    {
                        writer.WriteLine("Filters :");
                    }

                    if (cMigrationFilter.GetDateModificationCheck())
                    {
                        writer.WriteLine(string.Format("\tStart Date : {0}", cMigrationFilter.GetStartDate()));
                        writer.WriteLine(string.Format("\tEnd Date : {0}", cMigrationFilter.GetEndDate()));
                    }

                    if (cMigrationFilter.GetFileTypeCheck())
                    {
                        if (cMigrationFilter.GetExcludeFileType() != "")
                        {
                            writer.WriteLine("\tExclude File : " + cMigrationFilter.GetExcludeFileType());
                        }

                        if (cMigrationFilter.GetIncludeFileType() != "")
                        {
                            writer.WriteLine("\tInclude File : " + cMigrationFilter.GetIncludeFileType());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, m_projectAttribute.GetMessageTitle(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Appends a timestamped line to Log/Debug_Log/Debug_Log_&lt;timestamp&gt;.txt, but only
        /// when the Debug_Log folder already exists; this method never creates it, so debug output
        /// stays off until that folder is present.
        /// </summary>
        public void WriteDebugLog(string strMessage)
        {
            string strDebugLogPath = Path.Combine(m_strFilePath, "Debug_Log");
            if (!Directory.Exists(strDebugLogPath))
            {
                return;
            }

            string strFile = Path.Combine(strDebugLogPath, "Debug_Log_" + m_strDateTimeStamp + ".txt");
            // FileMode.Append creates the file on first use.
            using (FileStream fileStream = new FileStream(strFile, FileMode.Append))
            {
                using (StreamWriter StreamWriter = new StreamWriter(fileStream))
                {
                    StreamWriter.WriteLine(DateTime.Now.ToString() + " " + strMessage);
                }
            }
        }

        /// <summary>
        /// Appends a timestamped line to a fixed file on drive D. A call with only a message binds
        /// to the overload above, because C# prefers the candidate that needs no optional argument,
        /// so this one runs only when option is passed.
        /// </summary>
        public void WriteDebugLog(string strMessage, int option = 1)
        {
            string strDebugLogPath = Path.Combine("D:\\GUIDEBUG.txt");

            using (FileStream fileStream = new FileStream(strDebugLogPath, FileMode.Append))
            {
                using (StreamWriter StreamWriter = new StreamWriter(fileStream))
                {
                    StreamWriter.WriteLine(DateTime.Now.ToString() + " " + strMessage);
                }
            }
        }

        /// <summary>
        /// Writes the same entry format as the other WriteErrorLog, but into
        /// Setting/ProjectData/Project_&lt;project&gt;/Job_&lt;job&gt;/JobHistory/SessionHistory/Session_&lt;session&gt;/ErrorLog.txt
        /// under the executable's folder.
        /// </summary>
        public void WriteErrorLog(string message, string strProjectGuid, string strJobGuid, string strSessionId, [CallerFilePath]string file = "", [CallerMemberName]string member = "", [CallerLineNumber]int line = 0)
        {
            try
            {
                string sessionGuid = Path.GetDirectoryName(Application.ExecutablePath);
                sessionGuid = Path.Combine(sessionGuid, "Setting", "ProjectData", "Project_" + strProjectGuid, "Job_" + strJobGuid, "JobHistory", "SessionHistory", "Session_" + strSessionId);
                string strFile = string.Empty;
                strFile = Path.Combine(sessionGuid, "ErrorLog.txt");
                // CreateDirectory builds every missing level of the session path in one call.
                if (!Directory.Exists(Path.GetDirectoryName(strFile))) Directory.CreateDirectory(Path.GetDirectoryName(strFile));

                WriteMessage(strFile, string.Format("[{0}] [{1}_{2}({3})]  [{4}] ", DateTime.Now, Path.GetFileName(file), member, line, message));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, m_projectAttribute.GetMessageTitle(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Same as the session WriteErrorLog, except the entries go to ErrorLogForDestination.txt
        /// in the same session folder, keeping destination-side errors apart from the rest.
        /// </summary>
        public void WriteErrorLogForDestination(string message, string strProjectGuid, string strJobGuid, string strSessionId, [CallerFilePath]string file = "", [CallerMemberName]string member = "", [CallerLineNumber]int line = 0)
        {
            try
            {
                string sessionGuid = Path.GetDirectoryName(Application.ExecutablePath);
                sessionGuid = Path.Combine(sessionGuid, "Setting", "ProjectData", "Project_" + strProjectGuid, "Job_" + strJobGuid, "JobHistory", "SessionHistory", "Session_" + strSessionId);
                string strFile = string.Empty;
                strFile = Path.Combine(sessionGuid, "ErrorLogForDestination.txt");
                if (!Directory.Exists(Path.GetDirectoryName(strFile))) Directory.CreateDirectory(Path.GetDirectoryName(strFile));

                WriteMessage(strFile, string.Format("[{0}] [{1}_{2}({3})]  [{4}] ", DateTime.Now, Path.GetFileName(file), member, line, message)); 
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, m_projectAttribute.GetMessageTitle(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }
    }
}
