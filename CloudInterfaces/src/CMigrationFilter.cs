/*
 * Holds the user's backup filter settings as plain fields behind get/set pairs: a
 * modification-date range, include and exclude file-type text, a timeout, and version-selection
 * options. Setters store each value as given with no checks, so an end date before the start date
 * or a negative count is kept as is. Fields never set keep their defaults: DateTime.MinValue,
 * null, false or 0. CLogger.WriteFilterDetailInMigrationLog reads the date and file-type flags to
 * decide which filter lines to log.
 */
using System;

namespace CloudInterfaces
{
    public class CMigrationFilter : IMigrationFilter
    {
        private DateTime m_dtStartDate;
        private DateTime m_dtEndDate;

        private string m_strIncludeFile;
        private string m_strExcludeFile;
     
        /// <summary>
        /// Marks whether the start and end dates apply; the dates are stored even while it is
        /// false.
        /// </summary>
        private bool m_bIsDateModificationCheck;
        /// <summary>
        /// Plays the same role for the include and exclude text, which is kept whether or not this
        /// flag is set.
        /// </summary>
        private bool m_bIsFileTypeCheck;

        private int m_nTimeOut;

        /// <summary>
        /// Stored alongside the most-recent-versions flag; nothing in this class ties the two
        /// together or checks the count against the other version flags.
        /// </summary>
        private int m_nNumberOfRecentVersions;
        private bool m_bIsIncludeAllVersionsCheck;
        private bool m_bIsIncludeVersionCheck;
        private bool m_bIsIncludeMostRecentVersionsCheck;

        public void SetStartDate(DateTime dtStartDate)
        {
            m_dtStartDate = dtStartDate;
        }

        public DateTime GetStartDate()
        {
            return m_dtStartDate;
        }

        public void SetEndDate(DateTime dtEndDate)
        {
            m_dtEndDate = dtEndDate;
        }

        public DateTime GetEndDate()
        {
            return m_dtEndDate;
        }

        public void SetIncludeFileType(string strIncludeFile)
        {
            m_strIncludeFile = strIncludeFile;
        }

        public string GetIncludeFileType()
        {
            return m_strIncludeFile;
        }

        public void SetExcludeFileType(string strExcludeFile)
        {
            m_strExcludeFile = strExcludeFile;
        }

        public string GetExcludeFileType()
        {
            return m_strExcludeFile;
        }

        public void SetDateModificationCheck(Boolean bIsCheck)
        {
            m_bIsDateModificationCheck = bIsCheck;
        }

        public Boolean GetDateModificationCheck()
        {
            return m_bIsDateModificationCheck;
        }

        public void SetFileTypeCheck(Boolean bIsCheck)
        {
            m_bIsFileTypeCheck = bIsCheck;
        }

        public Boolean GetFileTypeCheck()
        {
            return m_bIsFileTypeCheck;
        }

        public void SetTimeOut(int nTimeOut)
        {
            m_nTimeOut = nTimeOut;
        }

        public int GetTimeOut()
        {
            return m_nTimeOut;
        }

        public void SetNumberOfRecentVersions(int numberOfRecentVersions)
        {
            m_nNumberOfRecentVersions = numberOfRecentVersions;
        }

        public int GetNumberOfRecentVersions()
        {
            return m_nNumberOfRecentVersions;
        }

        public void SetAllVersionsCheck(Boolean isCheck)
        {
            m_bIsIncludeAllVersionsCheck = isCheck;
        }

        public Boolean GetAllVersionsCheck()
        {
            return m_bIsIncludeAllVersionsCheck;
        }

        public void SetIncludeMostRecentVersionsCheck(Boolean isCheck)
        {
            m_bIsIncludeMostRecentVersionsCheck = isCheck;
        }

        public Boolean GetIncludeMostRecentVersionsCheck()
        {
            return m_bIsIncludeMostRecentVersionsCheck;
        }

        public void SetIncludeVersionCheck(Boolean status)
        {
            m_bIsIncludeVersionCheck = status;
        }

        public Boolean GetIncludeVersionCheck()
        {
            return m_bIsIncludeVersionCheck;
        }
    }
}
