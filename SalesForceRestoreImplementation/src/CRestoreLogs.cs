using CsvHelper;
using CsvHelper.Configuration;
using SalesforceHelper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;

namespace SalesForceRestoreImplementation
{
    /// <summary>
    /// One shared instance writes all three restore logs; each call opens and closes its file, so
    /// no handle is held between calls.
    /// </summary>
    public class CRestoreLogs
    {
        private static CRestoreLogs m_obj; // Private Static variable to store CRestoreLogs Class object 

        /// <summary>
        /// Public Static function to return CRestoreLogs Class object
        /// </summary>
        /// <returns></returns>
        public static CRestoreLogs GetObj()
        {
            // The null check and assignment are not locked, so two threads calling at once may
            // each build an instance.
            if (m_obj == null)
            {
                m_obj = new CRestoreLogs();
            }

            return m_obj;
        }

        /// <summary>
        /// Write the error log into error log 
        /// </summary>
        /// <param name="Path"></param>
        /// <param name="message"></param>

        public void Errorlog(string Path, string message, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            int ProcessId = Process.GetCurrentProcess().Id;
            int ThreadId = Thread.CurrentThread.ManagedThreadId;
            // Path is the folder only; the file name is joined to it.
            string detailsPath = System.IO.Path.Combine(Path, "ErrorLogs.txt");
            if (!File.Exists(detailsPath))
            {
                File.Create(detailsPath).Close();
            }
            // Any failure to append is caught and dropped, so a logging error never reaches the
            // restore process.
            try
            {

                // The time uses the 12-hour "hh" with no AM/PM, so 02-15-00 may be morning or
                // afternoon; file is the full caller source path, filled in by the compiler.
                File.AppendAllText(detailsPath, DateTime.Now.ToString("yyyy-MM-dd hh-mm-ss") + " " + "ProcessId:" + ProcessId.ToString() + " " + "ThreadId:" + ThreadId.ToString() + " " + "Method Name:" + file + " " + "Method Name:" + member + "()" + " " + "Line No:" + line.ToString() + " " + "Error:" + message + Environment.NewLine);

            }
            catch (Exception ex)
            {
                string error = ex.Message;
            }
        }

        /// <summary>
        /// Write the Infomational logs 
        /// </summary>
        /// <param name="strMessage"></param>
        /// <param name="Path"></param>

        public void RestorationLogs(string strMessage, string Path)
        {
            string detailsPath = System.IO.Path.Combine(Path, "RestoreLogs.txt");

            if (!File.Exists(detailsPath))
            {
                File.Create(detailsPath).Close();
            }
            try
            {

                File.AppendAllText(detailsPath, strMessage + Environment.NewLine);

            }
            catch (Exception ex)
            {
                string error = ex.Message;
            }
        }

        /// <summary>
        /// Write a summary of the restoring process
        /// </summary>
        /// <param name="RestoringList"></param>
        /// <param name="Path"></param>
        public void WriteSummary(List<RestoringResult> RestoringList, string Path)
        {
            try
            {
                // The summary overwrites any earlier RestoreSummary.csv in the folder rather than
                // appending.
                Path = System.IO.Path.Combine(Path, "RestoreSummary.csv");
                using (StreamWriter writer = new StreamWriter(Path))
                {
                    CsvConfiguration config = new CsvConfiguration(CultureInfo.InvariantCulture);
                    using (CsvWriter csv = new CsvWriter(writer, config, false))
                    {
                        config.Delimiter = ",";
                        // One header row from RestoringList's public members is written, then one
                        // row per item; an empty list gives only the header.
                        csv.WriteRecords(RestoringList);
                    }
                }
            }
            catch (Exception ex)
            {
                string error = ex.Message;
            }

        }
    }
}
