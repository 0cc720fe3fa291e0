namespace CloudInterfaces
{
    // This enum is used to get the License Status of Cloud Copy
    public enum ENAppLicenseStatus
    {
        ENAPP_LICENSE_TYPE_NONE,                // No License
        ENAPP_LICENSE_TYPE_DEMO_VALID,          // Trail Version Valid
        ENAPP_LICENSE_TYPE_DEMO_EXPIRED,        // Trail Version Expiry
        ENAPP_LICENSE_TYPE_FULL_VALID,          // Full Version valid
        ENAPP_LICENSE_TYPE_FULL_EXPIRED         // Full Version Expiry
    }

    // Status of Step pages like Destination, Source --> These
    //values are used to control Next/Previous button
    public enum EPageName
    {
        BackupJobPage,
        AuthenticationPage,
        RootEnumarationPage,
        FileAndFolderEnumerationPage,
        FilterPage,
        DestinationPage,
        SchedulePage
    }

    //Destination Type like BACKUP TO DISK, BACKUP TO AWS S3, BACKUP TO AZURE
    public enum EnumDestinationType
    {
        BackupToDisk,
        BackupToAWSS3,
        backupToAzureBlobStorage
    }

    //Status of the current running job 
    public enum EnumJobState
    {
        Ready,
        Running,
        Paused,
        Resuming,
        Stoping,
        NoInternet
    }
    public enum EModules
    {
        AWS,
        Dropbox,
        Box,
        Azure,
        Salesforce
    }
    public enum ENServerLicenseStatus
    {
        ENSERVER_LICENSE_STATUS_NONE,                // No License
        ENSERVER_LICENSE_STATUS_DEMO_VALID,          // Trail Version Valid
        ENSERVER_LICENSE_STATUS_DEMO_EXPIRED,        // Trail Version Expiry
        ENSERVER_LICENSE_STATUS_FULL_VALID,          // Full Version valid
        ENSERVER_LICENSE_STATUS_FULL_EXPIRED         // Full Version Expiry
    }
    public enum ENLicenseState
    {
        EN_LICENSE_STATE_WORKING,
        EN_LICENSE_STATE_DELETED,
    }
    public enum ENLicenseVersionType
    {
        ENLICENSE_VERSION_TYPE_FULL,
        ENLICENSE_VERSION_TYPE_DEMO,
    }
    public enum DownloadType
    {
        NoDownload,                 // No Download
        DownloadCurrentFolderOnly , // Download current folder only
        DownloadWithFullHierarchy     // Download with full hierarchy
    }
    public enum Versions
    {
        AllVersions,                 // All Versions
        IncludeMostRecent  // Include most recent versions
    }
    // Software version of a licence (ModuleWiseLicenseDetails.m_iSoftwareVersion); 0 is no licence
    public enum EnumSoftwareversionId
    {
        DemoLicense = 1,
        FullLicense = 2
    }
    // The same software version as the main window names it
    public enum ESoftwareVersion
    {
        Trial = 1,
        Professional = 2
    }
    // Status of a licence (ModuleWiseLicenseDetails.m_iLicenseStatus); 0 is no status
    public enum EnumLicenseStatus
    {
        NormalWorking = 1,
        Expired = 2
    }
}
