/*
 * Plain string record of one migration's source, destination, file count, status and remark.
 */
namespace CloudInterfaces
{
    public class CMigrationMetaData
    {
        public string Source { get; set; }
        public string Destination { get; set; }
        public string FilesCount { get; set; }
        public string Status { get; set; }
        public string Remark { get; set; }
    }
}
