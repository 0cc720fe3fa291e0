/*
 * Plain holder of six settable long counters and totals, with no logic; values come only from
 * whoever sets them.
 */
namespace ReadWriteXml
{
    public class CSessionInfo
    {
        public long lTotalFileCount { get; set; }
        public long lTotalSuccessFileCount { get; set; }
        public long lTotalailFolderCount { get; set; }
        public long lTotalSuccessFolderCount { get; set; }
        public long lTotalBackupSize { get; set; }
        public long lTotalRenameCount { get; set; }
    }
}
