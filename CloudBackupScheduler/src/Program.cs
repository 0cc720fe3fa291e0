/*
 * Reads one comma-separated argument, takes five fields from it and passes them to
 * CStartBackup.StartBackup, then ends the process with exit code 0. If no argument is given, the
 * program returns without logging. Input with an empty field, or any exception, is written to the
 * error log through CLogger, and the process then ends normally.
 */
using CloudInterfaces;
using System;

namespace CloudBackupScheduler
{
    class Program
    {       
        static void Main(string[] args)
        {
            string ProductFolderName = "";
            string kernelGUID = "";
            string strCloudName = "";
            string strAccountID = "";
            string strUserName = "";
            try
            {
                if (args.Length == 0)
                {
                    return;
                }
                // Only the first argument is used. The number of fields is not checked, so input
                // with fewer than five fields throws when indexed and is handled by the catch
                // below.
                string[] strSplitInputs = args[0].Split(',');
                if (ValidateInputs(strSplitInputs))
                {
                    ProductFolderName = strSplitInputs[0];
                    kernelGUID = strSplitInputs[1];
                    // The fields are not read in order: for "a,b,c,d,e", the account is "c" and
                    // the cloud name is "d".
                    strCloudName = strSplitInputs[3];
                    strAccountID = strSplitInputs[2];
                    strUserName = strSplitInputs[4];

                    CStartBackup objStartBackup = new CStartBackup();
                    objStartBackup.StartBackup(ProductFolderName, kernelGUID, strAccountID, strCloudName, strUserName);
                    Environment.Exit(0);
                    Console.Read();
                }
                else
                {
                    // At this point the identifiers are still empty strings, because they are only
                    // assigned after validation.
                    CLogger.GetInstance().WriteErrorLog("Intermediate Exe Should not Get Right Input", ProductFolderName, kernelGUID, strAccountID, "D:\\Alex Projects\\Source\\KernelCloud Backup(24.2)\\CloudBackup\\ObveZaCloudBackup_(25.0)\\src\\Obveza Cloud Backup\\CloudBackupScheduler\\Program.cs", nameof(Main), 52);
                    //Ignoring as nothing we can do here
                }

            }
            catch (Exception ex)
            {
                string strErrMsg = ex.Message;                
                // Each inner message is appended directly after the previous one, with no
                // separator.
                while(ex.InnerException != null)
                {
                    strErrMsg = strErrMsg + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(strErrMsg, ProductFolderName, kernelGUID, strAccountID, "D:\\Alex Projects\\Source\\KernelCloud Backup(24.2)\\CloudBackup\\ObveZaCloudBackup_(25.0)\\src\\Obveza Cloud Backup\\CloudBackupScheduler\\Program.cs", nameof(Main), 63);
                //Ignoring. Not MainTask
            }

        }

        public static bool ValidateInputs(string[] strSplitInputs)
        {
            // Only exact empty strings fail this check, so a field of spaces passes.
            foreach (string s in strSplitInputs)
            {
                if (s == "")
                    return false;
            }
            return true;
        }
    }
}
