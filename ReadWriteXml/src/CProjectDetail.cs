/*
 * Holds a project's name, guid and delete status as plain strings.
 */
namespace ReadWriteXml
{
    public class CProjectDetail
    {
        public string ProjectName { get; set; }
        public string ProjectGuid { get; set; }
        public string DeleteStatus { get; set; }
    }
}
