/*
 * Entry point that reads one comma-separated argument, "project,job,session,logFlag", and runs the
 * backup for it. An exception ends the process with exit code 1.
 */
using System;

namespace SalesForceBAckendExe
{
    class Program
    {
        static void Main(string[] args)
        {
            string strProjectGuid = "";
            string strJobGuid = "";
            string strBackupLogWriteOrNot = "";
            string strSessionId = "";

            try
            {
                // An empty args array throws here. The exception is caught, written to standard
                // error and the process ends with a failure exit code.
                string[] args1 = args[0].Split(',');

                // Any empty field, as in "a,,c,d", makes Main return without calling Exit, so the
                // process ends with code 0 and no backup runs. Fewer than four non-empty fields
                // pass this check and then throw on args1[3].
                if (ValidateInputs(args1))
                {
                    strProjectGuid = args1[0];
                    strJobGuid = args1[1];
                    strBackupLogWriteOrNot = args1[3];
                    // The session ID is the third field, even though it is assigned after the log
                    // flag.
                    strSessionId = args1[2];

                    CSFStartBackup obj = new CSFStartBackup();
                    obj.StartBackup(strProjectGuid, strJobGuid, strSessionId, strBackupLogWriteOrNot);
                    // StartBackup handles its own failures, so reaching this line means exit code
                    // 0 even for a failed or aborted backup.
                    Environment.Exit(0);
                }
            }
            catch (Exception ex)
            {
                string strErrMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrMessage = strErrMessage + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                Console.Error.WriteLine(strErrMessage);
                Environment.Exit(1);
            }
        }

        public static bool ValidateInputs(string[] strSplitInputs)
        {
            foreach (string strInput in strSplitInputs)
            {
                if (strInput == "")
                    return false;
            }

            return true;
        }
    }
}
