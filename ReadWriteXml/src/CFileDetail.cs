/*
 * Records one file's source and destination names, status, error text and id, all as strings.
 */
namespace ReadWriteXml
{
    public class CFileDetail
    {
        public string SourceFileName { get; set; }
        public string DestinationFileName { get; set; }
        public string Status { get; set; }
        public string ErrorDetail { get; set; }
        public string FileId { get; set; }
    }
}
