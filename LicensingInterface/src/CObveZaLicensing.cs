/*
 * Exposes four licensing operations backed by native functions in ConnectToLicensing.dll. Each
 * public method converts its strings into char arrays and passes each array with its length, plus
 * the project index where the call takes one, to the matching native call. The bool methods return
 * that call's result, setting a status text where the signature has one. Exceptions, such as a
 * missing DLL, are caught; their messages, inner ones included, are recorded through the
 * CLoggerLicense singleton, and the bool methods then return false.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LicensingInterface
{
    public class CObveZaLicensing: IObveZaLicensing
    {
        /// <summary>
        /// Shares its name with the public method below; calls passing char arrays resolve to this
        /// native overload. The arrays carry no terminating null, so each is paired with its
        /// character count.
        /// </summary>
        [DllImport("ConnectToLicensing.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CreateLicenseActivationRequestFile(char[] cServerNames,int n,char[] cMessageTitle,int m,char[] cFileName,int j, int nProjectIndex);

        [DllImport("ConnectToLicensing.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool ActivatLicenseFile(char[] cMessageTitle, int n, int nProjectIndex);
        [DllImport("ConnectToLicensing.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool ShowLicenseFile(char[] cMessageTitle, int m);

        [DllImport("ConnectToLicensing.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CreateLicenseXML(char[] cServerNames, int n, char[] cMessageTitle, int m, int nProjectIndex);
   
        /// <summary>
        /// Call external DLL for Creating license activation request file
        /// </summary>
        public bool CreateLicenseActivationRequestFile(List<string> lServerNames,string strMessageBoxTitle, string strRequestFileName,int nProjectIndex, ref string rstrErr)
        {
            try
            {
                // Every name is followed by a comma, so names A and B become "A,B," with length 4,
                // and an empty list sends an empty array with length 0.
                string _strServerNames = "";
                foreach(string _strServer in lServerNames)
                {
                    _strServerNames += _strServer+",";
                }
                char[] cServerNames=_strServerNames.ToCharArray();
                char[] cMessageTitle = strMessageBoxTitle.ToCharArray();
                char[] cFileName = strRequestFileName.ToCharArray();
                // rstrErr is then set to a fixed success or failure text that matches this native
                // result.
                bool nRslt= CreateLicenseActivationRequestFile(cServerNames, _strServerNames.Length, cMessageTitle, cMessageTitle.Length, cFileName, cFileName.Length,nProjectIndex);
                if (nRslt==true)
                {
                    rstrErr = "File is created";
                }
                else
                {
                    rstrErr = "Failed";
                }
                
                return nRslt;
            }
            catch (Exception ex)
            {
                string strErrorMesage=ex.Message;
                Exception ex1 = ex;
                // Messages of the whole inner-exception chain are joined without separators, so
                // outer "A" with inner "B" gives "AB"; the stack trace logged is the innermost
                // one.
                while (ex1.InnerException != null)
                {
                    ex1 = ex1.InnerException;
                    strErrorMesage += ex1.Message;
                }
                rstrErr = strErrorMesage;
                // The logged text also carries the current time, in addition to the time
                // WriteErrorLog puts at the start of the line.
                CLoggerLicense.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMesage, ex1.StackTrace, DateTime.Now));
                return false;
            }

        }


        public bool ActivateLicense(string strMessageBoxTitle, int nProjectIndex, ref string rstrErr)
        {
            try
            {
                // The array holds the message box title, which is passed with its length and the
                // project index.
                char[] cFileName = strMessageBoxTitle.ToCharArray();
                bool nRslt = ActivatLicenseFile(cFileName, cFileName.Length,nProjectIndex);
                if (nRslt == true)
                {
                    rstrErr = "Activated";
                }
                else
                {
                    rstrErr = "Failed";
                }
                return nRslt;
            }
            catch (Exception ex)
            {
                string strErrorMesage = ex.Message;
                Exception ex1 = ex;
                while (ex1.InnerException != null)
                {
                    ex1 = ex1.InnerException;
                    strErrorMesage += ex1.Message;
                }
               
                // On an exception rstrErr keeps whatever value the caller passed in; the details
                // go only to the error log.
                CLoggerLicense.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMesage, ex1.StackTrace, DateTime.Now));
                return false;
            }
        }
        public void ShowLicense(string strMessageBoxTitle)
        {
            try
            {

               
                // The native bool result is discarded, since this method returns nothing;
                // exceptions are only logged.
                ShowLicenseFile(strMessageBoxTitle.ToCharArray(), strMessageBoxTitle.Length);
             
            }
            catch (Exception ex)
            {
                string strErrorMesage = ex.Message;
                Exception ex1 = ex;
                while (ex1.InnerException != null)
                {
                    ex1 = ex1.InnerException;
                    strErrorMesage += ex1.Message;
                }

                CLoggerLicense.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMesage, ex1.StackTrace, DateTime.Now));

            }
        }
        public bool WriteLicenseXML(List<string> lServerNames, string strMessageBoxTitle,int nProjectIndex)
        {

            try
            {
                string _strServerNames = "";
                foreach (string _strServer in lServerNames)
                {
                    _strServerNames += _strServer + ",";
                }
                char[] cServerNames = _strServerNames.ToCharArray();
                char[] cMessageTitle = strMessageBoxTitle.ToCharArray();
                // The title's string length equals its array length, so the count matches the
                // array; the native result is returned directly, with no status text.
                return  CreateLicenseXML(cServerNames, _strServerNames.Length, cMessageTitle, strMessageBoxTitle.Length, nProjectIndex);
            }
            catch (Exception ex)
            {
                string strErrorMesage = ex.Message;
                Exception ex1 = ex;
                while (ex1.InnerException != null)
                {
                    ex1 = ex1.InnerException;
                    strErrorMesage += ex1.Message;
                }

                CLoggerLicense.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMesage, ex1.StackTrace, DateTime.Now));
                return false;
            }
        }

    }
}
