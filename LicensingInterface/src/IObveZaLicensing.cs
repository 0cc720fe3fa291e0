/*
 * Declares the licensing operations a caller can use without depending on the native-backed class:
 * creating the request file, activating, showing the license and writing license XML.
 */
using System.Collections.Generic;
namespace LicensingInterface
{
    public interface IObveZaLicensing
    {
        bool CreateLicenseActivationRequestFile(List<string> lServerNames, string strMessageBoxTitle, string strRequestFileName,int nProjectIndex, ref string rstrErr);
        bool ActivateLicense(string strMessageBoxTitle, int nProjectIndex, ref string rstrErr);
        void ShowLicense(string strMessageBoxTitle);
        bool WriteLicenseXML(List<string> lServerNames, string strMessageBoxTitle, int nProjectIndex);
    }
}
