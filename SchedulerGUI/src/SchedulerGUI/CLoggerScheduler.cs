/*
 * Lazily builds one shared logger that makes a Log folder next to the executable and stamps every
 * file it creates with the time of first use. The constructor also creates an empty file in a
 * Backup_Log subfolder, while WriteErrorLog appends formatted lines to an ErrorLog file with the
 * same stamp. Both error paths go through WriteMessage.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Runtime.CompilerServices;

namespace SchedulerGUI
{
    /// <summary>
    /// Logger Class for logging the events.
    /// </summary>
    public class CLoggerScheduler
    {
        /// <summary>
        /// Guards only the null check and creation in GetInstance; writes are not taken under this
        /// lock.
        /// </summary>
        private static readonly object m_LockMigrationFile = new object();

        string m_strFilePath = string.Empty;
        string m_strDateTimeStamp = string.Empty;
        /// <summary>
        /// Holds the Backup_Log folder path first, then the full file path inside it.
        /// </summary>
        static string m_strMigrationLogFile;

        private static CLoggerScheduler LogInstance = null;
        /// <summary>
        /// Per instance, so with the single instance the error-log header is written once per run.
        /// </summary>
        private bool isHeaderCreatedForErrorLog;

        private CLoggerScheduler()
        {
            // Replacing "/" and ":" keeps the culture-formatted time usable in a file name, e.g.
            // "3/5/2020 10:15:30 AM" becomes "3-5-2020 10_15_30 AM".
            m_strDateTimeStamp = System.DateTime.Now.ToString().Replace("/", "-").Replace(":", "_");
            m_strFilePath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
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
            // Close releases the handle that File.Create returns, leaving an empty file that is
            // not held open.
            File.Create(m_strMigrationLogFile).Close();
        }

        public static CLoggerScheduler GetInstance()
        {
            try
            {
                lock (m_LockMigrationFile)
                {
                    if (LogInstance == null)
                    {
                        LogInstance = new CLoggerScheduler();
                    }
                }
                return LogInstance;
            }
            catch (Exception exp)
            {
                // Failures while creating folders or files end here, so callers receive null
                // instead of a logger.
                MessageBox.Show(exp.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return null;
            }
        }

        //Writes the error logs in the Log/ErrorLog file.
        public void WriteErrorLog(string message, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            try
            {
                string strErrorLogFile = Path.Combine(m_strFilePath, "ErrorLog");
                if (!Directory.Exists(strErrorLogFile))
                {
                    Directory.CreateDirectory(strErrorLogFile);
                }

                strErrorLogFile = Path.Combine(strErrorLogFile, "ErrorLog_" + m_strDateTimeStamp + ".txt");
                
                // The Caller* attributes supply file, member and line, giving e.g. "[time]
                // [Form1.cs_Save(42)]  [msg] ".
                message = string.Format("[{0}] [{1}_{2}({3})]  [{4}] ",System.DateTime.Now,Path.GetFileName(file), member, line, message);
                WriteMessage(strErrorLogFile, message);
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Common method to write the information in the file
        /// </summary>
        /// <param name="strFile">File path</param>
        /// <param name="strMessage">Information to be written</param>
        private void WriteMessage(string strFile, string strMessage)
        {
            try
            {
                StringBuilder strBuilder = new StringBuilder();
                strBuilder.AppendLine(strMessage);

                // Opens in append mode and disposes after each message, so earlier lines stay and
                // the file is not held between calls.
                using (StreamWriter writeLog = new StreamWriter(strFile, true))
                {
                    if (!isHeaderCreatedForErrorLog)
                    {
                        writeLog.WriteLine("[Date Time] , [File Name & Method Name & Line Number] , [Error Message]");
                        writeLog.WriteLine("============================================================================");
                        isHeaderCreatedForErrorLog = true;
                    }

                    writeLog.Write(strBuilder.ToString());
                    writeLog.Flush();
                }
            }
            catch(Exception exp)
            {
                MessageBox.Show(exp.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

    }
}
