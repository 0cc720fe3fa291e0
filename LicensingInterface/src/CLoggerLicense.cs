/*
 * Writes timestamped error lines to a log file kept beside the executable, through one lazily
 * created instance. The first GetInstance call runs the constructor, which builds the Log and
 * Log\Backup_Log folders, fixes one timestamp for the run and creates an empty backup log file.
 * WriteErrorLog then builds each line from the message and compiler-supplied caller details and
 * hands it to WriteMessage. WriteMessage appends the line to ErrorLog_<stamp>.txt, writing a
 * column header before the first line that instance writes.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
namespace LicensingInterface
{
    public class CLoggerLicense
    {
        #region Class Member
        /// <summary>
        /// Guards creation of the single instance in GetInstance; it is static, so every caller
        /// locks the same object.
        /// </summary>
        private static readonly object m_LockMigrationFile = new object();
        /// <summary>
        /// Set only after the header lines are written, so the header appears once per instance,
        /// ahead of its first error line.
        /// </summary>
        private bool isHeaderCreatedForErrorLog = false;
        private string m_strFilePath = string.Empty;
        /// <summary>
        /// Fixed when the instance is built, so the error and backup files of one run share the
        /// same name suffix.
        /// </summary>
        private string m_strDateTimeStamp = string.Empty;
        private static CLoggerLicense LogInstance = null;
        private static string m_strMigrationLogFile;
        #endregion
        #region Constructor
        private CLoggerLicense()
        {
            // Slashes become dashes and colons underscores so the stamp can be part of a file
            // name; the rest of the text follows the current culture's date format.
            m_strDateTimeStamp = DateTime.Now.ToString().Replace("/", "-").Replace(":", "_");
            m_strFilePath = Path.GetDirectoryName(Application.ExecutablePath);
            m_strFilePath = Path.Combine(m_strFilePath, "Log");
            if (!Directory.Exists(m_strFilePath))
            {
                Directory.CreateDirectory(m_strFilePath);
            }
            //Migration log file
            m_strMigrationLogFile = Path.Combine(m_strFilePath, "Backup_Log");

            if (!Directory.Exists(m_strMigrationLogFile))
            {
                Directory.CreateDirectory(m_strMigrationLogFile);
            }
            m_strMigrationLogFile = Path.Combine(m_strMigrationLogFile, "Backup_Log_" + m_strDateTimeStamp + ".txt");
            // Creates or truncates the backup log as an empty file and closes the handle at once,
            // so no stream stays open.
            File.Create(m_strMigrationLogFile).Close();
        }
        #endregion
        #region Public Static Function
        /// <summary>
        /// Returns an instance of the class.
        /// </summary>
        public static CLoggerLicense GetInstance()
        {
            try
            {
                // Checking and creating under the lock stops two threads from each building an
                // instance and creating a second set of files.
                lock (m_LockMigrationFile)
                {
                    if (LogInstance == null)
                    {
                        LogInstance = new CLoggerLicense();
                    }
                }
                return LogInstance;
            }
            catch (Exception ex)
            {
                // If the constructor throws, for example because a folder cannot be created, the
                // error is shown to the user and the caller receives null.
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return null;
            }
        }
        #endregion

        #region Error Log Function
      
     
        /// <summary>
        /// Creates the logs for error reporting.
        /// </summary>
        /// <param name="message">Message to be logged.</param>
        /// <param name="file">Source file name.</param>
        /// <param name="member">Function name</param>
        /// <param name="line">Line number</param>
        public void WriteErrorLog(string message,
           [CallerFilePath]string file = "",
           [CallerMemberName]string member = "",
           [CallerLineNumber]int line = 0)
        {
            try
            {
                // The ErrorLog folder is checked on every call, so it is created again if it was
                // removed after startup.
                string strErrorLogFilePath = Path.Combine(m_strFilePath, "ErrorLog");
                if (!Directory.Exists(strErrorLogFilePath))
                {
                    Directory.CreateDirectory(strErrorLogFilePath);
                }
                string strFilePath = Path.Combine(strErrorLogFilePath, "ErrorLog_" + m_strDateTimeStamp + ".txt");
                // Produces a line like "[now] [CObveZaLicensing.cs_ShowLicense(241)]  [msg] ".
                // The caller's path is cut to its file name.
                WriteMessage(strFilePath, string.Format("[{0}] [{1}_{2}({3})]  [{4}] ", DateTime.Now, Path.GetFileName(file), member, line, message));

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #endregion

        #region Private Logger Functions
        /// <summary>
        /// This method create the Log for Recovery and Migration Error.
        /// </summary>
        /// <param name="strFile">File Name and Path.</param>
        /// <param name="strMessage">Log Message.</param>

        private void WriteMessage(string strFile, string strMessage)
        {
            try
            {
                StringBuilder object_StringBuilder = new StringBuilder();
                object_StringBuilder.AppendLine(strMessage);

                // The true argument opens the file in append mode, creating it if absent; the
                // using block closes it after each message, so every line is on disk before the
                // call returns.
                using (StreamWriter  object_StreamWriter= new StreamWriter(strFile, true))
                {
                    if (!isHeaderCreatedForErrorLog)
                    {
                        object_StreamWriter.WriteLine("[Date Time] , [File Name & Method Name & Line Number] , [Error Message]");
                        object_StreamWriter.WriteLine("============================================================================");

                        isHeaderCreatedForErrorLog = true;

                    }
                    object_StreamWriter.Write(object_StringBuilder.ToString());
                    object_StreamWriter.Flush();
                }
            }
            catch (Exception ex)
            {
                // Write failures are shown in a message box and not rethrown, so they do not
                // propagate to the caller.
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);

            }
        }
      
        #endregion
    }
}
