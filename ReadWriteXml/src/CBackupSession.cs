/*
 * Holds the totals and outcome of one backup session as settable properties; every value,
 * including times, counts and total size, is a string, so callers parse numbers themselves.
 */
namespace ReadWriteXml
{
    public class CBackupSession
    {
        public string StartDateTime { get; set; }
        public string EndDateTime { get; set; }
        public string BackupSessionId { get; set; }
        public string BackupStatus { get; set; }
        public string Remark { get; set; }

        public string TotalFailFileCount { get; set; }
        public string TotalSuccessFileCount { get; set; }
        public string TotalFailFolderCount { get; set; }
        public string TotalSuccessFolderCount { get; set; }
        public string TotalBackupSize { get; set; }
        public string TotalRenameCount { get; set; }
    }
}
