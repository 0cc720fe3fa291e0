/*
 * Carries license data for one module as settable auto-properties with no logic of their own: text
 * fields such as machine, disk and license identifiers, integer codes and counters, and creation
 * and start times. Any property left unassigned keeps its default, so strings stay null, numbers
 * zero and times DateTime.MinValue.
 */
using System;

namespace CloudInterfaces
{
    public class ModuleWiseLicenseDetails
    {
        public string m_strModuleName { get; set; }

        public string m_strMachineGuid { get; set; }

        public string m_strValidationKey { get; set; }

        public string m_strDiskSerialNumber { get; set; }

        public string m_strDiskModelNumber { get; set; }

        public string m_strSizeWithType { get; set; }

        public string m_strLicenseCapping { get; set; }

        public string m_strLicenseID { get; set; }

        public string m_strServerName { get; set; }

        public int m_iLicenseState { get; set; }

        public int m_iLicenseVersionType { get; set; }

        public int m_iLicenseStatus { get; set; }

        public int m_iSoftwareVersion { get; set; }

        public int m_iExpiryDays { get; set; }

        public int m_iExpiryDaysRemaining { get; set; }

        public int m_iDataSize { get; set; }

        /// <summary>
        /// Unsigned, so it cannot hold a negative day count, unlike the int day fields above.
        /// </summary>
        public UInt32 m_uiNumOfDaysForLicense { get; set; }

        public int m_iNoOfUsersSitesTeamsGdUsers { get; set; }

        public DateTime m_dtLicenseCreationDateTime { get; set; }

        public DateTime m_dtLicenseStartDateTime { get; set; }
    }
}
