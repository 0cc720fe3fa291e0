using System;

namespace CloudInterfaces
{
    public interface IMigrationFilter
    {
        // method to set start date for filtration
        void SetStartDate(DateTime dtStartDate);

        // method to get start date for filtration
        DateTime GetStartDate();

        // method to set end date for filtration
        void SetEndDate(DateTime dtEndDate);

        // method to get end date for filtration
        DateTime GetEndDate();

        // method to set Include File Type for filtration
        void SetIncludeFileType(string strIncludeFile);

        // method to get Include File Type for filtration
        string GetIncludeFileType();

        // method to set Exclude File Type for filtration
        void SetExcludeFileType(string strExcludeFile);

        // method to get Exclude File Type for filtration
        string GetExcludeFileType();

        // method to Date Modification Check for filtration
        void SetDateModificationCheck(bool bIsCheck);

        // method to get Date Modification Check for filtration
        bool GetDateModificationCheck();

        // method to set Include/Exclude Modification Check for filtration
        void SetFileTypeCheck(bool bIsCheck);

        // method to get Include/Exclude Modification Check for filtration
        bool GetFileTypeCheck();

        //  to set Timeout
        void SetTimeOut(int nTimeOut);

        //  to get Timeout
        int GetTimeOut();

        // number of recent versions
        void SetNumberOfRecentVersions(int numberOfRecentVersions);

        // number of recent versions
        int GetNumberOfRecentVersions();

        // IncludeMostRecentVersionsCheck
        void SetIncludeMostRecentVersionsCheck(bool isCheck);

        // IncludeMostRecentVersionsCheck
        bool GetIncludeMostRecentVersionsCheck();

        //AllVersionsCheck
        void SetAllVersionsCheck(bool isCheck);

        // AllVersionsCheck
        bool GetAllVersionsCheck();

        // method to set Include Version Check for filtration
        void SetIncludeVersionCheck(bool status);

        // method to get Include Version Check for filtration
        bool GetIncludeVersionCheck();

    }
}
