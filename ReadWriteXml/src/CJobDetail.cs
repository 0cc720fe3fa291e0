/*
 * Holds a job's name, guid, delete status and cloud service name as plain strings.
 */
namespace ReadWriteXml
{
    public class CJobDetail
    {
        public string JobName { get; set; }
        public string JobGuid { get; set; }
        public string DeleteStatus { get; set; }
        public string CloudService { get; set; }
    }
}
